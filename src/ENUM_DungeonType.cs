/// <summary>
/// Six dungeon kinds numbered 0 to 5, so Main is the default zero value.
/// </summary>
public enum ENUM_DungeonType
{
	Main,
	Elite,
	Achievement,
	Active,
	PVP,
	PetPVP
}
