/// <summary>
/// Holds no data beyond its PKID, which starts at 412.
/// </summary>
public class JSONPG_StoC_ActiveDungeonFail
{
    public int PKID = 412;
}
