/// <summary>
/// 道具顯示的規則
/// </summary>
public class GameDataShowRule_Item : I_GameDataShowRule_Base
{
    /// <summary>
    /// Keeps the parent GUI, whose exact runtime type later decides which viewer singleton receives
    /// the slot parameters.
    /// </summary>
    public GameDataShowRule_Item(GameFramework.NGUIChild parentGUI)
    {
        m_ParentGUI = parentGUI;
    }


    #region 其他的參數
    //是否顯示比較道具
    private static bool m_bShowCompareItem = false;    
    /// <summary>
    /// 設定 道具 是否顯示比較道具
    /// </summary>
    /// <param name="bValue"></param>
    public static void SetShowCompareItem(bool bValue)
    {
        // The flag is static, so it affects every instance and applies only to weapons and armor.
        m_bShowCompareItem = bValue;
    }
    #endregion


    #region 內部資料
    /// <summary>
    /// Holds the item shown last. ShowData compares against it to skip repeat displays.
    /// </summary>
    private S_ItemData m_pItemData = null;          //資料
    #endregion


    #region 基底的功能實作
    /// <summary>
    /// 顯示遊戲資料 (道具)
    /// </summary>
    /// <param name="pGameData"></param>
    /// <returns></returns>
    public override bool ShowData(I_GameData pGameData, bool bForceUpdate)
    {
        //檢查
        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData == null)
            return false;

        //看資料是不是相同
        if (!bForceUpdate)
        {
            // This is a reference comparison. Passing the same object again returns true without
            // redrawing, unless bForceUpdate is set.
            if (pItemData == m_pItemData)
                return true;
        }

        //記錄資料
        m_pItemData = pItemData;

        //找尋道具的樣版
        S_Item_Tmp pItemTmp = m_pItemData.GetItemTmp();
        // m_pItemData has already been replaced at this point. A missing template therefore still
        // changes the cache, even though the method returns false.
        if (pItemTmp == null)
        {
            UnityEngine.Debug.LogWarning("無法取得道具[" + m_pItemData.iItemDBFID + "]的樣版");
            return false;
        }

        //依照型態處理
        switch (pItemTmp.ItemType)
        {
            //一般道具
            case ENUM_ItemType.Item:
                // Types other than Item, Weapon and Armor fall through the switch and show
                // nothing, but ShowData still returns true.
                ShowData_NormalItem(pItemTmp);
                break;

            //武器 || 防具
            case ENUM_ItemType.Weapon:
            case ENUM_ItemType.Armor:
                ShowData_WeaponOrArmor(pItemTmp);
                break;
        }

        //正確的流程
        return true;
    }
    #endregion


    #region 內部功能
    /// <summary>
    /// 顯示資料 -- 一般道具
    /// </summary>
    /// <param name="pItemTmp"></param>
    private void ShowData_NormalItem(S_Item_Tmp pItemTmp)
    {
        //產生介面參數
        cUIGameDataViewSlotParam pSlotParam = CreateUIGameDataViewSlotParam(m_pItemData);

        //為了相容於新舊遊戲物件檢視器 所以需要判斷一下
        if (m_ParentGUI.GetType() == typeof(UI_GameDataView))
        {
            // GetType() must match exactly. A parent that derives from either viewer class matches
            // neither branch, so nothing is displayed.
            UI_GameDataView.Instance.ShowGameDataOnSlot(pSlotParam);
        }
        else if (m_ParentGUI.GetType() == typeof(UI_GameDataViewNew))
        {
            UI_GameDataViewNew.Instance.ShowGameDataOnSlot(pSlotParam);
        }
    }

    /// <summary>
    /// 顯示資料 -- 包含武器與防具
    /// </summary>
    /// <param name="pItemTmp"></param>
    private void ShowData_WeaponOrArmor(S_Item_Tmp pItemTmp)
    {
        //產生介面參數
        cUIGameDataViewSlotParam pSlotParam = CreateUIGameDataViewSlotParam(m_pItemData);

        //不用顯示比較道具 (直接顯示)
        if (!m_bShowCompareItem)
        {
            //為了相容於新舊遊戲物件檢視器 所以需要判斷一下
            if (m_ParentGUI.GetType() == typeof(UI_GameDataView))
            {
                UI_GameDataView.Instance.ShowGameDataOnSlot(pSlotParam);
            }
            else if (m_ParentGUI.GetType() == typeof(UI_GameDataViewNew))
            {
                UI_GameDataViewNew.Instance.ShowGameDataOnSlot(pSlotParam);
            }            
            // Without comparison, the weapon or armor is shown alone, the same way as a normal
            // item.
            return;
        }

        //顯示比較道具
        int iHeroID = Project1App.RoleSys().GetNowHeroID();                                         //要比較的英雄ID
        // Looks up the item the current hero has equipped in the slot this item's template uses.
        // Example: when viewing armor, it finds the hero's armor in that same equip position.
        S_ItemData pCompareItemData = Project1App.RoleSys().GetItemBodyData_ByHeroIDAndEquipPos(iHeroID, pItemTmp.GetEquipPosition());    //要比較的道具
        // If nothing is equipped there, pCompareItemData is null and the comparison slot gets an
        // empty parameter object.
        cUIGameDataViewSlotParam pCompareSlotParam = CreateUIGameDataViewSlotParam(pCompareItemData); 

        //輸出
        //為了相容於新舊遊戲物件檢視器 所以需要判斷一下
        if (m_ParentGUI.GetType() == typeof(UI_GameDataView))
        {
            UI_GameDataView.Instance.ShowGameDataOnSlot(pSlotParam, pCompareSlotParam);
        }
        else if (m_ParentGUI.GetType() == typeof(UI_GameDataViewNew))
        {
            UI_GameDataViewNew.Instance.ShowGameDataOnSlot(pSlotParam, pCompareSlotParam);
        }
    }

    /// <summary>
    /// 建立找尋資料
    /// </summary>
    /// <param name="pItemData"></param>
    /// <returns></returns>
    private cUIGameDataViewSlotParam CreateUIGameDataViewSlotParam(S_ItemData pItemData)
    {
        //檢查
        cUIGameDataViewSlotParam pResult = new cUIGameDataViewSlotParam();
        // For null input, this returns a parameter object with GameData unset instead of returning
        // null, so callers always get an object to pass on.
        if (pItemData == null)
            return pResult;

        //設定
        pResult.GameData = pItemData;

        //輸出
        return pResult;
    }
    #endregion
}
