/// <summary>
/// Extension quest condition kinds, all implicit after Null 0, so HeroLevel is 1 and
/// FinishDungeon_Active is 26. Inserting a member shifts every later number.
/// </summary>
public enum ENUM_QuestExtensionType
{
	Null = 0,
	HeroLevel,
	KillMob,
    KillMobGroup,
    CastSkill ,
	GetMoney,
	GetBox,
	GetHPBall,
	GetMPBall,
	GetPetExpBall,
	GetStone,
	GetItem,
	FinishDungeon,
	FinishDungeon_InTime,
	FinishDungeon_InStar,
	DungeonFight_NoHitCount,
    DungeonFight_NoDeadCount,
	StoneMegerTimes,
	StoneFeedPetTimes ,
	UseItemTimes,
    PetLevel,
    PetTraining,
    PetStrengthen,
    FinishDungeon_Elite,
    FinishDungeon_PVP ,
    FinishDungeon_Normal,
    FinishDungeon_Active
}
