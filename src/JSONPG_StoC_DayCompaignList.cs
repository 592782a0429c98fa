/// <summary>
/// Carries a CompaignIDs array, null until set, and a PKID preset to 416.
/// </summary>
public class JSONPG_StoC_DayCompaignList
{
    public int[] CompaignIDs;
    public int PKID = 416;
}
