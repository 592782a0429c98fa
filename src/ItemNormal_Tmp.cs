/// <summary>
/// Holds an ordinary item's template values: stack limit, cost per use or sale, buff, pet, gift-box
/// and skill IDs, and an EXP bonus. ToString builds a multi-line debug text from five of these
/// fields. GetCostItemCount turns any CostItemCount of zero or below into 1, so callers get at
/// least 1: 0 or -3 gives 1, while 4 gives 4.
/// </summary>
public class ItemNormal_Tmp
{
	public ENUM_NormalItemType	emNormalItemType;
	public int		MaxHeap;					// 道具的最大疊加個數
	public int		CostItemCount;				// 使用/出售 道具時消耗的道具數量( >= 1 )
	
	public int		BuffDBFID;					// 效果卡的BuffTemplateID(執行類型: 城鎮)
	public int		BuffCount;
	public int		BuffTime;

	public int		PetDBFID;					// 寵物卡的PetTemplateID(執行類型: 城鎮)
	
	public int		GiftBoxDBFID;				// 一定有道具的禮物盒DBFID
	public int		RandGiftBoxDBFID;			// 有隨機道具的禮物盒DBFID
	
	public int		CastSkillID;				// 卡片出售後產生的技能
	public int		CastSkillOnGet;				// 道具撿取時是否產生技能
	public int		ExpValues;					// 道具持有時的EXP加成數量
	
	public override string ToString()
	{
		System.Text.StringBuilder Info = new System.Text.StringBuilder("一般道具:");
		Info.Append("\n emNormalItemType:" + emNormalItemType );
		Info.Append("\n MaxHeap:" + MaxHeap );
		Info.Append("\n BuffDBFID:" + BuffDBFID );
		Info.Append("\n PetDBFID:" + PetDBFID );
		Info.Append("\n GiftBoxDBFID:" + GiftBoxDBFID );
		return Info.ToString();
	}
	
	public int GetCostItemCount()
	{
		if( CostItemCount <= 0 )
		{
			return 1;
		}
		else
		{
			return CostItemCount;
		}
	}
	
}
