/// <summary>
/// Stone operation log kinds: Null 0, Enchange 1, Merger 2.
/// </summary>
public enum ENUM_StoneOpLog 
{
	Null = 0,
	Enchange = 1,
	Merger = 2,
}
