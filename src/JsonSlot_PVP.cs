/*
 * Routes PVP and friend-pet replies and sends PVP requests. Incoming role PVP data is flattened
 * into one S_RolePVPQueryData with a nested S_PetData. That object is then dispatched by
 * emGameSystem to a challenge panel, a rank panel, the role system or the friend system. Other
 * listeners forward reward and friend-pet results to the gift-box UI, the lobby system and the
 * friend system. The static senders build one packet each: most go out through SendToCh, while
 * StartPVPPractice, GetRoleFullData and SetPetPVPTeam use send.
 */
using UnityEngine;
using GameFramework;
using System;

public class JsonSlot_PVP : BaseHandler
{
	public JsonSlot_PVP(NetGameApplication gameApplication) : base(gameApplication)
	{}

	/// <summary>
	/// Each call ties a PacketID to the payload type the handler expects and to the method that
	/// receives it. A packet arrives at a handler below only if it is registered here.
	/// </summary>
	protected override void initServerHandler()
	{
		registerServerListener((int)PacketID.ENUM_JSONPG_ChStoC_RolePVPData, typeof(JSONPG_ChStoC_RolePVPData), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_ChStoC_RolePVPData));
		registerServerListener((int)PacketID.ENUM_JSONPG_StoC_GetPVPRankReward, typeof(JSONPG_StoC_GetPVPRankReward), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetPVPRankReward));
		registerServerListener((int)PacketID.ENUM_JSONPG_ChStoC_RequestFriendPetResult, typeof(JSONPG_ChStoC_RequestFriendPetResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_ChStoC_RequestFriendPetResult));
		registerServerListener((int)PacketID.ENUM_JSONPG_ChStoC_AssertedFriendPetList, typeof(JSONPG_ChStoC_AssertedFriendPetList), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_ChStoC_AssertedFriendPetList));
		registerServerListener((int)PacketID.ENUM_JSONPG_ChStoC_ResetAssertedFriendPetList, typeof(JSONPG_ChStoC_ResetAssertedFriendPetList), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_ChStoC_ResetAssertedFriendPetList));
	}

	/// <summary>
	/// Every reply is copied into a fresh S_RolePVPQueryData before the switch, so each case gets
	/// the same fully built object whatever consumer it feeds.
	/// </summary>
	private void _JSONPG_ChStoC_RolePVPData(object data)
	{
		JSONPG_ChStoC_RolePVPData v = data as JSONPG_ChStoC_RolePVPData;
		S_RolePVPQueryData RolePVPData = new S_RolePVPQueryData();
		RolePVPData.Rank = v.Rank;
		RolePVPData.FriendID = v.FriendID;
		RolePVPData.WorldID = v.WorldID;
		RolePVPData.RoleDBID = v.RoleDBID;
		RolePVPData.RoleName = v.RoleName;
		RolePVPData.AccountName = v.AccountName;
		RolePVPData.PVPScore = v.PVPScore;
		RolePVPData.Hero1Lv = v.Hero1Lv;
		RolePVPData.Hero2Lv = v.Hero2Lv;
		RolePVPData.PetCount = v.PetCount;
		RolePVPData.Talk = v.Talk;
		RolePVPData.PetPVPAttackVal = v.PetPVPAttackVal;
		RolePVPData.PetPVPDefendVal = v.PetPVPDefendVal;
		RolePVPData.PetPVPAttackLvAvg = v.PetPVPAttackLvAvg;
		RolePVPData.PetPVPDefendLvAvg = v.PetPVPDefendLvAvg;
		RolePVPData.PetPVPTotalWinCount = v.PetPVPTotalWinCount;
		RolePVPData.PetPVPRank = v.PetPVPRank;
		//--- 寵物資料
		RolePVPData.pPetData = new S_PetData();
		// The packet carries only part of the pet record. The rest gets fixed values here:
		// position and PVP game object -1, unlocked, and zero refresh, evolution and
		// base-attribute counts.
		RolePVPData.pPetData.iPos = -1;
		RolePVPData.pPetData.iPetID = v.iPetID;
		RolePVPData.pPetData.bLocked = 0;
		RolePVPData.pPetData.iExp = v.iExp;
		RolePVPData.pPetData.iExpLv = v.iExpLv;
		RolePVPData.pPetData.iStoneExp = v.iStoneExp;
		RolePVPData.pPetData.iStoneLv = v.iStoneExpLv;
		RolePVPData.pPetData.iUsedHeroID = -1; // 休息狀態
		RolePVPData.pPetData.iRefreshAttrCount = 0;
		RolePVPData.pPetData.iEvolutionCount = 0;
		RolePVPData.pPetData.iAttrBaseValue = 0;
		RolePVPData.pPetData.iPVPGameObjID = -1;
		RolePVPData.pPetData.iAttack_Sum = v.iAttack_Sum;
		RolePVPData.pPetData.iAttack_Last = v.iAttack_Last;
		RolePVPData.pPetData.iFocus_Sum = v.iFocus_Sum;
		RolePVPData.pPetData.iFocus_Last = v.iFocus_Last;
		RolePVPData.pPetData.iExplosive_Sum = v.iExplosive_Sum;
		RolePVPData.pPetData.iExplosive_Last = v.iExplosive_Last;
		RolePVPData.pPetData.iMaxAP_Sum = v.iMaxAP_Sum;
		RolePVPData.pPetData.iDefine_Sum = v.iDefine_Sum;
		RolePVPData.pPetData.iAgility_Sum = v.iAgility_Sum;
		RolePVPData.pPetData.iStamina_Sum = v.iStamina_Sum;
		// emGameSystem tells which request this reply answers. A value with no case falls out of
		// the switch, and the built object is dropped.
		switch(v.emGameSystem)
		{
		case ENUM_RolePVPData_GameSystem.PickupPVPTarget:
			UI_PVPChallenge.Instance.SetChallengeTarget(RolePVPData);
			break;
		// Rank panels are updated only while visible, whereas the challenge-target setters run
		// regardless of visibility.
		case ENUM_RolePVPData_GameSystem.PVPRank:
			if(UI_PVPRank.Instance.IsVisible())
				UI_PVPRank.Instance.UpdateRankData(RolePVPData);
			break;
		case ENUM_RolePVPData_GameSystem.PetPVPRank:
			if(UI_PVPPetRank.Instance.IsVisible())
				UI_PVPPetRank.Instance.UpdateRankData(RolePVPData);
			break;
		case ENUM_RolePVPData_GameSystem.PickupPetPVPTarget:
			UI_PVPTargetPet.Instance.SetChallengeTarget(RolePVPData);
			break;
		case ENUM_RolePVPData_GameSystem.Self:
			// For the player's own data, nothing happens unless the role system already holds
			// local role data. The early return then skips the sync and every UI update below.
			C_RoleDataEx RoleDataEx = Project1App.RoleSys().GetRoleData();
			
			if(RoleDataEx == null)
				return;

			// The sync runs before the pet-target refresh so that RefreshUI sees the new values.
			Project1App.RoleSys().SyncRolePVPQueryData(RolePVPData);

			if(UI_PVPTargetPet.Instance.IsVisible())
				UI_PVPTargetPet.Instance.RefreshUI();

			// Any nonzero GetPVPReward turns the reward state on; for example, 2 gives true and 0
			// gives false.
			UI_PVPReward.Instance.SetRewardState( v.GetPVPReward != 0 ? true : false );

			UI_FriendQuery.Instance.SetPlayerFriendID(v.FriendID.ToString());

			// The SDK login call runs only when the operator type contains "TT" anywhere in the
			// string. It runs again on every Self reply that passes the null check.
			if(C_ResourceControl.NowOperatorType.IndexOf("TT") >= 0)
			{
				PrivaTixSDK.Instance.LoginGame();
			}
			break;
		case ENUM_RolePVPData_GameSystem.QueryByAccountName:
			Project1App.instance.FriendSys.UpdateRolePVPData(RolePVPData);
			break;
		case ENUM_RolePVPData_GameSystem.QueryByFriendID:
			// Reaching this case always reports success (true) along with the data.
			Project1App.instance.FriendSys.QueryByFriendIDResult(true, RolePVPData);
			break;
		case ENUM_RolePVPData_GameSystem.HelpRole:
			// v.Pos tells the friend system where to store this help-role entry. The friend list
			// is redrawn only if it is on screen.
			Project1App.instance.FriendSys.AddHelpRoleData(v.Pos, RolePVPData);
			
			if(UI_FriendList.Instance.IsVisible())
				UI_FriendList.Instance.RefreshUI();
			break;
		}
	}

	/// <summary>
	/// Passes the reported rank and gift box ID straight to the gift-box panel.
	/// </summary>
	private void _JSONPG_StoC_GetPVPRankReward(object data)
	{
		JSONPG_StoC_GetPVPRankReward v = data as JSONPG_StoC_GetPVPRankReward;
		UI_ShowGiftBox.Instance.ShowGiftBox_ForPVPRank(v.PVPRank, v.GiftBoxID);
	}

	private void _JSONPG_ChStoC_RequestFriendPetResult(object data)
	{
		JSONPG_ChStoC_RequestFriendPetResult v = data as JSONPG_ChStoC_RequestFriendPetResult;
		// Hands the raw result code and account name to the lobby system without interpreting
		// them.
		Project1App.instance.LobbySystem.OnChat_RequestFriendPetResult(v.result, v.AccountName);
	}

	private void _JSONPG_ChStoC_AssertedFriendPetList(object data)
	{
		JSONPG_ChStoC_AssertedFriendPetList v = data as JSONPG_ChStoC_AssertedFriendPetList;
		// Only the account name is passed on to the friend system.
		Project1App.instance.FriendSys.SyncAssertFriendPetList(v.AccountName);
	}

	private void _JSONPG_ChStoC_ResetAssertedFriendPetList(object data)
	{
		JSONPG_ChStoC_ResetAssertedFriendPetList v = data as JSONPG_ChStoC_ResetAssertedFriendPetList;
	}

	/// <summary>
	/// Each static sender creates a new packet, copies its arguments in and sends it. None of them
	/// reads a reply or changes local state.
	/// </summary>
	public static void RequestRolePVPData(int WorldID, int RoleDBID)
	{
		JSONPG_CtoChS_RequestRolePVPData v = new JSONPG_CtoChS_RequestRolePVPData();
		v.WorldID = WorldID;
		v.RoleDBID = RoleDBID;
		VeldavelServerService.SendToCh(v);
	}

	/// <summary>
	/// PracticeMode travels as an int, 1 for true and 0 for false.
	/// </summary>
	public static void StartPVP(int TargetWorldID, int TargetRoleDBID, bool bPractice, int[] BuffItemIDs, ENUM_PVPType emType)
	{
		JSONPG_CtoChS_StartPVP v = new JSONPG_CtoChS_StartPVP();
		v.TargetWorldID = TargetWorldID;
		v.TargetRoleDBID = TargetRoleDBID;
		v.PracticeMode = bPractice ? 1 : 0;
		v.BuffItemIDs = BuffItemIDs;
		v.emPVPType = emType;
		VeldavelServerService.SendToCh(v);
	}

	/// <summary>
	/// bChangeTarget defaults to false, so a plain call sends 0.
	/// </summary>
	public static void PickupPVPTarget(ENUM_PVPType emPVPType, bool bChangeTarget = false)
	{
		JSONPG_CtoChS_PickupPVPTarget v = new JSONPG_CtoChS_PickupPVPTarget();
		v.emPVPType = emPVPType;
		v.bChangeTarget = bChangeTarget ? 1 : 0;
		VeldavelServerService.SendToCh(v);
	}

	/// <summary>
	/// Unlike StartPVP with bPractice set, this request goes through send rather than SendToCh.
	/// </summary>
	public static void StartPVPPractice(int[] BuffItemIDs)
	{
		JSONPG_CtoS_StartPVPPractice v = new JSONPG_CtoS_StartPVPPractice();
		v.BuffItemIDs = BuffItemIDs;
		VeldavelServerService.send(v);
	}

	/// <summary>
	/// PageNo and the PVP type are forwarded unchecked; no range is enforced here.
	/// </summary>
	public static void GetPVPRank(ENUM_PVPType emPVPType, int PageNo)
	{
		JSONPG_CtoChS_GetPVPRank v = new JSONPG_CtoChS_GetPVPRank();
		v.emPVPType = emPVPType;
		v.PageNo = PageNo;
		VeldavelServerService.SendToCh(v);
	}

	public static void GetPVPRankReward()
	{
		JSONPG_CtoChS_GetPVPRankReward v = new JSONPG_CtoChS_GetPVPRankReward();
		VeldavelServerService.SendToCh(v);
	}

	/// <summary>
	/// All account names go out together in one packet rather than one request per name.
	/// </summary>
	public static void QueryRolePVPDataByAccountName(string[] AccountName)
	{
		JSONPG_CtoChS_QueryRolePVPDataByAccountName v = new JSONPG_CtoChS_QueryRolePVPDataByAccountName();
		v.AccountName = AccountName;
		VeldavelServerService.SendToCh(v);
	}

	public static void RequestFriendPet(string AccountName)
	{
		JSONPG_CtoChS_RequestFriendPet v = new JSONPG_CtoChS_RequestFriendPet();
		v.AccountName = AccountName;
		VeldavelServerService.SendToCh(v);
	}

	/// <summary>
	/// HelperFriend is encoded as 1 or 0.
	/// </summary>
	public static void SetUseFriendPet(string AccountName, bool bHelperFriend)
	{
		JSONPG_CtoChS_SetUseFriendPet v = new JSONPG_CtoChS_SetUseFriendPet();
		v.HelperFriend = bHelperFriend ? 1 : 0;
		v.AccountName = AccountName;
		VeldavelServerService.SendToCh(v);
	}

	public static void SetFriendTalk(string strTalk)
	{
		JSONPG_CtoChS_SetFriendTalk v = new JSONPG_CtoChS_SetFriendTalk();
		v.strTalk = strTalk;
		VeldavelServerService.SendToCh(v);
	}

	public static void RequestAssertFriendPetList()
	{
		JSONPG_CtoChS_RequestAssertFriendPetList v = new JSONPG_CtoChS_RequestAssertFriendPetList();
		VeldavelServerService.SendToCh(v);
	}
	
	public static void GetHelpRoleList()
	{
		JSONPG_CtoChS_GetHelpRoleList v = new JSONPG_CtoChS_GetHelpRoleList();
		VeldavelServerService.SendToCh(v);
	}

	/// <summary>
	/// Goes through send, not SendToCh like the other role-data request above.
	/// </summary>
	public static void GetRoleFullData(int WorldID, int RoleDBID)
	{
		JSONPG_CtoS_GetRoleFullData v = new JSONPG_CtoS_GetRoleFullData();
		v.WorldID = WorldID;
		v.RoleDBID = RoleDBID;
		VeldavelServerService.send(v);
	}

	/// <summary>
	/// PetPos holds the roster positions for the team at TeamPos and is forwarded as given.
	/// </summary>
	public static void SetPetPVPTeam(int TeamPos, int[] PetPos)
	{
		JSONPG_CtoS_SetPetPVPTeam v = new JSONPG_CtoS_SetPetPVPTeam();
		v.TeamPos = TeamPos;
		v.PetPos = PetPos;
		VeldavelServerService.send(v);
	}
}
