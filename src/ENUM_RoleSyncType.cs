/// <summary>
/// Role fields to sync, numbered by order from NowSelectedHeroID 1 to GMVIPLevel 23, with no member
/// for 0.
/// </summary>
public enum ENUM_RoleSyncType
{
	NowSelectedHeroID = 1,
	AP,
	Exp,
	BodyMoney,
	PVPPetPos,
	Fame,
	SP,
	ItemMallMoney,
	ItemMallMoneyGift,
	ItemMallMoneySum,
	MaxItemBody,
	MaxItemBank,
    VIPLevel,
    MaxWeaponCard,
    PVPChallengeCount,
    PVPRefreshCount,
    PVPScore,
    DailyQuestCount,
    DailyQuestID,
    DoubleQuestCount,
    DoubleQuestID,
    MaxPet,
    GMVIPLevel
}
