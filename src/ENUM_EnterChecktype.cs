/// <summary>
/// Six entry check kinds numbered 0 to 5, starting with Null.
/// </summary>
public enum ENUM_EnterChecktype
{
	Null,
	ArmonWeapon,
	Stone,
	Hero,
	Pet,
	Dungeon
}
