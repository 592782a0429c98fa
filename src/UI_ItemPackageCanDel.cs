/*
 * Shows the backpack filtered to items that can be discarded, lets the player tick slots, and
 * shows the total sell price of the ticked items. The execute button sends the ticked item
 * positions for selling. The constructor creates one filter with bCanDelItem set, and the view,
 * GetCanDelItemInfo and DoDelItem all use it, so they see the same item set. Show ticks every slot
 * and computes the total, and each slot click toggles one tick and recomputes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class UI_ItemPackageCanDel : UI_IPackagebaseNew
{
    private const string GUI_PREFAB_PATH = "";
    private static UI_ItemPackageCanDel _instance = null;

    FilterRule_ItemData m_FilterRule;

    private UI_ItemPackageCanDel()
        : base(string.Empty)
    {
        m_FilterRule = new FilterRule_ItemData();
        m_FilterRule.bCanDelItem = true;
    }

    public static UI_ItemPackageCanDel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_ItemPackageCanDel();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (this.IsInitialize() == true)
            return;

        base.Initialize();

        SetPackageBaseParam();
        EnalbeFadeEffect(true);
    }

    /// <summary>
    /// Slot clicks go to OnPackageSlot_Click, and slots show check boxes; only the previous-page
    /// and execute buttons are on.
    /// </summary>
    private void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = GameDataDB.StrID(1251);
        
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
        m_PackageBaseParam.bPackageSlotShowCheckBox = true;
        m_PackageBaseParam.bShowMoney = true;

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false);        
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrePageBtn_Click);

        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false);        
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnExecuteBtn_Click, 1252, 2);     
    }

    public override void Show()
    {
        base.Show();
        SetFadeInType_NextPage();
        ShowItemPackageCanDel();
    }

    public override void Hide()
    {
        //離開道具介面時，記得要重置2D道具的New標記
        if (null != m_PackageBase)
        {
            m_PackageBase.SetAllDataNewFalse();
        }

        base.Hide();
    }

    public void SetShowItemCanDel()
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }

    /// <summary>
    /// Starts with every slot ticked, so the shown price covers the whole filtered set until the
    /// player unticks some.
    /// </summary>
    private void ShowItemPackageCanDel()
    {        
        m_PackageBase.ShowPackageView(m_FilterRule);
        m_PackageBase.SetAllSlotChecked(true);
        CalCost();
    }

    /// <summary>
    /// Counts every filtered entry and adds each item's template SellCost to the incoming SellCost,
    /// so the caller's starting value is part of the result. Entries without a template still count
    /// in ItemCount.
    /// </summary>
    public void GetCanDelItemInfo(ref int ItemCount, ref int SellCost)
    {
        List<I_GameData> CanDelItemList = new List<I_GameData>();
        m_FilterRule.DoFilter(CanDelItemList);
        ItemCount = CanDelItemList.Count;

        foreach (S_ItemData pItemData in CanDelItemList)
        {                        
            if(null == pItemData)
                continue;
            
            S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
            if (null == pItemTmp)
            {
                continue;                
            }
            
            SellCost = SellCost + pItemTmp.SellCost;                                    
        }
    }

    /// <summary>
    /// With no positions given, it sells every non-empty item the filter returns; otherwise it
    /// sends the given positions as they are.
    /// </summary>
    public void DoDelItem(int[] SelectItemPos=null)
    {
        //假如沒有傳入道具，就用可刪除的道具欄的資料
        if (null == SelectItemPos)
        {
            List<I_GameData> CanDelItemList = new List<I_GameData>();
            m_FilterRule.DoFilter(CanDelItemList);

            List<int> ItemPosList = new List<int>();
            foreach (S_ItemData pItemData in CanDelItemList)
            {
                if (null == pItemData)
                    continue;

                if (pItemData.IsEmpty())
                    continue;

                ItemPosList.Add(pItemData.ItemPos);
            }

            SelectItemPos = ItemPosList.ToArray();
        }

        JsonSlot_Store.SellBackpackItem(SelectItemPos);        
    }

    private void ReturePrevPage()
    {
        UI_Role.Instance.Show_ForReturn();
    }

    private void SetPackageSlot_CheckState(cUIPackageSlot pSlot)
    {
        if (null == pSlot)
        {
            Debug.LogWarning("SetPackageSlotCheckState:傳入的Slot是空的");
            return;
        }

        pSlot.SetChecked(!pSlot.IsChecked());
        CalCost();
    }

    /// <summary>
    /// Sums the template SellCost of the ticked items and shows it; a null list leaves the old
    /// label in place.
    /// </summary>
    private void CalCost()
    {
        List<S_ItemData> CheckedSlotList = m_PackageBase.GetCheckedGameData<S_ItemData>();
        if (null == CheckedSlotList)
        {
            Debug.LogWarning("CalCost:取得的CheckedSlot是空的");
            return;
        }

        int SellCost = 0;
        foreach (S_ItemData pItemData in CheckedSlotList)
        {                        
            if(null == pItemData)
                continue;

            S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
            if (null == pItemTmp)
                continue;    

            SellCost = SellCost + pItemTmp.SellCost;
        }

        m_PackageBase.SetMoneyLab(SellCost.ToString(),GameDataDB.StrID(1258));
        m_PackageBase.SetExecuteBtnExtPart_CostIcon(1);
        
    }

    /// <summary>
    /// Collects the positions of ticked, non-empty items. It returns an empty array rather than
    /// null when the list is missing.
    /// </summary>
    private int[] GetSelectedItemDataPos()
    {
        List<int> PosList = new List<int>();
        List<S_ItemData> CheckedSlotList = m_PackageBase.GetCheckedGameData<S_ItemData>();
        if (null == CheckedSlotList)
        {
            Debug.LogWarning("取得的CheckedSlot是空的");
            return PosList.ToArray();
        }

        foreach (S_ItemData pItemData in CheckedSlotList)
        {
            if (pItemData.IsEmpty() == true)
            {
                Debug.LogWarning("GetSelectedItemDataPos[" + pItemData.ItemPos + "]上的S_ItemData是空");
                continue;
            }

            PosList.Add(pItemData.ItemPos);
        }

        return PosList.ToArray();        
    }

    /// <summary>
    /// Toggles the clicked slot's tick, updates the price and centers the slot.
    /// </summary>
    public void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        SetPackageSlot_CheckState(pSlot);
        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());
    }
    
    private void OnPrePageBtn_Click(NGUIElement Element, System.Object UserData)
    {
        ReturePrevPage();
    }

    /// <summary>
    /// Sells the ticked items, then returns to the role page; an empty selection is still sent.
    /// </summary>
    private void OnExecuteBtn_Click(NGUIElement Element, System.Object UserData)
    {
        int[] SelectItemPS = GetSelectedItemDataPos();
        if(null == SelectItemPS)
        {
            Debug.LogWarning("取得選取陣列錯誤");            
            return;
        }

        DoDelItem(SelectItemPS);

        ReturePrevPage();
    }    
}
