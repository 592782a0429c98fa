/// <summary>
/// Codes below Show_Max are per-level privileges, the 101-range ones are costs, and the 201-range
/// ones are rates and prices.
/// </summary>
public enum ENUM_VIPType
{
    // 特权: 玩家 VIPLevel 集字典
	VIPLevelValue = 0,
    // 特权: 每日购买Money 次数
	BuyNormalMoneyCount,
    // 特权: 每日购买AP 次数
	BuyAPCount,
    // 特权: 每日刷新菁英副本 次数
    RefreshEliteDungeon,
    // 特权: Double Quest 
    DoubleQuest,
    // 特权: ActiveDungeon
    ActiveDungeon,
    // 特权: PetTrainingRefreshCount 
    PetTrainingRefreshCount,
    // 特权: PetTrainingRestCount 
    PetTrainingRestCount,
    // 特权: PetTrainingStarBarCount 
    PetTrainingBarCount,
    // 特权: 副本金钱 Rate
    DungeonMoneyRate,
    // 特权: 副本星等 Rate
    DungeonStarRate,
	// 特权: 每日购买 PVP刷新 次数
    PVPRefreshCount,
    // 特权: 每日钻兑换次数
    ItemMallMoneyEnchange,
    // 特权: 扩充背包钻石 Rate
    ExtensionCount,
    // 特权: 每日购买 petPVP刷新 次数
    PetPVPRefreshCount,
    // 特权: DungeonRewardUpgradeRefreshCount
    DungeonRewardUpgradeCount,
    // 特权: 显示极值
	Show_Max,

    /// <summary>
    /// Cost codes are one hundred plus the privilege value, so BuyNormalMoneyCount at one gives
    /// 101.
    /// </summary>
    BuyNormalMoney_CostCount = 101,

    BuyAP_CostCount = 102,

    RefreshEliteDungeon_CostCount = 103,

    /// <summary>
    /// PetTrainingRefreshCount is six, so its cost is 106.
    /// </summary>
    PetTrainingRefresh_CostCount = 106,

    PetTrainingRes_CostCount = 107,

    /// <summary>
    /// PVPRefreshCount is eleven but its cost is 112, one above that sum.
    /// </summary>
    PVPRefresh_CostCount = 112,

    PetPVPRefresh_CostCount = 113,

    DungeonRewardUpgrade_CostCount = 114,

    /// <summary>
    /// Enchant rates and costs run 201 to 204, apart from the privilege range.
    /// </summary>
    ItemEnchange_ItemMallRate = 201,

    ItemEnchange_ItemMallCost = 202,

    ItemEnchange_NormalRate = 203,

    ItemEnchange_NormalCost = 204,

    DungeonReviveCost = 205,

    /// <summary>
    /// Package size codes take 210 to 212, by item, stone and pet.
    /// </summary>
    AddPackageSize_Item = 210,

    AddPackageSize_Stone = 211,

    AddPackageSize_Pet = 212,

    /// <summary>
    /// Lotto codes start at 301.
    /// </summary>
    Lotto_FreeTime = 301,

    Lotto_Cost = 302,

    /// <summary>
    /// Max is 303, one past Lotto_Cost, and can bound a table indexed by these codes.
    /// </summary>
    Max = 303
}
