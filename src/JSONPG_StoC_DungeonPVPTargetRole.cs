/// <summary>
/// Holds a role DB ID, a world ID, an account name string and an ENUM_PVPType value, with PKID 411.
/// </summary>
public class JSONPG_StoC_DungeonPVPTargetRole
{
    public int iRoleDBID;
    public int iWorldID;
    public string strAccountName;
    public ENUM_PVPType emPVPType;
    public int PKID = 411;
}
