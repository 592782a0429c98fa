/// <summary>
/// Five avatar parts numbered 0 to 4, Root first and ArmorEffect last.
/// </summary>
public enum AvatarType
{
	Root,
	Head,
	Body,
	Weapon,
	ArmorEffect
}
