/// <summary>
/// Five effect names numbered 0 to 4, starting with Null.
/// </summary>
public enum ENUM_EffectName
{
	Null,
	ShutEffect,
	BulletEffect,
	BulletNoHitEffect,
	HitEffect_Target
}
