/*
 * Shows a weapon's stone holes as a package view. A clicked hole is routed to the enchant or merge
 * screen, depending on the mode the caller chose, and a stone can be removed from a hole back into
 * the stone bag. SetShowWeaponItem records the weapon, mode and return screen; Show then validates
 * the weapon, fills the view and, in merge mode, hides empty holes. Removal takes two steps:
 * OnStonFunBtn_Click checks bag space and the hole and stores the positions, and
 * CB_TakeOffStoneFromWeapon sends them when the confirmation box calls back. The back button
 * returns to whichever screen m_emReturnUI names.
 */
using System.Collections.Generic;

using UnityEngine;


public class UI_StoneOnWeapon : UI_IPackagebase
{
    private const string GUI_PREFAB_PATH = "";

    private static UI_StoneOnWeapon _instance;

    private S_ItemData m_TargetItem;

    /// <summary>
    /// Decides what a hole click opens and which labels apply; the value is kept across calls that
    /// pass ENUM_StoneFun.Null.
    /// </summary>
    private ENUM_StoneFun m_emStoneFun;

    /// <summary>
    /// Screen the back button returns to; it is likewise kept when Null is passed.
    /// </summary>
    private ENUM_Function m_emReturnUI;

    /// <summary>
    /// This field, m_WeaponCardPos and m_ItemBodyPos describe a pending removal. They are written
    /// in OnStonFunBtn_Click and read in CB_TakeOffStoneFromWeapon, because that callback receives
    /// only the button.
    /// </summary>
    private int m_StonPackagePos = -1;

    private int m_WeaponCardPos = -1;

    private int m_ItemBodyPos = -1;

    private UI_StoneOnWeapon()
        : base(string.Empty)
    {
    }

    public static UI_StoneOnWeapon Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_StoneOnWeapon();
            }

            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
        {
            return;
        }

        base.Initialize();

        //設定包裹介面參數
        SetPackageBaseParam();
    }

    /// <summary>
    /// 設定包裹基本參數
    /// </summary>
    private void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();

        //設定標題
        m_PackageBaseParam.strTitle = GameDataDB.StrID(482);

        //設定 包裹卡位不用自動設定角色裝備卡位顯示
        m_PackageBaseParam.bAutoSelectSlot = false;

        //設定包裹格子點選回呼
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;

        //設定卡位下方功能按鈕點選回呼
        m_PackageBaseParam.FunBtnOnClickCB = OnStonFunBtn_Click;

        //設定 不自動顯示選取裝備道具
        m_PackageBaseParam.bAutoShowSelectedTarget = false;

        //設定 不顯示卡位點選提示
        m_PackageBaseParam.bShowSelectHint = false;

        //設定 包裹拖拉功能關閉
        m_PackageBaseParam.bPackageViewDraggable = false;

        m_PackageBaseParam.BackGroundType = 1;

        //設定功能按鈕
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, false, null);
    }

    public override void Show()
    {
        base.Show();

        ShowStoneOnWeapon(m_TargetItem);
    }


    /// <summary>
    /// Null arguments keep the earlier values. UI_StoneEnchange's back button passes Null for both,
    /// so it returns here with the previous mode and return target.
    /// </summary>
    public void SetShowWeaponItem(S_ItemData pWeaponData, ENUM_StoneFun emStoneFun, ENUM_Function emReturnUI)
    {
        m_TargetItem = pWeaponData;

        //強化末預設功能
        if (emStoneFun != ENUM_StoneFun.Null)
        {
            m_emStoneFun = emStoneFun;
        }

        //設定 返回介面
        if (emReturnUI != ENUM_Function.Null)
        {
            m_emReturnUI = emReturnUI;
        }

        //強制顯示 UI_FunctionBar
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public void RefreshUI_ForServerUpdate()
    {
        UI_WaitRespone.Instance.Hide();

        // Looks the weapon up again by its body position, so the view shows the role system's
        // current data rather than the object held in m_TargetItem.
        S_ItemData pWeaponData = Project1App.RoleSys().GetItemBodyData_ByPos(m_TargetItem.ItemPos);
        ShowStoneOnWeapon(pWeaponData);
    }

    private void ShowStoneOnWeapon(S_ItemData pItemData)
    {
        // CheckData assigns m_TargetItem before its template checks, so the field changes even
        // when it returns false.
        bool CheckDataResult = CheckData(pItemData);
        if (CheckDataResult == false)
        {
            return;
        }

        m_TargetItem = pItemData;

        //顯示武器資訊卡片
        m_PackageBase.ShowGameDataInfo(0, m_TargetItem, true);

        FilterRule_StoneOnItem filterRule = new FilterRule_StoneOnItem();

        filterRule.TargetItemData = m_TargetItem;

        // Only enchant mode sets the slot and button labels; other modes keep the filter's
        // defaults.
        switch (m_emStoneFun)
        {
            case ENUM_StoneFun.Enchance:
                filterRule.PackageSlotString = GameDataDB.StrID(483);
                filterRule.FunBtnString = GameDataDB.StrID(465);
                break;
        }

        m_PackageBase.ShowPackageView(filterRule, true, false);

        //設定：顯示文字
        m_PackageBase.SetFocusOnSlot(1);
        m_PackageBase.SetHint(GameDataDB.StrID(331));

        // Runs after ShowPackageView, so the slots it may hide already exist.
        DisableStone();
    }

    /// <summary>
    /// 根據規則限制道具
    /// </summary>
    private void DisableStone()
    {
        //　根據功能，限制道具欄位
        switch (m_emStoneFun)
        {
            // Merge mode hides slots whose stone data is empty, leaving only filled holes visible;
            // slots without S_CardData are skipped.
            case ENUM_StoneFun.Mearge:
                int SlotCount = m_PackageBase.GetPackageSlotCount();
                for (int SlotPos = 0; SlotPos < SlotCount; SlotPos++)
                {
                    S_CardData pCardData = m_PackageBase.GetPackageSlotGameData<S_CardData>(SlotPos);
                    if (pCardData == null)
                    {
                        continue;
                    }

                    if (pCardData.IsEmpty() == true)
                    {
                        m_PackageBase.SetSlotVisible(SlotPos, false);
                    }
                }
                break;
        }
    }


    /// <summary>
    /// 檢查資料正確, 及設定要顯示的道具
    /// </summary>
    /// <param name="pItemData">The 準備顯示的道具資料.</param>
    /// <returns>true = 資料正確.</returns>
    private bool CheckData(S_ItemData pItemData)
    {
        if (pItemData == null)
        {
            Debug.LogWarning("ShowStoneOnWeapon:要顯示的道具為空");
            return false;
        }

        m_TargetItem = pItemData;

        //資料檢查
        S_Item_Tmp pItem_Tmp = m_TargetItem.GetItemTmp();
        if (pItem_Tmp == null)
        {
            return false;
        }
        else if (pItem_Tmp.ItemType != ENUM_ItemType.Weapon)
        {
            Debug.LogWarning("ShowStoneOnWeapon:顯示的道具[" + pItemData.szName + "]不是武器");

            return false;
        }

        return true;
    }

    private void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
    {
        // The back target depends on m_emReturnUI. An unhandled value logs a warning and falls
        // back to the dungeon map's function bar.
        switch (m_emReturnUI)
        {
            case ENUM_Function.Stone_PickWeapon:

                UI_PickupWeaponItem.Instance.SetFadeInType_PrevPage();

                // Passes the pickup screen's own current return target, so its back chain is kept.
                UI_PickupWeaponItem.Instance.SetShowPickupWeapon(m_TargetItem, UI_PickupWeaponItem.Instance.GetNowReturnUI());
                break;
            case ENUM_Function.Stone_PickItemAndStone:

                UI_PickupWeaponAndStone.Instance.SetFadeInType_PrevPage();

                UI_PickupWeaponAndStone.Instance.SetShowPickupWeaponAndItem(null);
                break;
            case ENUM_Function.StonePackage:
                UI_StonePackage.Instance.Show_ForReturn();
                break;
            default:
                Debug.LogWarning("UI_StoneOnWeapon返回時,沒有針對[" + m_emReturnUI + "]實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }
    }

    private void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        bool NeedShow = false;

        switch (m_emStoneFun)
        {
            case ENUM_StoneFun.Enchance:
                // The wait dialog and the short delay are used only when the next screen is
                // already initialized; otherwise the handler runs at once.
                if (UI_StoneEnchange.Instance.IsInitialize() == true)
                {
                    NeedShow = true;
                }
                break;
            case ENUM_StoneFun.Mearge:
                if (UI_StoneMerger.Instance.IsInitialize() == true)
                {
                    NeedShow = true;
                }
                break;
            default:
                Debug.LogWarning("UI_StoneOnWeapon:沒有針對魔法石功能[" + m_emStoneFun + "]進行實作");
                break;
        }

        List<System.Object> parms = new List<System.Object>() { pSlot };
        if (NeedShow == true)
        {
            UI_WaitRespone.Instance.Show();
            // Defers the real handler by 0.01 seconds through a coroutine, passing the slot inside
            // parms.
            Project1App.instance.StartCoroutineForCommon(ForCB_PackageSlot_Click, parms, 0.01f);
        }
        else
        {
            ForCB_PackageSlot_Click(parms);
        }
    }

    private void ForCB_PackageSlot_Click(List<System.Object> parms)
    {
        if (parms.Count == 0)
        {
            return;
        }

        // parms holds the clicked slot first, as built in OnPackageSlot_Click.
        cUIPackageSlot pSlot = (cUIPackageSlot)parms[0];

        switch (m_emStoneFun)
        {
            case ENUM_StoneFun.Enchance:

                UI_StoneEnchange.Instance.SetFadeInType_NextPage();

                // The slot position is used as the hole index; UI_StoneEnchange checks it against
                // sCardData before building its view.
                UI_StoneEnchange.Instance.SetShowEnchange(m_TargetItem, pSlot.GetSlotPos());
                break;
            case ENUM_StoneFun.Mearge:
                {
                    I_GameData pGameData = pSlot.GetGameData();

                    if (pGameData == null)
                    {
                        Debug.LogWarning("OnPackageSlot_Click:無法取得I_GameData");
                        break;
                    }

                    S_CardData StoneData = pGameData as S_CardData;

                    if (StoneData == null)
                    {
                        Debug.LogWarning("OnPackageSlot_Click:無法轉換成S_CardData");
                        break;
                    }

                    UI_StoneMerger.Instance.SetFadeInType_NextPage();

                    // Passes this screen's function as the merge screen's return target.
                    UI_StoneMerger.Instance.SetShowStone(StoneData, m_TargetItem.ItemPos, pSlot.GetSlotPos(), GetFunction());
                    break;
                }

            default:
                Debug.LogWarning("UI_StoneOnWeapon:沒有針對魔法石功能[" + m_emStoneFun + "]進行實作");
                break;
        }

        // Reached after every case, including failed lookups that break early, so the wait dialog
        // is closed on every path.
        UI_WaitRespone.Instance.Hide();
    }

    /// <summary>
    /// 功能選項點選
    /// </summary>
    /// <param name="pSlot">The P slot.</param>
    private void OnStonFunBtn_Click(cUIPackageSlot pSlot)
    {
        //判斷背包是否有空位
        int EmptyStonePos = Project1App.RoleSys().GetWeaponCardEmptyCount();
        // Zero free places in the stone bag means a removed stone has nowhere to go, so a purchase
        // prompt is shown instead.
        if (EmptyStonePos == 0)
        {
            //詢問是否購買擴充
            UI_OkCancelBox.Instance.SetOkCancelBox(GameDataDB.StrID(466), 50, 51, Callback_BuyMoreStonePackage);
            return;
        }

        int ItemBodyPos = 0;
        int WeaponCardPos = 0;

        ItemBodyPos = m_TargetItem.ItemPos;
        WeaponCardPos = pSlot.GetSlotPos();

        // The weapon is re-read from the role system by body position, and the hole index is
        // checked against its current hole count.
        S_ItemData pWeepondata = Project1App.RoleSys().GetItemBodyData_ByPos(ItemBodyPos);
        if (pWeepondata == null)
        {
            return;
        }

        if (WeaponCardPos < 0 || WeaponCardPos >= pWeepondata.sCardData.Count)
        {
            return;
        }

        //卡洞道具資料為空
        if (pWeepondata.sCardData[WeaponCardPos].IsEmpty() == true)
        {
            // A hole holding no stone has nothing to remove, so only a notice is shown.
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(467), 50, null);
            return;
        }

        // The stone goes back to the bag's first free place: an emptied slot, else the one after the last.
        TRoleDataContainer<S_CardData> pStoneBag = Project1App.RoleSys().m_PlayerRoleData.WeaponCard;
        m_StonPackagePos = pStoneBag.GetData_EmptyPos();
        if (m_StonPackagePos < 0)
        {
            // With no emptied slot, the stone is appended. For example, a bag holding 12 entries
            // gives position 12.
            m_StonPackagePos = pStoneBag.Count;
        }
        // Stored so the confirmation callback can send the request with these positions.
        m_ItemBodyPos = ItemBodyPos;
        m_WeaponCardPos = WeaponCardPos;

        // The removal itself happens in CB_TakeOffStoneFromWeapon, which is passed here as the box
        // callback.
        UI_OkCancelBox.Instance.SetOkCancelBox(GameDataDB.StrID(308), 50, 51, CB_TakeOffStoneFromWeapon);
    }

    public void Callback_BuyMoreStonePackage(NGUIButton btn)
    {
    }

    public void CB_TakeOffStoneFromWeapon(NGUIButton btn)
    {
        // The request takes an array of bag positions; removal uses the single position chosen
        // earlier.
        int[] PackagePoss = { m_StonPackagePos };

        //卸下操作
        JsonSlot_WeaponCard.EquipCardToWeapon(PackagePoss, m_ItemBodyPos, m_WeaponCardPos, 2, true);
        // RefreshUI_ForServerUpdate hides this dialog again when it rebuilds the view.
        UI_WaitRespone.Instance.Show();

        return;
    }
}
