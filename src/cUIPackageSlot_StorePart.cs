/*
 * Shows one store entry inside a package slot. SetGameData accepts only S_StoreSlotInfo and looks
 * up the store template by StoreDBFID. From that template it sets the icon and the limited-time
 * label; a missing template hides the part and rejects the data. Update then keeps the countdown
 * label running for limited-time entries. When the countdown reaches zero, it flags UI_StoreList
 * for refresh and switches the label to the expired text. In clone-only-icon mode every element
 * except the icon is hidden, so a copy made by GetShowIcon carries only the icon.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class cUIPackageSlot_StorePart : cUIPackageSlot_PartBase
{
    protected S_StoreSlotInfo m_pStoreData;
    NGUISprite m_IconSprite;

    /// <summary>
    /// Digit sprites for the count, built from the "Number" child and its "Sprite" children.
    /// </summary>
    List<NGUISprite> m_ItemCountSprites = new List<NGUISprite>();
    
    GameObject m_LimitTime;
    NGUILabel m_LimitTimeLab;
    /// <summary>
    /// Drives m_LimitTimeLab from the deadline set in ShowLimitTime.
    /// </summary>
    cUIColdDownTimerLab m_LimitTimeColdDownTimer = new cUIColdDownTimerLab();

    /// <summary>
    /// Gates the work done in Update.
    /// </summary>
    C_GameUpdateTimer m_RefreshTimer = new C_GameUpdateTimer(10.0f);

    public cUIPackageSlot_StorePart()
    {
    }

    public override void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon, int SlotPos)
    {
        InitPartBase(pTmpObj, pCommon, SlotPos);

        m_IconSprite = GameFramework.NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoreIconSprite");

        //道具個數
        UITools.InitNumberSprite(pTmpObj, "Number", "Sprite", m_ItemCountSprites, 0x3);
        UITools.ShowNumberSprite(-1, m_ItemCountSprites, UINumberType.No6, UINumberSide.Left);

        //限時
        m_LimitTime = GameFramework.NGUICustomTools.GetGameObject(pTmpObj, "LimitTime");
        m_LimitTimeLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "LimitTimeLab");
        m_LimitTimeColdDownTimer.Init(m_LimitTimeLab);
    }

    public override void Release()
    {
        m_ItemCountSprites.Clear();

        m_LimitTimeColdDownTimer.Reset();

        base.Release();
    }

    public override bool SetGameData(I_GameData pData)
    {
        // Returning false makes cUIPackageSlot hide this part, so non-store data is rejected
        // before anything is changed.
        if (pData == null) { return false; }

        m_pStoreData = pData as S_StoreSlotInfo;
        if (m_pStoreData == null) { return false; }

        // The part is shown before the template lookup and hidden again if the lookup fails.
        base.SetVisible(true);

        //Store數據
        S_Store_Tmp tmpStore = GameDataDB.StoreDB.GetData(m_pStoreData.StoreDBFID);
        if (tmpStore == null) 
        {
            Debug.LogWarning("cUIItemStoreSlot.SetStoreItem:設定的StoreItem[" + m_pStoreData.StoreDBFID + "]沒有樣版資料 ");
            SetVisible(false);

            return false;
        }

        ResetCommonPart();

        // Both run for every new entry, so a reused slot does not keep the previous entry's icon
        // or countdown.
        SetIcon(tmpStore);
        ShowLimitTime(tmpStore);
        
        if (m_bCloneOnlyIcon) 
        { 
            // Everything is hidden first and then only the icon is shown again; this also covers
            // the limited-time object.
            HideAllIcon();
            m_IconSprite.SetVisible(true);
        }

        return true;
    }

    void HideAllIcon()
    {
        m_IconSprite.SetVisible(false);

        foreach (NGUISprite var in m_ItemCountSprites)
        {
            var.SetVisible(false);
        }

        m_LimitTime.SetActive(false);
    }

    void ShowLimitTime(S_Store_Tmp pStoreTmp)
    {
        // The limited-time object starts hidden for every entry; Update shows it again once the
        // countdown is running.
        m_LimitTime.SetActive(false);

        //是否為限時商品
        bool limitTimeItem = StoreSystem.CheckItemLimitTime(pStoreTmp.GUID);

        if (!limitTimeItem)
        {
            //不用顯示限時
            m_LimitTimeColdDownTimer.StopTimer();
            ShowExpiredOnTimeLab();
            return;
        }
        
        // DateTime.Parse throws FormatException when EndTime is not a recognised date text.
        DateTime deadLine = DateTime.Parse(pStoreTmp.EndTime);
        m_LimitTimeColdDownTimer.SetDeadlineTime(deadLine, true, true);
    }

    void ShowExpiredOnTimeLab()
    {
        // The template is looked up again only to check that it exists before the label text is
        // set.
        if (m_pStoreData == null) {  return;  }

        //Store數據
        S_Store_Tmp tmpStore = GameDataDB.StoreDB.GetData(m_pStoreData.StoreDBFID);
        if (tmpStore == null) 
        {
            Debug.LogWarning("cUIItemStoreSlot.SetStoreItem:設定的StoreItem[" + m_pStoreData.StoreDBFID + "]沒有樣版資料 ");
            return;
        }

        m_LimitTimeLab.Text = GameDataDB.StrID(1114);                                      //已下架
    }

    public static string GetStoreItemName(S_Store_Tmp pStoreTmp)
    {
        // This is returned for NormalItem entries whose item template is missing and for types
        // with no case; a null template gets its own fixed text instead.
        string name = "(錯)沒有名稱";

        if (pStoreTmp == null) { return "樣版為空"; }

        switch (pStoreTmp.emStoreItemType)
        {
            case ENUM_StoreItemType.NormalItem:
                S_Item_Tmp tmpItem = GameDataDB.ItemDB.GetData(pStoreTmp.ItemID);
                if (tmpItem == null)
                {
                    Debug.LogWarning("cUIItemStoreSlot.ShowNormalItem:商店編號[" + pStoreTmp.GUID + "]設定為一般道具["
                        + pStoreTmp.ItemID + "],但無法取的樣版");
                }
                else
                {
                    name = tmpItem.Name;
                }
                break;

            case ENUM_StoreItemType.GameMoney:                      //金幣
                name = GameDataDB.StrID(504);
                break;

            case ENUM_StoreItemType.APSP:                           //友情點
                name = GameDataDB.StrID(514);
                break;

            // These three types take their name from the store template itself, not from an item
            // template.
            case ENUM_StoreItemType.ItemMallMoney:
            case ENUM_StoreItemType.WeekCard:
            case ENUM_StoreItemType.MonthCard:
                name = pStoreTmp.Name;
                break;

            default:
                Debug.LogWarning("沒有針對[" + pStoreTmp.emStoreItemType + "]設定名稱取得方式");
                break;
        }

        return name;
    }

    void SetIcon(S_Store_Tmp pStoreTmp)
    {
        string iconName = string.Empty;

        switch(pStoreTmp.emStoreItemType)
        {
            case ENUM_StoreItemType.NormalItem:
                S_Item_Tmp tmpItem = GameDataDB.ItemDB.GetData(pStoreTmp.ItemID);
                if (tmpItem == null)
                {
                    Debug.LogWarning("cUIItemStoreSlot.ShowNormalItem:商店編號[" + pStoreTmp.GUID + "]設定為一般道具["
                        + pStoreTmp.ItemID + "],但無法取的樣版");
                }
                else
                {
                    iconName = tmpItem.IconNo;
                }
                break;

            case ENUM_StoreItemType.ItemMallMoney:
            case ENUM_StoreItemType.GameMoney:                      //金幣
            case ENUM_StoreItemType.APSP:                           //友情點
            case ENUM_StoreItemType.WeekCard:
            case ENUM_StoreItemType.MonthCard:
                // Money and card types use the store template's promo icon, and only when it is
                // non-empty; otherwise the icon stays hidden below.
                if (pStoreTmp.PromoIconNo != null && pStoreTmp.PromoIconNo.Length > 0)
                {
                    iconName = pStoreTmp.PromoIconNo;
                }
                break;

            default:
                Debug.LogWarning("沒有針對[" + pStoreTmp.emStoreItemType + "]設計Icon顯示方式");
                break;
        }

        // An empty name hides the sprite instead of loading an icon. The name is empty when the
        // item template is missing, the type is unknown or there is no promo icon.
        if (iconName.Length > 0)
        {
            m_IconSprite.SetVisible(true);
            NGUIGenerator.SetItemIcon(m_IconSprite, iconName);
        }
        else
        {
            m_IconSprite.SetVisible(false);
        }
    }

    public override GameObject GetShowIcon()
    {
        if (m_pStoreData == null) { return null; }

        // The hiding is done on this part's own object before the copy is made, so the original
        // also stays in icon-only state afterwards.
        if(m_bCloneOnlyIcon) 
        { 
            HideAllIcon();
            m_IconSprite.SetVisible(true);
        }

        // The clone copies the whole part object with its current visibility, and the caller owns
        // it.
        return GameObject.Instantiate(m_PartGameObject) as GameObject;
    }

    public override void Update()
    {
        base.Update();

        if (m_pStoreData == null) { return; }

        // Frames on which the refresh timer reports true skip the rest of this method; the checks
        // below run only when it reports false.
        if (m_RefreshTimer.UpdateTimer(Time.deltaTime))
        {
            return;
        }

        if( ! StoreSystem.IsLimitTimeItem(m_pStoreData.StoreDBFID))
        {
            return;
        }

        // Nothing is shown until a deadline has been started in ShowLimitTime.
        if (! m_LimitTimeColdDownTimer.OnColdDown()) { return; }

        m_LimitTime.SetActive(true);

        m_LimitTimeColdDownTimer.Update();

        // At zero, the store list is flagged for refresh, then the timer is stopped and the label
        // is switched to the expired text.
        if (m_LimitTimeColdDownTimer.GetColdDownTime() <= 0)
        {
            UI_StoreList.Instance.SetRefreshStore(true);
            
            m_LimitTimeColdDownTimer.StopTimer();
            ShowExpiredOnTimeLab();
        }
    }
}
