/// <summary>
/// Stone functions with explicit values: Null 0, Enchance 1, Mearge 2.
/// </summary>
public enum ENUM_StoneFun 
{
	Null = 0,
	Enchance = 1,
	Mearge = 2,
}
