
/// <summary>
/// Holds a store entry's StoreDBFID and Count, never reports itself as new data, and fetches its
/// store template from StoreDB by that ID.
/// </summary>
public class S_StoreSlotInfo :I_GameData
{
    public int StoreDBFID;
    public int Count;

    public S_StoreSlotInfo(int StoreDBFID, int Count)
    {
        this.StoreDBFID = StoreDBFID;
        this.Count = Count;
    }


    public override bool CheckNewData()
    {
        return false;
    }

    public S_Store_Tmp GetStoreTmp()
    {
        return GameDataDB.StoreDB.GetData(StoreDBFID);
    }
}
