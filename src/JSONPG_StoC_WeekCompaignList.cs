/// <summary>
/// Carries a CompaignIDs integer array, null until assigned, with PKID 415.
/// </summary>
public class JSONPG_StoC_WeekCompaignList
{
    public int[] CompaignIDs;
    public int PKID = 415;
}
