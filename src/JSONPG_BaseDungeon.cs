/// <summary>
/// Handles the client side of the dungeon network traffic. JsonSlot_Dungeon registers one handler
/// per server-to-client packet ID in initServerHandler. Each handler casts the received object to
/// its packet class and passes the fields on to DungeonSystem, the role system or a singleton UI
/// panel. Its static methods go the other way: each fills a client-to-server packet and hands it to
/// VeldavelServerService.send. Dungeon results arrive as a series of packets (score, reward, weapon
/// cards, per-rank experience gain types, done markers), and each one updates UI_DungeonScore,
/// UI_DungeonReward or UI_DungeonRewardUpgrade in turn. JsonSlot_DungeonChess uses the same pattern
/// for two chess packets: it copies the info packet into an S_DungeonChessInfo before handing it to
/// DungeonChessSys.
/// </summary>
public class JsonSlot_Dungeon : BaseHandler
{
	//大廳登入結果狀態列表
	System.Collections.Generic.Dictionary<ENUM_ChangeServerLogin_Result, string> changeServerLoginResult = null;

	/// <summary>
	/// Fills the table with one explanatory text per login failure code. Success has no entry,
	/// because it is handled without a message. Dictionary.Add throws on a repeated key, so each
	/// enum value may be listed only once.
	/// </summary>
	public JsonSlot_Dungeon(GameFramework.NetGameApplication gameApplication):base(gameApplication)
	{
		//登入遊戲的每個狀態解釋
		changeServerLoginResult = new System.Collections.Generic.Dictionary<ENUM_ChangeServerLogin_Result, string>();
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_NULL, "ChangeServerLogin_NULL");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_AuthCodeError, "授權碼錯誤");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_LoginDuplicate, "重覆登入");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_RoleFail, "角色不存在");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_RoleNotReady, "角色還未準備完成");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_AccountNameError, "帳號錯誤");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_CreateRoleFail, "帳號狀態錯誤");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_RoleNotExist, "建立的角色不存在");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_JoinDungeonNotExist, "副本不存在");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_RoleJoinDungeonFail, "角色加入副本失敗");
		changeServerLoginResult.Add(ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_DungeonMapError, "取得迷宮地圖失敗");
	}
	/// <summary>
	/// Each call binds a packet ID to the class its payload is read into and to the handler that
	/// receives it. The type and the delegate must agree, because every handler casts data to that
	/// exact class with "as".
	/// </summary>
	protected override void initServerHandler()
	{
		registerServerListener(PacketID.ENUM_JSONPG_StoC_ChangeServer, typeof(JSONPG_StoC_ChangeServer), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_ChangeServer));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_ChangeServerLoginResult, typeof(JSONPG_StoC_ChangeServerLoginResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_ChangeServerLoginResult));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateDungeonResult, typeof(JSONPG_StoC_CreateDungeonResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_CreateDungeonResult));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonMap_Info, typeof(JSONPG_StoC_DungeonMap_Info), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonMap_Info));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonMobData, typeof(JSONPG_StoC_DungeonMobData), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonMobData));	
		registerServerListener(PacketID.ENUM_JSONPG_StoC_StoryModeDataFinish, typeof(JSONPG_StoC_StoryModeDataFinish), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_StoryModeDataFinish));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonPVPTargetRole, typeof(JSONPG_StoC_DungeonPVPTargetRole), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonPVPTargetRole));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_ActiveDungeonFail, typeof(JSONPG_StoC_ActiveDungeonFail), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_ActiveDungeonFail));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_PlayerContinueDungeonResult, typeof(JSONPG_StoC_PlayerContinueDungeonResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_PlayerContinueDungeonResult));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonFinish, typeof(JSONPG_StoC_DungeonFinish), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonFinish));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_PetPVP_StageFinish, typeof(JSONPG_StoC_PetPVP_StageFinish), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_PetPVP_StageFinish));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_WeekCompaignList, typeof(JSONPG_StoC_WeekCompaignList), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_WeekCompaignList));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DayCompaignList, typeof(JSONPG_StoC_DayCompaignList), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DayCompaignList));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_BeginCompaignResult, typeof(JSONPG_StoC_BeginCompaignResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_BeginCompaignResult));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_CompaignInfo, typeof(JSONPG_StoC_CompaignInfo), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_CompaignInfo));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_SetPVPDungeonTime, typeof(JSONPG_StoC_SetPVPDungeonTime), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_SetPVPDungeonTime));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_PVPDungeonFail, typeof(JSONPG_StoC_PVPDungeonFail), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_PVPDungeonFail));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_PlayerRevive, typeof(JSONPG_StoC_PlayerRevive), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_PlayerRevive));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_ReturnLobby, typeof(JSONPG_StoC_ReturnLobby), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_ReturnLobby));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonScore, typeof(JSONPG_StoC_DungeonScore), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonScore));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonScore_PickupItem, typeof(JSONPG_StoC_DungeonScore_PickupItem), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonScore_PickupItem));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonScore_KillMob, typeof(JSONPG_StoC_DungeonScore_KillMob), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonScore_KillMob));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonReward, typeof(JSONPG_StoC_DungeonReward), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonReward));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonReward_WeaponCard, typeof(JSONPG_StoC_DungeonReward_WeaponCard), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonReward_WeaponCard));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonReward_Done, typeof(JSONPG_StoC_DungeonReward_Done), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonReward_Done));
		// The packet ID and type are named ExpPerRank while the handler is named LvExpPerRank. The
		// binding comes from the delegate, not from matching names.
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonRewardExpPerRank, typeof(JSONPG_StoC_DungeonRewardExpPerRank), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonRewardLvExpPerRank));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonRewardGainExpFirstTime, typeof(JSONPG_StoC_DungeonRewardGainExpFirstTime), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonRewardGainExpFirstTime));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonReward_RealDropItem_Done, typeof(JSONPG_StoC_DungeonReward_RealDropItem_Done), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonReward_RealDropItem_Done));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonRewardGainExpResult, typeof(JSONPG_StoC_DungeonRewardGainExpResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonRewardGainExpResult));		
        registerServerListener(PacketID.ENUM_JSONPG_StoC_GetDungeonRewardDown, typeof(JSONPG_StoC_GetDungeonRewardDown), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetDungeonRewardDown));        
    }

	private void _JSONPG_StoC_ChangeServer(object data)
	{
	}
    private void _JSONPG_StoC_ChangeServerLoginResult(object data)
    {
		//收到登入遊戲狀態的狀態碼解釋
		JSONPG_StoC_ChangeServerLoginResult getdata = data as JSONPG_StoC_ChangeServerLoginResult;
		// If the payload is not a JSONPG_StoC_ChangeServerLoginResult, the "as" cast gives null
		// and reading LoginResult throws. The same holds for every handler below. The raw int is
		// cast to the enum so it can be compared with Success.
		ENUM_ChangeServerLogin_Result eServerResult = (ENUM_ChangeServerLogin_Result)getdata.LoginResult;
		if(eServerResult == ENUM_ChangeServerLogin_Result.ENUM_ChangeServerLogin_Success)
		{
			// On success the only follow-up here is to load the friend list from the server.
			Project1App.instance.FriendSys.LoadFriendData_FromServer();
		}
		else
		{
			// The message is string 13 followed by the numeric code. For example, code 3 gives the
			// text of string 13 plus " 3:". Pressing the box button calls OnChangeServerFaultBtn.
			string message = GameDataDB.StrID(13)+string.Format(" {0}:",(int)eServerResult);
			UI_OkCancelBox.Instance.SetNotifyBox(message,50,OnChangeServerFaultBtn,null);
		}
    }
	/// <summary>
	/// Static so it can serve as the notify-box button callback. It leaves the current state and
	/// loads "LoginState".
	/// </summary>
	private static void OnChangeServerFaultBtn(NGUIButton btn)
	{
		//回到登入遊戲故
		Project1App.instance.ChangeStateByLoading("LoginState");
	}
    private void _JSONPG_StoC_CreateDungeonResult(object data)
    {
        JSONPG_StoC_CreateDungeonResult getdata = data as JSONPG_StoC_CreateDungeonResult;
    }

    private void _JSONPG_CtoS_RunDungeon(object data)
    {
        JSONPG_CtoS_RunDungeon getdata = data as JSONPG_CtoS_RunDungeon;
    }
    private void _JSONPG_StoC_DungeonMap_Info(object data)
    {
        JSONPG_StoC_DungeonMap_Info getdata = data as JSONPG_StoC_DungeonMap_Info;
        // Only the dungeon's DBFID is passed on. DungeonSystem uses it to select the current map.
        Project1App.instance.DungeonSystem.SetCurrentDungeonMap(getdata.DungeonDBFID);
    }
    private void _JSONPG_StoC_DungeonMobData(object data)
    {
        JSONPG_StoC_DungeonMobData getdata = data as JSONPG_StoC_DungeonMobData;
        // One packet registers one mob. The integer bBoss becomes a bool, so any nonzero value
        // (for example 2) marks a boss and 0 marks a normal mob.
        Project1App.instance.DungeonSystem.AddDungenoMob(getdata.DeployDBFID,getdata.GameObjID,getdata.MobDBFID,getdata.StageID,getdata.bBoss!=0? true:false);
    }

    private void _JSONPG_StoC_DungeonScore(object data)
    {
        JSONPG_StoC_DungeonScore getdata = data as JSONPG_StoC_DungeonScore;
        // Rank goes to two places: the score panel and the reward-upgrade panel.
        UI_DungeonScore.Instance.SetDungeonScore(getdata.DungeonDBFID, getdata.Score, getdata.Rank, getdata.ConqureTime);
		UI_DungeonRewardUpgrade.Instance.SetDungeonRank(getdata.Rank);
    }
    private void _JSONPG_StoC_DungeonScore_KillMob(object data)
    {
        JSONPG_StoC_DungeonScore_KillMob getdata = data as JSONPG_StoC_DungeonScore_KillMob;
        // The combo count is updated on every kill.
        UI_DungeonState.Instance.SetComboCount(getdata.ComboCount);
        // A score of 0 is treated as "no change", so the previously shown score stays.
        if (getdata.DungeonScore > 0)
        {
            UI_DungeonState.Instance.SetDungeonScore(getdata.DungeonScore);
        }
        if (getdata.ComboRate > 0)
        {
            // The combo rate is shown over the killed mob only if the sprite is still found by its
            // GameObjID. A null lookup is skipped quietly.
            GameObjectSprite gameObjectSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(getdata.MobGameObjID);
            if (gameObjectSprite != null)
            {
                gameObjectSprite.ShowComboRate(getdata.ComboRate);
            }
        }
    }
    private void _JSONPG_StoC_DungeonScore_PickupItem(object data)
    {
        JSONPG_StoC_DungeonScore_PickupItem getdata = data as JSONPG_StoC_DungeonScore_PickupItem;
        // Unlike the kill packet, a pickup always overwrites the shown score, even with 0.
        UI_DungeonState.Instance.SetDungeonScore(getdata.DungeonScore);
    }
    private void _JSONPG_StoC_StoryModeDataFinish(object data)
    {
        JSONPG_StoC_StoryModeDataFinish getdata = data as JSONPG_StoC_StoryModeDataFinish;
        Project1App.instance.DungeonSystem.StoryModeDataFinish();
    }

    private void _JSONPG_StoC_DungeonPVPTargetRole(object data)
    {
        JSONPG_StoC_DungeonPVPTargetRole getdata = data as JSONPG_StoC_DungeonPVPTargetRole;
        // Passes the PVP opponent's role ID, world ID, account name and PVP type to DungeonSystem.
        Project1App.instance.DungeonSystem.SyncPVPTargetBase(getdata.iRoleDBID, getdata.iWorldID, getdata.strAccountName,getdata.emPVPType);
    }
    private void _JSONPG_StoC_ActiveDungeonFail(object data)
    {
        JSONPG_StoC_ActiveDungeonFail getdata = data as JSONPG_StoC_ActiveDungeonFail;
        UI_DungeonState.Instance.ShowActiveDungeonFail();
    }
    private void _JSONPG_StoC_PlayerContinueDungeonResult(object data)
    {
        JSONPG_StoC_PlayerContinueDungeonResult getdata = data as JSONPG_StoC_PlayerContinueDungeonResult;
        // The packet's fields are not read. Any continue result resumes the campaign through the
        // role system.
        Project1App.RoleSys().PlayerContinueCompaign();
    }
    private void _JSONPG_StoC_DungeonFinish(object data)
    {
        JSONPG_StoC_DungeonFinish getdata = data as JSONPG_StoC_DungeonFinish;
		// Order: the dungeon is flagged finished first, then the in-dungeon UI is hidden, then the
		// victory sequence plays.
		Project1App.instance.DungeonSystem.SetDungeonFinish(true);
        UI_DungeonState.Instance.HideUIForDungeonFinish();
		Project1App.instance.DungeonSystem.PlayVictory();
    }
    private void _JSONPG_StoC_PetPVP_StageFinish(object data)
    {
        JSONPG_StoC_PetPVP_StageFinish getdata = data as JSONPG_StoC_PetPVP_StageFinish;
        // Passes the stage number, both win counts and the winner's role ID, so DungeonSystem can
        // decide the pet PVP stage outcome.
        Project1App.instance.DungeonSystem.StageFinish(getdata.StageID, getdata.MyWinCount, getdata.TargetWinCount, getdata.WinnerRoleDBID);
    }
    private void _JSONPG_StoC_WeekCompaignList(object data)
    {
        JSONPG_StoC_WeekCompaignList getdata = data as JSONPG_StoC_WeekCompaignList;
        // Weekly campaign IDs go to the campaign list panel; daily ones (below) go to the
        // limited-time panel.
        UI_CompaignList.Instance.SynWeekCompaignIDs(getdata.CompaignIDs);
    }
    private void _JSONPG_StoC_DayCompaignList(object data)
    {
        JSONPG_StoC_DayCompaignList getdata = data as JSONPG_StoC_DayCompaignList;
        UI_CompaignLimitTime.Instance.SynDayCompaignIDs(getdata.CompaignIDs);
    }
    private void _JSONPG_StoC_BeginCompaignResult(object data)
    {
        JSONPG_StoC_BeginCompaignResult getdata = data as JSONPG_StoC_BeginCompaignResult;
        //開啟迷宮探索
        UI_DungeonMap.Instance.SetShowDungeonMap();

        // The map is opened before the notice (string 756) is shown. The notify box has no button
        // callbacks.
        UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(756), 50, null, null);
    }
	private void _JSONPG_StoC_CompaignInfo(object data)
	{
		JSONPG_StoC_CompaignInfo getdata = data as JSONPG_StoC_CompaignInfo;
		UI_DungeonState.Instance.UpdateCompaignInfo(getdata.TimeToEnd,getdata.KillModCount,getdata.PickItemCount);
	}
    private void _JSONPG_StoC_SetPVPDungeonTime(object data)
    {
        JSONPG_StoC_SetPVPDungeonTime getdata = data as JSONPG_StoC_SetPVPDungeonTime;
        // Role PVP time goes to the dungeon state panel and pet PVP time to the pet PVP panel. Any
        // other PVP type is ignored.
        switch (getdata.emPVPType)
        {
            case ENUM_PVPType.Role:
                UI_DungeonState.Instance.SetPVPDungeonInfo(getdata.PVPTime);
                break;
            case ENUM_PVPType.Pet:
                UI_DungeonPetPVP.Instance.SetDungeonTime(getdata.PVPTime);
                break;
        }        
    }
    private void _JSONPG_StoC_PVPDungeonFail(object data)
    {
        JSONPG_StoC_PVPDungeonFail getdata = data as JSONPG_StoC_PVPDungeonFail;
        UI_DungeonState.Instance.ShowPVPDungeonFail(true);
    }
    private void _JSONPG_StoC_PlayerRevive(object data)
    {
        JSONPG_StoC_PlayerRevive getdata = data as JSONPG_StoC_PlayerRevive;
        // Revive packets are handled here only for the local player. Those for other game objects
        // do nothing.
        if (getdata.GameObjID == Project1App.RoleSys().GetPlayerGameObjID())
        {
            Project1App.RoleSys().PlayerRevive(getdata.emReviveType);
        }
    }
    private void _JSONPG_StoC_ReturnLobby(object data)
    {
		// The payload is not cast or read. The packet alone triggers the switch back to the game
		// server.
		UnityEngine.Debug.Log("玩家返回大廳");
        Project1App.instance.DungeonSystem.ChangeBackGameServer();
    }
    private void _JSONPG_StoC_DungeonReward(object data)
    {
        JSONPG_StoC_DungeonReward getdata = data as JSONPG_StoC_DungeonReward;
        // The item count goes both to the score panel and to the reward-upgrade panel.
        UI_DungeonScore.Instance.SetDungeonReward(getdata.Money, getdata.Exp, getdata.PetExp, getdata.ItemCount, getdata.CardCount);        
		UI_DungeonRewardUpgrade.Instance.SetDungeonReward(getdata.ItemCount);
    }
    private void _JSONPG_StoC_DungeonReward_WeaponCard(object data)
    {
        JSONPG_StoC_DungeonReward_WeaponCard getdata = data as JSONPG_StoC_DungeonReward_WeaponCard;
        // CardLv may be shorter than CardDBFID. Cards past its end keep the level set by the
        // S_CardData constructor.
        int iDBFIDCount = getdata.CardDBFID.Length;
        int iLv = getdata.CardLv.Length;
        // Each card is sent to the reward panel on its own, with CardPos set to its array index.
        // For example, 3 IDs and 2 levels give positions 0, 1 and 2, and only 0 and 1 get a level
        // from the packet.
        for (int i = 0; i < iDBFIDCount; ++i)
        {
            S_CardData cardData = new S_CardData(getdata.CardDBFID[i], 1);
            cardData.CardPos = i;
            if (i < iLv)
            {
                cardData.iLv = getdata.CardLv[i];
            }
            UI_DungeonReward.Instance.SetDungeonReward_Card(cardData);
        }
    }
    private void _JSONPG_StoC_DungeonReward_Done(object data)
    {
        JSONPG_StoC_DungeonReward_Done getdata = data as JSONPG_StoC_DungeonReward_Done;
        UI_DungeonScore.Instance.SetDungeonReward_Done();
    }
    private void _JSONPG_StoC_DungeonRewardLvExpPerRank(object data)
    {
        JSONPG_StoC_DungeonRewardExpPerRank getdata = data as JSONPG_StoC_DungeonRewardExpPerRank;
        // A Null gain type ends the per-rank list. It sets the end flag and adds nothing. Any
        // other type is added to the upgrade panel.
        if (getdata.emGainType == ENUM_DungeonRewardExpGainType.Null)
        {
            UI_DungeonScore.Instance.SetDungeonRewardLvExpPerRankEnd(true);
            return;
        }
		UI_DungeonRewardUpgrade.Instance.AddRewardExpGainType(getdata.emGainType);
    }
	private void _JSONPG_StoC_DungeonRewardGainExpFirstTime(object data)
	{
		JSONPG_StoC_DungeonRewardGainExpFirstTime getdata = data as JSONPG_StoC_DungeonRewardGainExpFirstTime;
        // Here a Null gain type is simply ignored. Any other type is set as the next gain type.
        if (getdata.emGainType == ENUM_DungeonRewardExpGainType.Null)
        { 
            return;
        }
		UI_DungeonRewardUpgrade.Instance.NextRewardExpGainType(getdata.emGainType);
	}
    private void _JSONPG_StoC_DungeonReward_RealDropItem_Done(object data)
    {
        JSONPG_StoC_DungeonReward_RealDropItem_Done getdata = data as JSONPG_StoC_DungeonReward_RealDropItem_Done;
        UI_DungeonScore.Instance.SetDungeonReward_RealDropItem_Done();
    }
    private void _JSONPG_StoC_DungeonRewardGainExpResult(object data)
    {
		JSONPG_StoC_DungeonRewardGainExpResult getdata=data as JSONPG_StoC_DungeonRewardGainExpResult;
		// On failure, a message is chosen by the result code. Codes not listed show nothing. The
		// early return means RefreshUI is not called.
		if(getdata.Result != ENUM_DungeonRewardGainExpResult.Success)
		{
			string strMessage = string.Empty;
			switch(getdata.Result)
			{
			case ENUM_DungeonRewardGainExpResult.NoRewardItem:
				strMessage = GameDataDB.StrID(1620);
				UI_OkCancelBox.Instance.SetNotifyBox(strMessage, 50, null, null);
				break;
			case ENUM_DungeonRewardGainExpResult.ItemLacking:
				strMessage = GameDataDB.StrID(1608);
				UI_OkCancelBox.Instance.SetNotifyBox(strMessage, 50, null, null);
				break;
			case ENUM_DungeonRewardGainExpResult.ItemMallMoneyLacking:
				strMessage = GameDataDB.StrID(1609);
				UI_OkCancelBox.Instance.SetNotifyBox(strMessage, 50, null, null);
				break;
			case ENUM_DungeonRewardGainExpResult.TimesLacking:
				strMessage = GameDataDB.StrID(1621);
				UI_OkCancelBox.Instance.SetNotifyBox(strMessage, 50, null, null);
				break;
			case ENUM_DungeonRewardGainExpResult.RewardLvMax:
				strMessage = GameDataDB.StrID(1626);
				UI_OkCancelBox.Instance.SetNotifyBox(strMessage, 50, null, null);
				break;
			case ENUM_DungeonRewardGainExpResult.OnlyItem:
				strMessage = GameDataDB.StrID(1629);
				UI_OkCancelBox.Instance.SetNotifyBox(strMessage, 50, null, null);
				break;
			}
			return ;
		}
		// On success with a real gain type, the order is: add the gained type, set the next one,
		// then close the gain step. The panel is refreshed either way.
		if(getdata.emGainType != ENUM_DungeonRewardExpGainType.Null)
		{
			UI_DungeonRewardUpgrade.Instance.AddRewardExpGainType(getdata.emGainType);
			UI_DungeonRewardUpgrade.Instance.NextRewardExpGainType(getdata.emNextGainType);
			UI_DungeonRewardUpgrade.Instance.OnDungeonRewardGainEnd();
		}
		UI_DungeonRewardUpgrade.Instance.RefreshUI();
    }

    private void _JSONPG_StoC_GetDungeonRewardDown(object data)
    {
        JSONPG_StoC_GetDungeonRewardDown getdata = data as JSONPG_StoC_GetDungeonRewardDown;
        // Tells the reward panel that collecting the reward has finished.
        UI_DungeonReward.Instance.GetDungeonReward_Done();
    }
    /// <summary>
    /// Every sender below follows the same steps: it builds a new client-to-server packet, copies
    /// its arguments into the fields and sends it. Each of them is static, so no handler instance
    /// is needed.
    /// </summary>
    public static void CreateDungeon(int DungeonDBFID, int[] BuffItemIDs)
    {
        JSONPG_CtoS_CreateDungeon getdata = new JSONPG_CtoS_CreateDungeon();
        getdata.DungeonDBFID = DungeonDBFID;
        getdata.BuffItemIDs = BuffItemIDs;
        VeldavelServerService.send(getdata);
    }
    public static void RunDungeon()
    {
        JSONPG_CtoS_RunDungeon getdata = new JSONPG_CtoS_RunDungeon();
        VeldavelServerService.send(getdata);
    }

    public static void BackToGameServer()
    {
        JSONPG_CtoS_BackToGameServer getdata = new JSONPG_CtoS_BackToGameServer();
        VeldavelServerService.send(getdata);
    }

    public static void PlayerRequestRevive(ENUM_ReviveType emReviveType)
    {
        JSONPG_CtoS_PlayerRequestRevive getdata = new JSONPG_CtoS_PlayerRequestRevive();
        getdata.emReviveType = emReviveType;
        VeldavelServerService.send(getdata);
    }

    public static void StoryMode_DelGameObjID(int DelGameObjID, float ControlRate, float PosX, float PoxZ)
    {
        JSONPG_CtoS_StoryMode_DelGameObjID getdata = new JSONPG_CtoS_StoryMode_DelGameObjID();
        getdata.GameObjID = DelGameObjID;
        getdata.PosX = PosX;
        // The parameter PoxZ fills the packet's PosZ field.
        getdata.PosZ = PoxZ;
        getdata.ControlRate = ControlRate;
        VeldavelServerService.send(getdata);
    }

    public static void StoryMode_PlayerDead(float PosX, float PoxZ)
    {
        JSONPG_CtoS_StoryMode_PlayerDead getdata = new JSONPG_CtoS_StoryMode_PlayerDead();
        getdata.PosX = PosX;
        getdata.PosZ = PoxZ;
        VeldavelServerService.send(getdata);
    }

    public static void PetPVP_PetDead(int Target, int PetPos)
    {
        JSONPG_CtoS_PetPVP_PetDead getdata = new JSONPG_CtoS_PetPVP_PetDead();
        getdata.Target = Target;
        getdata.PetPos = PetPos;
        VeldavelServerService.send(getdata);
    }

	public static void DungeonPauseTime(int PauseTime)
	{
		JSONPG_CtoS_DungeonPauseTime getdata = new JSONPG_CtoS_DungeonPauseTime();
		getdata.PauseTime = PauseTime;
		VeldavelServerService.send(getdata);
	}

    public static void RequestCalDungeonReward()
    {
        JSONPG_CtoS_RequestCalDungeonReward getdata = new JSONPG_CtoS_RequestCalDungeonReward();
        VeldavelServerService.send(getdata);
    }

    public static void RequestDungeonRewardGainExp()
    {
        JSONPG_CtoS_RequestDungeonRewardGainExp getdata = new JSONPG_CtoS_RequestDungeonRewardGainExp();
        VeldavelServerService.send(getdata);
    }

    public static void RequestCalDungeonRewardForRealDropItem()
    {
        JSONPG_CtoS_RequestCalDungeonRewardForRealDropItem getdata = new JSONPG_CtoS_RequestCalDungeonRewardForRealDropItem();
        VeldavelServerService.send(getdata);
    }

    public static void GetDungeonReward(int[] ItemPos, int[] CardPos)
    {
        JSONPG_CtoS_GetDungeonReward getdata = new JSONPG_CtoS_GetDungeonReward();
        getdata.ItemPos = ItemPos;
        getdata.CardPos = CardPos;
        VeldavelServerService.send(getdata);
    }

    public static void BeginCompaign(ENUM_DungeonCompaignType emType, int CompaignDBFID, int[] BuffItemIDs)
    {
        JSONPG_CtoS_BeginCompaign getdata = new JSONPG_CtoS_BeginCompaign();
        // The campaign type is sent as its underlying int.
        getdata.emCompaignType = (int)emType;
        getdata.CompaignDBFID = CompaignDBFID;
        getdata.BuffItemIDs = BuffItemIDs;
        VeldavelServerService.send(getdata);
    }

    public static void PlayerContinueDungeon(bool bContinue)
    {
        JSONPG_CtoS_PlayerContinueDungeon getdata = new JSONPG_CtoS_PlayerContinueDungeon();
        // The bool goes over the wire as 1 for continue and 0 otherwise.
        getdata.bContinue = (bContinue) ? 1 : 0;
        VeldavelServerService.send(getdata);
    }

    public static void DungeonBossWarringTime(int iMobGameObjID)
    {
        JSONPG_CtoS_DungeonBossWarringTime getdata = new JSONPG_CtoS_DungeonBossWarringTime();
        getdata.iMobGameObjID = iMobGameObjID;
        VeldavelServerService.send(getdata);
    }

    public static void PlayerCastSkill(int WeaponSkillID, int ItemSkillID)
    {
        JSONPG_CtoS_PlayerCastSkill getdata = new JSONPG_CtoS_PlayerCastSkill();
        getdata.WeaponSkillID = WeaponSkillID;
        getdata.ItemSkillID = ItemSkillID;
        VeldavelServerService.send(getdata);
    }

    public static void UnlockEliteDungeon(int DungeonDBFID)
    {
        JSONPG_CtoS_UnlockEliteDungeon getdata = new JSONPG_CtoS_UnlockEliteDungeon();
        getdata.DungeonDBFID = DungeonDBFID;
        VeldavelServerService.send(getdata);
    }
    public static void ResetEliteDungeonConqureTimes(int DungeonDBFID)
    {
        JSONPG_CtoS_ResetEliteDungeonConqureTimes getdata = new JSONPG_CtoS_ResetEliteDungeonConqureTimes();
        getdata.DungeonDBFID = DungeonDBFID;
        VeldavelServerService.send(getdata);
    }
}


/// <summary>
/// Server packet with the chess board size and both sides' IDs, names and card counts. PKID holds
/// its fixed packet number, 501.
/// </summary>
public class JSONPG_StoC_DungeonChessInfo
{
	public int PKID = 501;
    public int RowSize;		
    public int ColSize;	 
    public int RoleA_DBID;	
    public string RoleA_Name;  
    public int RoleA_CardCount;
    public int RoleA_HandCardCount;
    public int RoleB_DBID;
    public string RoleB_Name;
    public int RoleB_CardCount;
    public int RoleB_HandCardCount;
}
public class JSONPG_StoC_DungeonChessInfoDone
{
    public int PKID = 502;
    public int iPetPos;	
}
/// <summary>
/// Same fields as JSONPG_StoC_DungeonChessInfo except PKID. DungeonChessSys receives this copy
/// instead of the packet object.
/// </summary>
public class S_DungeonChessInfo
{
    public int RowSize;		
    public int ColSize;	 
    public int RoleA_DBID;	
    public string RoleA_Name;  
    public int RoleA_CardCount;
    public int RoleA_HandCardCount;
    public int RoleB_DBID;
    public string RoleB_Name;
    public int RoleB_CardCount;
    public int RoleB_HandCardCount;
}
public class JsonSlot_DungeonChess : BaseHandler
{
	//大廳登入結果狀態列表
    System.Collections.Generic.Dictionary<ENUM_ChangeServerLogin_Result, string> changeServerLoginResult = null;

    public JsonSlot_DungeonChess(GameFramework.NetGameApplication gameApplication)
        : base(gameApplication)
	{	
	}
	protected override void initServerHandler()
    {   
        // Binds the info packet and its done marker to their handlers.
        registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonChessInfo, typeof(JSONPG_StoC_DungeonChessInfo), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonChessInfo));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonChessInfoDone, typeof(JSONPG_StoC_DungeonChessInfoDone), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_DungeonChessInfoDone));
    }
    private void _JSONPG_StoC_DungeonChessInfo(object data)
    {
        // Copies every board and player field from the packet into a new S_DungeonChessInfo, then
        // hands it to DungeonChessSys.
        JSONPG_StoC_DungeonChessInfo getdata = data as JSONPG_StoC_DungeonChessInfo;
        S_DungeonChessInfo sInfo = new S_DungeonChessInfo();
        sInfo.RowSize = getdata.RowSize;
        sInfo.ColSize = getdata.ColSize;
        sInfo.RoleA_DBID = getdata.RoleA_DBID;
        sInfo.RoleA_Name = getdata.RoleA_Name;
        sInfo.RoleA_CardCount = getdata.RoleA_CardCount;
        sInfo.RoleA_HandCardCount = getdata.RoleA_HandCardCount;
        sInfo.RoleB_DBID = getdata.RoleB_DBID;
        sInfo.RoleB_Name = getdata.RoleB_Name;
        sInfo.RoleB_CardCount = getdata.RoleB_CardCount;
        sInfo.RoleB_HandCardCount = getdata.RoleB_HandCardCount;
        Project1App.instance.DungeonChessSys.SetDungeonInfo(sInfo);
    }
   
    private void _JSONPG_StoC_DungeonChessInfoDone(object data)
    {
		UnityEngine.Debug.Log("_JSONPG_StoC_DungeonChessInfoDone");
        JSONPG_StoC_DungeonChessInfoDone getdata = data as JSONPG_StoC_DungeonChessInfoDone;
        // Only DungeonChessInfoFinish is called; none of the packet's fields are read.
        Project1App.instance.DungeonChessSys.DungeonChessInfoFinish();
    }
}
