/*
 * Renders one row of a quest list and sends the reward claim for that row. Init binds the child
 * widgets and text labels once. SetGameData then resets the widgets and takes one of two routes: a
 * quest template looked up by QuestDBFID, shown by a per-type method plus a reward preview, or the
 * item-mall month/week card layout. The reward button follows the same split: card rows request
 * the card reward, and template rows pick a claim method by quest type, which first checks bag
 * space through the reward gift box. State flows only through m_QuestInfo, so Init must run before
 * SetGameData, and clicks act on the last data shown.
 */
using System;
using UnityEngine;
using GameFramework;

/// <summary>
/// 任務列表的單格
/// </summary>
public class cUIQuestPackageSlot : cUISlotBase
{
    #region IDDefine

    /// <summary>
    /// Keys under which Init registers the three labels in m_TextMapping; every ShowText call
    /// addresses a label by one of these values, so they must match the registration.
    /// </summary>
    private enum StrID
    {
        QuestName = 0,                                      // 任務名稱
        QuestDesc = 1,                                      // 任務描述
        RewardState = 2,                                    // 狀況
    }

    #endregion

    /// <summary>
    /// Holds the last non-null data passed to SetGameData; it stays null until then, and a null
    /// input keeps the previous value.
    /// </summary>
    S_QuestSlotInfo m_QuestInfo;                            // 任務資訊 

    public NGUIButton Button;                               // 按鈕
    public NGUIButton GetRewardBtn;                         // 領取資訊的按鈕

    public NGUIButton ItemMallMoneyCostBtn;

    NGUISprite m_IconSprite;                                // 任務類型圖
    NGUISprite m_FinishSprite;                              // 完成
    NGUILabel m_QuestCountLab;                              // 成就次數
    NGUISprite m_QuestCountBG;                              // 成就次數底BG

    C_TextMapping m_TextMapping = new C_TextMapping();      // 用來管控文字
    cUIRewardInfo m_RewardInfo;                             // 獎勵資訊

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="GameObjectParent">上層</param>
    /// <param name="SlotPos">格子位置指定</param>
    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_SlotPos = SlotPos;
        m_RootGameObj = GameObjectParent;
        // The button found under the root is also the parent under which the name, description and
        // state labels are looked up below.
        Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        // Clicks on the GetRewardBtn child go to OnGetRewardBtn_Click; the trailing 554 is passed
        // to SetButton unchanged.
        GetRewardBtn = NGUICustomTools.SetButton(GameObjectParent, "GetRewardBtn", OnGetRewardBtn_Click, null, 554);

        m_IconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "IconSprite");
        m_FinishSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "FinishSprite");
        m_QuestCountLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "QuestCountLab");
        m_QuestCountBG = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "QuestCountBG");

        // Release is called on the mapping before the three labels are registered on it.
        m_TextMapping.Release();
        m_TextMapping.Register_Label(Button.GetGameObject(), (int)StrID.QuestName, "NameLab");
        m_TextMapping.Register_Label(Button.GetGameObject(), (int)StrID.QuestDesc, "DescLab");
        m_TextMapping.Register_Label(Button.GetGameObject(), (int)StrID.RewardState, "QuestRewardLab");

        // The reward preview must exist before any data arrives, because SetQuestInfo and
        // ShowRewardInfo call m_RewardInfo without a null check.
        InitRewardInfo();

        // Slots start hidden and are shown only when SetQuestInfo finds a template or a card flag
        // to display.
        SetVisible(false);
    }

    /// <summary>
    /// 釋放資源
    /// </summary>
    public override void Release()
    {
        // m_RewardInfo is null only if Init never ran, so Release also works on a slot that was
        // never initialised.
        if (m_RewardInfo != null)
        {
            m_RewardInfo.Release();
        }

        base.Release();
    }

    /// <summary>
    /// Builds the reward preview from the RewardInfo child of the root, so m_RootGameObj must
    /// already be set, as Init does just before calling it.
    /// </summary>
    private void InitRewardInfo()
    {
        GameObject RewardInfoGameobj = NGUICustomTools.GetGameObject(m_RootGameObj, "RewardInfo", true);
        m_RewardInfo = new cUIRewardInfo();
        m_RewardInfo.Init(RewardInfoGameobj);        
    }

    /// <summary>
    /// 取得Quest裡面的每個Slot設定的資訊
    /// </summary>
    public S_QuestSlotInfo GetQuestSlotInfo()
    {
        return m_QuestInfo;
    }

    #region 實作父類別的功能

    /// <summary>
    /// 要求顯示的資料
    /// </summary>
    /// <param name="pGameData"></param>
    public override void SetGameData(I_GameData pGameData)
    {
        // The as cast turns any other I_GameData type into null, which SetQuestInfo treats like
        // empty input and logs.
        SetQuestInfo(pGameData as S_QuestSlotInfo);
    }

    /// <summary>
    /// 取得所顯示的資訊
    /// </summary>
    /// <returns></returns>
    public override I_GameData GetGameData()
    {
        return m_QuestInfo;
    }

    #endregion

    /// <summary>
    /// 設定任務資訊
    /// </summary>
    /// <param name="pQuestSlotInfo"></param>
    private void SetQuestInfo(S_QuestSlotInfo pQuestSlotInfo)
    {
        // 全部先隱藏
        m_TextMapping.ClearAllText();
        // All resets run before the null check, so a null input leaves a cleared slot whose
        // visibility and m_QuestInfo are unchanged.
        m_IconSprite.SetSpriteName(string.Empty);
        m_FinishSprite.SetVisible(false);
        m_QuestCountLab.SetVisible(false);
        m_RewardInfo.SetVisible(false);
        GetRewardBtn.SetVisible(false);

        if (pQuestSlotInfo == null)             // 資料是空的
        {
            Debug.LogWarning("SetQuestInfo:設定的任務是空的");
            return;
        }

        m_QuestInfo = pQuestSlotInfo;           // 要顯示的Slot

        // 有填寫指定設定檔
        if (m_QuestInfo.QuestDBFID > 0)
        {
            // A template ID above zero wins. A row with both a template and a card flag is drawn
            // from the template, and the card layout is used only when QuestDBFID is zero or
            // negative.
            SetQuetInfo_WithQuestTemplateExist();
            return;
        }

        // 鑽石商城
        if ( m_QuestInfo.bItewMallCard_Month || m_QuestInfo.bItewMallCard_Week )
        {
            SetQuetInfo_ItemMallCard();
            return;
        }

        // Neither route applies, so the slot keeps its cleared widgets and its earlier visibility.
        Debug.LogWarning("SetQuestInfo:傳入的任務沒有設計顯示的方式");
    }
    
    /// <summary>
    /// 使用設定檔來判說內容的顯示
    /// </summary>
    private void SetQuetInfo_WithQuestTemplateExist()
    {
        // A missing template hides the whole slot instead of showing an empty row.
        S_Quest_Tmp QuestData = GameDataDB.QuestDB.GetData(m_QuestInfo.QuestDBFID);
        if (QuestData == null)
        {
            SetVisible(false);
            if (m_QuestInfo.QuestDBFID > 0)
            {
                Debug.LogWarning("cUIQuestSlot.SetQuestInfo:設定的Quest[" + m_QuestInfo.QuestDBFID + "]沒有樣版資料 ");
            }
            return;  
        }

        // 設定資訊
        SetVisible(true);
        m_TextMapping.ShowText((int)StrID.QuestName, QuestData.Name);
        m_TextMapping.ShowText((int)StrID.QuestDesc, QuestData.Note);

        m_IconSprite.SetSpriteName(QuestData.ImageIcon);
        m_IconSprite.MakePixelPerfect();

        // Each per-type method sets the count label, finish sprite, reward button and state text,
        // and Achievement and Active share one layout. An unknown type still gets its name,
        // description, icon and reward preview; only the state widgets stay cleared.
        switch (QuestData.emQuestType)
        {
            case ENUM_QuestType.Main:               // 主線任務
                {
                    ShowMainQuestInfo(QuestData);                    
                }
                break;
            case ENUM_QuestType.Extension:          // 延伸任務
                {
                    ShowExtensionQuestInfo(QuestData);
                }   
                break;

            case ENUM_QuestType.Achievement:        // 成就任務                
            case ENUM_QuestType.Active:             // 活動任務
                {
                    ShowAchievementInfo(QuestData);
                }
                break;

            case ENUM_QuestType.Login:              // 登入任務
                {
                    ShowLoginQuestInfo(QuestData);
                }
                break;
            default:
                Debug.LogWarning("沒有針對任務類型["+QuestData.emQuestType + "]設計顯示方式 ");
                break;
        }

        // 顯示獎勵內容
        ShowRewardInfo(QuestData);

    }

    /// <summary>
    /// Card rows have no template, so the title, description and icon come from fixed string IDs
    /// and icon names per card. The week block runs first, so if both flags are set the month
    /// card's text and icon overwrite the week's.
    /// </summary>
    private void SetQuetInfo_ItemMallCard()
    {
        SetVisible(true);

        // 週卡
        if (m_QuestInfo.bItewMallCard_Week)
        {
            SetQuetInfo_ItemMallCard(1101, 1102, "quest_Icon_16");
        }

        // 月卡
        if (m_QuestInfo.bItewMallCard_Month)
        {
            SetQuetInfo_ItemMallCard(1103, 1104, "quest_Icon_17");
        }
    }

    /// <summary>
    /// The description is string DescStrID followed by string 1105, formatted with Counter in place
    /// of {0}.
    /// </summary>
    private void SetQuetInfo_ItemMallCard(int TitleStrID, int DescStrID, string IconName)
    {
        m_TextMapping.ShowText((int)StrID.QuestName, GameDataDB.StrID(TitleStrID));

        string Desc = GameDataDB.StrID(DescStrID);
        Desc += string.Format(GameDataDB.StrID(1105), m_QuestInfo.Counter);
        m_TextMapping.ShowText((int)StrID.QuestDesc, Desc);

        m_IconSprite.SetSpriteName(IconName);
        m_IconSprite.MakePixelPerfect();

        // 隱藏不需要設定的
        m_FinishSprite.SetVisible(false);
        m_QuestCountLab.SetVisible(false);
        m_QuestCountBG.SetVisible(false);
        GetRewardBtn.SetVisible(false);

        // Finished takes priority over claimable: a finished card shows string 567 and the finish
        // sprite, and the reward button stays hidden even if bCanGetReweard is set.
        if (m_QuestInfo.bFinish)
        {
            m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(567));            
            m_FinishSprite.SetVisible(true);
            return;
        }

        // For an unfinished card the button follows bCanGetReweard; without it the state text
        // stays cleared.
        GetRewardBtn.SetVisible(m_QuestInfo.bCanGetReweard);
        if (m_QuestInfo.bCanGetReweard)
        {
            m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(566));
        }
    }

    /// <summary>
    /// 秀出主線任務資訊
    /// </summary>
    /// <param name="pQuestTmp"></param>
    private void ShowMainQuestInfo(S_Quest_Tmp pQuestTmp)
    {
        // Main quests have three states. Finished and not claimable shows the finish sprite with
        // string 567. Finished and claimable shows the reward button with string 566. Unfinished
        // shows string 553 and the count label with the fixed string 568 rather than a counter.
        if (m_QuestInfo.bFinish)                                            // 已完成
        {
            m_QuestCountBG.SetVisible(false);
            m_QuestCountLab.SetVisible(false);

            if ( !m_QuestInfo.bCanGetReweard )
            {
                m_FinishSprite.SetVisible(true);
                GetRewardBtn.SetVisible(false);
                m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(567));                
            }
            else
            {
                m_FinishSprite.SetVisible(false);
                GetRewardBtn.SetVisible(true);
                m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(566));                
            }
        }
        else                                                               // 未完成
        {
            m_FinishSprite.SetVisible(false);
            GetRewardBtn.SetVisible(false);            
            m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(553));
            
            m_QuestCountBG.SetVisible(true);
            m_QuestCountLab.SetVisible(true);
            m_QuestCountLab.Text = GameDataDB.StrID(568);
        }
    }

    /// <summary>
    /// 秀出延伸任務資訊
    /// </summary>
    /// <param name="pQuestTmp"></param>
    private void ShowExtensionQuestInfo(S_Quest_Tmp pQuestTmp)
    {
        // A finished extension quest always shows the reward button with string 566 without
        // reading bCanGetReweard, and this method never shows the finish sprite.
        m_FinishSprite.SetVisible(false);

        // 完成
        if (m_QuestInfo.bFinish)                           
        {            
            GetRewardBtn.SetVisible(true);
            m_QuestCountLab.SetVisible(false);
            m_QuestCountBG.SetVisible(false);
            m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(566));
            return;
        }

        // 未完成
        if (!m_QuestInfo.bFinish)
        {
            m_QuestCountLab.SetVisible(true);
            m_QuestCountBG.SetVisible(true);

            m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(553));                                    

            string strDesc = string.Empty;
            // The count label text depends on the extension type; m_QuestInfo.Counter supplies the
            // first number, and for counted types the template's QuestCount supplies the second.
            switch (pQuestTmp.emExtensionType)
            {
                // 只顯示等級
                case ENUM_QuestExtensionType.HeroLevel:
                case ENUM_QuestExtensionType.PetLevel:
                    {
                        strDesc = GameDataDB.StrID(557);
                        // String 557 is used as a format with Counter in place of {0}.
                        m_QuestCountLab.Text = string.Format(strDesc, m_QuestInfo.Counter);
                    }
                    break;

                // (次數/最大次數)
                case ENUM_QuestExtensionType.KillMob:                                   // 任務-殺怪
                case ENUM_QuestExtensionType.KillMobGroup:                              // 任務-殺怪群
                case ENUM_QuestExtensionType.CastSkill:                                 // 任務-技能施放
                case ENUM_QuestExtensionType.GetMoney:                                  // 任務-獲得金錢
                case ENUM_QuestExtensionType.GetBox:                                    // 任務-得到寶箱
                case ENUM_QuestExtensionType.GetHPBall:                                 // 任務-得到HP球
                case ENUM_QuestExtensionType.GetMPBall:                                 // 任務-得到MP球
                case ENUM_QuestExtensionType.GetPetExpBall:                             // 任務-得到PetEXP之球
                case ENUM_QuestExtensionType.GetStone:                                  // 任務-NO. XX 得到石頭
                case ENUM_QuestExtensionType.GetItem:                                   // 任務-NO. XX 得到道具                                   
                case ENUM_QuestExtensionType.FinishDungeon:                             // 任務-過關
                case ENUM_QuestExtensionType.StoneMegerTimes:                           // 石頭合成次數
                case ENUM_QuestExtensionType.StoneFeedPetTimes:                         // 寵物餵石頭次數
                case ENUM_QuestExtensionType.UseItemTimes:                              // 道具使用次數
                case ENUM_QuestExtensionType.PetTraining:                               // 寵物訓練
                case ENUM_QuestExtensionType.PetStrengthen:                             // 寵物強化
                case ENUM_QuestExtensionType.FinishDungeon_Elite:                       // 副本類記數-精英副本
                case ENUM_QuestExtensionType.FinishDungeon_PVP:                         // 副本類記數-PVP副本
                case ENUM_QuestExtensionType.FinishDungeon_Normal:                      // 副本類記數-一般副本
                case ENUM_QuestExtensionType.FinishDungeon_Active:                      // 副本類計數-活動副本
                    {
                        // For example, Counter 3 with QuestCount 10 gives "(3/10)".
                        m_QuestCountLab.Text = string.Format("({0}/{1})", m_QuestInfo.Counter, pQuestTmp.QuestCount);
                    }
                    break;

                // (X)
                case ENUM_QuestExtensionType.FinishDungeon_InTime:                      // 副本過關-指定時間內過關
                    {
                        // Timed clears and star-rated clears both format string 555 with Counter.
                        strDesc = GameDataDB.StrID(555);
                        m_QuestCountLab.Text = string.Format(strDesc, m_QuestInfo.Counter);
                    }
                    break;

                // (X)
                case ENUM_QuestExtensionType.FinishDungeon_InStar:                      // 副本過關-指定星星以上
                    {
                        strDesc = GameDataDB.StrID(555);
                        m_QuestCountLab.Text = string.Format(strDesc, m_QuestInfo.Counter);
                    }
                    break;
                
                case ENUM_QuestExtensionType.DungeonFight_NoHitCount:                      // 副本計數-主角不發動攻擊     
                case ENUM_QuestExtensionType.DungeonFight_NoDeadCount:                     // 副本類計數-主角不受到傷害  
                    // These two types set no count text.
                    break;
                default:
                    // Any unlisted extension type shows a fixed placeholder string.
                    m_QuestCountLab.Text = "沒有設定";
                    break;
            }

        }
    }

    /// <summary>
    /// 秀出成就類的資訊
    /// </summary>
    /// <param name="pQuestTmp"></param>
    private void ShowAchievementInfo(S_Quest_Tmp pQuestTmp)
    {
        m_FinishSprite.SetVisible(false);       
        m_QuestCountLab.SetVisible(false);
        m_QuestCountBG.SetVisible(false);
        GetRewardBtn.SetVisible(false);

        // GM權限
        if ( UI_GMTool.Instance.IsGM() )
        {
            // For GM accounts the name label is replaced by the quest position and template ID,
            // e.g. "(QuestPos[3] QuestID[1201])".
            string strDebug = string.Format("(QuestPos[{0}] QuestID[{1}])", m_QuestInfo.QuestPos, m_QuestInfo.QuestDBFID);
            m_TextMapping.ShowText((int)StrID.QuestName, strDebug, false);
        }

        // 已完成的項目
        if ( m_QuestInfo.bFinish )
        {
            m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(567));
            m_FinishSprite.SetVisible(true);
            return;
        }

        // The order matches the card rows: finished wins, claimable shows the button with string
        // 566, and only a quest that is neither shows the count.
        GetRewardBtn.SetVisible(m_QuestInfo.bCanGetReweard);

        // 允許被領獎
        if (m_QuestInfo.bCanGetReweard)
        {
            m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(566));
            return;
        }

        // 顯示完成度計數
        m_QuestCountLab.SetVisible(true);
        m_QuestCountBG.SetVisible(true);
        // The target comes from the template's GetAchievementMaxCount, not from QuestCount as in
        // extension quests; e.g. Counter 7 with a maximum of 20 shows "7/20".
        int QuestMaxCount = pQuestTmp.GetAchievementMaxCount();
        m_QuestCountLab.Text = string.Format("{0}/{1}", m_QuestInfo.Counter, QuestMaxCount);        
    }

    /// <summary>
    /// 登入成就類的資訊
    /// </summary>
    private void ShowLoginQuestInfo(S_Quest_Tmp pQuestTmp)
    {
        // Login quests use the same finished-then-claimable order as card rows and show no count.
        m_FinishSprite.SetVisible(false);
        m_QuestCountLab.SetVisible(false);
        m_QuestCountBG.SetVisible(false);
        GetRewardBtn.SetVisible(false);

        if (m_QuestInfo.bFinish)
        {
            m_TextMapping.ShowText((int)StrID.RewardState , GameDataDB.StrID(567));            
            m_FinishSprite.SetVisible(true);
            return;
        }
        
        GetRewardBtn.SetVisible(m_QuestInfo.bCanGetReweard);
        if (m_QuestInfo.bCanGetReweard)
        {
            m_TextMapping.ShowText((int)StrID.RewardState, GameDataDB.StrID(566));
        }
    }

    /// <summary>
    /// 請求要顯示的獎勵內容
    /// </summary>
    /// <param name="pQuestTmp"></param>
    private void ShowRewardInfo(S_Quest_Tmp pQuestTmp)
    {        
        // Reset runs before the checks, so a null template or a hidden case leaves no preview from
        // earlier data.
        m_RewardInfo.Reset();        
        
        if (pQuestTmp == null )
        {
            return;
        }
        
        // 已完成的主線隱藏
        if ( pQuestTmp.emQuestType == ENUM_QuestType.Main  && m_QuestInfo.bFinish && !m_QuestInfo.bCanGetReweard )
        {
            // A main quest that is finished and not claimable shows no reward preview; every other
            // case shows gift box RewardGiftBoxID.
            return;
        }
        
        m_RewardInfo.ShowReward(pQuestTmp.RewardGiftBoxID);        
    }

    public Vector3 GetPosition()
    {
        // Returns the world position of the slot's root object, which Init must have set.
        return m_RootGameObj.transform.position;
    }

    #region UI Event

    private void OnGetRewardBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // m_QuestInfo is null until the first non-null SetGameData, so clicks before that only
        // log.
        if ( m_QuestInfo == null )
        {
            Debug.LogWarning("OnGetRewardBtn_Click:獎勵資訊為空無法領取");
            return;
        }

        // Card flags are checked first here; if both are set, both requests are sent, month first.
        if ( m_QuestInfo.bItewMallCard_Month || m_QuestInfo.bItewMallCard_Week )
        {
            // 月銷
            if ( m_QuestInfo.bItewMallCard_Month )                                 // 月卡
            {
                GetItemMallCardReward(ENUM_GameRefreshEvent.ItemMallMonthCard);                
            }

            // 週銷
            if ( m_QuestInfo.bItewMallCard_Week )
            {
                GetItemMallCardReward(ENUM_GameRefreshEvent.ItemMallWeekCard);
            }

            return;
        }

        // 任務領取
        int QuestDBID = m_QuestInfo.QuestDBFID;
        
        Debug.Log("領取獎勵:" + QuestDBID);

        // The template is looked up again by ID, and its type picks the claim path.
        S_Quest_Tmp QuestTmp = GameDataDB.QuestDB.GetData(QuestDBID);
        if ( QuestTmp == null )
        {
            Debug.LogWarning("OnGetRewardBtn_Click:無法取得任務[" + QuestDBID + "]的樣版");
            return;
        }

        switch ( QuestTmp.emQuestType )
        {
            case ENUM_QuestType.Main:               // 主線任務
            case ENUM_QuestType.Extension:          // 延伸任務
                GetQuestReward(QuestTmp);
                break;

            case ENUM_QuestType.Login:              // 登入任務
                GetDailyQuestReward(QuestTmp);
                break;

            case ENUM_QuestType.Achievement:        // 成就任務            
            case ENUM_QuestType.Active:             // 活動任務
                GetAchievementReward(QuestTmp);
                break;

            default:
                Debug.LogWarning("OnGetRewardBtn_Click:沒有針對類別[" + QuestTmp.emQuestType + "]設定領獎方式");
                break;
        }

    }

    /// <summary>
    /// 領取任務獎勵
    /// </summary>
    private void GetQuestReward(S_Quest_Tmp pQuestTmp)
    {
        if (pQuestTmp == null)
        {
            Debug.LogWarning("GetQuestReward傳入的任務樣版是空的");
            return;
        }

        // 檢查禮包的空間
        if (!CheckPackageSize(pQuestTmp))
        {
            return;
        }

        // The wait overlay is shown only after the bag check passes; the claim is then sent by the
        // template's GUID.
        UI_WaitRespone.Instance.Show();
        JsonSlot_Quest.GetQuestReward(pQuestTmp.GUID);
    }

    /// <summary>
    /// 領取每日任務獎勵
    /// </summary>
    /// <param name="pQuestTmp"></param>
    private void GetDailyQuestReward(S_Quest_Tmp pQuestTmp)
    {
        if (pQuestTmp == null)
        {
            Debug.LogWarning("GetDailyQuestReward傳入的任務樣版是空的");
            return;
        }

        // With a value of 0, only the row whose DailyQuestCount is 1 may claim. Any other row
        // shows string 576 formatted with 1 in a notify box.
        int GameRefreshID = Project1App.RoleSys().GetGameRefreshEventID(ENUM_GameRefreshEvent.DailyQuest);  // 最近領到的每日任務ID

        // 連續簽到時！！，且未簽到。手動完成
        if ( GameRefreshID == 0 && m_QuestInfo.DailyQuestCount != 1 )
        {
            string NotifyString = string.Format(GameDataDB.StrID(576), 1);
            UI_OkCancelBox.Instance.SetNotifyBox( NotifyString, 50 );
            return;
        }

        // 非指定的簽到時
        if (GameRefreshID > 0)
        {
            // Otherwise the login quest ID at index DailyQuestCount in DailyQuests must be exactly
            // one more than GameRefreshID. For example, GameRefreshID 4 needs that entry to be 5;
            // if not, string 576 is shown with DailyQuestCount - 1.
            int NextLoginQuestID = S_Quest_Tmp.DailyQuests[m_QuestInfo.DailyQuestCount];
            if (NextLoginQuestID != GameRefreshID + 1)
            {
                string NotifyString = string.Format(GameDataDB.StrID(576), m_QuestInfo.DailyQuestCount - 1);
                UI_OkCancelBox.Instance.SetNotifyBox(NotifyString, 50);
                return;
            }
        }

        // 檢查禮包的空間
        if (!CheckPackageSize(pQuestTmp))
        {
            return;
        }

        // This request is keyed by DailyQuestCount rather than by the template GUID.
        JsonSlot_Quest.GetDailyQuestReward(m_QuestInfo.DailyQuestCount);
    }

    /// <summary>
    /// 領取成就類型的獎勵
    /// </summary>
    /// <param name="pQuestTmp"></param>
    private void GetAchievementReward(S_Quest_Tmp pQuestTmp)
    {
        if (pQuestTmp == null)
        {
            Debug.LogWarning("GetAchievementReward傳入的任務樣版是空的");
            return;
        }

        // 檢查禮包的空間
        if (!CheckPackageSize(pQuestTmp))
        {
            return;
        }

        // Achievement claims are keyed by QuestPos, so a negative position stops the request, and
        // this check runs after the bag check.
        if ( m_QuestInfo.QuestPos < 0 )
        {
            Debug.LogWarning("GetAchievementReward:要求領取的任務位置錯誤QuestPos[" + m_QuestInfo.QuestPos + "]" );
            return;
        }

        UI_WaitRespone.Instance.Show();
        JsonSlot_Quest.GetAchievementReward(m_QuestInfo.QuestPos);
    }

    private void GetItemMallCardReward( ENUM_GameRefreshEvent emType)
    {
        // Card claims skip the bag check and send the refresh event's integer value as the card
        // type.
        UI_WaitRespone.Instance.Show();
        JsonSlot_Quest.GetItemMallCardReward((int)emType);
    }

    /// <summary>
    /// Returns true only when the reward gift box exists and GiftBoxNeedSize_ForReward accepts the
    /// multiplier. A null template or a missing gift box returns false, and the missing gift box
    /// also logs a warning.
    /// </summary>
    private bool CheckPackageSize(S_Quest_Tmp pQuestTmp)
    {
        if (pQuestTmp == null)
        {
            return false;
        }

        // 檢查禮包的空間
        S_GiftBox_Tmp GiftBox = GameDataDB.GiftBoxDB.GetData(pQuestTmp.RewardGiftBoxID);
        if (GiftBox == null)
        {
            Debug.LogWarning("OnGetRewardBtn_Click:無法取得任務[" + pQuestTmp.GUID + "]指定的獎勵禮包[" + pQuestTmp.RewardGiftBoxID + "]的樣版");
            return false;
        }

        // 3倍經驗的判斷
        int GiftCanTripleNum = 1;

        // GM任務的手動領獎
        if (pQuestTmp.emQuestType == ENUM_QuestType.Main && Project1App.RoleSys().GetDoubleQuestID() == -1000 )
        {
            GiftCanTripleNum = 2;
        }

        if (pQuestTmp.emQuestType == ENUM_QuestType.Extension && Project1App.RoleSys().GetDoubleQuestID() == pQuestTmp.GUID )
        {
            GiftCanTripleNum = 2;
        }

        // The multiplier is 2 for a main quest when GetDoubleQuestID returns -1000, or for an
        // extension quest whose GUID equals that ID; every other case passes 1.
        if (!GiftBox.GiftBoxNeedSize_ForReward(GiftCanTripleNum))
        {
            return false;
        }

        return true;
    }
    #endregion
}
