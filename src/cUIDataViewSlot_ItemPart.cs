///////////////////////////////////////////////////////////////
/// 遊戲資料顯示的核心類別,用於顯示各種資料的結構
///////////////////////////////////////////////////////////////
using UnityEngine;
using GameFramework;

/// <summary>
/// 這個類別作為資料顯示S_ItemData資訊的Slot_Part
/// </summary>
public class cUIDataViewSlot_ItemPart : cUIDataViewSlot_PartBase 
{
    // 道具數量
    private NGUILabel m_LvLab = null;

    // 初始化
    public override void Init(GameObject pTmpObj, cUIGameDataViewSlot pParentSlot, cUIDataViewSlot_Common pCommon)
    {
        // 自己的初始化
        InitPartBase(pTmpObj, pParentSlot, pCommon);

        // The label shows the string from cUIShowInfo.GetLevelString, shown or hidden by
        // SetGameData.
        m_LvLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "LvLab");
    }

    // 設定資料
    public override bool SetGameData(I_GameData pData)
    {                
        // Data that is not item data hides the label and returns false. A missing template also
        // returns false but leaves the label as it was.
        S_ItemData ItemData = pData as S_ItemData;
        if (ItemData == null)
        {
            m_LvLab.SetVisible(false);
            return false;
        }

        S_Item_Tmp ItemTmp = ItemData.GetItemTmp();
        if (ItemTmp == null)
        {
            Debug.LogWarning("cUIDataViewSlot_ItemPart.SetGameDat無法取得道具[" + ItemData.iItemDBFID + "]的樣版");
            return false;
        }

        // 顯示道具名稱和相關描述
        int Sec = 0;
        // The card-effect sort setting of the item package screen decides whether GetItemInfo
        // includes card effects in the description lines, which are joined with "\n".
        bool bShowWeaponCardEffect = UI_ItemPackage.Instance.GetSortWithCardEffect();
        m_pCommonUI.ShowInfo(ItemData.GetItemName_WithColor(),
                             cUIShowInfo.GetItemInfo(ItemData,"\n", 3,bShowWeaponCardEffect));

        // 數量
        m_LvLab.SetVisible(true);
        // Sec is passed to GetLevelString as 0.
        m_LvLab.Text = cUIShowInfo.GetLevelString(ItemData, Sec);

        SetVisible(true);
        return true;
    }   
}
