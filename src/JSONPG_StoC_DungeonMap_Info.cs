/// <summary>
/// S->C 回應副本地圖ID
/// </summary>
public class JSONPG_StoC_DungeonMap_Info
{
    /// <summary>
    /// PKID 403.
    /// </summary>
    public int PKID = 403;

    public int DungeonDBFID;
}
