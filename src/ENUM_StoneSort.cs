/// <summary>
/// Stone sort keys with explicit values 1 to 4, Null 0.
/// </summary>
public enum ENUM_StoneSort 
{
	Null = 0,
	Lv = 1,
	Name = 2,
	CardAttr = 3,
	Qaulity = 4
}
