/// <summary>
/// Payment kinds numbered 1 to 5, with Null as 0.
/// </summary>
public enum ENUM_PaymentType
{
	Null = 0,
	Normal,
	Wasabii,
    UC,
    QH,
    Open4399
}
