/// <summary>
/// Pairs a GameObjID with an ENUM_ReviveType value, with PKID preset 409.
/// </summary>
public class JSONPG_StoC_PlayerRevive
{
    public int GameObjID;
    public ENUM_ReviveType emReviveType;
    public int PKID = 409;
}
