/*
 * Drives the equipment enhancement screen. It shows a chosen item's enhancement level on a 0 to 8
 * progress bar, its attributes now and after the next level, and the cost and success rate for
 * each currency, then sends an enhancement request and handles the result. SetShowItemEnchance
 * stores the target and opens the screen through the function bar, and Show renders that stored
 * item. InitPackageSlot must supply the icon slot before rendering, because ShowItemEnchance
 * writes to it. Each currency button checks the level cap and funds, shows a wait dialog and sends
 * the request; ItemEnchanceResult hides the dialog, reloads the item on success and plays effects.
 */
using UnityEngine;
using GameFramework;



/// <summary>
/// 道具系統中，進行裝備打強化的使用者介面。
/// </summary>
public class UI_ItemEnchance : NGUIChild
{
    #region Initialize

    const string GUI_PREFAB_PATH = "ItemEnchanceGUI";
    static UI_ItemEnchance _instance = null;
    public static UI_ItemEnchance Instance
    {
        get 
        {
            if (null == _instance)
            {
                _instance = new UI_ItemEnchance();
            }
            return _instance;
        }
    }

    private UI_ItemEnchance() : 
        base(GUI_PREFAB_PATH)
    {
    }

    public override void Initialize()
    {
        // Returns early if already initialized, so the parts are built only once.
        if (IsInitialize())
            return;

        base.Initialize();
        
        InitItemInfo();
        InitAttrSlot();
        InitTitle();

        // Fading is switched on once, here, for the whole screen.
        EnalbeFadeEffect(true);
    }
    public override void ReleaseUI()
    {
        // Marks the package slot as not set up; InitPackageSlot sets the flag again.
        m_bInitPackageSlot = false;
        base.ReleaseUI();             
    }

    void InitItemInfo()
    {
        GameObject itemInfoGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, "ItemInfo", true);

        m_ItemName = NGUICustomTools.GetChild<NGUILabel>(itemInfoGameObject, "ItemNameLab");
        NGUICustomTools.SetLabel(itemInfoGameObject, "MoneyTitle", PuzzleUIStrID.ItemMallMoney);


        // IconRefPos is only a marker: its local position is kept for placing the package slot
        // icon, then the object is destroyed right away.
        GameObject posGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, "IconRefPos", true);
        m_ItemIconRefPos = posGameObject.transform.localPosition;
        GameObject.DestroyImmediate(posGameObject);

        m_ItemMallMoneyCostLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ItemMallMoneyCostLab");
        m_ItemMallMoneyRateLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ItemMallMoneyRateLab");
        m_MoneyCostLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "MoneyCostLab");
        m_MoneyRateLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "MoneyRateLab");
        m_ProgressBar = NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI, "ProgressBar");
        m_MaxIcon = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "MaxIcon");
        // The range matches the level cap of 8 checked throughout this class.
        m_ProgressBar.SetRange(0, 8);

        NGUICustomTools.SetButton(m_BaseGUI,
            "UselMoneyBtn",
            OnUseMoneyBtn_Click,
            null,
            PuzzleUIStrID.ItemUseMoney,
            "sound002");

        m_ItemMallBtn = NGUICustomTools.SetButton(m_BaseGUI,
            "UseItemMallMoneyBtn",
            OnUseItemMallMoneyBtn_Click,
            null,
            PuzzleUIStrID.ItemUseItemMallMoney,
            "sound002");
        }

    /// <summary>
    /// Initializes the screen first if needed, since the icon position it uses is read during
    /// Initialize. It wraps pGameObject in a new package slot with the background hidden, places it
    /// at the recorded position under the base GUI and sets m_bInitPackageSlot.
    /// </summary>
    public void InitPackageSlot(GameObject pGameObject)
    {
        if (!IsInitialize())
        {
            Initialize();
        }

        m_PackageSlot = new cUIPackageSlot();
        m_PackageSlot.Init(pGameObject,-1);
        m_PackageSlot.ShowBackground(false);
        NGUICustomTools.AddGameObject(m_BaseGUI, pGameObject, m_ItemIconRefPos);

        m_bInitPackageSlot = true;
    }
    void InitAttrSlot()
    {
        GameObject AttrInfoPos = NGUICustomTools.GetGameObject(m_BaseGUI, "EnchanceInfo", true);
        m_ArrowIcon = NGUICustomTools.GetChild <NGUISprite>(m_BaseGUI, "ArrowIcon");
        m_NextEnchanceLvLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "NextEnchanceLvLab");

        // The prefab holds one InfoSlot; a clone becomes the second, and the two are placed at
        // slot positions -1 and 1.
        GameObject InfoSlot1 = NGUICustomTools.GetGameObject(AttrInfoPos, "InfoSlot", true);
        GameObject InfoSlot2 = GameObject.Instantiate(InfoSlot1) as GameObject;
        NGUICustomTools.AddGameObject(AttrInfoPos, InfoSlot2, Vector3.zero);

        m_AttrInfoSlot1.Init(InfoSlot1);
        m_AttrInfoSlot2.Init(InfoSlot2);
        m_AttrInfoSlot1.SetSlotPos(-1);
        m_AttrInfoSlot2.SetSlotPos(1);
    }
    void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, PuzzleUIStrID.ItemEnchanceTitle);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);

    }


    #endregion



    #region UI_ItemEnchance
    /// <summary>
    /// Only stores the target; rendering happens in Show, which reads the stored item.
    /// </summary>
    public void SetShowItemEnchance(S_ItemData pItemData)
    {
        m_pTargetItemData = pItemData;
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(),true);
    }

    public S_ItemData GetTargetItem()
    {
        return m_pTargetItemData;
    }

    public override void Show()
    {
        // Shows the base GUI, then renders m_pTargetItemData; a null target only logs a warning.
        base.Show();
        ShowItemEnchance(m_pTargetItemData);
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }
    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }
    /// <summary>
    /// Back acts like the title bar's previous button and returns to the item package screen; true
    /// reports that the press was handled.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        OnPreBtn_Click(null, null);
        return true;
    }
    /// <summary>
    /// Logs a warning and returns when the item or its template is missing. Otherwise it sets the
    /// lobby state, fills the slot, name and progress bar, and picks the max icon sprite by whether
    /// level 8 is reached. It then refreshes attributes and costs, and shows the item-mall button
    /// only when the VIP max count for item-mall enhancement is above 0.
    /// </summary>
    void ShowItemEnchance(S_ItemData pItemData)
    {
        if (pItemData == null)
        {
            Debug.LogWarning("ShowItemEnchance:要顯示的道具是空的");
            return;
        }
        
        S_Item_Tmp pItem_Tmp = pItemData.GetItemTmp();
        if (pItem_Tmp == null)
        {
            Debug.LogWarning("ShowItemEnchance:沒有道具的樣版 ");
            return;
        }

        Project1App.instance.LobbySystem.SetLobbyState(ENUM_LobbyState.ItemEnchange, true);
        m_PackageSlot.SetGameData(pItemData);
        m_PackageSlot.ShowNameVisible(false);
        m_ItemName.Text = pItemData.GetItemName_WithColor();
        int NowEnchanceLv = pItemData.GetNowArmorEnchangeLv();
        m_ProgressBar.SetValue(NowEnchanceLv);

        if (NowEnchanceLv >= 8)
        {
            m_MaxIcon.SetSpriteName("Common_Word_Max1");
        }
        else
        {
            m_MaxIcon.SetSpriteName("Common_Word_Max2");
        }

        ShowAttrInfo(pItemData);

        //InfoBar
        SetExecutCostInfo(NowEnchanceLv);

        if (Project1App.RoleSys().GetVIPInfo_MaxCount(ENUM_VIPType.ItemMallMoneyEnchange) > 0)
        {
            m_ItemMallBtn.SetVisible(true);
        }
        else
        {
            m_ItemMallBtn.SetVisible(false);
        }
    }

    /// <summary>
    /// At level 8 or above both costs show "-" and both rates show the max text. The stored cost
    /// fields keep their earlier values, and CheckMaxLv blocks both buttons anyway. Below the cap
    /// each currency gets its rate and cost for the next level.
    /// </summary>
    void SetExecutCostInfo(int NowEnchangeLv)
    {
        if (NowEnchangeLv >= 8)
        {
            m_ItemMallMoneyCostLab.Text = "-";
            m_MoneyCostLab.Text = "-";
            m_ItemMallMoneyRateLab.Text = GameDataDB.StrID(PuzzleUIStrID.NEXT_LV_MAX);
            m_MoneyRateLab.Text = GameDataDB.StrID(PuzzleUIStrID.NEXT_LV_MAX);
            return;
        }

        SetCostAndRate(ENUM_VIPType.ItemEnchange_ItemMallRate,
                    ENUM_VIPType.ItemEnchange_ItemMallCost,
                    m_ItemMallMoneyRateLab, m_ItemMallMoneyCostLab,
                    NowEnchangeLv,
                    ref m_NowItemMallMoneyCost);

        SetCostAndRate(ENUM_VIPType.ItemEnchange_NormalRate,
                        ENUM_VIPType.ItemEnchange_NormalCost,
                        m_MoneyRateLab, m_MoneyCostLab,
                        NowEnchangeLv,
                        ref m_NowMoneyCost);

    }
    /// <summary>
    /// Writes the rate label through the rate format string and the cost label as a plain number;
    /// the cost, or -1 on failure, goes back through Cost.
    /// </summary>
    void SetCostAndRate(ENUM_VIPType emRateType, ENUM_VIPType emCostType,
                        NGUILabel pRateLab, NGUILabel pCostLab,
                        int NowEnchangeLv,
                        ref int Cost)
    {
        SetInfo(NowEnchangeLv, emRateType, pRateLab, PuzzleUIStrID.NEXT_LV_RATE_INFO);
        Cost = SetInfo(NowEnchangeLv, emCostType, pCostLab,0);
    }
    /// <summary>
    /// Looks up the VIP setting template for emType and reads VIPInfo at the next level, so level 2
    /// uses VIPInfo[3]. Returns -1 and leaves the label unchanged when the template is missing or
    /// the array is too short for that index. PreStrID 0 means show the bare number; any other
    /// value is a string ID used as a format with the number as argument.
    /// </summary>
    int SetInfo(int NowEnchangeLv, ENUM_VIPType emType, NGUILabel pLab, int PreStrID)
    {
        S_VIPSetting_Tmp pTmp = GameDataDB.VIPSettingDB.GetData((int)emType);
        if (pTmp == null)
        {
            Debug.LogWarning("無法取得[" + emType + "]的樣版");
            return -1;
        }
        int qLvAfterEnchance = NowEnchangeLv+1;
        if (qLvAfterEnchance >= pTmp.VIPInfo.Length)
        {
            Debug.LogWarning("無法取得下一階[" + qLvAfterEnchance + "]所要使用資訊");
            return -1;
        }

        if (PreStrID == 0)
        {
            pLab.Text = pTmp.VIPInfo[qLvAfterEnchance].ToString();
        }else
        {
            pLab.Text = string.Format(GameDataDB.StrID(PreStrID), pTmp.VIPInfo[qLvAfterEnchance]);
        }
        return pTmp.VIPInfo[qLvAfterEnchance];
    }

    /// <summary>
    /// At the cap only the first slot stays, at position 0 with current attributes, and the second
    /// slot, arrow and next-level label are hidden. Below the cap the first slot shows current
    /// attributes at -1 and the second shows next-level attributes at 1. Everything is made visible
    /// again, since an earlier max-level view may have hidden it.
    /// </summary>
    void ShowAttrInfo(S_ItemData pItemData)
    {
        if (pItemData == null)
        {
            Debug.LogWarning("ShowAttrInfo:要顯示的道具是空的");
            return;
        }
        int NowEnchangeLv = pItemData.GetNowArmorEnchangeLv();
        if (NowEnchangeLv >= 8)
        {
            m_AttrInfoSlot2.SetVisible(false);
            m_ArrowIcon.SetVisible(false);
            m_NextEnchanceLvLab.SetVisible(false);

            m_AttrInfoSlot1.SetSlotPos(0);
            m_AttrInfoSlot1.ShowAttr(pItemData.GetRoleAttrID_ByItemEnchance(false), false);

        }
        else
        {
            m_ArrowIcon.SetVisible(true);
            m_NextEnchanceLvLab.SetVisible(true);
            m_NextEnchanceLvLab.Text = string.Format(GameDataDB.StrID(PuzzleUIStrID.NEXT_LV), NowEnchangeLv + 1);

            m_AttrInfoSlot1.SetVisible(true);
            m_AttrInfoSlot1.SetSlotPos(-1);
            m_AttrInfoSlot1.ShowAttr(pItemData.GetRoleAttrID_ByItemEnchance(false), true);

            m_AttrInfoSlot2.SetVisible(true);
            m_AttrInfoSlot2.SetSlotPos(1);
            m_AttrInfoSlot2.ShowAttr(pItemData.GetRoleAttrID_ByItemEnchance(true), false);
        }
    }
    /// <summary>
    /// Shows the wait dialog before sending the request by item position; ItemEnchanceResult hides
    /// it when the answer arrives.
    /// </summary>
    void DoItemEnchance(ENUM_MoneyType emMoneyType)
    {
        if (m_pTargetItemData == null)
        {
            Debug.LogWarning("DoItemEnchance:目前沒有選取到任何道具");
            return;
        }
        UI_WaitRespone.Instance.Show();
        JsonSlot_Equip.ItemEnchance(m_pTargetItemData.ItemPos, emMoneyType);
    }

    /// <summary>
    /// Result is cast to ItemEnchanceType. NoItemPos shows an error box and Fail plays the failure
    /// animation. FailUseMoneyToDo also offers a retry whose OK runs the normal-money button path.
    /// Any other value counts as success: the item is reloaded from the role data at the same
    /// position so the display uses current data rather than the object held before the request.
    /// Then the level's effect plays, and the avatar refreshes on reaching level 3 or 8.
    /// </summary>
    public void ItemEnchanceResult(int Result)
    {
        UI_WaitRespone.Instance.Hide();

        switch ((ItemEnchanceType)Result)
        {
            case ItemEnchanceType.NoItemPos:
                UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(PuzzleUIStrID.ENCHANCE_ERROR), PuzzleUIStrID.OK);
                return;
            case ItemEnchanceType.Fail:
                PlaySpriteAnim(false);
                return;
            case ItemEnchanceType.FailUseMoneyToDo:
                UI_OkCancelBox.Instance.SetOkCancelBox(
                    GameDataDB.StrID(PuzzleUIStrID.ENCHANCE_ERROR),
                    PuzzleUIStrID.CONFIRM_ENFORCE,
                    PuzzleUIStrID.Cancel,
                    EnchanceAgainOK_CB,
                    null
                    );
                PlaySpriteAnim(false);
                return;
        }
        if (m_pTargetItemData == null)
        {
            Debug.LogWarning("ItemEnchanceResult:道具不存在");
            return;
        }
        int ItemPos = m_pTargetItemData.ItemPos;
        m_pTargetItemData = Project1App.RoleSys().GetItemBodyData_ByPos(ItemPos);
        if (m_pTargetItemData == null)
        {
            Debug.LogWarning("ItemEnchanceResult:無法重新取得ItemPos[" + ItemPos + "]上的道具");
            return;
        }
        ShowItemEnchance(m_pTargetItemData);
        ShowSuccessEffect(m_pTargetItemData.GetNowArmorEnchangeLv());

        switch (m_pTargetItemData.GetNowArmorEnchangeLv())
        {
            case 3:
            case 8:
                ChangeAvatar();
                break;
        }
        
        PlaySpriteAnim(true);
    }
    void EnchanceAgainOK_CB(NGUIButton btn)
    {
        OnUseMoneyBtn_Click(null, null);
    }
    /// <summary>
    /// Picks effect number 3026 for level 3, 3027 for level 8 and 3025 otherwise, and plays it at
    /// the lobby hero's position.
    /// </summary>
    void ShowSuccessEffect(int NewLv)
    {
        int EffectNo = 0;
        switch (NewLv)
        {
            case 3:
                EffectNo = 3026;
                break;
            case 8:
                EffectNo = 3027;
                break;
            default:
                EffectNo = 3025;
                break;
        }
        Vector3 playEffectPosition = Project1App.instance.LobbySystem.GetLobbyHeroPosition();
        C_EffectCreator.CreateEffect_Position(EffectNo, playEffectPosition, true);
    }
    /// <summary>
    /// Skips the avatar refresh with a warning when there is no current hero data.
    /// </summary>
    void ChangeAvatar()
    {
        S_HeroData pHeroData = Project1App.RoleSys().GetNowHeroData();
        if (pHeroData == null)
        {
            Debug.LogWarning("ChangeAvatar:目前取得的HeroData是空的");
            return;
        }

        Project1App.instance.LobbySystem.RefreshLobbyHeroAvatar();
    }

    void PlaySpriteAnim(bool bSuccess)
    {
        Project1App.instance.LobbySystem.LobbyHeroPlayEnchance(bSuccess);
    }

    void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        UI_ItemPackage.Instance.Show_ForReturn();
    }
    /// <summary>
    /// Stops at the cap, or when CheckMoneyEnoughAndShowBuy reports too little normal money.
    /// Otherwise it sends the request and logs m_NowMoneyCost as an armor-strength money use; the
    /// log is written as soon as the request is sent, before any result arrives.
    /// </summary>
    void OnUseMoneyBtn_Click(NGUIElement Element, object UserData)
    {
        if (!CheckMaxLv())
        {
            return;
        }
        bool bEnaugh = Project1App.instance.StoreSys.CheckMoneyEnoughAndShowBuy(m_NowMoneyCost, string.Empty);
        if (!bEnaugh)
        {
            return;
        }
        DoItemEnchance(ENUM_MoneyType.NormalMoney);

        GameLog.MoneyUse(ENUM_MoneyUse.ArmorStrength, 0, m_NowMoneyCost);
    }
    /// <summary>
    /// Same flow as the normal-money button, checked and logged with the item-mall cost.
    /// </summary>
    void OnUseItemMallMoneyBtn_Click(NGUIElement Element, object UserData)
    {
        if (!CheckMaxLv())
        {
            return;
        }
        bool bEnaugh = Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(m_NowItemMallMoneyCost, string.Empty);
        if (!bEnaugh)
        {
            return;
        }
        DoItemEnchance(ENUM_MoneyType.ItemMallMoney);

        GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.ArmorStrength, 0, m_NowItemMallMoneyCost);
    }

    /// <summary>
    /// Shows the max-level notice and returns false at level 8 or above.
    /// </summary>
    bool CheckMaxLv()
    {
        if (m_pTargetItemData.GetNowArmorEnchangeLv() >= 8 )
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(PuzzleUIStrID.ENCHANCE_LEVEL_MAX), PuzzleUIStrID.OK);
            return false;
        }
        return true;
    }
    #endregion
    
    /// <summary>
    /// Set up in InitTitle, which routes its previous button to OnPreBtn_Click.
    /// </summary>
    cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    cUIPackageSlot m_PackageSlot = null;

    NGUILabel m_ItemName = null;
    Vector3 m_ItemIconRefPos;
    NGUIButton m_ItemMallBtn;
    NGUILabel m_ItemMallMoneyCostLab;
    NGUILabel m_ItemMallMoneyRateLab;
    NGUILabel m_MoneyCostLab;
    NGUILabel m_MoneyRateLab;
    NGUIProgressBar m_ProgressBar;
    NGUISprite m_MaxIcon;

    cUIItemEnchanceAttrInfoSlot m_AttrInfoSlot1 = new cUIItemEnchanceAttrInfoSlot();
    cUIItemEnchanceAttrInfoSlot m_AttrInfoSlot2 = new cUIItemEnchanceAttrInfoSlot();
    NGUISprite m_ArrowIcon;
    NGUILabel m_NextEnchanceLvLab;

    S_ItemData m_pTargetItemData = null;

    //====資料====
    int m_NowMoneyCost = 0;
    /// <summary>
    /// With m_NowMoneyCost, these hold the next-level costs set by SetExecutCostInfo and used by
    /// the fund checks and logs; a value is -1 when its setting lookup failed.
    /// </summary>
    int m_NowItemMallMoneyCost = 0;

    /// <summary>
    /// Public flag set by InitPackageSlot and cleared by ReleaseUI.
    /// </summary>
    public bool m_bInitPackageSlot = false;
}
