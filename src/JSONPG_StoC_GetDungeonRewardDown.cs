/// <summary>
/// Its only member is PKID, initialized to 481 for each instance.
/// </summary>
public class JSONPG_StoC_GetDungeonRewardDown
{
    public int PKID = 481;
}
