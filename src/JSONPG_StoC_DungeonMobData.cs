/// <summary>
/// S->C 回應副本的怪物資訊
/// </summary>
public class JSONPG_StoC_DungeonMobData
{
    /// <summary>
    /// PKID 404.
    /// </summary>
    public int PKID = 404;

    public int StageID;

    public int DeployDBFID;

    public int GameObjID;

    public int MobDBFID;

    /// <summary>
    /// BossFlag
    /// </summary>
    public int bBoss;
}
