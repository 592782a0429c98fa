
/// <summary>
/// 副本列表用 只存簡單資訊
/// </summary>
public class S_DungeonListData : I_GameData
{   
    public int DungeonDBFID = 0; //副本編號
    
    public S_DungeonListData() {
    }

    /// <summary>
    /// Always reports no new data for a list entry.
    /// </summary>
    public override bool CheckNewData()
    {
       return false;        
    }

    /// <summary>
    /// An entry is empty while DungeonDBFID keeps its default of zero.
    /// </summary>
    public override bool IsEmpty()
    {
        return (DungeonDBFID == 0);
    }
}
