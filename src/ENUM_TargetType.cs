/// <summary>
/// Skill target kinds 0 to 3; the default is Self.
/// </summary>
public enum ENUM_TargetType
{
	Self = 0,
	MagicHitTarget,
	Enemy,
	Friend
}
