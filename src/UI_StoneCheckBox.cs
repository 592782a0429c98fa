/*
 * Shows a confirmation dialog for four operations: merging stone cards onto one weapon slot,
 * enhancing a weapon's slots with stone cards, merging stone cards in the package, and merging
 * pets. Each public Show... method first calls Show, which locks other buttons. It then stores the
 * package positions in fields and sets m_emNowStoneOp. Next it fills up to five source icons and
 * one target icon from role data, writes the tip text and the cost into m_Cost, and records which
 * UI to return to. OnOkBtn_Click reads only those fields: it checks money against m_Cost, sends
 * the request for the current operation, logs it and calls ReturnUI.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

/// <summary>
/// 魔法石選擇
/// </summary>
public class UI_StoneCheckBox : NGUIChild
{
    #region 類別宣告
    /// <summary>
    /// 魔法石操作類型
    /// </summary>
    public enum ENUM_StoneOp
    {
        /// <summary>
        /// Null is the value before any Show... call; confirming in this state still runs the money
        /// check and ReturnUI but sends no request.
        /// </summary>
        Null,
        /// <summary>
        /// 魔法石卡牌合成武器卡槽上的單一魔法石
        /// </summary>
        MergerOnWeapon,
        /// <summary>
        /// 魔法石卡牌強化武器
        /// </summary>
        EnchangeWeapon,
        /// <summary>
        /// 魔法石卡牌合成
        /// </summary>
        MergerStone,
        /// <summary>
        /// 寵物合成
        /// </summary>
        PetMerger,
    }
    #endregion

    #region 變數宣告
    /// <summary>
    /// 界面
    /// </summary>
    private const string GUI_PREFAB_PATH = "StoneCheckBoxGUI";
    /// <summary>
    /// Created lazily by Instance; the private constructor keeps it the single instance.
    /// </summary>
    private static UI_StoneCheckBox _instance = null;
    
    /// <summary>
    /// 顯示敘述
    /// </summary>
    NGUILabel m_ContentLab;
    /// <summary>
    /// 費用
    /// </summary>
    NGUILabel m_CostLab;
    /// <summary>
    /// 目標魔法石圖示
    /// </summary>
    NGUISprite m_TargetStonIcon;
    /// <summary>
    /// 目標道具圖示
    /// </summary>
    NGUISprite m_TargetItemIcon;
    /// <summary>
    /// 目標寵物圖示
    /// </summary>
    NGUISprite m_TargetPetIcon;
    /// <summary>
    /// 箭頭圖示
    /// </summary>
    NGUISprite m_ArrowSprite;
    /// <summary>
    /// 來源魔法石圖示
    /// </summary>
    List<NGUISprite> m_SourceStoneIcons = new List<NGUISprite>();
    /// <summary>
    /// 來源寵物圖示
    /// </summary>
    List<NGUISprite> m_SourcePetIcons = new List<NGUISprite>();
    

    /// <summary>
    /// 魔法石操作設定
    /// </summary>
    ENUM_StoneOp m_emNowStoneOp = ENUM_StoneOp.Null;
    /// <summary>
    /// 武器上的魔法石副本洗煉，魔法石副本在包裹的位置清單
    /// </summary>
    List<int> m_StonPackagePos;
    /// <summary>
    /// 道具欄位
    /// </summary>
    int m_ItemBodyPos;
    /// <summary>
    /// 魔法石副本的卡槽位置清單
    /// </summary>
    List<int> m_WeaponCardPos;
    /// <summary>
    /// 魔法石副本強化，被強化的目標位置在包裹的位置
    /// </summary>
    List<int> m_StoneSourcePos;
    /// <summary>
    /// 魔法石副本強化，來源位置在包裹的位置
    /// </summary>
    int m_StoneTargetPos;
    /// <summary>
    /// 寵物在包裹的位置
    /// </summary>
    int m_PetPos;
    /// <summary>
    /// 使用寵物合成，寵物來源
    /// </summary>
    List<int> m_PetMergerPos;
    /// <summary>
    /// 費用
    /// </summary>
    int m_Cost;
    #endregion

    #region Get Property
    public static UI_StoneCheckBox Instance
    {
        get {
            // The constructor only passes the prefab path, so the widget fields stay null until
            // Initialize runs.
            if (_instance == null ) { _instance = new UI_StoneCheckBox(); }
            return _instance;
        }
    }
    #endregion
    /// <summary>
    /// 界面返回點
    /// </summary>
    ENUM_Function m_emReturnUI = ENUM_Function.Null;
    #region 虛擬函數
    private UI_StoneCheckBox() : base(GUI_PREFAB_PATH) { }


    // Use this for initialization
    public override void Initialize()
    {
        // Guard makes repeated Initialize calls return without binding the buttons or looking up
        // the children again.
        if (IsInitialize()) { return; }
        base.Initialize();

        // OK and Cancel use the ignore-lock setter, while Show calls
        // NGUIButton.SetLockButton(true) for as long as the dialog is open.
        NGUICustomTools.SetButton_withIgnoreLock(this.m_BaseGUI, "OkBtn", OnOkBtn_Click, null, 50, "sound002");
        NGUICustomTools.SetButton_withIgnoreLock(this.m_BaseGUI, "CancelBtn", OnCancelBtn_Click, null, 51, "sound002");

        // Children are found by name, so these strings must match the child names in the prefab.
        m_ContentLab = NGUICustomTools.GetChild<NGUILabel>(this.m_BaseGUI, "ContentLab");
        m_CostLab = NGUICustomTools.GetChild<NGUILabel>(this.m_BaseGUI, "CostLab");
        m_TargetStonIcon = NGUICustomTools.GetChild<NGUISprite>(this.m_BaseGUI, "TargetStoneIcon");
        m_TargetItemIcon = NGUICustomTools.GetChild<NGUISprite>(this.m_BaseGUI, "TargetItemIcon");
        m_TargetPetIcon = NGUICustomTools.GetChild<NGUISprite>(this.m_BaseGUI, "TargetPetIcon");
        m_ArrowSprite = NGUICustomTools.GetChild<NGUISprite>(this.m_BaseGUI, "ArrowSprite");

        //最大上限5組來源道具
        m_SourcePetIcons.Clear();
        m_SourcePetIcons.Clear();
        // Binds SourceStoneIcon1..5 and SourcePetIcon1..5; these five-entry lists cap how many
        // sources ShowSourceStoneIcon and ShowSourcePetIcon can display and count.
        for (int i = 1; i <= 5; ++i)
        {
            NGUISprite pSprite;
            pSprite = NGUICustomTools.GetChild<NGUISprite>(this.m_BaseGUI, string.Format("SourceStoneIcon{0}", i));
            m_SourceStoneIcons.Add(pSprite);
            
            pSprite = NGUICustomTools.GetChild<NGUISprite>(this.m_BaseGUI, string.Format("SourcePetIcon{0}", i));
            m_SourcePetIcons.Add(pSprite);
        }

        //設定文字
        NGUICustomTools.SetLabel(this.m_BaseGUI, "TitleLab", 75);

        // The dialog is hidden right after setup, except in the scene named "NGUITest", where it
        // stays visible.
        if (Application.loadedLevelName != "NGUITest") {  this.Hide();}
        
    }

    // 轉場動畫前設置
    public override void Show()
    {
        base.Show();
        // The button lock set here is released only in Hide, which OK, Cancel and the device back
        // key all reach.
        NGUIButton.SetLockButton(true);
    }

    // 轉場動畫前設置
    public override void Hide()
    {
        base.Hide();
        NGUIButton.SetLockButton(false);
    }
    
    /// <summary>
    /// 界面釋放
    /// </summary>
    public override void ReleaseUI()
    {
        // Empties both source-icon lists, which Initialize refills with five sprites each, before
        // the base release.
        m_SourceStoneIcons.Clear();
        m_SourcePetIcons.Clear();
        base.ReleaseUI();
    }

    #endregion

    #region 關閉UI
    /// <summary>
    /// 返回鍵
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        // Back key and Cancel both land here: the dialog closes with no request sent and returns
        // true to report the key as handled.
        Hide();
        return true;
    }
    #endregion

    #region 輔助功能
    #region 魔法石鑲嵌在道具
    /// <summary>
    /// 顯示魔法石鑲嵌在武器
    /// </summary>
    /// <param name="ItemBodyPos"></param>
    /// <param name="WeaponCardPos"></param>
    /// <param name="StonPackagePos"></param>
    public void ShowStoneEnchangeOnWeapon(int ItemBodyPos, List<int> WeaponCardPos, List<int> StonPackagePos)
    {
        // WeaponCardPos needs at least one entry because only WeaponCardPos[0] is drawn as the
        // target, and StonPackagePos must be non-null because ShowSourceStoneIcon reads its Count.
        Show ();
        m_StonPackagePos = StonPackagePos;
        m_ItemBodyPos = ItemBodyPos;
        m_WeaponCardPos = WeaponCardPos;
        m_emNowStoneOp = ENUM_StoneOp.EnchangeWeapon;
        
        //顯示來源
        List<S_CardData> StoneCardDatas = new List<S_CardData>();
        // StoneCardDatas gets only cards whose data and template were found, so it can be shorter
        // than StonPackagePos; SetEnchangeTip reads it to build the text and cost.
        ShowSourceStoneIcon(StonPackagePos, StoneCardDatas );
        
        //顯示目標
        S_ItemData pItemData = null;
        S_CardData pCardData = null;
        SetTargetIcon_ByWeapon(ItemBodyPos, WeaponCardPos[0], ref pItemData, ref pCardData);

        //顯示提示文字
        SetEnchangeTip(StoneCardDatas, pItemData, pCardData);

        // ReturnUI reopens the weapon stone page for this value.
        m_emReturnUI = ENUM_Function.StoneOnWeapon;
    }

    /// <summary>
    /// 取得道具洗煉的卡片ID
    /// </summary>
    /// <param name="ItemBodyPos"></param>
    /// <param name="WeaponCardPos"></param>
    /// <returns></returns>
    int GetCardID_OnItemBodyStonePos(int ItemBodyPos, int WeaponCardPos)
    {
        // Reuses SetTargetIcon_ByWeapon only to read the slot card, so it also redraws the target
        // icon. If the slot holds an empty card, that card is still returned, and so is its
        // iCardDBFID.
        S_ItemData pItemData = null;
        S_CardData pCardData = null;
        //顯示目標
        SetTargetIcon_ByWeapon(ItemBodyPos, WeaponCardPos, ref pItemData, ref pCardData);

        if (pCardData != null)
        { return pCardData.iCardDBFID; }

        return 0;
    }

    /// <summary>
    /// 取得包裹上魔法石卡牌的ID
    /// </summary>
    /// <param name="StonPackagePos"></param>
    int GetCardID_OnPackage(int StonPackagePos)
    {
        // 0 when no stone card is found at that package position.
        S_CardData pStonCardData = Project1App.RoleSys().GetWeaponCardDatas_ByPos(StonPackagePos);
        if (pStonCardData != null)
        { return pStonCardData.iCardDBFID; }
        return 0;
    }

    /// <summary>
    /// 取得包裹上魔法石卡牌的ID
    /// </summary>
    /// <param name="StonPackagePoss"></param>
    List<int> GetCardIDs_OnPackage(List<int> StonPackagePoss)
    {
        // A null list gives an empty result. Positions with no card are skipped with a warning, so
        // for positions [3, 9] with nothing at 9 the result holds only the ID from 3.
        List<int> StoneIDs = new List<int>();
        if (StonPackagePoss != null)
        {
            foreach (int POS in StonPackagePoss)
            {
                S_CardData pStonCardData = Project1App.RoleSys().GetWeaponCardDatas_ByPos(POS);
                if (pStonCardData == null)
                {
                    Debug.LogWarning("GetCarID_OnPackage:無法取得來源魔法石[" + POS + "]的資料");
                    continue;
                }
                StoneIDs.Add(pStonCardData.iCardDBFID);
            }
            
        }
        return StoneIDs;
    }

    /// <summary>
    /// 取得道具在包裹上的道具ID
    /// </summary>
    /// <param name="ItemBodyPos"></param>
    int GetItemDBFID_OnPackage(int ItemBodyPos)
    {
        // 0 when no item is found at that position.
        S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(ItemBodyPos); ;
        if (pItemData != null)
        { return pItemData.iItemDBFID; }
        return 0;
    }
    #endregion

    #region 魔法石合成在道具
    /// <summary>
    /// 顯示魔法石合成在武器上
    /// </summary>
    /// <param name="ItemBodyPos"></param>
    /// <param name="WeaponCardPos"></param>
    /// <param name="StonPackagePos"></param>
    public void ShowStoneMergerOnWeapon(int ItemBodyPos, int WeaponCardPos, List<int> StonPackagePos)
    {
        // Wraps the single slot in a one-entry list so both overloads share one path.
        List<int> WeaponCardPoss = new List<int>();
        WeaponCardPoss.Add(WeaponCardPos);
        this.ShowStoneMergerOnWeapon(ItemBodyPos, WeaponCardPoss, StonPackagePos);
    }

    /// <summary>
    /// 顯示魔法石合成在武器上
    /// </summary>
    /// <param name="ItemBodyPos"></param>
    /// <param name="WeaponCardPos"></param>
    /// <param name="StonPackagePos"></param>
    public void ShowStoneMergerOnWeapon(int ItemBodyPos, List<int> WeaponCardPos, List<int> StonPackagePos)
    {
        // Follows the same flow as enhancement, but the slot card is the merge target. With
        // WeaponCardPos[0] == -1, pCardData stays null and SetMergerTip shows the missing-data
        // text.
        Show();
        m_StonPackagePos = StonPackagePos;
        m_ItemBodyPos = ItemBodyPos;
        m_WeaponCardPos = WeaponCardPos;
        m_emNowStoneOp = ENUM_StoneOp.MergerOnWeapon;

        //顯示來源
        List<S_CardData> StoneCardDatas = new List<S_CardData>();
        ShowSourceStoneIcon(StonPackagePos, StoneCardDatas);

        //顯示目標
        S_ItemData pItemData = null;
        S_CardData pCardData = null;
        SetTargetIcon_ByWeapon(ItemBodyPos, WeaponCardPos[0], ref pItemData, ref pCardData);
        
        //顯示提示文字
        SetMergerTip(StoneCardDatas, pCardData);

        // For StoneMerger, ReturnUI only shows the wait indicator.
        m_emReturnUI = ENUM_Function.StoneMerger;
    }
    #endregion

    #region 魔法石組合魔法石
    /// <summary>
    /// 顯示魔法石合成
    /// </summary>
    /// <param name="TargetPos"></param>
    /// <param name="SourcePos"></param>
    public void ShowStoneMerger(int TargetPos, List<int> SourcePos)
    {
        Show();
        // No weapon is involved; the MergerStone branch of OnOkBtn_Click does not read
        // m_ItemBodyPos.
        m_ItemBodyPos = -1;
        m_StoneSourcePos = SourcePos;
        m_StoneTargetPos = TargetPos;
        m_emNowStoneOp = ENUM_StoneOp.MergerStone;

        //顯示來源
        List<S_CardData> StoneCardDatas = new List<S_CardData>();
        ShowSourceStoneIcon(SourcePos, StoneCardDatas);

        //顯示目標
        S_CardData pCardData = null;
        // The target card comes from the package rather than a weapon slot; it is null when not
        // found.
        SetTargetIcon_ByStonePackage(TargetPos, out pCardData);

        //顯示提示文字
        SetMergerTip(StoneCardDatas, pCardData);

        m_emReturnUI = ENUM_Function.StoneMerger;
    }
    #endregion

    #region 寵物合成寵物
    /// <summary>
    /// 顯示寵物合成
    /// </summary>
    /// <param name="TargetPetPos"></param>
    /// <param name="SourcePos"></param>
    public void ShowPetMerger(int TargetPetPos, List<int> SourcePos)
    {
        // Stores the target pet position and the source pet positions that the PetMerger branch of
        // OnOkBtn_Click sends.
        Show();
        m_PetPos = TargetPetPos;
        m_PetMergerPos = SourcePos;
        m_emNowStoneOp = ENUM_StoneOp.PetMerger;

        //顯示來源
        List<S_PetData> PetDatas = new List<S_PetData>();
        ShowSourcePetIcon(SourcePos, PetDatas);

        //顯示目標
        S_PetData pPetData = null;
        SetTargetIcon_ByPetPackage(TargetPetPos, out pPetData);

        //顯示提示文字
        SetPetMergerTip(PetDatas, pPetData);

        m_emReturnUI = ENUM_Function.PetMerger;
    }
    #endregion

    #region 顯示圖示
    /// <summary>
    /// 隱藏目標圖示
    /// </summary>
    void ResetTargetIcon()
    {
        // Each SetTargetIcon_* starts here, so at most one of the three target icons is visible at
        // a time.
        m_TargetStonIcon.SetVisible(false);
        m_TargetItemIcon.SetVisible(false);
        m_TargetPetIcon.SetVisible(false);
    }

    /// <summary>
    /// 設定目標圖示，魔法石卡片可能沒有鑲嵌在道具，所以回傳可能為null
    /// </summary>
    /// <param name="ItemBodyPos"></param>
    /// <param name="WeaponCardPos"></param>
    /// <param name="pItemData"></param>
    /// <param name="pCardData"></param>
    void SetTargetIcon_ByWeapon(int ItemBodyPos, int WeaponCardPos, ref S_ItemData pItemData, ref S_CardData pCardData)
    {
        // Results by case: no item means nothing is visible and both outputs stay null. With an
        // item, its icon is shown. A slot of -1 stops there. A slot out of range logs a warning.
        // An empty card leaves the item icon and sets pCardData. A card with a template swaps in
        // the stone icon.
        ResetTargetIcon();
        pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(ItemBodyPos);
        if (pItemData == null)
        {
            Debug.LogWarning("UI_StoneCheckBox.ResetTargetIconByWeapon:無法取得道具[" + ItemBodyPos + "]的資料");
            return;
        }

        S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
        if (pItemTmp == null)
        {
            Debug.LogWarning("UI_StoneCheckBox.ShowSourceStoneIcon:無法取得道具[" + pItemData.iItemDBFID + "]的樣版");
            return;
        }

        //武器道具
        m_TargetItemIcon.SetVisible(true);
        NGUIGenerator.SetItemIcon(m_TargetItemIcon, pItemData.GetItemSpriteName_WithColor() );

        // -1 means only the weapon is shown as target, and pCardData is left untouched.
        if (WeaponCardPos == -1)
        { return; }

        //魔法石卡片
        if (WeaponCardPos < 0 || WeaponCardPos >= pItemData.sCardData.Count)
        {
            Debug.LogWarning("UI_StoneCheckBox.ResetTargetIconByWeapon:取得道具[" + ItemBodyPos + "]上的魔法石[" + WeaponCardPos + "]資料錯誤");
            return;
        }

        // Assigned before the IsEmpty test, so callers receive the empty card; SetEnchangeTip
        // checks IsEmpty itself.
        pCardData = pItemData.sCardData[WeaponCardPos];
        if (pCardData.IsEmpty())
        { return; }

        #region 取得魔法石卡片
        //魔法石卡片
        S_WeaponCard_Tmp pStoneTmp = pCardData.GetWeaponCardTmp();
        if (pStoneTmp == null)
        {
            Debug.LogWarning("UI_StoneCheckBox.ShowSourceStoneIcon:無法取得魔法石[" + pCardData.iCardDBFID + "]的樣版");
            return;
        }
        // The stone icon replaces the weapon icon only when the slot card has a template.
        m_TargetItemIcon.SetVisible(false);
        m_TargetStonIcon.SetVisible(true);
        m_TargetStonIcon.SetSpriteName(pStoneTmp.IconNo);
        #endregion
    }

    /// <summary>
    /// 設定目標圖示，魔法石卡片在包裹上
    /// </summary>
    /// <param name="StonPackagePos"></param>
    /// <param name="pCardData"></param>
    void SetTargetIcon_ByStonePackage(int StonPackagePos, out S_CardData pCardData)
    {
        // pCardData is null when no card is at that position; SetMergerTip then shows the
        // missing-data text.
        ResetTargetIcon();
        pCardData = Project1App.RoleSys().GetWeaponCardDatas_ByPos(StonPackagePos);
        if (pCardData == null)
        {
            Debug.LogWarning("UI_StoneCheckBox.SetTargetIcon_ByStonePackage:無法取得來源魔法石[" + StonPackagePos + "]的資料");
            return;
        }

        //魔法石卡片
        S_WeaponCard_Tmp pStoneTmp = pCardData.GetWeaponCardTmp();
        if (pStoneTmp == null)
        {
            Debug.LogWarning("UI_StoneCheckBox.SetTargetIcon_ByStonePackage:無法取得魔法石[" + pCardData.iCardDBFID + "]的樣版");
            return;
        }
        m_TargetStonIcon.SetVisible(true);
        m_TargetStonIcon.SetSpriteName(pStoneTmp.IconNo);
    }

    void SetTargetIcon_ByPetPackage(int PetPackagePos, out S_PetData pPetData)
    {
        ResetTargetIcon();
        // pPetData is null when no pet is at that position; SetPetMergerTip then shows the
        // missing-data text.
        pPetData = Project1App.RoleSys().GetPetDataByPos(PetPackagePos);
        if (pPetData == null)
        {
            Debug.LogWarning("UI_StoneCheckBox.SetTargetIcon_ByPetPackage:無法取得來源寵物[" + PetPackagePos + "]的資料");
            return;
        }

        //寵物
        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            Debug.LogWarning("UI_StoneCheckBox.SetTargetIcon_ByPetPackage:無法取得寵物[" + pPetData.iPetID + "]的樣版");
            return;
        }
        m_TargetPetIcon.SetVisible(true);
        m_TargetPetIcon.SetSpriteName(pPetTmp.Icon);
    }

    void ShowSourceStoneIcon(List<int> StonPackagePoss, List<S_CardData> pCardDatas)
    {

        // Clears both source lists first, so icons left by an earlier stone or pet operation never
        // remain.
        HideAllIcon();

        //顯示來源
        int iMaxCnt = Mathf.Min(StonPackagePoss.Count, m_SourceStoneIcons.Count);
        
        for (int i = 0; i < iMaxCnt; ++i)
        {
            int PackPos = StonPackagePoss[i];

            S_CardData pStonCardData = Project1App.RoleSys().GetWeaponCardDatas_ByPos(PackPos);
            if (pStonCardData == null)
            {
                Debug.LogWarning("UI_StoneCheckBox.ShowSourceStoneIcon:無法取得來源魔法石[" + PackPos + "]的資料"); 
                continue;
            }
            //魔法石卡片
            S_WeaponCard_Tmp pStoneTmp = pStonCardData.GetWeaponCardTmp();
            if (pStoneTmp == null)
            {
                Debug.LogWarning("UI_StoneCheckBox.ShowSourceStoneIcon:無法取得魔法石[" + pStonCardData.iCardDBFID + "]的樣版");
                continue;
            }
            // The icon index follows the input index: if position 2 fails, icon 2 stays hidden and
            // icon 3 still shows the third card.
            m_SourceStoneIcons[i].SetVisible(true);
            m_SourceStoneIcons[i].SetSpriteName(pStoneTmp.IconNo);

            pCardDatas.Add(pStonCardData);
        }
    }

    void ShowSourcePetIcon(List<int> PetPackagePoss, List<S_PetData> pPetDatas)
    {

        HideAllIcon();

        //顯示來源
        int iMaxCnt = Mathf.Min(PetPackagePoss.Count, m_SourcePetIcons.Count);

        for (int i = 0; i < iMaxCnt; ++i)
        {
            int PackPos = PetPackagePoss[i];

            S_PetData pStonPetData = Project1App.RoleSys().GetPetDataByPos(PackPos);
            if (pStonPetData == null)
            {
                Debug.LogWarning("UI_StoneCheckBox.ShowSourceStoneIcon:無法取得來源寵物[" + PackPos + "]的資料");
                continue;
            }
            //寵物
            S_Pet_Tmp pPetTmp = pStonPetData.GetPetTmp();
            if (pPetTmp == null)
            {
                Debug.LogWarning("UI_StoneCheckBox.ShowSourceStoneIcon:無法取得寵物[" + pStonPetData.iPetID + "]的樣版");
                continue;
            }
            m_SourcePetIcons[i].SetVisible(true);
            m_SourcePetIcons[i].SetSpriteName(pPetTmp.Icon);

            pPetDatas.Add(pStonPetData);
        }
    }

    void HideAllIcon()
    {
        //隱藏魔法石圖示清單
        foreach (NGUISprite pSprite in m_SourceStoneIcons)
        { pSprite.SetVisible(false); }
        //隱藏寵物圖示清單
        foreach (NGUISprite pSprite in m_SourcePetIcons)
        { pSprite.SetVisible(false); }
    }

    #endregion
    #region 顯示提示文字
    /// <summary>
    /// 設定合成提示文字
    /// </summary>
    /// <param name="pSourceCardDatas"></param>
    /// <param name="pTargetCardData"></param>
    void SetMergerTip(List<S_CardData> pSourceCardDatas, S_CardData pTargetCardData)
    {
        // Both labels get the missing-data text when the source list or target is null; the
        // template case below only overwrites the content label.
        if (pSourceCardDatas == null || pTargetCardData == null)
        {
            m_ContentLab.Text = "欲顯示的資料不存在";
            m_CostLab.Text = "欲顯示的資料不存在";
            return;
        }

        S_WeaponCard_Tmp pTargetTmp = pTargetCardData.GetWeaponCardTmp();
        if (pTargetTmp == null)
        {
            m_ContentLab.Text = "欲顯示資料的樣版不存在";
            return;
        }

        //取得來源卡片
        string SourceString = GetSourceCardName(pSourceCardDatas);

        // The text is built from string 304, formatted with the target's colored name and the
        // source text from GetSourceCardName.
        string ContentWord = string.Format(GameDataDB.StrID(304), pTargetTmp.GetName_WithColor(), SourceString);
        m_ContentLab.Text= ContentWord;

        //計算費用
        m_Cost = UI_StoneMerger.CalMergerCost(pTargetCardData, pSourceCardDatas);
        string CostWord = string.Format(GameDataDB.StrID(307) , m_Cost);
        m_CostLab.Text = CostWord;

        SetArrowSprite("okcancelbox_arrow_left");
    }

    /// <summary>
    /// 設定強化提示文字
    /// </summary>
    /// <param name="pSourceCardDatas"></param>
    /// <param name="pTargetItemData"></param>
    /// <param name="pTargetCardData"></param>
    void SetEnchangeTip(List<S_CardData> pSourceCardDatas, S_ItemData pTargetItemData, S_CardData pTargetCardData)
    {
        // An empty source list counts as missing here, unlike in SetMergerTip, which tests for
        // null.
        if (pSourceCardDatas.Count == 0 || pTargetItemData == null)
        {
            m_ContentLab.Text = "欲顯示的資料不存在";
            m_CostLab.Text = "欲顯示的資料不存在";
            return;
        }

        S_Item_Tmp pTargetTmp = pTargetItemData.GetItemTmp();
        if (pTargetTmp == null)
        {
            m_ContentLab.Text = "欲顯示資料的樣版不存在";
            return;
        }

        //取得來源卡片
        string ContentWord = string.Empty;
        // An empty or absent target card means stones go into a free slot. The text names the
        // sources, and the arrow points left.
        if (pTargetCardData == null || pTargetCardData.IsEmpty())
        {
            
            string SourceString = GetSourceCardName(pSourceCardDatas);
            ContentWord = string.Format(GameDataDB.StrID(305), SourceString);
            m_ContentLab.Text = ContentWord;

            SetArrowSprite("okcancelbox_arrow_left");
        }
        else
        {
            S_WeaponCard_Tmp pCardTmp = pTargetCardData.GetWeaponCardTmp();
            if (pCardTmp == null)
            {
                m_ContentLab.Text = "欲顯示資料的樣版不存在";
                return;
            }
            
            // With a card already in the slot, only the first source card is named as its
            // replacement, and the double arrow is used.
            S_CardData pNewCardData = pSourceCardDatas[0];
            S_WeaponCard_Tmp pNewCardTmp = pNewCardData.GetWeaponCardTmp();
            if (pNewCardTmp == null)
            {
                m_ContentLab.Text = "欲顯示資料的樣版不存在";
                return;
            }            

            ContentWord = string.Format(GameDataDB.StrID(299), pCardTmp.GetName_WithColor(), pNewCardTmp.GetName_WithColor());
            m_ContentLab.Text = ContentWord;

            SetArrowSprite("okcancelbox_arrow_double");
        }
        
        //計算費用
        m_Cost = UI_StoneEnchange.CalEnchanceCost(pTargetItemData.GetEnchangeCost(), pSourceCardDatas);
        ContentWord = string.Format(GameDataDB.StrID(307), m_Cost);
        m_CostLab.Text = ContentWord;
    }

    /// <summary>
    /// 設定寵物合成提示文字
    /// </summary>
    /// <param name="pSourcePetDatas"></param>
    /// <param name="pTargetPetData"></param>
    void SetPetMergerTip(List<S_PetData> pSourcePetDatas, S_PetData pTargetPetData)
    {
        // Pet version of SetMergerTip; only the source pets are named in the text.
        if (pSourcePetDatas == null || pTargetPetData == null)
        {
            m_ContentLab.Text = "欲顯示的資料不存在";
            m_CostLab.Text = "欲顯示的資料不存在";
            return;
        }

        S_Pet_Tmp pTargetTmp = pTargetPetData.GetPetTmp();
        if (pTargetTmp == null)
        {
            m_ContentLab.Text = "欲顯示資料的樣版不存在";
            return;
        }

        //取得來源寵物
        string SourceString = GetSourcePetName(pSourcePetDatas);

        string ContentWord = string.Format(GameDataDB.StrID(309), SourceString);
        m_ContentLab.Text = ContentWord;

        //計算費用
        m_Cost = UI_PetMerger.CalMergerCost(pTargetPetData, pSourcePetDatas);
        string CostWord = string.Format(GameDataDB.StrID(307), m_Cost);
        m_CostLab.Text = CostWord;

        SetArrowSprite("okcancelbox_arrow_left");
    }
    /// <summary>
    /// 取得來源卡片名稱
    /// </summary>
    string GetSourceCardName(List<S_CardData> pSourceCardDatas)
    {
        string SourceString = string.Empty;
        // Zero sources gives an empty string. One source gives its colored name, or empty if it
        // has no template. Three sources format string 489 with 3.
        int SourceCnt = pSourceCardDatas.Count;
        if (SourceCnt == 1)
        {
            S_CardData pCardData = pSourceCardDatas[0];
            S_WeaponCard_Tmp pCardTmp = pCardData.GetWeaponCardTmp();
            if (pCardTmp != null)
            { SourceString = pCardTmp.GetName_WithColor(); }
        }
        else if (SourceCnt > 1)
        {
            SourceString = string.Format(GameDataDB.StrID(489), SourceCnt);
        }

        return SourceString;
    }

    /// <summary>
    /// 取得來源寵物名稱
    /// </summary>
    string GetSourcePetName(List<S_PetData> pSourcePetDatas)
    {
        string SourceString = string.Empty;
        // Same rule as GetSourceCardName, using string 446 for more than one pet.
        int SourceCnt = pSourcePetDatas.Count;
        if (SourceCnt == 1)
        {
            S_PetData pCardData = pSourcePetDatas[0];
            S_Pet_Tmp pCardTmp = pCardData.GetPetTmp();
            if (pCardTmp != null)
            { SourceString = pCardTmp.GetName_WithColor(); }
        }
        else if (SourceCnt > 1)
        {
            SourceString = string.Format(GameDataDB.StrID(446), SourceCnt);
        }

        return SourceString;
    }

    /// <summary>
    /// 設定箭頭圖示
    /// </summary>
    /// <param name="SpriteName"></param>
    void SetArrowSprite(string SpriteName)
    {
        // Each arrow change goes through here so MakePixelPerfect always follows SetSpriteName.
        m_ArrowSprite.SetSpriteName(SpriteName);
        m_ArrowSprite.MakePixelPerfect();
    }

    #endregion
    #endregion

    #region NGUI功能
    /// <summary>
    /// 確定按鈕點擊
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    void OnOkBtn_Click(NGUIElement Element, object UserData)
    {
        // Hides first, which releases the button lock before the money check and the requests.
        Hide();

        //先判斷遊戲幣是否足夠
        string str = string.Format(GameDataDB.StrID(62), m_Cost);
        // When this returns false, nothing is sent and ReturnUI is skipped; the dialog is already
        // hidden.
        if (!Project1App.instance.StoreSys.CheckMoneyEnoughAndShowBuy(m_Cost, str))
        {
            return;
        }
               
        switch (m_emNowStoneOp)
        {
            case ENUM_StoneOp.MergerOnWeapon:
                if (m_StonPackagePos != null && m_StonPackagePos.Count > 0)
                {
                    int[] positions = m_StonPackagePos.ToArray();
                    int WeaponCardPos = m_WeaponCardPos[0];
                    // All package positions go in one request to the first stored slot.
                    JsonSlot_WeaponCard.EquipCardToWeapon(positions, m_ItemBodyPos, WeaponCardPos,1,true);
                    GameLog.MoneyUse(ENUM_MoneyUse.StoneMerger, 0, m_Cost);
                    // The target ID is read through SetTargetIcon_ByWeapon, which also redraws the
                    // hidden dialog's target icon.
                    GameLog.StoneOp(ENUM_StoneOpLog.Merger, GetCardID_OnItemBodyStonePos(m_ItemBodyPos, WeaponCardPos), GetCardIDs_OnPackage(m_StonPackagePos));
                }
                break;
            case ENUM_StoneOp.EnchangeWeapon:
                if (m_StonPackagePos != null && m_StonPackagePos.Count > 0)
                {
                    int[] positions = new int[1];
                    // Positions and slots are paired by index up to the shorter list: 3 stones and
                    // 2 slots give 2 requests.
                    int iCnt = Mathf.Min(m_StonPackagePos.Count, m_WeaponCardPos.Count);
                    bool IsReset = true;
                    for (int i = 0; i < iCnt; ++i)
                    {
                        positions[0] = m_StonPackagePos[i];
                        int WeaponCardPos = m_WeaponCardPos[i];
                        // The one-entry array is reused, and only element 0 changes per request;
                        // IsReset is true only for the first request.
                        JsonSlot_WeaponCard.EquipCardToWeapon(positions, m_ItemBodyPos, WeaponCardPos, 0, IsReset);
                        IsReset = false;
                    }

                    GameLog.MoneyUse(ENUM_MoneyUse.StoneEnchance, 0, m_Cost);
                    GameLog.StoneOp(ENUM_StoneOpLog.Enchange, GetItemDBFID_OnPackage(m_ItemBodyPos), GetCardIDs_OnPackage(m_StonPackagePos));
                }

                break;
            case ENUM_StoneOp.MergerStone:
                if (m_StoneSourcePos != null && m_StoneSourcePos.Count > 0)
                {
                    int[] positions = m_StoneSourcePos.ToArray();
                    // The requests here are guarded by the count check, but the two log calls
                    // below run whatever the source count is.
                    JsonSlot_WeaponCard.MergerWeaponCard(positions, m_StoneTargetPos);                    
                }
                GameLog.MoneyUse(ENUM_MoneyUse.StoneMerger, 0, m_Cost);
                GameLog.StoneOp(ENUM_StoneOpLog.Merger, GetCardID_OnPackage(m_StoneTargetPos), GetCardIDs_OnPackage(m_StoneSourcePos));
                break;
            case ENUM_StoneOp.PetMerger:
                if (m_PetMergerPos != null && m_PetMergerPos.Count > 0)
                {
                    int[] positions = m_PetMergerPos.ToArray();
                    // Both logs run only when at least one source pet position exists.
                    JsonSlot_Pet.PetMerger(m_PetPos, positions);

                    GameLog.MoneyUse(ENUM_MoneyUse.PetMerger, 0, m_Cost);
                    GameLog.PetOp(ENUM_PetOp.Merger, Project1App.RoleSys().GetPetIDByPos(m_PetPos), Project1App.RoleSys().GetPetIDsByPoss(m_PetMergerPos));
                }
                break;
            default:
                break;
        }


        //返回魔法石整理界面
        ReturnUI();
    }

    void ReturnUI()
    {
        // StoneOnWeapon reopens the weapon page for the current item; StoneMerger and PetMerger
        // only fall through to the wait indicator. Any other value logs a warning and opens the
        // function bar without the indicator.
        switch (m_emReturnUI)
        {
            case ENUM_Function.StoneOnWeapon:
                {
                    S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(m_ItemBodyPos);
                    UI_StoneOnWeapon.Instance.SetFadeInType_PrevPage();
                    UI_StoneOnWeapon.Instance.SetShowWeaponItem(pItemData, ENUM_StoneFun.Null, ENUM_Function.Null);
                }                
                break;
            case ENUM_Function.StoneMerger:
            case ENUM_Function.PetMerger:
                break;
            default:
                Debug.LogWarning("UI_StoneCheckBox.ReturnUI:沒有實作[" + m_emReturnUI + "]要返回的界面");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                return;
        }
        // Reached only for the cases handled above; the default case returns before this line.
        UI_WaitRespone.Instance.Show();
    }

    /// <summary>
    /// 取消按鈕點擊
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    void OnCancelBtn_Click(NGUIElement Element, object UserData)
    {
        // Cancel shares the back-key path, so it hides the dialog without sending anything.
        this.OnDeviceReturnBtnPress();
    }
    #endregion

    
}
