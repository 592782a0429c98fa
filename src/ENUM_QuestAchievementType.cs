/// <summary>
/// Quest achievement kinds grouped into numeric blocks by explicit starting values. Dungeon values
/// run 1 to 4, Fight 10 to 24, Pet 30 to 35, WeaponCard 40 to 43, Store 50 to 57, Active 60, PVP 70
/// to 76, Friend 80 to 85, Quest 90, and Other 100 to 102. Fight goes past 19, so the tens digit
/// does not identify a group. A new member inserted inside a block shifts every later implicit
/// value in it.
/// </summary>
public enum ENUM_QuestAchievementType
{
	Null = 0,
	Dungeon_Star,
	Dungeon_Score,
	Dungeon_Enter,
	Dungeon_ChStar,
	Fight_WeaponSkill = 10,
	Fight_PickMoney,
	Fight_KillMob,
	Fight_PickBox,
	Fight_PickRedStone,
	Fight_PickBlueStone,
	Fight_PickGreenStone,
    Fight_Dead,
    Fight_Revive,
    Fight_ItemSkill,
    Fight_ItemBuff,
    Fight_Fever,
	Fight_Combo,
    Fight_FriendAssist,
    Fight_KillObj ,
	Pet_Strengthen = 30,
	Pet_AttrFresh,
	Pet_FeedStone,
	Pet_Evolution,
	Pet_GetPet,
	Pet_PetOnFight,
	WeaponCard_Merger = 40,
	WeaponCard_GetCard,
	WeaponCard_Enchance,
	WeaponCard_CardSet,
	Store_BuyItem = 50,
	Store_SellItem,
	Store_GetItemMallMoney,
	Store_CostItemMallMoney,
	Store_CostMoney,
	Store_PackageSizeUp,
	Store_Lotto,
	Store_ChargeItemMallMoney,
	Active_Join = 60,
	PVP_Join = 70,
	PVP_Win,
	PVP_Lose,
	PVP_ChangeTarget,
	PVP_Refresh,
	PVP_PractiveSelf,
	PVP_PractiveWithFriehd,
	Friend_Invite = 80,
	Friend_GameFriend,
	Friend_Reject,
	Friend_GiveGift,
	Friend_ReceiveGift,
    Friend_DelFriend,
    Quest_Finish = 90,
    Other_CostApSp = 100,
    Other_GetReward,
    Other_GameRating
}
