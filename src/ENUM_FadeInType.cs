/// <summary>
/// 大頭貼的露出/消失方式; Null 為無
/// </summary>
public enum ENUM_FadeInType
{
	Null = 0,
	Move,
	Fade
}
