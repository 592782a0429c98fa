/// <summary>
/// Movement directions numbered 1 to 4, with Null as 0.
/// </summary>
public enum ENUM_MoveType
{
	Null = 0,
    UtoD,
    DtoU,
    LtoR,
    RtoL
}
