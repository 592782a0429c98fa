/// <summary>
/// Integer packet identifiers, laid out in numeric blocks that each begin at an explicit value. A
/// member without its own value takes the previous member's value plus one. Adding or removing a
/// member therefore shifts every later implicit member up to the next explicit value. C# accepts
/// two members with the same value without error, so a shifted run can silently collide with the
/// next block. The CtoS, StoC, CtoChS, ChStoC, GStoCS, CStoGS or StoS part of a name is sometimes
/// the only difference between two members, as with the two RoleDataSetPosition members at 603 and
/// 604.
/// </summary>
public enum PacketID
{
	//Login Packet 1~9
	ENUM_JSONPG_CtoS_RequestLogin   = 1,
	/// <summary>
	/// Counting on from 1, LoginResult is 2, CreateAccount 3 and CreateAccountResult 4, so 5 to 9
	/// stay unused.
	/// </summary>
	ENUM_JSONPG_StoC_LoginResult,
    ENUM_JSONPG_CtoS_CreateAccount,
    ENUM_JSONPG_StoC_CreateAccountResult,


    //Game Packet 10~250
    ENUM_JSONPG_StoC_ChangeServer         = 10,
    /// <summary>
    /// ChangeServerLogin is 11 and ChangeServerLoginResult is 12.
    /// </summary>
    ENUM_JSONPG_CtoS_ChangeServerLogin,
    ENUM_JSONPG_StoC_ChangeServerLoginResult,

    ENUM_JSONPG_CtoS_GMCommand            = 20,
    /// <summary>
    /// SystemMsg is 21, directly below the explicit 22 that follows, so a member added here would
    /// share 22 with GetServerNowTime.
    /// </summary>
    ENUM_JSONPG_StoC_SystemMsg,

    ENUM_JSONPG_CtoS_GetServerNowTime   = 22,
    ENUM_JSONPG_StoC_ServerNowTime,

    //HeartBeat
    ENUM_JSONPG_StoC_Ping                 = 30,
	/// <summary>
	/// PingBack is 31, one below the explicit PingCheck at 32, so this run has no free slot either.
	/// </summary>
	ENUM_JSONPG_CtoS_PingBack,

	ENUM_JSONPG_CtoS_PingCheck            = 32,
	ENUM_JSONPG_StoC_PingCheckBack,


	//Game Server Info
	ENUM_JSONPG_StoC_GameServerInfo       = 51,

	//Account Data
	ENUM_JSONPG_StoC_AccountData          = 100,
	/// <summary>
	/// Runs on from 100: RoleSampleData is 101, LoginRole 102 and its result 103, CreateRole 104
	/// and its result 105, UpdateAccountData 106, DeleteRole 107 and DeleteRoleResult 108.
	/// </summary>
	ENUM_JSONPG_StoC_RoleSampleData,

	ENUM_JSONPG_CtoS_LoginRole,
	ENUM_JSONPG_StoC_LoginRoleResult,

	ENUM_JSONPG_CtoS_CreateRole,
	ENUM_JSONPG_StoC_CreateRoleResult,

	ENUM_JSONPG_StoC_UpdateAccountData,

	ENUM_JSONPG_CtoS_DeleteRole,
	ENUM_JSONPG_StoC_DeleteRoleResult,



	//Role Data
	ENUM_JSONPG_StoC_RoleSync_BaseRoleData= 200,

	ENUM_JSONPG_StoC_RoleSync_ItemData    = 220,  //三個position不要改
	/// <summary>
	/// Each member from ItemData at 220 adds one, so BindOpenID is 221, HP 222 and MP 223, and any
	/// insertion above them moves all three.
	/// </summary>
	ENUM_JSONPG_StoC_RoleSync_BindOpenID,
	ENUM_JSONPG_StoC_RoleSync_HP,
	ENUM_JSONPG_StoC_RoleSync_MP,
	ENUM_JSONPG_StoC_RoleSync_UnUsed2,
	ENUM_JSONPG_StoC_RoleSync_CardData,
	ENUM_JSONPG_StoC_RoleSync_PlayerAvatar,
	ENUM_JSONPG_StoC_RoleSync_DungeonData,
	ENUM_JSONPG_StoC_RoleSync_Value,
    ENUM_JSONPG_StoC_RoleSync_ItemBuff,
    ENUM_JSONPG_StoC_RoleSync_DropWeaponCard,
	ENUM_JSONPG_StoC_RoleSync_UnUsed5,
	ENUM_JSONPG_StoC_RoleSync_CoolDown,
	ENUM_JSONPG_StoC_RoleSync_ClientSetting,
	ENUM_JSONPG_CtoS_ClientUpdateSetting,
	ENUM_JSONPG_StoC_RoleSync_Hero,
	ENUM_JSONPG_StoC_RoleSync_StoreBuy,
	ENUM_JSONPG_StoC_RoleSync_RewardData,

	/// <summary>
	/// Counting on from 220, this member lands on 238, so the explicit 239 and 240 below are
	/// exactly what counting would give; one more member above this line would make this 239, the
	/// same value as ClientUpdateChannelNo.
	/// </summary>
	ENUM_JSONPG_StoC_RoleSync_Pet,                  //--->move to 1600
    //240被 ENUM_JSONPG_StoC_RoleSyncPetPVP 使用
	ENUM_JSONPG_CtoS_ClientUpdateChannelNo= 239,
	ENUM_JSONPG_StoC_RoleSyncPetPVP       = 240,
	/// <summary>
	/// Counting resumes from 240: Lv is 241, Hero_Value 242, ClientSetSelectedHeroID 243, and so on
	/// up to AddMP at 252, which leaves 253 to 259 free before APCountdown.
	/// </summary>
	ENUM_JSONPG_StoC_RoleSync_Lv,
	ENUM_JSONPG_StoC_RoleSync_Hero_Value,
	ENUM_JSONPG_CtoS_ClientSetSelectedHeroID,

	ENUM_JSONPG_StoC_RoleSyncWeaponCardBook,
	ENUM_JSONPG_StoC_RoleSyncWeaponCardBookFlag,

	ENUM_JSONPG_StoC_RoleSyncPetBook,
	ENUM_JSONPG_StoC_RoleSyncPetBookFlag,

	ENUM_JSONPG_StoC_RoleSyncGameRefreshEvent,
	ENUM_JSONPG_StoC_RoleSyncColdDown,

	ENUM_JSONPG_StoC_RoleSyncPetTraining,

	ENUM_JSONPG_StoC_RoleSync_AddHP,
	ENUM_JSONPG_StoC_RoleSync_AddMP,

	ENUM_JSONPG_StoC_RoleSync_APCountdown = 260,

	//Role Data Active
	ENUM_JSONPG_CtoS_QueryRoleInfo        = 270,
	/// <summary>
	/// The explicit 271 equals the value that counting on from 270 would give.
	/// </summary>
	ENUM_JSONPG_CtoS_GetGameRefreshEvent=271,

	ENUM_JSONPG_CtoS_GMCommandLite  = 297,
	ENUM_JSONPG_StoC_GMCommand          = 298,
	/// <summary>
	/// QueryRoleInfo through RoleSync_Done use 270, 271 and 297 to 299, so 272 to 296 are unused.
	/// </summary>
	ENUM_JSONPG_StoC_RoleSync_Done      = 299,
	//Dungeon Data 400~450
	ENUM_JSONPG_CtoS_CreateDungeon      = 400,
	/// <summary>
	/// Counting from 400, CreateDungeonResult is 401 and RunDungeon 402, and the run ends at
	/// ResetEliteDungeonConqureTimes 421, below the explicit 425.
	/// </summary>
	ENUM_JSONPG_StoC_CreateDungeonResult,

	ENUM_JSONPG_CtoS_RunDungeon,

	ENUM_JSONPG_StoC_DungeonMap_Info,
	ENUM_JSONPG_StoC_DungeonMobData,

	ENUM_JSONPG_StoC_DungeonFinish,

	ENUM_JSONPG_StoC_DungeonNotUse7,

	ENUM_JSONPG_CtoS_BackToGameServer,

	ENUM_JSONPG_CtoS_PlayerRequestRevive,
	ENUM_JSONPG_StoC_PlayerRevive,

	ENUM_JSONPG_CtoS_DungeonPauseTime,

	ENUM_JSONPG_StoC_DungeonPVPTargetRole,
	ENUM_JSONPG_StoC_ActiveDungeonFail,

	ENUM_JSONPG_CtoS_PlayerContinueDungeon,
	ENUM_JSONPG_StoC_PlayerContinueDungeonResult,
	ENUM_JSONPG_StoC_WeekCompaignList,
	ENUM_JSONPG_StoC_DayCompaignList,

	ENUM_JSONPG_CtoS_BeginCompaign,
	ENUM_JSONPG_StoC_BeginCompaignResult,

	ENUM_JSONPG_StoC_CompaignInfo,

	ENUM_JSONPG_CtoS_UnlockEliteDungeon,
	ENUM_JSONPG_CtoS_ResetEliteDungeonConqureTimes,

	ENUM_JSONPG_StoC_SetPVPDungeonTime    = 425,
	/// <summary>
	/// PVPDungeonFail is 426.
	/// </summary>
	ENUM_JSONPG_StoC_PVPDungeonFail,

	ENUM_JSONPG_StoC_DungeonScore         = 440,
	/// <summary>
	/// KillMob is 441, PickupItem 442, DungeonBossWarringTime 443 and PlayerCastSkill 444, leaving
	/// 445 to 449 free before 450.
	/// </summary>
	ENUM_JSONPG_StoC_DungeonScore_KillMob,
	ENUM_JSONPG_StoC_DungeonScore_PickupItem,

	ENUM_JSONPG_CtoS_DungeonBossWarringTime,
	ENUM_JSONPG_CtoS_PlayerCastSkill,

	ENUM_JSONPG_StoC_StoryModeDataFinish  = 450,

	//StoryMode 460 拉 utility && petpvp
	ENUM_JSONPG_CtoS_StoryMode_DelGameObjID = 460,
	/// <summary>
	/// PlayerDead is 461, PlayerHeroDead 462, PetPVP_PetDead 463 and PetPVP_StageFinish 464.
	/// </summary>
	ENUM_JSONPG_CtoS_StoryMode_PlayerDead,
	ENUM_JSONPG_CtoS_StoryMode_PlayerHeroDead,
	ENUM_JSONPG_CtoS_PetPVP_PetDead,
	ENUM_JSONPG_StoC_PetPVP_StageFinish,

	//Dungeon Reward 470~500
	ENUM_JSONPG_CtoS_RequestCalDungeonReward= 470,
	ENUM_JSONPG_CtoS_RequestDungeonRewardGainExp,
	ENUM_JSONPG_CtoS_RequestCalDungeonRewardForRealDropItem,
	/// <summary>
	/// The explicit 473 matches what counting from 470 gives, as does 480 for GetDungeonReward;
	/// WeaponCard is then 474 and GainExpResult 479.
	/// </summary>
	ENUM_JSONPG_StoC_DungeonReward          = 473,
	ENUM_JSONPG_StoC_DungeonReward_WeaponCard,
	ENUM_JSONPG_StoC_DungeonReward_Done,
	ENUM_JSONPG_StoC_DungeonRewardExpPerRank,
	ENUM_JSONPG_StoC_DungeonRewardGainExpFirstTime,
	ENUM_JSONPG_StoC_DungeonReward_RealDropItem_Done,
	ENUM_JSONPG_StoC_DungeonRewardGainExpResult,
	ENUM_JSONPG_CtoS_GetDungeonReward       = 480,
	ENUM_JSONPG_StoC_GetDungeonRewardDown,

	ENUM_JSONPG_StoC_ReturnLobby          = 490,

	ENUM_JSONPG_StoC_DungeonChessInfo     = 501,
	/// <summary>
	/// DungeonChessInfoDone is 502.
	/// </summary>
	ENUM_JSONPG_StoC_DungeonChessInfoDone,

	//RoleData 600~1000
	ENUM_JSONPG_StoC_PlayerRoleGameObjID  = 600,
	/// <summary>
	/// NewRoleData is 601 and RoleDead 606, with the CtoS and StoC RoleDataSetPosition members at
	/// 603 and 604.
	/// </summary>
	ENUM_JSONPG_StoC_NewRoleData,
	ENUM_JSONPG_StoC_DelRoleData,
	ENUM_JSONPG_CtoS_RoleDataSetPosition,
	ENUM_JSONPG_StoC_RoleDataSetPosition,
	ENUM_JSONPG_StoC_RoleDataMoveTo,
	ENUM_JSONPG_StoC_RoleDead,

	//Magic Object
	ENUM_JSONPG_StoC_CreateMagicObj_Role        = 700,
	ENUM_JSONPG_StoC_CreateMagicObj_Fire,
	ENUM_JSONPG_StoC_CreateMagicObj_Thunder,
	ENUM_JSONPG_StoC_CreateMagicObj_Ice,
	ENUM_JSONPG_StoC_CreateMagicObj_FireThunder,
	ENUM_JSONPG_StoC_CreateMagicObj_MultiBullet,
	ENUM_JSONPG_StoC_CreateMagicObj_Moon,
	ENUM_JSONPG_StoC_CreateMagicObj_Explode,
	ENUM_JSONPG_StoC_CreateMagicObj_Track,
	ENUM_JSONPG_StoC_CreateMagicObj_Radar,
	ENUM_JSONPG_StoC_CreateMagicObj_Timer,
  /// <summary>
  /// Trap is 711, and Link ends this run at 715, well below DeleteMagicObj at 750.
  /// </summary>
  ENUM_JSONPG_StoC_CreateMagicObj_Trap,
  ENUM_JSONPG_StoC_CreateMagicObj_Ground,
  ENUM_JSONPG_StoC_CreateMagicObj_Shell,
  ENUM_JSONPG_StoC_CreateMagicObj_Vortex,
  ENUM_JSONPG_StoC_CreateMagicObj_Link,


  ENUM_JSONPG_StoC_DeleteMagicObj             = 750,
	/// <summary>
	/// Position is 751, and the run counts up to Timer at 755.
	/// </summary>
	ENUM_JSONPG_StoC_UpdateMagicObj_Position,
	ENUM_JSONPG_StoC_UpdateMagicObj_EffectForce,
	ENUM_JSONPG_StoC_UpdateMagicObj_Moon,
	ENUM_JSONPG_StoC_UpdateMagicObj_Explode,
	ENUM_JSONPG_StoC_UpdateMagicObj_Timer,

	ENUM_JSONPG_StoC_AttackInfo                 = 780, //傷害資訊
	ENUM_JSONPG_CtoS_CastMagic                  = 790,
	/// <summary>
	/// CancelCastMagic is 791 and UpdateCastMagic is 792.
	/// </summary>
	ENUM_JSONPG_CtoS_CancelCastMagic,
	ENUM_JSONPG_CtoS_UpdateCastMagic,

	//Wechat
	ENUM_JSONPG_CtoS_RequestBindOpenID   =801,
	ENUM_JSONPG_StoC_RequestBindOpenIDResult,

	//Item Data 900~1000
	ENUM_JSONPG_CtoS_ItemExchange               = 900,
	/// <summary>
	/// EquipExchange is 901, and the run counts up to OpenRandGiftBox at 908.
	/// </summary>
	ENUM_JSONPG_CtoS_EquipExchange,
	ENUM_JSONPG_CtoS_ItemBodyApart,
	ENUM_JSONPG_CtoS_ItemBankApart,
	ENUM_JSONPG_CtoS_DeleteItemBody,
	ENUM_JSONPG_CtoS_UseItemByDBFID,
	ENUM_JSONPG_StoC_UseItemResult,
	ENUM_JSONPG_StoC_OpenGiftBox,
	ENUM_JSONPG_StoC_OpenRandGiftBox,

	ENUM_JSONPG_CtoS_EquipItem                  = 950,
	/// <summary>
	/// ItemEnchance is 951 and its result is 952.
	/// </summary>
	ENUM_JSONPG_CtoS_ItemEnchance,
	ENUM_JSONPG_StoC_ItemEnchanceResult,

	//Healing Item
	ENUM_JSONPG_StoC_CreateHealingBall = 1000,
	/// <summary>
	/// DeleteHealingBall is 1001, and the run counts up to GetHealingBall at 1004.
	/// </summary>
	ENUM_JSONPG_StoC_DeleteHealingBall,
	ENUM_JSONPG_StoC_UpdateHealingBall_Position,
	ENUM_JSONPG_CtoS_StoryMode_GetHealing,
	ENUM_JSONPG_StoC_GetHealingBall,

	//Drop Item
	ENUM_JSONPG_StoC_CreateDropItem  = 1050,
	/// <summary>
	/// DeleteDropItem is 1051, and the run counts up to SetFullCombeSkill at 1055.
	/// </summary>
	ENUM_JSONPG_StoC_DeleteDropItem,
	ENUM_JSONPG_CtoS_PickUpItem,
	ENUM_JSONPG_StoC_PickUpItemResult,
	ENUM_JSONPG_StoC_DungeonDropInfo,
	ENUM_JSONPG_StoC_SetFullCombeSkill,

	//Weapon Card
	ENUM_JSONPG_CtoS_EquipCardToWeapon = 1100,
    /// <summary>
    /// MergerWeaponCard is 1101, WeaponCardLotto 1102 and its result 1103.
    /// </summary>
    ENUM_JSONPG_CtoS_MergerWeaponCard,
	ENUM_JSONPG_CtoS_WeaponCardLotto,
	ENUM_JSONPG_StoC_WeaponCardLottoResult,

	//Quest
	ENUM_JSONPG_StoC_QuestPackUpdate    = 1200,
	/// <summary>
	/// Counting from 1200, this run ends with GetDailyTargetTreasureFinish at 1217.
	/// </summary>
	ENUM_JSONPG_CtoS_GetQuestReward,
	ENUM_JSONPG_CtoS_CastWeaponStoneSkill,
	ENUM_JSONPG_StoC_GetQuestRewardFinish,
	ENUM_JSONPG_CtoS_GetDailyQuestReward,
	ENUM_JSONPG_StoC_GetDailyQuestRewardFinish,
	ENUM_JSONPG_CtoS_GetAchievementReward,
	ENUM_JSONPG_StoC_GetAchievementRewardFinish,
	ENUM_JSONPG_CtoS_GetStoneBookReward, 						//世界石圖鑑
	ENUM_JSONPG_StoC_GetStoneBookRewardResult,					//世界石圖鑑
	ENUM_JSONPG_CtoS_GameRatingFinish,								//給予心願單
	ENUM_JSONPG_CtoS_GetPetBookReward,							//寵物圖鑑
	ENUM_JSONPG_StoC_GetPetBookRewardResult,						//寵物圖鑑
	ENUM_JSONPG_CtoS_GetItemMallCardReward,						//月卡
	ENUM_JSONPG_StoC_GetItemMallCardRewardResult,
	ENUM_JSONPG_StoC_GiveExtensionQuestFaile,						//extensionquest_gamedb
	ENUM_JSONPG_CtoS_GetDailyTargetTreasure,						//每日累充
	ENUM_JSONPG_StoC_GetDailyTargetTreasureFinish,

	//Store
	ENUM_JSONPG_CtoS_Store_BuyItem      = 1400,
	ENUM_JSONPG_StoC_Store_BuyItemDone,
	ENUM_JSONPG_CtoS_Store_RedeemDataRequest,
	/// <summary>
	/// The explicit 1404 skips 1403, and the members after it count on to SellBackpackItem at 1410.
	/// </summary>
	ENUM_JSONPG_CtoS_Store_RedeemItem 	= 1404,
	ENUM_JSONPG_StoC_Store_RedeemDataUpdateFlag,
	ENUM_JSONPG_CtoS_Store_GetStoreItemList,
	ENUM_JSONPG_StoC_Store_AllStoreItemList,
	ENUM_JSONPG_StoC_Store_UpdateStoreItem,
	ENUM_JSONPG_StoC_Store_ServerStoreItemUpdate,
	ENUM_JSONPG_CtoS_Store_SellBackpackItem,

	//Pet
	ENUM_JSONPG_StoC_AddNewPet          = 1600,
	ENUM_JSONPG_StoC_SummonPet,
	ENUM_JSONPG_StoC_DeSummonPet,
	ENUM_JSONPG_CtoS_SetUsedPetState,
	ENUM_JSONPG_CtoS_DelPet,
	ENUM_JSONPG_CtoS_PetMerger,
	ENUM_JSONPG_CtoS_SetPVPPetPos,

	ENUM_JSONPG_CtoS_RefreshPetAttr,
	/// <summary>
	/// The explicit 1609 skips 1608, so PetLotto follows at 1610 and PetEvolutionResult ends the
	/// run at 1614.
	/// </summary>
	ENUM_JSONPG_CtoS_PetAttrStrengthen     = 1609,

	ENUM_JSONPG_CtoS_PetLotto,
	ENUM_JSONPG_StoC_PetLottoResult,

  ENUM_JSONPG_CtoS_PetLockState,

	ENUM_JSONPG_CtoS_PetEvolution,
	ENUM_JSONPG_StoC_PetEvolutionResult,

  //PetTraining= 1650
	ENUM_JSONPG_CtoS_PetTrainingFindPath = 1650,
	/// <summary>
	/// The two GetPetTrainingStepReward members differ only by prefix and take 1653 and 1654, and
	/// the run ends at 1659.
	/// </summary>
	ENUM_JSONPG_StoC_PetTrainingFindPathResult,

	ENUM_JSONPG_CtoS_PetTrainingBeing,
	ENUM_JSONPG_CtoS_GetPetTrainingStepReward,
	ENUM_JSONPG_StoC_GetPetTrainingStepReward,
	ENUM_JSONPG_CtoS_PetTrainingFinishNow,
	ENUM_JSONPG_CtoS_PetTrainingSetPet,
	ENUM_JSONPG_CtoS_PetTrainingRefreshCount,
	ENUM_JSONPG_CtoS_PetTrainingResetAllPet,
	ENUM_JSONPG_CtoS_PetTrainingUnlockPetSlot,

  //MallData 1701~1800
	ENUM_JSONPG_CtoS_UseItemMallMoney   = 1701,
	/// <summary>
	/// Both values here are explicit, and each reward pair below counts up from its own start, for
	/// example 1760 to 1763.
	/// </summary>
	ENUM_JSONPG_CtoS_CheckPurchase      = 1702,
  
  ENUM_JSONPG_CtoS_ReceiveReward      = 1750,
	ENUM_JSONPG_StoC_ReceiveReward_Result,

	ENUM_JSONPG_CtoS_CheckAccountReward = 1760,
	ENUM_JSONPG_StoC_AccountReward,
	ENUM_JSONPG_CtoS_ReceiveAccountReward,
	ENUM_JSONPG_StoC_ReceiveAccountReward_Result,
	
	ENUM_JSONPG_CtoS_ReceiveSerialReward = 1770,
	ENUM_JSONPG_StoC_ReceiveSerialReward_Result,

	//Chat Packet 5000+
	//Login Chat Server
	ENUM_JSONPG_StoC_LoginChatServer    = 5000,

	//Server Channel Data
	ENUM_JSONPG_ChStoC_ChannelInfo      = 5001,
	/// <summary>
	/// ChangeChannel is 5002, and UpdateAchievementQuest ends this run at 5006.
	/// </summary>
	ENUM_JSONPG_CtoChS_ChangeChannel,
	ENUM_JSONPG_ChStoC_ChangeChannelResult,
	ENUM_JSONPG_CtoChS_GetChannelState,
	ENUM_JSONPG_ChStoC_ChannelState,
	ENUM_JSONPG_CStoGS_UpdateAchievementQuest,

	//Chat
	ENUM_JSONPG_ChStoC_ChannelMsg       = 5010,
	ENUM_JSONPG_CtoChS_ChannelMsg,

	ENUM_JSONPG_CtoChS_SendMsgToPlayer  = 5020,
	ENUM_JSONPG_ChsToC_RevcMsgFromPlayer,
	ENUM_JSONPG_ChsToC_SendMsgToPlayerResult,

	ENUM_JSONPG_CtoChS_SendWorldMsg     = 5030,
	ENUM_JSONPG_ChsToC_RevcWorldMsg,

	ENUM_JSONPG_CtoChS_SendGuildMsg     = 5040,
	ENUM_JSONPG_ChsToC_RevcGuildMsg,

	ENUM_JSONPG_ChsToC_RevcSysChannelMsg = 5051,
	/// <summary>
	/// RevcSysChannelMsgEx is 5052.
	/// </summary>
	ENUM_JSONPG_ChsToC_RevcSysChannelMsgEx,

	//PVP Data
	ENUM_JSONPG_GStoCS_RolePVPData      = 5101,
	ENUM_JSONPG_CtoChS_StartPVP,
	ENUM_JSONPG_CStoGS_StartPVPDungeon,
	ENUM_JSONPG_CStoGS_GetRolePVPData,

	/// <summary>
	/// The explicit 5105 equals what counting on from 5101 gives.
	/// </summary>
	ENUM_JSONPG_CtoS_GetRoleFullData    = 5105,

	/// <summary>
	/// DataItem is 5111, and the run counts up to DataFinish at 5115.
	/// </summary>
	ENUM_JSONPG_StoS_RolePVPDungeonDataBase     = 5110,
	ENUM_JSONPG_StoS_RolePVPDungeonDataItem,
	ENUM_JSONPG_StoS_RolePVPDungeonDataHero,
	ENUM_JSONPG_StoS_RolePVPDungeonDataPet,
	ENUM_JSONPG_StoS_RolePVPDungeonDataPetPVP,
	ENUM_JSONPG_StoS_RolePVPDungeonDataFinish,

	ENUM_JSONPG_CtoChS_RequestRolePVPData       = 5150,
	ENUM_JSONPG_ChStoC_RolePVPData,
	ENUM_JSONPG_CtoChS_PickupPVPTarget,
	ENUM_JSONPG_CtoS_StartPVPPractice,
	ENUM_JSONPG_CtoS_RequestChangePVPTarget,
	/// <summary>
	/// Same name after the prefix as the member above, so the two are told apart only by 5154 and
	/// 5155.
	/// </summary>
	ENUM_JSONPG_GStoCS_RequestChangePVPTarget,
	ENUM_JSONPG_CtoChS_GetHelpRoleList,
	ENUM_JSONPG_GStoCS_ResetHelpRole,

	//PVP Rank
	ENUM_JSONPG_CtoChS_GetPVPRank		= 5200,
	ENUM_JSONPG_CtoChS_GetPVPRankReward,
	ENUM_JSONPG_CStoGS_GivePVPRankRewardToPlayer,
	ENUM_JSONPG_GStoCS_SortPVPRankByGM,
	/// <summary>
	/// This StoC GetPVPRankReward is 5204, while the CtoChS one is 5201.
	/// </summary>
	ENUM_JSONPG_StoC_GetPVPRankReward,
	ENUM_JSONPG_CtoChS_QueryRolePVPDataByAccountName,
	ENUM_JSONPG_CStoGS_GivePlayerGiftFromFriend,

	//PetFriend
	ENUM_JSONPG_CtoChS_RequestFriendPet     = 5221,
	ENUM_JSONPG_ChStoC_RequestFriendPetResult,

	ENUM_JSONPG_CtoChS_RequestAssertFriendPetList,
	ENUM_JSONPG_ChStoC_AssertedFriendPetList,

	ENUM_JSONPG_ChStoC_ResetAssertedFriendPetList,
	ENUM_JSONPG_CtoChS_SetUseFriendPet,
	ENUM_JSONPG_GStoCS_ResetFriendPetListByGM,
	ENUM_JSONPG_CtoChS_SetFriendTalk,
	
	/// <summary>
	/// A single explicit value, and the friend members start again at 5310.
	/// </summary>
	ENUM_JSONPG_CtoS_SetPetPVPTeam          = 5250,
	//game friend
	ENUM_JSONPG_CtoChS_RequestGameFriendData = 5310,
	ENUM_JSONPG_ChStoC_GameFriendList,
	ENUM_JSONPG_CtoChS_RequestGameFriendApplyData,
	ENUM_JSONPG_CtoChS_RequestFBFriendData,
	ENUM_JSONPG_CtoChS_AddFBFriendData,

	ENUM_JSONPG_CtoChS_QueryFriendExist			= 5320,
	ENUM_JSONPG_ChStoC_QueryFriendExistResult,
	ENUM_JSONPG_CtoChS_ApplyToBeAFriend,
	ENUM_JSONPG_ChStoC_ApplyToBeAFriendResult,
	ENUM_JSONPG_CtoChS_AggreeBeAFriend,
	ENUM_JSONPG_ChStoC_AggreeBeAFriendResult,
	ENUM_JSONPG_CtoChS_DelApplyToBeAFriend,
	ENUM_JSONPG_ChStoC_DelApplyToBeAFriendResult,
	ENUM_JSONPG_CtoChS_DelGameFriend,
	ENUM_JSONPG_ChStoC_DelGameFriendResult,

	ENUM_JSONPG_CtoChS_SendGiftToFriend			= 5350,
	ENUM_JSONPG_ChStoC_SendGiftToFriendResult,
	ENUM_JSONPG_CtoChS_ReceiveGiftFromFriend,
	ENUM_JSONPG_ChStoC_ReceiveGiftFromFriendResult,
	ENUM_JSONPG_CtoChS_GetHaveSendGiftList,
	ENUM_JSONPG_ChStoC_SendHaveSendGiftList,
	ENUM_JSONPG_CtoChS_GetMyGiftList,
	/// <summary>
	/// SendMyGiftList is 5357, the highest value in the enum.
	/// </summary>
	ENUM_JSONPG_ChStoC_SendMyGiftList,
	/// <summary>
	/// Zero is also the default value of any PacketID that is never assigned. Its place at the end
	/// does not change its value, and no other member is 0 because the first explicit value is 1.
	/// </summary>
	JSONPC2S_Invalid = 0
}
