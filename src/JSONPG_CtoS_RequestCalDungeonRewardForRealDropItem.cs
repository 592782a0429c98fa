/// <summary>
/// Its only field is PKID, which each new instance starts at 472.
/// </summary>
public class JSONPG_CtoS_RequestCalDungeonRewardForRealDropItem
{
    public int PKID = 472;
}
