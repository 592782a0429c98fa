/// <summary>
/// Groups the TimeToEnd, KillModCount and PickItemCount integers with PKID preset 419.
/// </summary>
public class JSONPG_StoC_CompaignInfo
{
    public int TimeToEnd;
    public int KillModCount;
    public int PickItemCount;
    public int PKID = 419;
}
