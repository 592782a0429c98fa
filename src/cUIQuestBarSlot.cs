/*
 * Fills one row of a quest list from an S_QuestSlotInfo and handles its clicks. SetGameData
 * resolves the quest template and its gift box template, then ShowQuestPart fills the name, icon,
 * rewards, progress, weight percent, deadline countdown and the double-quest effect. Sign-in
 * targets show their child quest's details and get a timed claim window, drawn by
 * ShowDeadlineTime. Clicking the row jumps to the screen that advances the quest, provided that
 * game function is open. Clicking the receive button checks bag space and requests the reward. The
 * owner must call Update each frame for the countdown to tick, and Release to destroy the effect.
 */
using GameFramework;
using System;
using UnityEngine;

//==============================================================================
//    UI任務列Slot
//==============================================================================
public class cUIQuestBarSlot : cUISlotBase
{
    /// <summary>
    /// Set by SetQuestInfo; the two templates below are resolved from it and are what the click
    /// handlers read.
    /// </summary>
    S_QuestSlotInfo m_QuestInfo = null;
    S_Quest_Tmp     m_QuestTmp = null;
    S_GiftBox_Tmp   m_GiftBoxTmp = null;

    NGUIButton    m_Button = null;
    GameObject    m_QuestPart = null;
    NGUISprite    m_Background = null;
    NGUISprite    m_Quest_Icon = null;
    NGUILabel     m_Quest_NameLab = null;
    NGUILabel     m_Quest_DescLab = null;
    NGUILabel     m_Quest_TimerLab = null;

    NGUISprite    m_DoubleEffectPos = null;

    NGUILabel     m_FinishPercentLab = null;
    NGUILabel     m_FinishLab = null;
    NGUILabel     m_ReceivedLab = null;
    NGUIButton    m_receiveBtn = null;
    //道具部分
    cUIQuestRewardItemSlot  m_rewardItem1 = null;
    cUIQuestRewardItemSlot  m_rewardItem2 = null;

    /// <summary>
    /// Holds the double-quest effect; it is created and destroyed by ShowDoubleQuestEffect, and
    /// Release destroys it.
    /// </summary>
    QuestEffect m_questEffect = new QuestEffect();

    //倒數計時部分
    cUIColdDownTimerLab m_ColdDownTimerUI = new cUIColdDownTimerLab();    
    //-------------------------------------------------------------------------
    //公用函式
    //-------------------------------------------------------------------------
    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_SlotPos = SlotPos;
        m_RootGameObj = GameObjectParent;
        
        m_Background      = NGUICustomTools.GetChild<NGUISprite>(m_RootGameObj, "Background");
        // Called with no child name, unlike the other lookups, so the button is found on the root
        // object itself.
        m_Button = NGUICustomTools.GetChild<NGUIButton>(m_RootGameObj);
        m_Button.OnClickCallBack = OnBtn_Click;
        m_Button.SetClickSound("sound002");


        InitQuestPart();
    }

    public override void Release()
    {
        m_questEffect.Destroy();
        base.Release();
    }

    //=========================================================================
    //以下為內部函式
    //=========================================================================
    void InitQuestPart()
    {
        m_QuestPart       = NGUICustomTools.GetGameObject(m_RootGameObj, "QuestInfo", true);
        m_Quest_Icon      = NGUICustomTools.GetChild<NGUISprite>(m_RootGameObj, "QuestIcon");
        m_Quest_NameLab   = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObj, "NameLab");
        m_Quest_DescLab   = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObj, "DescLab");
        m_Quest_TimerLab  = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObj, "TimerLab");
        m_DoubleEffectPos = NGUICustomTools.GetChild<NGUISprite>(m_RootGameObj, "DoubleEffectPos");
        m_DoubleEffectPos.GetGameObject().SetActive(false);

        m_FinishPercentLab = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObj, "FinishPercentLab");
        m_FinishLab = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObj, "FinishLab");
        m_ReceivedLab = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObj, "ReceivedLab");
        
        m_receiveBtn = NGUICustomTools.GetChild<NGUIButton>(m_RootGameObj, "ReceiveBtn");
        m_receiveBtn.OnClickCallBack = OnBtn_GetRewardClick;

        NGUILabel receiveShowLab = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObj, "ReceiveShowLab");
        receiveShowLab.Text = GameDataDB.StrID(2906);

        NGUILabel rewardLab = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObj, "RewardLab");
        rewardLab.Text = GameDataDB.StrID(2905);

        GameObject rewardItemParent1 = NGUICustomTools.GetGameObject(m_RootGameObj, "RewardItem1", true);
        m_rewardItem1 = new cUIQuestRewardItemSlot();
        // The item is initialised before the null check; if a parent is missing, this method
        // returns early, leaving any later item uncreated.
        m_rewardItem1.Init(rewardItemParent1, 0);
        if (rewardItemParent1 == null)
        {
            Debug.LogError(string.Format("RewardItem1 gameObject is null."));
            return;
        }

        GameObject rewardItemParent2 = NGUICustomTools.GetGameObject(m_RootGameObj, "RewardItem2", true);
        m_rewardItem2 = new cUIQuestRewardItemSlot();
        m_rewardItem2.Init(rewardItemParent2, 1);
        if (rewardItemParent2 == null)
        {
            Debug.LogError(string.Format("RewardItem2 gameObject is null."));
            return;
        }
    }

    public override void SetGameData(I_GameData pGameData)
    {
        SetQuestInfo(pGameData as S_QuestSlotInfo);
    }

    public override I_GameData GetGameData()
    {
        return m_QuestInfo;
    }

    /// <summary>
    /// Ticks the countdown only while it is running; ShowDeadlineTime starts it only for an open
    /// sign-in window.
    /// </summary>
    public void Update()
    {
        if (m_ColdDownTimerUI.OnColdDown())
        {
            m_ColdDownTimerUI.Update();
        }
    }

    void SetQuestInfo(S_QuestSlotInfo pQuestSlotInfo)
    {
        // The info is stored before validation, so GetGameData returns it even when a template
        // lookup below fails and nothing is redrawn.
        m_QuestInfo = pQuestSlotInfo;
        if (m_QuestInfo == null)
        {
            Debug.LogWarning("SetQuestInfo:傳入的資料是空的");
            return;
        }


        m_QuestTmp = GameDataDB.QuestDB.GetData(m_QuestInfo.QuestDBFID);
        if (m_QuestTmp == null)
        {
            Debug.LogWarning("無法取得任務[" + m_QuestInfo.QuestDBFID + "]的樣版");
            return;
        }

        m_GiftBoxTmp = GameDataDB.GiftBoxDB.GetData(m_QuestTmp.RewardGiftBoxID);
        if (m_GiftBoxTmp == null)
        {
            Debug.LogWarning("無法取得禮物[" + m_QuestTmp.RewardGiftBoxID + "]的樣版");
            return;
        }

        //重置Quest詳細資訊
        m_QuestPart.SetActive(false);
        // Deactivates the part and then reactivates it through ShowQuestPart, so every field is
        // redrawn from the new data.
        ShowQuestPart();
    }

    void ShowQuestPart()
    {
        m_QuestPart.SetActive(true);
        
        // Sign-in targets display the details and rewards of the quest in childQuestPack; every
        // other type displays its own template.
        if (m_QuestTmp.emDailyTargetType == ENUM_QuestDailyTargetType.SignIn)
            ShowInfoDetail(m_QuestInfo.childQuestPack.QuestID);
        else
            ShowInfoDetail(m_QuestInfo.QuestDBFID);


        ShowDoubleQuestEffect();
        // ShowDeadlineTime sets the received label's text and visibility, but the visibility set a
        // few lines below overrides it, so this call must stay before that line.
        ShowDeadlineTime();
        
        m_FinishLab.Text = string.Format("({0}/{1})", m_QuestInfo.Counter, m_QuestTmp.TargetQuestCount);
        // The claim button and the counter are never shown together; "received" appears only once
        // the goal is finished and its reward can no longer be claimed, or as the expired notice.
        DateTime now = Project1App.instance.GetServerTimeNow();
        // Expired means a sign-in whose reward is still claimable, whose window has started and
        // whose deadline has passed. Example: a window from 10:00 to 12:00, viewed at 12:05 with
        // bCanGetReweard set, hides the claim button and shows the received label.
        bool bExpired = m_QuestTmp.emDailyTargetType == ENUM_QuestDailyTargetType.SignIn && m_QuestInfo.bCanGetReweard
            && now >= m_QuestInfo.StartTime && now > m_QuestInfo.DeadlineTime;
        m_receiveBtn.SetVisible(m_QuestInfo.bCanGetReweard && !bExpired);
        m_ReceivedLab.SetVisible(bExpired || (m_QuestInfo.bFinish && !m_QuestInfo.bCanGetReweard));
        // The quest's share of the total daily-target weight, shown as "+N%".
        m_FinishPercentLab.Text = string.Format("+{0}%", GetTargetPercentNumber(m_QuestTmp.DailyTargetWeight));

        m_FinishLab.SetVisible(!m_QuestInfo.bCanGetReweard);
    }

    void ShowInfoDetail(int questId)
    {
        S_Quest_Tmp questTmp = GameDataDB.QuestDB.GetData(questId);

        if (questTmp == null)
        {
            Debug.LogWarning("無法取得任務[" + questId + "]的樣版");
            return;
        }

        S_GiftBox_Tmp giftBoxTmp = GameDataDB.GiftBoxDB.GetData(questTmp.RewardGiftBoxID);
        if (giftBoxTmp == null)
        {
            Debug.LogWarning("無法取得禮物[" + questTmp.RewardGiftBoxID + "]的樣版");
            return;
        }


        m_Quest_NameLab.Text = questTmp.Name;
        if (UI_GMTool.Instance.IsGM())
        {
            // GM users also see the slot's QuestPos after the name.
            m_Quest_NameLab.Text += string.Format("[{0}]", m_QuestInfo.QuestPos);
        }
        m_Quest_DescLab.Text = questTmp.Note;

        m_Quest_Icon.SetSpriteName(questTmp.ImageIcon);
        m_Quest_Icon.MakePixelPerfect();

        // The gift box shows at most its first two gifts; any slot without a gift is hidden.
        if (giftBoxTmp.Gifts.Count > 0)
        {
            m_rewardItem1.SetVisible(true);
            m_rewardItem1.ShowGift(giftBoxTmp.Gifts[0]);
        }
        else
        {
            m_rewardItem1.SetVisible(false);
        }

        if (giftBoxTmp.Gifts.Count > 1)
        {
            m_rewardItem2.SetVisible(true);
            m_rewardItem2.ShowGift(giftBoxTmp.Gifts[1]);
        }
        else
        {
            m_rewardItem2.SetVisible(false);
        }
    }

    int GetTargetPercentNumber(int itemWeight)
    {
        // Sums DailyTargetWeight over every DailyTarget-type template in QuestDB, scanning from
        // the table's start each time.
        int totalWeight = 0;
        int dataSize = GameDataDB.QuestDB.GetDataSize();
        GameDataDB.QuestDB.ResetByOrder();
        for (int i = 0; i < dataSize; i++)
        {
            S_Quest_Tmp questTemp = GameDataDB.QuestDB.GetDataByOrder();
            if (questTemp.emQuestType != ENUM_QuestType.DailyTarget)
            {
                continue;
            }

            totalWeight += questTemp.DailyTargetWeight;
        }

        // An empty sum returns 0 rather than dividing by zero.
        if (totalWeight == 0)
        {
            return 0;
        }
        
        double percent = ((double)itemWeight / (double)totalWeight) * 100;
        // Rounds half away from zero. Example: weight 15 of a total 40 is 37.5, shown as 38.
        int percentHalfUp = (int)Math.Round(percent, 0, MidpointRounding.AwayFromZero);

        return percentHalfUp;
    }

    void ShowDeadlineTime()
    {
        // Starts from a neutral state on every redraw: both labels hidden and a white button.
        // Non-sign-in quests keep this state.
        m_ReceivedLab.SetVisible(false);
        m_Quest_TimerLab.SetVisible(false);

        m_Button.SetDefaultColor(Color.white);

        if (m_QuestTmp.emDailyTargetType != ENUM_QuestDailyTargetType.SignIn)
        {
            return;
        }

        DateTime now = Project1App.instance.GetServerTimeNow();

        // Before the window opens, only the timer label shows, with text 2900 instead of a
        // countdown.
        if (now < m_QuestInfo.StartTime)
        {
            m_Quest_TimerLab.SetVisible(true);
            m_Quest_TimerLab.Text = GameDataDB.StrID(2900);
            return;
        }

        // After the window opens, an unclaimable reward shows text 2901. The deadline is checked
        // only after this, so 2902 appears only while the reward is still claimable.
        if (!m_QuestInfo.bCanGetReweard)
        {
            m_ReceivedLab.Text = GameDataDB.StrID(2901);
            m_ReceivedLab.SetVisible(true);
            return;
        }
        
        if (now > m_QuestInfo.DeadlineTime)
        {
            m_ReceivedLab.Text = GameDataDB.StrID(2902);
            m_ReceivedLab.SetVisible(true);
            return;
        }
        
        // Only an open, claimable sign-in window turns the row red and runs the countdown to
        // DeadlineTime, prefixed with text 739.
        m_Button.SetDefaultColor(Color.red);

        m_Quest_TimerLab.SetVisible(true);
        m_ColdDownTimerUI.Init(m_Quest_TimerLab);
        m_ColdDownTimerUI.SetPreStrID(739);
        m_ColdDownTimerUI.SetDeadlineTime(m_QuestInfo.DeadlineTime, false, false);
    }

    void ShowDoubleQuestEffect()
    {
        bool isShowEffect = false;
        //初級任務
        if (m_QuestTmp.emQuestType == ENUM_QuestType.Main && Project1App.RoleSys().GetDoubleQuestID() == -1000)
        {
            isShowEffect = true;
        }
        //延伸任務
        if (m_QuestTmp.emQuestType == ENUM_QuestType.Extension && Project1App.RoleSys().GetDoubleQuestID() == m_QuestTmp.GUID)
        {
            isShowEffect = true;
        }

        if (isShowEffect)
        {
            
                //顯示特效
                m_questEffect.Create(3024, m_DoubleEffectPos.GetGameObject(), m_Quest_Icon.GetGameObject());
                // The new effect starts active only if the slot is visible; ShowQuestEffect can
                // toggle it later.
                m_questEffect.SetActive(IsVisible());
        }
        else
        {
            m_questEffect.Destroy();
        }
    }

    public void ShowQuestEffect(bool bValue)
    {
        m_questEffect.SetActive(bValue);
    }

    void OnBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Daily targets jump to the screen tied to their target type; any other quest type opens
        // the quest package on its own type.
        if (m_QuestTmp.emQuestType == ENUM_QuestType.DailyTarget)
        {
            OnClickDailyTargetQuest();
        }
        else
        {
            UI_QuestPackage.Instance.SetShowQuest(m_QuestTmp.emQuestType, ENUM_Function.Map);
        }
    }

    public bool CanGetQuestReward()
    {
        if (m_QuestInfo == null)
        {
            return false;
        }

        // Slots without data report false here and in IsItemMallCard.
        return m_QuestInfo.bCanGetReweard;
    }

    public bool IsItemMallCard()
    {
        if (m_QuestInfo == null)
        {
            return false;
        }

        return m_QuestInfo.bItewMallCard_Week || m_QuestInfo.bItewMallCard_Month;
    }

    void OnClickDailyTargetQuest()
    {
        // If the target's game function is still closed, the notice shown by CanShowUnopened
        // replaces the jump.
        if (CanShowUnopened(GetFunctionName(m_QuestTmp.emDailyTargetType)))
        {
            return;
        }
        switch (m_QuestTmp.emDailyTargetType)
        {
            //無
            case ENUM_QuestDailyTargetType.Null:
                break;
            //簽到
            case ENUM_QuestDailyTargetType.SignIn:
                break;
            //購買精力
            case ENUM_QuestDailyTargetType.BuyAP:
                Project1App.instance.StoreSys.BuyAP();
                break;
            //購買金錢
            case ENUM_QuestDailyTargetType.BuyMoney:
                Project1App.instance.StoreSys.BuyMoney();
                break;
            //進入X次 普通副本
            case ENUM_QuestDailyTargetType.DungeonCount:
                //直接點擊，進入最 大的副本
                int dungeonDBID = Project1App.RoleSys().GetMaxPassedNormalDungeonDBFID();
                // With no normal dungeon passed, the jump goes to dungeon 101. Otherwise it goes
                // to the next dungeon after the highest one passed, or stays on that one when the
                // template has no successor (0) or cannot be found.
                if (dungeonDBID <= 0)
                {
                    dungeonDBID = 101;
                }
                else
                {
                    S_Dungeon_Tmp dungeonTmp = GameDataDB.DungeonDB.GetData(dungeonDBID);
                    if(dungeonTmp == null)
                    {
                        Debug.LogWarning(string.Format("UIQuestPackage.GetMainQuest:無法取得副本[{0}]的樣版", dungeonDBID));
                    }
                    else
                    {
                        if (dungeonTmp.iNextDungeonDBFID != 0) dungeonDBID = dungeonTmp.iNextDungeonDBFID;
                    }
                }
                UI_DungeonEnter.Instance.SetShowEnterdungeon(dungeonDBID, ENUM_Function.Map);
                break;
            //進入X次 精英副本
            case ENUM_QuestDailyTargetType.EliteDungeonCount:
            // Elite-count and item-used targets, like PetLevelUp below, open the highest elite
            // dungeon the role has passed.
            case ENUM_QuestDailyTargetType.Dungeon_ItemUsed:
                UI_DungeonEnter.Instance.SetShowEnterdungeon(Project1App.RoleSys().GetMaxPassedEliteDungeonDBFID(), ENUM_Function.Map);
                break;
            //合併石頭
            case ENUM_QuestDailyTargetType.StoneMerger:
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_StonePackage.Instance.GetFunction(), true);
                break;
            //合併寵物
            case ENUM_QuestDailyTargetType.PetMerger:
                UI_PetMerger.Instance.SetShowPet(Project1App.RoleSys().GetRoleData().GetCurrentHeroPetData(), ENUM_Function.Map);
                break;
            //強化寵物
            case ENUM_QuestDailyTargetType.PetStrengthen:
                UI_PetAttrRefresh.Instance.SetShowPetData(Project1App.RoleSys().GetRoleData().GetCurrentHeroPetData(), 1);
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_PetAttrRefresh.Instance.GetFunction(), true);
                break;
            //培養寵物
            case ENUM_QuestDailyTargetType.PetLevelUp:
                UI_DungeonEnter.Instance.SetShowEnterdungeon(Project1App.RoleSys().GetMaxPassedEliteDungeonDBFID(), ENUM_Function.Map);
                break;
            //抽好友寵
            case ENUM_QuestDailyTargetType.FriendLotto:
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_LottoMain.Instance.GetFunction(),true);
                break;
            //參加限時活動
            case ENUM_QuestDailyTargetType.CampaignDay:
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_CompaignLimitTime.Instance.GetFunction(), true);
                break;
            //參加整周活動
            case ENUM_QuestDailyTargetType.CampaignWeek:
                UI_CompaignList.Instance.SetShowCompaignList(ENUM_DungeonCompaignType.Week, -1);
                break;
            //使用積分
            case ENUM_QuestDailyTargetType.CostItemMallMoney:
                UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.StoreList, true);
                break;
            //練功房
            case ENUM_QuestDailyTargetType.HeroPVP:
                UI_PVPRoleBoardView.Instance.SetShowUI_PVPRole();
                break;
            //仙獸竟技場
            case ENUM_QuestDailyTargetType.PetPVP:
                UI_PVPTargetPet.Instance.ShowPVPTargetPet(ENUM_Function.Map);
                break;
            //寵物培訓
            case ENUM_QuestDailyTargetType.PetTraining:
                UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.PetTraining, true);
                break;
        }
    }

    void OnBtn_GetRewardClick(NGUIElement Element, System.Object UserData)
    {
        if (m_QuestInfo.bCanGetReweard)
        {
            // Checks room for the gift box's reward with an argument of 1; when the check fails,
            // nothing is sent.
            if (!m_GiftBoxTmp.GiftBoxNeedSize_ForReward(1))
            {
                return;
            }

            // Shows the waiting screen before the request, which is keyed by the slot's own quest
            // ID even for sign-in rows that display their child quest.
            UI_WaitRespone.Instance.Show();
            JsonSlot_Quest.GetQuestReward(m_QuestInfo.QuestDBFID);
        }
    }

    bool CanShowUnopened(string functionName)
    {
		// An empty function name means the target has no open check, so the jump always proceeds.
		if(functionName == string.Empty)
		{
			return false;
		}
        bool isEnable = UI_FunctionBar.CheckGameFunctionOpen(functionName, false);
        if (!isEnable)
        {
            UI_FunctionBarNotify.Instance.SetShowDisableNotify(functionName);
        }

        // Returns true when the function is closed, after showing its disabled notice, so the
        // caller stops.
        return !isEnable;
    }

    string GetFunctionName(ENUM_QuestDailyTargetType type)
    {
        // Maps each target type to the game function that must be open before jumping. Null,
        // SignIn, BuyAP, BuyMoney, DungeonCount and any unlisted type return an empty name and
        // skip the check. Both campaign types share CompaignMain.
        switch (type)
        {
            case ENUM_QuestDailyTargetType.Null:
            case ENUM_QuestDailyTargetType.SignIn:
            case ENUM_QuestDailyTargetType.BuyAP:
            case ENUM_QuestDailyTargetType.BuyMoney:
            case ENUM_QuestDailyTargetType.DungeonCount:
                return string.Empty;//开放地图
            case ENUM_QuestDailyTargetType.EliteDungeonCount:
                return ENUM_Function.AutoCheck_2.ToString();
            case ENUM_QuestDailyTargetType.StoneMerger:
                return ENUM_Function.StoneMerger.ToString();
            case ENUM_QuestDailyTargetType.PetMerger:
                return ENUM_Function.PetMerger.ToString();
            case ENUM_QuestDailyTargetType.PetStrengthen:
                return ENUM_Function.PetAttrEnchance.ToString();
            case ENUM_QuestDailyTargetType.PetLevelUp:
                return ENUM_Function.PetBoard.ToString();
            case ENUM_QuestDailyTargetType.FriendLotto:
                return ENUM_Function.StoneLotto.ToString();
            case ENUM_QuestDailyTargetType.CampaignWeek:
                return ENUM_Function.CompaignMain.ToString();
            case ENUM_QuestDailyTargetType.CampaignDay:
                return ENUM_Function.CompaignMain.ToString();
            case ENUM_QuestDailyTargetType.CostItemMallMoney:
                return ENUM_Function.StoreMain.ToString();
            case ENUM_QuestDailyTargetType.HeroPVP:
                return ENUM_Function.PVPMain.ToString();
            case ENUM_QuestDailyTargetType.PetPVP:
                return ENUM_Function.PetPVPMain.ToString();
            case ENUM_QuestDailyTargetType.PetTraining:
                return ENUM_Function.PetTraining.ToString();
            case ENUM_QuestDailyTargetType.Dungeon_ItemUsed:
                return ENUM_Function.DungeonItemSkill.ToString();
            default:
                return string.Empty;//开放地图
        }
    }
}
