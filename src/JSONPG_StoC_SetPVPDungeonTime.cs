/// <summary>
/// Holds an integer PVPTime and an ENUM_PVPType value, with PKID preset 425.
/// </summary>
public class JSONPG_StoC_SetPVPDungeonTime
{
    public int PVPTime;
    public ENUM_PVPType emPVPType;
    public int PKID = 425;
}
