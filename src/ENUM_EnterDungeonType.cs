/// <summary>
/// Five dungeon entry modes numbered 0 to 4, so Normal is the default zero value.
/// </summary>
public enum ENUM_EnterDungeonType
{
	Normal,
	PVP,
	Practice_MySelf,
	Practice_Friend,
	Compaign
}
