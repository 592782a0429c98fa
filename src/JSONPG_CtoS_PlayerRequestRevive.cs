/// <summary>
/// Holds one ENUM_ReviveType value, emReviveType, with PKID preset to 408.
/// </summary>
public class JSONPG_CtoS_PlayerRequestRevive
{
    public ENUM_ReviveType emReviveType;
    public int PKID = 408;
}
