/*
 * Handles quest, achievement, book, item-mall card and daily-target replies and sends the matching
 * requests. Reward replies mostly follow one pattern. A sentinel value (-1, or GetIncome of zero
 * or less) shows a notify box and stops. Otherwise any visible panel is refreshed and a gift box
 * is shown. Some handlers also hide the wait dialog. QuestPackUpdate only syncs the role system's
 * quest package. The static senders in the region below each send one CtoS packet via send.
 */
using System;
using GameFramework;

public class JsonSlot_Quest : BaseHandler
{
    public JsonSlot_Quest(NetGameApplication gameApplication)
        : base(gameApplication)
    {
    }

    /// <summary>
    /// Nine packets are registered here. Unlike the other handlers, the PacketID is passed without
    /// an int cast.
    /// </summary>
    protected override void initServerHandler()
    {
        registerServerListener(PacketID.ENUM_JSONPG_StoC_QuestPackUpdate, typeof(JSONPG_StoC_QuestPackUpdate),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_QuestPackUpdate));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_GetQuestRewardFinish, typeof(JSONPG_StoC_GetQuestRewardFinish),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetQuestRewardFinish));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_GetDailyQuestRewardFinish, typeof(JSONPG_StoC_GetDailyQuestRewardFinish),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetDailyQuestRewardFinish));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_GetAchievementRewardFinish, typeof(JSONPG_StoC_GetAchievementRewardFinish),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetAchievementRewardFinish));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_GetStoneBookRewardResult, typeof(JSONPG_StoC_GetStoneBookRewardResult),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetStoneBookRewardResult));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_GetPetBookRewardResult, typeof(JSONPG_StoC_GetPetBookRewardResult),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetPetBookRewardResult));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_GetItemMallCardRewardResult, typeof(JSONPG_StoC_GetItemMallCardRewardResult),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetItemMallCardRewardResult));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_GiveExtensionQuestFaile, typeof(JSONPG_StoC_GiveExtensionQuestFaile),
			new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GiveExtensionQuestFaile));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_GetDailyTargetTreasureFinish, typeof(JSONPG_StoC_GetDailyTargetTreasureFinish),
			new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetDailyTargetTreasureFinish));
    }

    private void _JSONPG_StoC_QuestPackUpdate(object data)
    {
        JSONPG_StoC_QuestPackUpdate jsonPG_StoC_QuestPackUpdate = data as JSONPG_StoC_QuestPackUpdate;
        // Argument order differs from the packet: QuestPos comes first, then QuestID. Finish
        // becomes true for any nonzero value.
        Project1App.RoleSys().SyncQuestPackage(jsonPG_StoC_QuestPackUpdate.QuestPos, jsonPG_StoC_QuestPackUpdate.QuestID, jsonPG_StoC_QuestPackUpdate.Count, (jsonPG_StoC_QuestPackUpdate.Finish != 0));
    }

    private void _JSONPG_StoC_GetQuestRewardFinish(object data)
    {
        JSONPG_StoC_GetQuestRewardFinish jsonPG_StoC_GetQuestRewardFinish = data as JSONPG_StoC_GetQuestRewardFinish;
        // GiftCount from the server is used as the count shown.
        UI_ShowGiftBox.Instance.ShowQuestReward(jsonPG_StoC_GetQuestRewardFinish.QuestID, jsonPG_StoC_GetQuestRewardFinish.GiftCount);
    }

    private void _JSONPG_StoC_GetDailyQuestRewardFinish(object data)
    {
        JSONPG_StoC_GetDailyQuestRewardFinish jsonPG_StoC_GetDailyQuestRewardFinish = data as JSONPG_StoC_GetDailyQuestRewardFinish;
        // Only exactly -1 shows notice 577 and returns. The wait dialog is hidden only on this
        // branch. Any other QuestID, including other negatives, goes to ShowQuestReward with a
        // fixed count of 1.
        if (jsonPG_StoC_GetDailyQuestRewardFinish.QuestID == -1)
        {
            UI_WaitRespone.Instance.Hide();
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(577), 50, null, null);
            return;
        }
        UI_ShowGiftBox.Instance.ShowQuestReward(jsonPG_StoC_GetDailyQuestRewardFinish.QuestID, 1);
    }

    private void _JSONPG_StoC_GetAchievementRewardFinish(object data)
    {
        JSONPG_StoC_GetAchievementRewardFinish jsonPG_StoC_GetAchievementRewardFinish = data as JSONPG_StoC_GetAchievementRewardFinish;
        // The same shape as the daily handler, but with notice 580.
        if (jsonPG_StoC_GetAchievementRewardFinish.QuestID == -1)
        {
            UI_WaitRespone.Instance.Hide();
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(580), 50, null, null);
            return;
        }
        UI_ShowGiftBox.Instance.ShowQuestReward(jsonPG_StoC_GetAchievementRewardFinish.QuestID, 1);
    }

    private void _JSONPG_StoC_GetStoneBookRewardResult(object data)
    {
        JSONPG_StoC_GetStoneBookRewardResult jsonreward = data as JSONPG_StoC_GetStoneBookRewardResult;
        // Here the wait dialog is hidden before the check, so both outcomes close it.
        UI_WaitRespone.Instance.Hide();
        if (jsonreward.GiftboxID == -1)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(580), 50, null, null);
            return;
        }
        // The stone book panel is refreshed only while visible, before the gift box is shown.
        if (UI_StoneBook.Instance.IsVisible())
        {
            UI_StoneBook.Instance.Refresh_ForServerUpdate();
        }
        UI_ShowGiftBox.Instance.ShowGiftBox_ForStoneBook(0, jsonreward.GiftboxID, false);
    }

    private void _JSONPG_StoC_GetPetBookRewardResult(object data)
    {
        JSONPG_StoC_GetPetBookRewardResult jsonreward = data as JSONPG_StoC_GetPetBookRewardResult;
        // The same flow as the stone book handler.
        UI_WaitRespone.Instance.Hide();
        if (jsonreward.GiftboxID == -1)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(580), 50, null, null);
            return;
        }
        if (UI_PetBook.Instance.IsVisible())
        {
            UI_PetBook.Instance.Refresh_ForServerUpdate();
        }
        // Reuses the stone-book gift display, with 1 as the first argument where the stone book
        // passes 0.
        UI_ShowGiftBox.Instance.ShowGiftBox_ForStoneBook(1, jsonreward.GiftboxID, false);
    }

    private void _JSONPG_StoC_GetItemMallCardRewardResult(object data)
    {
        JSONPG_StoC_GetItemMallCardRewardResult jsonreward = data as JSONPG_StoC_GetItemMallCardRewardResult;
        UI_WaitRespone.Instance.Hide();
        // For example, a GetIncome of 0 shows notice 580 and skips both the refresh and the reward
        // display.
        if (jsonreward.GetIncome <= 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(580), 50, null, null);
            return;
        }
        if (UI_QuestPackage.Instance.IsVisible())
        {
            UI_QuestPackage.Instance.RefreshUI();
        }
        // The int emType is cast to ENUM_GameRefreshEvent for the reward display.
        UI_ShowGiftBox.Instance.ShowReceiveItemMallCardResult((ENUM_GameRefreshEvent)jsonreward.emType, jsonreward.GetIncome);
    }

	private void _JSONPG_StoC_GiveExtensionQuestFaile(object data)
	{
		JSONPG_StoC_GiveExtensionQuestFaile jsonreward = data as JSONPG_StoC_GiveExtensionQuestFaile;
	}

	private void _JSONPG_StoC_GetDailyTargetTreasureFinish(object data)
	{
		JSONPG_StoC_GetDailyTargetTreasureFinish jsonreward = data as JSONPG_StoC_GetDailyTargetTreasureFinish;

		// The server's index goes straight to the quest bar.
		UI_QuestBar.Instance.ShowTreasureReward(jsonreward.index);
	}

    #region To Server 發送函式
    /// <summary> 任務完成領取獎勵 </summary>
    public static void GetQuestReward(int QuestID)
    {
        JSONPG_CtoS_GetQuestReward jsonPG_CtoS_GetQuestReward = new JSONPG_CtoS_GetQuestReward();
        jsonPG_CtoS_GetQuestReward.QuestID = QuestID;
        // Sent as soon as it is built; the QuestID is not checked locally.
        VeldavelServerService.send(jsonPG_CtoS_GetQuestReward);
    }

    /// <summary> 使用寶石技能 </summary>
    public static void CastWeaponStoneSkill(int SkillID)
    {
        JSONPG_CtoS_CastWeaponStoneSkill jsonPG_CtoS_CastWeaponStoneSkill = new JSONPG_CtoS_CastWeaponStoneSkill();
        jsonPG_CtoS_CastWeaponStoneSkill.SkillID = SkillID;
        // Only the skill ID is sent.
        VeldavelServerService.send(jsonPG_CtoS_CastWeaponStoneSkill);
    }

    /// <summary> 每日任務 - 領取獎勵 </summary>
    public static void GetDailyQuestReward(int QuestCount)
    {
        JSONPG_CtoS_GetDailyQuestReward jspkt = new JSONPG_CtoS_GetDailyQuestReward();
        // This carries a count, not a quest ID; the daily reply comes back keyed by QuestID.
        jspkt.QuestCount = QuestCount;
        VeldavelServerService.send(jspkt);
    }

    /// <summary> 冒險任務 - 領取獎勵 </summary>
    public static void GetAchievementReward(int QuestPos)
    {
        JSONPG_CtoS_GetAchievementReward jspkt = new JSONPG_CtoS_GetAchievementReward();
        // Achievements are addressed by QuestPos here, but the reply reports a QuestID.
        jspkt.QuestPos = QuestPos;
        VeldavelServerService.send(jspkt);
    }
    /// <summary> 簽到武魂卡獎勵 </summary>
    public static void GetStoneBookReward(int GroupID)
    {
        JSONPG_CtoS_GetStoneBookReward jspkt = new JSONPG_CtoS_GetStoneBookReward();
        // The GroupID is echoed back in the result packet, but the handler ignores it.
        jspkt.GroupID = GroupID;
        VeldavelServerService.send(jspkt);
    }

    /// <summary> 領取寵物圖鑑獎勵 </summary>
    public static void GetPetBookReward(int GroupID)
    {
        JSONPG_CtoS_GetPetBookReward jspkt = new JSONPG_CtoS_GetPetBookReward();
        // The same as the stone book request, but with the pet book packet type.
        jspkt.GroupID = GroupID;
        VeldavelServerService.send(jspkt);
    }

    /// <summary> 領取週卡/月卡收益 </summary>
    public static void GetItemMallCardReward(int emType)
    {
        JSONPG_CtoS_GetItemMallCardReward jspkt = new JSONPG_CtoS_GetItemMallCardReward();
        // Sent as a plain int; the result handler casts the echoed emType to
        // ENUM_GameRefreshEvent.
        jspkt.emType = emType;
        VeldavelServerService.send(jspkt);
    }

    /// <summary> 評分獎勵完成 </summary>
    public static void GameRatingFinish(int Type)
    {
        JSONPG_CtoS_GameRatingFinish jspkt = new JSONPG_CtoS_GameRatingFinish();
        // The parameter Type is stored in the field iType.
        jspkt.iType = Type;
        VeldavelServerService.send(jspkt);
    }
    #endregion

}
