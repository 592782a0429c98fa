/// <summary>
/// Daily target kinds with Null 0; SignIn is 1, the last one, Dungeon_ItemUsed, is 17.
/// </summary>
public enum ENUM_QuestDailyTargetType
{
	Null = 0,
	SignIn,
	BuyAP,
	BuyMoney,
	DungeonCount,
	EliteDungeonCount,
	StoneMerger,
	PetMerger,
	PetStrengthen,
	PetLevelUp,
	FriendLotto,
    CampaignWeek,
    CampaignDay,
    CostItemMallMoney,
    HeroPVP,
    PetPVP,
    PetTraining,
    Dungeon_ItemUsed
}
