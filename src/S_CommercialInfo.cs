/*
 * Holds one advertisement entry: it counts as empty until it has a title, and StoreID 0 marks a
 * plain advertisement rather than a linked store item.
 */
using System;

//廣告
public class S_CommercialInfo : I_GameData
{
    public string Title = string.Empty;
    public string ImageURL;
    public DateTime BeginTime;
    public DateTime EndTime;
    public int StoreID;

    private const int STORE_ID_IS_ADVERTISEMENT = 0;

    public S_Store_Tmp GetStoreTmp()
    {
        // The store template comes from the shared store table, keyed by StoreID.
        return GameDataDB.StoreDB.GetData(StoreID);
    }

    public override bool IsEmpty()
    {
        return Title.Length == 0;
    }
    public bool IsAdvertisement()
    {
        return StoreID == STORE_ID_IS_ADVERTISEMENT;
    }
}
