/*
 * Drives a singleton NGUI screen where queued experience gains raise a reward level, shown through
 * chests, stars and an experience bar, and where the player can pay for more upgrades or claim the
 * reward. Callers set the reward count and rank, queue gain types with AddRewardExpGainType (which
 * also adds their experience to m_RewardExpDirect at once), then call ShowDungeonRewardUpgrade;
 * Show refreshes the labels and schedules the star animation and UpdateRewardExp. UpdateRewardExp
 * dequeues one gain at a time and tweens the bar, chaining itself through OnComplete until the
 * queue is empty, after which the claim button appears. UpdateProgressBar maps the tweened
 * experience to a level through RewardLevelUpDB and swaps the chests when the level rises. Upgrade
 * and claim clicks must pass the tween check, CheckCanUpgrade, m_bAcceptReward and a half-second
 * repeat guard before requests go out through JsonSlot_Dungeon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameFramework;

// 強化地下城戰利品
public class UI_DungeonRewardUpgrade : NGUIChild
{
    private const string GUI_PREFAB_PATH = "DungeonRewardUpgradeGUI";		// GUI 資源路徑
    /// <summary>
    /// Experience per gain type. AddRewardExpGainType adds these to m_RewardExpDirect when a gain
    /// is queued, and UpdateRewardExp adds the same amount to the bar total as each entry is
    /// animated, so the two totals match once the queue drains.
    /// </summary>
    private const int m_NormalExp = 30;                                     // 普通通關 
    private const int m_ComboExp = 45;                                      // 連擊通關 
    private const int m_CriticalExp = 60;                                   // 爆擊通關   

    // Singleton
    static private UI_DungeonRewardUpgrade _instance;

    // GUI
    NGUILabel m_ShowItemTitleLabel = null;                         // SHOW ITEM  
    NGUIButton m_ItemBtn = null;                                   // 能量值
    NGUIButton m_ItemMallMoneyBtn = null;                          // 鑽石(儲值幣) 
    GameObject m_RewardTipObject;                                  // 獎勵提示
    NGUIButton m_PressHereBtn = null;                             // 點此獲得獎勵
    NGUIButton m_UpgradeBtn = null;                                // 強化戰利品icon
    NGUILabel m_RefreshCostLab = null;                             // 強化戰利品消耗數量
    NGUISprite m_CostItemIcon = null;                              // 強化戰利品消耗能量值ICON
    NGUISprite m_CostMoneyIcon = null;                             // 強化戰利品消耗鑽石(儲值幣)ICON
    NGUILabel m_RefreshTimesLab = null;                            // 強化戰利品次數 
    NGUILabel m_RewardLvLabel = null;                              // 獎勵等級
    NGUISprite m_RewardLvMaxSprite = null;                         // 當獎勵等級到MAX時，此顯示，把表層的Lv隱藏
    NGUILabel m_Page1GetItemCountLabel = null;                     // 第一頁取得戰利品數量     
    NGUILabel m_RewardTipTitleLabel = null;                        // 獎勵提示Title
    NGUILabel m_RewardTipValueLabel = null;                        // 獎勵提示數值
    NGUILabel m_RewardTipTypeLabel = null;                         // 獎勵提示類型(目前是爆擊類型專用)
    DOTweenVisualManager m_RewardTipTypeVM = null;                 // RewardTipType VisualManager方便Enable/Disable動畫
    NGUIProgressBar m_RewardExpProgressBar = null;                 // 戰利品等級經驗條
    NGUISprite m_UI_Effect_PosIcon = null;                         // Lv提示特效座標
    NGUISprite m_BackgroundWhite = null;                           // 全螢幕的白色Background，使用時才會顯示 

    // Data
    List<NGUISprite> m_StarSpriteList = new List<NGUISprite>(); 
    /// <summary>
    /// Chest lists are indexed by reward level minus one and hold one entry per RewardLevelUpDB
    /// row; a closed chest and its opened version share the same index.
    /// </summary>
    List<NGUISprite> m_BoxSpriteList = new List<NGUISprite>(); 
    List<NGUISprite> m_BoxOpenSpriteList = new List<NGUISprite>(); 
    List<GameObject> m_BoxObjectList = new List<GameObject>(); 
    List<GameObject> m_BoxOpenObjectList = new List<GameObject>(); 
    /// <summary>
    /// Effect helper bound to the UIEffectRoot child in Initialize; UpdateRewardExp adds combo and
    /// critical sprites to it, and ReleaseUI releases it.
    /// </summary>
    cUIEffectTools m_UIEffect = new cUIEffectTools();

    /// <summary>
    /// Remembered opener, so Show_ForReturn can reopen the screen with the same value.
    /// </summary>
    ENUM_Function m_emReturn = ENUM_Function.Null;              // 回到UI的指示 

    /// <summary>
    /// A value of -1 means no reading yet; RefreshItemBody plays the change effect only after a
    /// non-negative value has been stored, so the first refresh never flashes.
    /// </summary>
    int m_ItemCount = -1;                                       // 能量值數量(原本沒有紀錄)
    int m_ItemMallMoney = -1;                                   // 鑽石(儲值幣)數量(原本沒有紀錄)   

    /// <summary>
    /// Level last reached by the animated bar. It starts at 1, only rises in UpdateProgressBar, and
    /// chooses which chest the claim button opens.
    /// </summary>
    int m_LastRewardLv = 1;
    /// <summary>
    /// Sum of every gain queued so far, added when the gain is queued. IsRewardLvMax and the
    /// upgrade log use it to get the final level before the animation catches up.
    /// </summary>
    int m_RewardExpDirect = 0;
    /// <summary>
    /// Value the bar has been told to reach. Each UpdateRewardExp step tweens from this value to
    /// this value plus one gain, then stores the end value.
    /// </summary>
    int m_RewardExpForProgressBar = 0;
    /// <summary>
    /// Gain types waiting to be animated, in arrival order; UpdateRewardExp dequeues one per tween.
    /// </summary>
    Queue<ENUM_DungeonRewardExpGainType> m_RewardExpList = new Queue<ENUM_DungeonRewardExpGainType>();	
    bool m_bAcceptReward = false;                           // 有收獲戰利品才設為true 
    /// <summary>
    /// Latest bar tween. Both buttons ignore clicks while it is null or playing, so clicks do
    /// nothing until at least one gain has started animating.
    /// </summary>
    Tweener m_ExpTweener = null;

    /// <summary>
    /// Compared against Time.realtimeSinceStartup; 0 means no earlier press, which skips the
    /// half-second guard.
    /// </summary>
    float m_LastPressHereTime;                              // 上次點[點此獲得獎勵]的時間
    float m_LastUpgradeTime;                                // 上次點[強化戰利品]的時間
    int m_RewardItemCount;                                  // 戰利品數量
    int m_RewardRank;                                       // 戰利品等級
    /// <summary>
    /// Counts confirmed upgrade requests since the last ResetData; it is logged when the reward is
    /// claimed, but only if it is above zero.
    /// </summary>
    int m_DungeonRewardUpgradeTimesBeforeAccept;            // 收獲戰利品次數

    // Singleton
    UI_DungeonRewardUpgrade() : base(GUI_PREFAB_PATH){}
    /// <summary>
    /// Creates the single instance lazily on first access. The constructor has no access modifier
    /// and is therefore private, so this property is the only way to get an instance; it does not
    /// call Initialize.
    /// </summary>
    static public UI_DungeonRewardUpgrade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_DungeonRewardUpgrade();
            }
            return _instance;
        }
    }

    #region UI
    public override void Initialize()
    {
        // A second call returns before any child lookup or list rebuild, so Initialize can be
        // called more than once.
        if (IsInitialize() == true)
        {
            return;
        }

        // The child lookups below search m_BaseGUI and GetGameObject(), so they come after
        // base.Initialize.
        base.Initialize();

        // Setup
        m_ShowItemTitleLabel = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ShowItemTitleLabel");        
        m_ShowItemTitleLabel.Text = GameDataDB.StrID(1600); // SHOW ITEM
        m_ItemBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "ItemBtn");
        m_ItemMallMoneyBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "DiamondBtn");
        
        // 星星         
        m_StarSpriteList.Clear(); 
        // Exactly five stars, named Star1Sprite to Star5Sprite. ShowData and CB_StartPlayStarAni
        // index into this list, so the prefab must contain all five.
        for (int i = 0; i < 5; i++)
        {
            NGUISprite StarSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, string.Format("Star{0}Sprite", i + 1));
            m_StarSpriteList.Add(StarSprite);            
        }

        // 獎勵提示
        {
            // The RewardLevelUpDB row count is used as the maximum reward level throughout the
            // class. The prefab therefore needs BoxNSprite, BoxN, BoxNOpenSprite and BoxNOpen for
            // every N from 1 to that count.
            int DataSize = GameDataDB.RewardLevelUpDB.GetDataSize();                   
            
            // 寶箱 
            m_BoxSpriteList.Clear();
            m_BoxObjectList.Clear();
            for (int i = 0; i < DataSize; i++)
            {                
                NGUISprite BoxSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, string.Format("Box{0}Sprite", i + 1));                                
                m_BoxSpriteList.Add(BoxSprite);                
                GameObject BoxObject = NGUICustomTools.GetGameObject(m_BaseGUI, string.Format("Box{0}", i + 1), true);
                m_BoxObjectList.Add(BoxObject);                
            }
            
            // 開啟寶箱 
            m_BoxOpenSpriteList.Clear();
            m_BoxOpenObjectList.Clear();
            for (int i = 0; i < DataSize; i++)
            {
                NGUISprite BoxOpenSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, string.Format("Box{0}OpenSprite", i + 1));
                m_BoxOpenSpriteList.Add(BoxOpenSprite);
                GameObject BoxOpenObject = NGUICustomTools.GetGameObject(m_BaseGUI, string.Format("Box{0}Open", i + 1), true);
                m_BoxOpenObjectList.Add(BoxOpenObject);
            }

            Vector3 TerminalPos = Vector3.zero;
            // Every chest is stacked at the first chest's position, so switching SetActive between
            // levels looks like one chest changing in place; this indexing needs at least one
            // RewardLevelUpDB row.
            TerminalPos = m_BoxObjectList[0].transform.localPosition;

            // 寶箱初始位置 
            foreach (GameObject Go in m_BoxObjectList)
            {
                Go.transform.localPosition = TerminalPos;
                Go.SetActive(false);
            }

            // 開啟寶箱初始位置 
            foreach (GameObject Go in m_BoxOpenObjectList)
            {
                Go.transform.localPosition = TerminalPos;
                Go.SetActive(false);
            }

            // Only the level-1 closed chest starts visible, which matches m_LastRewardLv starting
            // at 1.
            m_BoxObjectList[0].SetActive(true);                
        }

        // Looked up under GetGameObject() rather than m_BaseGUI; Show hides it when there is
        // nothing to upgrade.
        m_RewardTipObject = NGUICustomTools.GetGameObject(GetGameObject(), "RewardTip", true);               

        m_PressHereBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "PressHereBtn");
		// The claim button starts hidden, and UpdateRewardExp shows it only once the gain queue is
		// empty.
		NGUICustomTools.SetButton(m_BaseGUI, "PressHereBtn", new NGUIEventCallBack(OnPressHereBtn_Click), null, 0, "sound016");
        m_PressHereBtn.SetVisible(false);

        m_UpgradeBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "UpgradeBtn");
        NGUICustomTools.SetButton(m_BaseGUI, "UpgradeBtn", new NGUIEventCallBack(OnUpgradeBtn_Click), null, 1624, "sound002");                        
        
        m_RefreshCostLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RefreshCostLab");
		m_RefreshCostLab.Text = "x0"; 
        m_CostItemIcon = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "CostItemIcon");
        m_CostMoneyIcon = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "CostMoneyIcon");
        // ShowButtom hides both cost icons on every refresh and then shows only the item icon.
        m_CostMoneyIcon.SetVisible(false);
        m_RefreshTimesLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RefreshTimesLab");
        m_RefreshTimesLab.Text = string.Empty;

        m_RewardLvLabel = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RewardLvLabel");
        m_RewardLvLabel.Text = string.Empty;
        // The label starts at level 1 of the row count, for example "Lv 1/5" with five rows;
        // OnRewardLvUpgrade rewrites it.
        int MaxLv = GameDataDB.RewardLevelUpDB.GetDataSize();
        m_RewardLvLabel.Text = string.Format("Lv {0}/{1}", 1, MaxLv);

        m_RewardLvMaxSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "RewardLvMaxSprite");
        // Shown by OnRewardLvUpgrade only when the top level is reached.
        m_RewardLvMaxSprite.SetVisible(false);

        m_Page1GetItemCountLabel = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "Page1GetItemCountLabel");        
        m_Page1GetItemCountLabel.Text = string.Empty;                

        m_RewardTipTitleLabel = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RewardTipTitleLabel");
        m_RewardTipTitleLabel.Text = GameDataDB.StrID(1603);

        m_RewardTipValueLabel = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RewardTipValueLabel");
        m_RewardTipValueLabel.Text = GameDataDB.StrID(1604);

        m_RewardTipTypeLabel = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "RewardTipTypeLabel");
        m_RewardTipTypeLabel.Text = GameDataDB.StrID(1627);
        // Shown only while NextRewardExpGainType is announcing a Critical gain; that method also
        // enables or disables the DOTweenVisualManager to start or stop its animation.
        m_RewardTipTypeLabel.SetVisible(false);
        m_RewardTipTypeVM = m_RewardTipTypeLabel.GetComponent<DOTweenVisualManager>();

        GameObject GoRewardExpProgressBar = NGUICustomTools.GetGameObject(m_BaseGUI, "RewardExpProgressBar", true);
        m_RewardExpProgressBar = NGUICustomTools.GetChild<NGUIProgressBar>(GoRewardExpProgressBar);
        // The bar starts with a range of 0 to level 1's iMaxExp; UpdateProgressBar later replaces
        // this with the span between the current and next level thresholds.
        S_RewardLevelUp_Tmp RewardLevelUpTmp = GameDataDB.RewardLevelUpDB.GetData(1);        
        m_RewardExpProgressBar.SetRange(0, RewardLevelUpTmp.iMaxExp);
        m_RewardExpProgressBar.SetValue(0, true);

        m_UIEffect.Init(NGUICustomTools.GetGameObject(m_BaseGUI, "UIEffectRoot", true), "ScoreUIEffect");

        m_UI_Effect_PosIcon = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "UI_Effect_PosIcon");

        m_BackgroundWhite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "BackgroundWhite");
        // Stays hidden until CB_PressHereBtn fades it in during the claim.
        m_BackgroundWhite.SetVisible(false);

        // Hide
        Hide();
    }

    public override void ReleaseUI()
    {
        // Per-run state is cleared before the effect helper and the base UI are released.
        // ResetData checks m_PressHereBtn for null, so this works even if Initialize never ran.
        ResetData();
        m_UIEffect.Release();        
        base.ReleaseUI();        
    }

    /// <summary>
    /// Resets the gain queue, both experience totals, the reached level, the accept flag and the
    /// upgrade counter to their starting values. It does not touch m_RewardItemCount, m_RewardRank
    /// or the chest objects.
    /// </summary>
    public void ResetData()
    {
        m_RewardExpList.Clear();
        m_LastRewardLv = 1;
        m_RewardExpDirect = 0;
        m_RewardExpForProgressBar = 0;
        m_bAcceptReward = false;
        m_DungeonRewardUpgradeTimesBeforeAccept = 0;
        if (m_PressHereBtn != null)
            m_PressHereBtn.SetEnabled(true);
    }

    public override void Show()
    {
        base.Show();   

        // The current dungeon's drop list is built only to check whether it has any entries; if
        // the dungeon ID is not found, the list stays empty.
        List<S_ItemData> ItemDataList = new List<S_ItemData>();
        int DungeonFID = Project1App.instance.DungeonSystem.GetDungeonDBFID();
        S_Dungeon_Tmp DBTemp = GameDataDB.DungeonDB.GetData(DungeonFID);
        if (DBTemp != null)
        {
            UI_DungeonEliteInfo.GetDropInfo(ItemDataList, DBTemp.DungeonDropID, 0);
        }

        // With no reward items or no drop entries, the upgrade button and the reward tip are
        // hidden.
        if (m_RewardItemCount <= 0 || ItemDataList.Count <= 0)
        {
            m_UpgradeBtn.SetVisible(false);
            m_RewardTipObject.SetActive(false);
        }

        RefreshUI();                
        // Delays of 0.5 and 1.2 through the shared coroutine helper start the first star's
        // animation first and the experience animation after it.
        Project1App.instance.StartCoroutineForCommon(CB_StartPlayStarAni, 0.5f);
        Project1App.instance.StartCoroutineForCommon(CB_StartUpdateRewardExp, 1.2f);
    }

    public override void Hide()
    {
        base.Hide();             
        m_UIEffect.Hide();        
    }
    #endregion

    #region 設定
    /// <summary>
    /// Records where the screen was opened from, then shows it.
    /// </summary>
    public void SetShowDungeonRewardUpgrade(ENUM_Function emUIOpenFrom)
    {
        ShowDungeonRewardUpgrade(emUIOpenFrom);
    }

    public void Show_ForReturn()
    {
        // Reopens the screen with the opener stored by the last ShowDungeonRewardUpgrade call.
        ShowDungeonRewardUpgrade(m_emReturn);
    }

    public void ShowDungeonRewardUpgrade(ENUM_Function emUIOpenFrom)
    {
        m_emReturn = emUIOpenFrom;
        Show();
    }
    #endregion

    #region 刷新
    public void Refresh()
    {
        // Does nothing while the screen is uninitialized or hidden, so other refresh paths can
        // call it at any time; RefreshUI itself has no such guard.
        if (IsInitialize() == false || IsVisible() == false)
        {
            return;
        }
        RefreshUI();
    }

    /// <summary>
    /// Order: item and mall money counts, then stars and reward count, then remaining upgrades and
    /// cost.
    /// </summary>
    public void RefreshUI()
    {               
        // 刷新物品資訊
        RefreshItemBody();        
        ShowData();
        ShowButtom();        
    }
    public void RefreshItemBody()
    {
        // Without role data nothing is updated, and the cached counts keep their old values.
        C_RoleDataEx RoleDataEx = Project1App.RoleSys().GetRoleData();
        if (RoleDataEx == null)
        {
            return;
        }

        // 能量值
        int ItemCount = Project1App.RoleSys().GetItemBodyCount_ByDBFID(1003100);
        // Flashes a button only when an earlier reading exists and differs from the new one, for
        // example 5 cached and 3 now. The first reading, made from -1, only stores the value.
        if (m_ItemCount >= 0 && m_ItemCount != ItemCount)
        {
            cUITitleBar_RoleInfo.ShowDiffEffect(m_ItemBtn);
        }
        // 鑽石(儲值幣)
        if (m_ItemMallMoney >= 0 && m_ItemMallMoney != RoleDataEx.GetItemMallMoney())
        {
            cUITitleBar_RoleInfo.ShowDiffEffect(m_ItemMallMoneyBtn);
        }

        m_ItemCount = ItemCount;
        m_ItemMallMoney = RoleDataEx.GetItemMallMoney();

        m_ItemBtn.Text = m_ItemCount.ToString();
        m_ItemMallMoneyBtn.Text = m_ItemMallMoney.ToString();
    }

    /// <summary>
    /// Builds the tip text for the level just reached: a "current" quality line and a "next"
    /// quality line from GetQualityMinByRewardLv, or only the current line at the top level.
    /// </summary>
    void ShowNextLvRewardTip(int NowLv)
    {        
        int MaxLv = GameDataDB.RewardLevelUpDB.GetDataSize();
        if (MaxLv == 0)
        {
            return;
        }

        // At the top level NextLv is one past the row count, but GetQualityMinByRewardLv clamps
        // it, so the current and next qualities then come from the same row.
        int NextLv = NowLv + 1;
        // 獎勵等級是指道具稀有度        
        // 取道具要求的最低品質與數量
        int QualityMinCount1 = 0;
        ENUM_Quality QualityMin1 = GetQualityMinByRewardLv(NextLv, out QualityMinCount1);
        // Any quality below Fine, including the Normal default that GetQualityMinByRewardLv
        // returns when there is no data, resets the tip to its default string.
        if (QualityMin1 < ENUM_Quality.Fine)
        {
            m_RewardTipValueLabel.Text = GameDataDB.StrID(1604);
        }
        else
        {
            string LevelTip = string.Empty;
            int QualityMinCount0 = 0;
            ENUM_Quality QualityMin0 = GetQualityMinByRewardLv(NowLv, out QualityMinCount0);
            if (QualityMin0 >= ENUM_Quality.Fine)
            {
                string QualityColor0 = string.Format(GameDataDB.StrID(1607), UITools.GetQualityColorCode(QualityMin0), UITools.GetQualityString(QualityMin0));                
                LevelTip = string.Format("{0}{1}", GameDataDB.StrID(1605), QualityColor0);
                // The count suffix is added only above one: a count of 2 appends "x2", and a count
                // of 1 adds nothing.
                if (QualityMinCount0 > 1)
                {
                    LevelTip = string.Format("{0}x{1}", LevelTip, QualityMinCount0);
                }
            }                                   

            string QualityColor1 = string.Format(GameDataDB.StrID(1607), UITools.GetQualityColorCode(QualityMin1), UITools.GetQualityString(QualityMin1));
            string NextLevelTip = string.Format("{0}{1}", GameDataDB.StrID(1606), QualityColor1);
            if (QualityMinCount1 > 1)
            {
                NextLevelTip = string.Format("{0}x{1}", NextLevelTip, QualityMinCount1);
            }

            // Below the top level, the next line is shown, with the current line above it when the
            // current quality reaches Fine; at the top level only the current line is shown.
            if (NowLv < MaxLv)
            {                
                string RewardTipValue = string.Empty;
                if (QualityMin0 >= ENUM_Quality.Fine)
                {
                    RewardTipValue = string.Format("{0}\n{1}", LevelTip, NextLevelTip);
                }
                else
                {
                    RewardTipValue = NextLevelTip;
                }
                m_RewardTipValueLabel.Text = RewardTipValue;
            }
            else
            {
                // 目前幾階
                m_RewardTipValueLabel.Text = LevelTip;
            }
        }
    }

    /// <summary>
    /// Clamps the level to 1 through the row count, then scans that DropItemRuleDB row's QualityMin
    /// list from the end. It returns the highest index with a positive count, cast to ENUM_Quality,
    /// together with that count; for example, {0, 2, 1, 0} gives index 2 and count 1. No data, or
    /// no positive entry, gives Normal with count 0.
    /// </summary>
    ENUM_Quality GetQualityMinByRewardLv(int RewardLv, out int QualityMinCount)
    {
        ENUM_Quality QualityMIN = ENUM_Quality.Normal;
        QualityMinCount = 0;

        int MaxLv = GameDataDB.RewardLevelUpDB.GetDataSize();
        if (MaxLv == 0)
        {
            return QualityMIN;
        }

        RewardLv = Mathf.Max(RewardLv, 1);
        RewardLv = Mathf.Min(RewardLv, MaxLv);
                

        // The clamped reward level is used directly as the DropItemRuleDB key.
        S_DropItemRule_Tmp TmpData = GameDataDB.DropItemRuleDB.GetData(RewardLv);
        if (TmpData == null)
        {
            return QualityMIN;
        }

        for (int i = TmpData.QualityMin.Count - 1; i >= 0; i--)
        {
            int Value = TmpData.QualityMin[i];
            if (Value > 0)
            {                
                QualityMIN = (ENUM_Quality)i;
                QualityMinCount = Value;
                break;
            }
        }

        return QualityMIN;
    }

    void ShowData()
    {
        // Hides every star whose 1-based position is above m_RewardRank; for example, rank 3 hides
        // stars 4 and 5. Stars are never made visible here.
        for (int i = 0; i < 5; i++)
        {
            if (m_RewardRank >= i + 1)
            {
                continue;
            }
            m_StarSpriteList[i].SetVisible(false);
        }

        m_Page1GetItemCountLabel.Text = string.Format("x{0}", m_RewardItemCount);
    }

    void ShowRewardExp(int RewardExp)
    {         

    }

    void ShowButtom()
    {
        // The remaining upgrade count and the VIP maximum fill the StrID(1625) format.
        int Count = Project1App.RoleSys().GetDungeonRewardUpgradeCount();
        m_RefreshTimesLab.Text = string.Format(GameDataDB.StrID(1625), Count, Project1App.RoleSys().GetVIPInfo_MaxCount(ENUM_VIPType.DungeonRewardUpgradeCount));
        
        // Both icons are hidden and then only the item icon is shown, so the item icon is the one
        // visible after every refresh.
        m_CostItemIcon.SetVisible(false);
        m_CostMoneyIcon.SetVisible(false);
        
        m_CostItemIcon.SetVisible(true);

        int CostCount = GetUpgradeCostItemCount();                
        m_RefreshCostLab.Text = string.Format("x{0}", CostCount);                
    }
       
    /// <summary>
    /// The item cost of one upgrade comes from the VIP table entry for DungeonRewardUpgradeCount.
    /// </summary>
    int GetUpgradeCostItemCount()
    {
        return Project1App.RoleSys().GetVIPInfo_CostCount(ENUM_VIPType.DungeonRewardUpgradeCount);
    }

    int GetUpgradeCostLackingItemCount()
    {
        int CostCount = GetUpgradeCostItemCount();        
        int ItemCount = Project1App.RoleSys().GetItemBodyCount_ByDBFID(1003100);

        // The shortfall between the cost and the items held is never negative: cost 3 with 1 held
        // gives 2, and cost 3 with 5 held gives 0.
        int LackItemCount = CostCount - ItemCount;
        if (LackItemCount <= 0)
        {
            return 0;
        }

        LackItemCount = Mathf.Max(LackItemCount, 0);
        return LackItemCount;
    }
    int GetUpgradeCostItemMallMoney()
    {
        int LackItemCount = GetUpgradeCostLackingItemCount();        
        // Each missing item costs 10 mall money, so a shortfall of 2 costs 20 and no shortfall
        // costs 0.
        return LackItemCount * 10;
    }
    #endregion

    #region 奇怪的方法
    /// <summary>
    /// Walks RewardLevelUpDB rows from 1 upward and returns the highest level whose iMaxExp the
    /// experience has reached, stopping at the first row not reached. Missing rows are skipped, and
    /// any value below row 1 gives 1. With thresholds 0, 100 and 250, experience 120 gives 2 and
    /// experience 300 gives 3.
    /// </summary>
    int GetRewardLvByExp(int Exp)
    {   
        int CurrentRewardLv = 1;        
        for (int i = 0; i < GameDataDB.RewardLevelUpDB.GetDataSize(); i++)
        {            
            S_RewardLevelUp_Tmp TmpData = GameDataDB.RewardLevelUpDB.GetData(i + 1);
            if (TmpData == null)
            {
                continue;
            }

            if (Exp >= TmpData.iMaxExp)
            {
                CurrentRewardLv = i + 1;
            }
            else
            {
                return CurrentRewardLv;
            }            
        }
        // 一開始是一級
        return CurrentRewardLv;
    }
    #endregion
    #region 外部公開

    #region 戰利品總數量與名額
    /// <summary>
    /// Must be set before Show. A value of zero or less hides the upgrade controls and makes
    /// CheckCanUpgrade return NoRewardItem; ShowData also displays it as "xN".
    /// </summary>
    public void SetDungeonReward(int ItemCount)
    {
        m_RewardItemCount = ItemCount;
    }
    /// <summary>
    /// Star count that ShowData reads on the next refresh.
    /// </summary>
    public void SetDungeonRank(int Rank)
    {
        m_RewardRank = Rank;
    }
    #endregion

    #region 經驗
    /// <summary>
    /// Ignores values at or outside the Null and Max bounds. A valid type is queued for animation
    /// and its experience added to m_RewardExpDirect at once; for example, Normal then Critical
    /// queues two entries and raises the total by 90.
    /// </summary>
    public void AddRewardExpGainType(ENUM_DungeonRewardExpGainType emType)
    {
        if ((int)emType <= (int)ENUM_DungeonRewardExpGainType.Null ||
            (int)emType >= (int) ENUM_DungeonRewardExpGainType.Max)
        {
            return;
        }

        m_RewardExpList.Enqueue(emType);        
        switch (emType)
        {
            case ENUM_DungeonRewardExpGainType.Normal:
                m_RewardExpDirect += m_NormalExp;
                break;
            case ENUM_DungeonRewardExpGainType.Combo:
                m_RewardExpDirect += m_ComboExp;
                break;
            case ENUM_DungeonRewardExpGainType.Critical:
                m_RewardExpDirect += m_CriticalExp;
                break;
        }                
    }
 
    /// <summary>
    /// Only toggles the critical label and its tween manager; it leaves the queue and experience
    /// unchanged.
    /// </summary>
    public void NextRewardExpGainType(ENUM_DungeonRewardExpGainType emType)
    {
        if (emType == ENUM_DungeonRewardExpGainType.Critical)
        {
            m_RewardTipTypeLabel.SetVisible(true);
            m_RewardTipTypeVM.enabled = true; 
        }
        else
        {            
            m_RewardTipTypeVM.enabled = false;
            m_RewardTipTypeLabel.SetVisible(false);
        }
    }

    // 當戰鬥循環結束時調用更新獲得值 
    public void OnDungeonRewardGainEnd() 
    {
        // Refreshes counts and labels, then starts animating the queued gains.
        RefreshUI();
        UpdateRewardExp();
    }    

    #region
    public void CB_StartPlayStarAni()
    {
        // Only the first star's DOTweenAnimation is played, so that component must exist on
        // Star1Sprite's object.
        m_StarSpriteList[0].GetGameObject().GetComponent<DOTweenAnimation>().DOPlay();
    }

    public void CB_StartUpdateRewardExp()
    {
        UpdateRewardExp();        
    }

    public void CB_PressHereBtn()
    {
        // Part of the claim: shows the white overlay and tweens its alpha to 1 over one second,
        // then sends the real drop request.
        m_BackgroundWhite.SetVisible(true);

        Tweener BackgroundWhiteTweener;
        // The getter and setter go through the sprite's colour, so ToAlpha changes only the alpha,
        // in a linear ease.
        BackgroundWhiteTweener = DOTween.ToAlpha(() =>
        {
            return m_BackgroundWhite.GetUISprite().color;
        }
        , x =>
        {
            m_BackgroundWhite.GetUISprite().color = x;
        }, 1.0f, 1.0f).SetEase(Ease.Linear).OnComplete(CB_BackgroundWhiteAlphaComplete);
    }

    public void CB_BackgroundWhiteAlphaComplete()
    {
        // Sends the claim once the screen has faded to white.
        JsonSlot_Dungeon.RequestCalDungeonRewardForRealDropItem();        
    }    
    #endregion

    // 對應物品升級後，獎勵可能跟著換的情況 
    public void UpdateRewardExp()
    {
        // An empty queue ends the chain and shows and enables the claim button. Because this
        // method is also the last tween's OnComplete, the button appears only after the bar stops
        // moving.
        if (m_RewardExpList.Count <= 0)
        {            
            m_PressHereBtn.SetVisible(true);
            m_PressHereBtn.SetEnabled(true);
            return;
        }

        // Hidden while gains remain, so the reward cannot be claimed in the middle of the
        // animation.
        m_PressHereBtn.SetVisible(false);

        int CurrentRewardExp = 0;
        // Each gain type plays its own sound; combo and critical gains also add an effect sprite.
        ENUM_DungeonRewardExpGainType emType = m_RewardExpList.Dequeue();
        switch (emType)
        {                
            case ENUM_DungeonRewardExpGainType.Normal:
                CurrentRewardExp = m_NormalExp;
                // 經驗音效                
                SoundEffect.PlayOneShot("sound130");
                break;
            case ENUM_DungeonRewardExpGainType.Combo:
                CurrentRewardExp = m_ComboExp;
                SoundEffect.PlayOneShot("sound110");
                // 經驗特效
                m_UIEffect.AddEffect(ENUM_UIEFFECT.Sprite, "dungeonscore_icon_combo", 0, 0); 
                break;
            case ENUM_DungeonRewardExpGainType.Critical:
                CurrentRewardExp = m_CriticalExp;
                SoundEffect.PlayOneShot("sound027");
                // 經驗特效
                m_UIEffect.AddEffect(ENUM_UIEFFECT.Sprite, "dungeonscore_icon_critical", 0, 0); 
                break;
        }

        // Tweens from the old total to the old total plus this gain over 0.4 with InQuint easing,
        // passing each value to UpdateProgressBar; OnComplete calls this method again for the next
        // entry. For example, a total of 60 plus a Combo tweens from 60 to 105.
        int EndRewardExp = m_RewardExpForProgressBar + CurrentRewardExp;                
        m_ExpTweener = DOTween.To(
            UpdateProgressBar,
            m_RewardExpForProgressBar,
            EndRewardExp,
            0.4f
            ).SetEase(Ease.InQuint).OnComplete(UpdateRewardExp); 
        // The total moves forward at once, before the tween finishes, so the next step starts from
        // the right end value.
        m_RewardExpForProgressBar = EndRewardExp;
    }

    public void UpdateProgressBar(float Value)
    {
        // Truncates the tweened value, finds its level and calls OnRewardLvUpgrade when the level
        // rises. A jump over several levels makes a single call from the old level to the new one.
        int Exp = (int)Value;
        int CurrentRewardLv = GetRewardLvByExp(Exp);
        CurrentRewardLv = Mathf.Max(CurrentRewardLv, 1);

        if (CurrentRewardLv > m_LastRewardLv)
        {
            OnRewardLvUpgrade(m_LastRewardLv, CurrentRewardLv);
            m_LastRewardLv = CurrentRewardLv;
        }

        int DataSize = GameDataDB.RewardLevelUpDB.GetDataSize();
        // At or above the top level, the bar is set full using a range of 0 to 1.
        if (CurrentRewardLv >= DataSize)
        {
            m_RewardExpProgressBar.SetRange(0, 1); 
            m_RewardExpProgressBar.SetValue(1, true); // 想要滿條 
            return;
        }

        int NextRewardLv = Mathf.Min(CurrentRewardLv + 1, DataSize);
        S_RewardLevelUp_Tmp CurrentRewardLevelUpTmp = GameDataDB.RewardLevelUpDB.GetData(CurrentRewardLv);
        S_RewardLevelUp_Tmp NextRewardLevelUpTmp = GameDataDB.RewardLevelUpDB.GetData(NextRewardLv);
        if (CurrentRewardLevelUpTmp != null && NextRewardLevelUpTmp != null)
        {            
            // Otherwise the bar shows progress inside the current level: the range is the next
            // threshold minus the current one, and the value is experience minus the current
            // threshold. Thresholds 100 and 250 with experience 160 give a range of 150 and a
            // value of 60.
            int TotalValue = NextRewardLevelUpTmp.iMaxExp - CurrentRewardLevelUpTmp.iMaxExp;            
            m_RewardExpProgressBar.SetRange(0, TotalValue);

            int CurrentValue = Exp - CurrentRewardLevelUpTmp.iMaxExp;
            CurrentValue = Mathf.Max(CurrentValue, 0);
            m_RewardExpProgressBar.SetValue(CurrentValue, true);			
        }
    }

    // 箱子升級
    public void OnRewardLvUpgrade(int OldLv, int NewLv)
    {        
        // Both levels must lie between 1 and the row count before the closed chest shown is
        // switched from the old level to the new one.
        int DataSize = GameDataDB.RewardLevelUpDB.GetDataSize();
        if (DataSize == 0)
        {
            return;
        }

        if (OldLv <= 0 || OldLv > DataSize)
        {
            return;
        }

        if (NewLv <= 0 || NewLv > DataSize)
        {
            return;
        }

        // 隱藏原本等級的寶箱
        m_BoxObjectList[OldLv-1].SetActive(false);
        // 顯示新等級的寶箱   
        m_BoxObjectList[NewLv-1].SetActive(true);                   

        // 提示文字       
        ShowNextLvRewardTip(NewLv);

        // 提升獎勵
        SoundEffect.PlayOneShot("sound024");        
		#region 特效
		// Spawns the level-up particle on the UI, passing the marker sprite's object as both
		// arguments.
		C_ParticleEffect.CreateParticleOnUI(3021, m_UI_Effect_PosIcon.gameObject, m_UI_Effect_PosIcon.gameObject);        
        #endregion
        
        // 如果是最大等級的話...表層Lv隱藏
        if (NewLv >= DataSize)
        {
            // At the top level the MAX sprite covers the count, so the label keeps only "Lv";
            // otherwise level 3 of 5, for example, reads "Lv 3/5".
            m_RewardLvMaxSprite.SetVisible(true);
            m_RewardLvLabel.Text = "Lv";
        }
        else
        {
            m_RewardLvMaxSprite.SetVisible(false);
            m_RewardLvLabel.Text = string.Format("Lv {0}/{1}", NewLv, DataSize);
        }
    }

    #region 這是移植的
    // parent, 將built-in particle copy 到GUI上(完全複製一個全新的particle, 不沿用原有的)
    public void CopyParticle(GameObject parent, GameObject prefab)
    {
        // Adds a fresh copy of the prefab under parent, attaches the auto-destroy component, then
        // activates and plays it. The prefab needs a ParticleSystem on its root.
        GameObject go = NGUITools.AddChild(parent, prefab);
        ParticleSystem system = go.GetComponent<ParticleSystem>();
        system.gameObject.AddComponent<M_ParticleSystemAutoDestroy>();
        system.gameObject.SetActive(true);
        system.Play();
    }
    #endregion
    #endregion

    public bool IsRewardLvMax()
    {          
        // Uses the total of all queued gains, not the animated value, so it reports the maximum as
        // soon as enough experience is queued, even while the bar is still moving.
        int CanReward = GetRewardLvByExp(m_RewardExpDirect);
        CanReward = Mathf.Max(CanReward, 1);

        int MaxLv = GameDataDB.RewardLevelUpDB.GetDataSize();

        if (CanReward >= MaxLv)
        {
            return true;
        }

        return false;
    }

    // CheckCanUpgrade通常會在按button的時候呼叫
    public ENUM_DungeonRewardGainExpResult CheckCanUpgrade(bool bShowMsg)
    {        
        // Checks run in a fixed order and return the first failure: no drop entries, no reward
        // items, no upgrades left, level already at maximum, then not enough mall money for the
        // item shortfall. When bShowMsg is true, each failure shows its notification.
        List<S_ItemData> ItemDataList = new List<S_ItemData>();
        int DungeonFID = Project1App.instance.DungeonSystem.GetDungeonDBFID();
        S_Dungeon_Tmp DBTemp = GameDataDB.DungeonDB.GetData(DungeonFID);
        if (DBTemp != null)
        {
            UI_DungeonEliteInfo.GetDropInfo(ItemDataList, DBTemp.DungeonDropID, 0);
        }
        
        // 取鑽石(儲值幣)
        int ItemMallMoney = GetUpgradeCostItemMallMoney();     
        if (ItemDataList.Count <= 0)
        {
            if (bShowMsg == true)
            {
                string Tips = GameDataDB.StrID(1629);
                UI_OkCancelBox.Instance.SetNotifyBox(Tips);
            }
            return ENUM_DungeonRewardGainExpResult.OnlyItem;
        }
        else if (m_RewardItemCount <= 0)
        {
            if (bShowMsg == true)
            {
                string Tips = GameDataDB.StrID(1620);
                UI_OkCancelBox.Instance.SetNotifyBox(Tips);
            }
            return ENUM_DungeonRewardGainExpResult.NoRewardItem;
        }
        else if (Project1App.RoleSys().GetDungeonRewardUpgradeCount() <= 0)        
        {            
            if (bShowMsg == true)
            {
                string Tips = GameDataDB.StrID(1621);
                UI_OkCancelBox.Instance.SetNotifyBox(Tips);
            }
            // 次數不足
            return ENUM_DungeonRewardGainExpResult.TimesLacking;
        } 
        else if (IsRewardLvMax())
        {            
            if (bShowMsg == true)
            {
                string Tips = GameDataDB.StrID(1622);
                UI_OkCancelBox.Instance.SetNotifyBox(Tips);
            }           
            return ENUM_DungeonRewardGainExpResult.RewardLvMax;
        }
        else if (!Project1App.RoleSys().CheckItemMallMoneyEnough(ItemMallMoney))
        {            
            if (bShowMsg == true)
            {
                S_Item_Tmp TmpData = GameDataDB.ItemDB.GetData(1003100);
                // If the item template is missing, a warning is logged and the same failure is
                // returned without a message.
                if (TmpData == null)
                {
                    Debug.LogWarning("OnUpgradeBtn_Click:無法取得樣版");
                    return ENUM_DungeonRewardGainExpResult.ItemMallMoneyLacking;
                }

                int LackItem = GetUpgradeCostLackingItemCount();
                // 您的能量值不足 還差{0}個{1}!將直接使用{2}{3}補充能量值?
                string Tips = string.Format(GameDataDB.StrID(1628), LackItem, TmpData.Name, ItemMallMoney, GameDataDB.StrID(54));
                UI_OkCancelBox.Instance.SetNotifyBox(Tips);
            }            
            // 鑽石(儲值幣)不足
            return ENUM_DungeonRewardGainExpResult.ItemMallMoneyLacking;
        }  

        return ENUM_DungeonRewardGainExpResult.Success;
    }
    #endregion
    #region Button
    void OnPressHereBtn_Click(NGUIElement Element, object UserData)
    {                
        // Clicks are ignored until the first bar tween exists and while it is playing.
        // m_LastRewardLv must be a valid level because it indexes the chest lists.
        if (m_ExpTweener == null || m_ExpTweener.IsPlaying() == true)
        {
            return;
        }

        int DataSize = GameDataDB.RewardLevelUpDB.GetDataSize();
        if (DataSize == 0)
        {
            return;
        }

        if (m_LastRewardLv <= 0 || m_LastRewardLv > DataSize)
        {
            return;
        }

        float ThisTime = Time.realtimeSinceStartup;
        // A press within 0.5 of the last accepted one is dropped; realtimeSinceStartup is not
        // affected by the time scale.
        if (m_LastPressHereTime != 0 && ThisTime - m_LastPressHereTime < 0.5f)
        {
            return;
        }
        m_LastPressHereTime = ThisTime;

        // 要先disable防止連點後的錯誤
        m_PressHereBtn.SetEnabled(false);
       
        // Setting the accept flag blocks any further upgrade. The closed chest for the reached
        // level is replaced by its open version before the fade starts.
        m_bAcceptReward = true;
        m_BoxObjectList[m_LastRewardLv-1].SetActive(false);
        m_BoxOpenObjectList[m_LastRewardLv-1].SetActive(true);

        // Starts the fade with no delay through the shared coroutine helper.
        Project1App.instance.StartCoroutineForCommon(CB_PressHereBtn, 0f);

        if (m_DungeonRewardUpgradeTimesBeforeAccept > 0)
        {
            // The upgrade count is logged only when at least one upgrade was confirmed.
            GameLog.DungeonRewardUpgradeTimesBeforeAccept(Project1App.instance.DungeonSystem.GetDungeonDBFID(), m_DungeonRewardUpgradeTimesBeforeAccept);
        }
    }
    void OnUpgradeBtn_Click(NGUIElement Element, object UserData)
    {     
        if (m_ExpTweener == null || m_ExpTweener.IsPlaying() == true)
        {
            return;
        }

        // CheckCanUpgrade shows its own message on failure, and it runs before the accept-flag and
        // repeat checks below.
        if (CheckCanUpgrade(true) != ENUM_DungeonRewardGainExpResult.Success)
        {
            return;
        }

        // For防止連點或取得獎勵後的錯誤 
        if (m_bAcceptReward == true)
        {
            return;
        }

        float ThisTime = Time.realtimeSinceStartup;
        if (m_LastUpgradeTime != 0 && ThisTime - m_LastUpgradeTime < 0.5f)
        {
            return;
        }
        m_LastUpgradeTime = ThisTime;

        // The item template supplies the name used in the confirmation text.
        S_Item_Tmp TmpData = GameDataDB.ItemDB.GetData(1003100);
        if (TmpData == null)
        {
            Debug.LogWarning("OnUpgradeBtn_Click:無法取得樣版");
            return;
        }

        // 取需求能量值數量        
        int CostItemCount = GetUpgradeCostItemCount();       

        // 取擁有能量值數量        
        int ItemCount = Project1App.RoleSys().GetItemBodyCount_ByDBFID(1003100);        

        // 能量值:CostItemCount 還差LackItemCount
        int LackItemCount = CostItemCount - ItemCount;
        // If enough items are held, the confirm box gets user data 0. Otherwise the shortfall
        // price is passed as user data, which CB_UpgradeOK reads back as the mall money to spend;
        // for example, cost 3 with 1 held passes 20.
        if (LackItemCount <= 0)
        {
            // 足夠
            // 確定要消耗{0}個{1}強化戰利品的等級？
            string Tips = string.Format(GameDataDB.StrID(1601), CostItemCount, TmpData.Name);            
            UI_OkCancelBox.Instance.SetOkCancelBox(Tips, 50, 51, CB_UpgradeOK, 0 /*直接強化不是用鑽石*/);
        }
        else
        {
            // 不夠           
            int CostItemMallMoney = GetUpgradeCostItemMallMoney();       
            // 您的能量值不足 還差{0}個{1}!將直接使用{2}{3}補充能量值?
            string Tips = string.Format(GameDataDB.StrID(1602), LackItemCount, TmpData.Name, CostItemMallMoney, GameDataDB.StrID(54));
            UI_OkCancelBox.Instance.SetOkCancelBox(Tips, 50, 51, CB_UpgradeOK, CostItemMallMoney);
        }
    }

    void CB_UpgradeOK(NGUIButton btn)
    {		
		// 防連點
		if (m_bAcceptReward == true)
		{
			return;
		}
		
        // The user data set in OnUpgradeBtn_Click is the mall money amount, and the request is
        // dropped if the player no longer has that much.
        int ItemMallMoney = (int)btn.GetUserData();

        // 檢查鑽石數量
        if (!Project1App.RoleSys().CheckItemMallMoneyEnough(ItemMallMoney))
        {
            return;
        }

        // The logged item use is the smaller of cost and holding, because mall money covers any
        // shortfall: cost 3 with 1 held logs 1.
        int CostItemCount = GetUpgradeCostItemCount();
        int ItemCount = Project1App.RoleSys().GetItemBodyCount_ByDBFID(1003100);
        
        // 取小的道具數量
        int MinItemCount = Mathf.Min(CostItemCount, ItemCount);

        // 送出強化請求
        JsonSlot_Dungeon.RequestDungeonRewardGainExp();        
        // This method sends the request and writes logs, but does not change local item counts or
        // experience.
        m_DungeonRewardUpgradeTimesBeforeAccept++;
  
        if (MinItemCount > 0)
        {
            // 道具            
            GameLog.ItemUse(1003100, MinItemCount);                        
        }
        
        if (ItemMallMoney > 0)
        {
            // 鑽石             
            GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.DungeonRewardUpgrade, 0, ItemMallMoney);
        }

        // Logs the level reached by the queued total at the moment of confirming, never below 1.
        int CanReward = GetRewardLvByExp(m_RewardExpDirect);
        CanReward = Mathf.Max(CanReward, 1);
        GameLog.DungeonRewardUpgradeWhenLv(Project1App.instance.DungeonSystem.GetDungeonDBFID(), CanReward);
    }    
    #endregion
}
