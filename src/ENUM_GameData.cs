using UnityEngine;
using System;

/// <summary>
/// 語系類型
/// </summary>
/// MessageInfo,"0.繁體中文
/// 1.简体中文
/// 2.English文
/// 3.MaxCount"
public enum ENUM_LanguageType
{
	/// <summary>
	/// Null is -1, so an unset field defaults to TraditionalChinese (0), not Null.
	/// </summary>
	Null =-1,
	TraditionalChinese = 0,
	SimplifiedChinese = 1,
	English = 2,//ENGLISN
	/// <summary>
	/// MAX equals the number of languages, 0 to 2.
	/// </summary>
	MAX=3,
	_Begin = -1,
	_MAX = 3
}

/// <summary>
/// 桌面載入Lv
/// </summary>
/// MessageInfo, 僅桌面嘗試清空預設使用.如DBC被變更.可在此加入,待需清空項目.
public enum ENUM_GameDB_Lv
{
    /// <summary>
    /// avatar相關
    /// </summary>
    /// MessageInfo, 部分測試用old db
    AvatarUT=0,
    NPCSkillUT=1,
    BattlefieldUT=2,
    MagicUT =3,
    /// <summary>
    /// All (4) comes after the four single levels 0 to 3.
    /// </summary>
    All = 4,
    Level3 = 3,
    Level4 = 4
}

/// <summary>
/// 資料類別
/// </summary>
/// MessageInfo, 資料類別
public enum ENUM_GameResourceType
{
	/// <summary>
	/// Null is 0, so an unset field holds Null.
	/// </summary>
	Null = 0,
	DBF=1,
	Effect = 2,
	Monster = 3,
	Language = 4,
    Pet=5,
    NGUI=6,
    Sound=7,
    Player=8,
    Scene=9,
}

/// <summary>
/// 遊戲刷新時間
/// </summary>
public enum ENUM_GameRefreshEvent
{
    /// <summary>
    /// Refresh events run from 0 to 19 without gaps. An unset field holds PVPChallengeCount (0),
    /// not Null.
    /// </summary>
    Null = -1,
    PVPChallengeCount = 0,//挑戰次數恢復
    PVPRefreshCount=1,//搜尋次數恢復
    DailyQuest = 2,//(日行一善)每日任務刷新
    DoubleQuest = 3,//(二人同行)同行任務刷新
    FriendAPGift =4,//好友AP重置
    BuyNormalMoney =5,//重置完成購買兌換幣的次數
    BuyAP =6,//重置完成購買行動力兌換幣的次數
    ItemMallWeekCard =7,//重置完成每日領取鑽石
    ItemMallMonthCard=8,//重置完成每日領取鑽石
    PetTrainingRefresh=9,//重置完成每日訓練次數(30)
    PetTrainingDayMax=10,//重置完成每日訓練次數(15)
    PetRestCount =11,//重置完成寵物休息時間(五次)
    AllPetRest=12,//重置完成寵物休息時間(五次)
    DungeonConqureTimes=13,//重置每日可以進入地下城次數
    EliteRefreshCount =14,//重置每日可挑戰精英次數
    ExtensionCount =15,   //擴充兩個包包功能
    PetPVPChallengeCount =16,
    PetPVPRefreshCount =17,
    DungeonRewardUpgradeCount = 18,
    DailyTargetQuest = 19,
    /// <summary>
    /// Max is one past DailyTargetQuest (19), so it counts the events.
    /// </summary>
    Max=20,
}

/// <summary>
/// 商城可以使用的商品
/// </summary>
public enum ENUM_ItemMallUse
{
    /// <summary>
    /// These members have no explicit values. Null is 0 and the rest count up in declared order, so
    /// inserting or reordering a member renumbers every later one.
    /// </summary>
    Null,
    Store,
    StonLotto,
    Revive,
    BuyAP,
    BuyMoney,
    ItemPackage,
    StonePackage,
    PetPackage,
    PetAttrBase,
    PVPRefresh,
    PVPChangeTarget,
    ArmorStrength,
    PetLotto,
    PetPVPRefresh,
    DungeonRewardUpgrade,
}

/// <summary>
/// 商城本月卡券功能
/// </summary>
public enum ENUM_ItemMallCardState
{
    Null,
    CanReceive,
    Received,
}


/// <summary>
/// 商品可用場所
/// </summary>
public enum ENUM_ItemMallReward
{
    Null,
    GiftBox,
    DropStone,
}


/// <summary>
/// 並非遊戲幣
/// </summary>
public enum ENUM_MoneyType
{
    NormalMoney=0,
    ItemMallMoney=1,
    Cash=2,//Cash = 商城1.點沒用 //ENUM_MoneyType.Cash
    APSP =3,//團隊Pts //ENUM_MoneyType.TeamPts
    Fame =4,//名望值 //ENUM_MoneyType.Fame
    None = -1
}

/// <summary>
/// 金錢可用場所
/// </summary>
public enum ENUM_MoneyUse
{
    Null,
    Store,
    StoneEnchance,
    StoneMerger,
    PetMerger,
    PetStrength,
    ArmorStrength,
}

/// <summary>
/// 金錢可用場所
/// </summary>
public enum ENUM_MoneyReward
{
    Null,
    GiftBox,
    StoreBuy,
    SellItem,
    Dungeon,
}


/// <summary>
/// 寶箱領取結果
/// </summary>
public enum ENUM_GetAccountRewardResult
{
    /// <summary>
    /// Result codes count up from Null = 0, with Success = 1. The order fixes every number.
    /// </summary>
    Null, Success, ConditionFaile, RewardPackageFull,RewardNotExist,
    CoolDownTime,
    UpdateError,
}



/// <summary>
/// 寶箱領取結果
/// </summary>
public enum ENUM_GetGiftResult
{
    Null, Success, DataError, FriendNotExist,FriendIDError,
    UpdateDBError, HasReceived, GiftNotExist,
}


/// <summary>
/// 序號領取結果
/// </summary>
public enum ENUM_GetSerialRewardResult
{
    /// <summary>
    /// Implicit numbering runs from Null = 0 to GiveToRewardPackError = 11. Adding a member
    /// anywhere but the end shifts the codes after it.
    /// </summary>
    Null, Success, SerialError, QueryError, UpdateError,
    SerialNotExist, HasReceived, GroupHasReceived, GiftBoxIDNotExist,
    RewardPackageFull, CoolDownTime, GiveToRewardPackError
}


/// <summary>
/// 禮物類型
/// </summary>
public enum ENUM_GiftType
{
    /// <summary>
    /// Gift kinds are explicit, from NULL = 0 to Pet = 8.
    /// </summary>
    NULL = 0,
    Item = 1,
    WeaponCard = 2,
    Money1 = 3,
    Money2 = 4,
    AP = 5,
    Exp = 6,
    Fame = 7,
    Pet = 8,
}


/// <summary>
/// LOBBY物件所處狀態
/// </summary>
public enum ENUM_LobbyState
{
	Null =0,
	EnterDungeon=1,
	ShowRole=2,
	ShowPet=3,
	ItemEnchange=4,
    CosplayRoom=5,
}

/// <summary>
/// Hero資料同步
/// </summary>
public enum ENUM_HeroSyncType
{
    /// <summary>
    /// Values start at 1, so the default 0 matches no member.
    /// </summary>
    Lv=1,
    Exp=2,
    State=3,
}

/// <summary>
/// 召喚型態
/// </summary>
public enum ENUM_LottoType
{
    /// <summary>
    /// Stone starts at 1, so the default 0 matches no member.
    /// </summary>
    Stone=1,
    Pet = 2,
    
}

/// <summary>
/// 物品類型: 道具, 武器, 防具等
/// </summary>
public enum ENUM_ItemType
{
	/// <summary> 全部 </summary>
	Null = -1,
	/// <summary> 道具  </summary>
	Item=0,
	/// <summary> 武器  </summary>
	Weapon=1,
	/// <summary> 防具  </summary>
	Armor=2,
	/// <summary> CountBind </summary>
	Max=3,

}

/// <summary>
/// 物品包包類型
/// </summary>
public enum ENUM_ItemBagType
{
    NULL = 0,
    Body = 1,
    Redeem = 2,
    OtherRoleEquip = 3,
    DungeonReward = 4,
    PVPTarget = 5,
    /// <summary>
    /// The last member is one past PVPTarget (5), so it counts the bag kinds.
    /// </summary>
    ENUM_ItemBagType_Max = 6,
}

/// <summary>
/// 寶物專用,排序分類順序
/// </summary>
/// MessageInfo, 寶物專用,排序分類順序
public enum ENUM_ItemSort
{
	Null = 0,
	Lv =1,
	Name=2,
	Attack=3,
	Attack_NoStone=4,
	StoneCount=5,
	MPCost=6,
	MPCost_NoStone=7,
	Defence=8,
	ItemType=9,
	ItemCount=10,

}

/// <summary>
/// 常規道具-類型
/// </summary>
public enum ENUM_NormalItemType
{
    /// <summary> 無效道具 </summary>
    Null = 0,
    /// <summary> 一般性道具 </summary>
    Normal = 1,
    /// <summary> 施放Debuff道具 </summary>
    CastBuff = 2,
    /// <summary>召喚寵物道具</summary>
    Pet = 3,
    /// <summary>獲得首飾盒道具</summary>
    GiftBox = 4,
    /// <summary>獲得隨機首飾盒道具</summary>
    RandGiftBox = 5,
    /// <summary> 施放技能道具 </summary>
    CastSkill = 6,
    ActiveItem = 7,
    /// <summary> 新增 Hero 經驗值1% </summary>
    AddExp = 8,
    /// <summary> 新增 Pet 經驗值1% </summary>
    AddPetExp = 9,

}


/// <summary>
/// Values run from 0 to 10 with no count member.
/// </summary>
public enum ENUM_MagicDebug
{

    AttackDmg = 0,
    HitRate = 1,
    CritsRate = 2,
    DmgDecRate = 3,
    DodgeRate = 4,
    UnCritsRate = 5,
    AtkDmg_SkillDmg=6,
    BullTypeRate=7,
    BullCountRate=8,
    LaserCountRate=9,
    Final_Dmg=10,
}

/// <summary>
/// 施放魔法效果類型
/// </summary>
public enum ENUM_MagicEffectType
{

    /// <summary>
    /// Null is 0, so an unset field holds Null.
    /// </summary>
    Null = 0,
    /// <summary> 施放魔法 </summary>
    Cast = 1,
    /// <summary> Object Delete </summary>
    Delete = 2,
    /// <summary> 命中效果 </summary>
    Hit = 3,
    /// <summary> 怪物死亡 </summary>
    Kill = 4,
}


/// <summary>
/// Values run from 0 to 5 with no Null member. An unset field holds Move.
/// </summary>
public enum ENUM_NGUIEffectType
{
    Move = 0,
    Scale = 1,
    Text = 2,
    Alpha = 3,

    Color = 4,
    Shake = 5,
}
