/// <summary>
/// Card attributes: Null is 0, then eight attributes numbered 1 to 8.
/// </summary>
public enum ENUM_CardAttr
{
	Null,
	Earth,
	Water,
	Fire,
	Wind,
	Ligiht,
	Dark,
	Curse,
	Poison
}
