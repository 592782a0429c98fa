/// <summary>
/// Bundles a compaign type, a compaign DBF ID and a buff item ID array with PKID 417.
/// </summary>
public class JSONPG_CtoS_BeginCompaign
{
    public int emCompaignType;
    public int CompaignDBFID;
    public int[] BuffItemIDs;
    public int PKID = 417;
}
