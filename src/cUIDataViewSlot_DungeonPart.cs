///////////////////////////////////////////////////////////////
/// 遊戲資料顯示的核心類別,用於顯示各種資料的結構
///////////////////////////////////////////////////////////////
using System;
using UnityEngine;
using GameFramework;

/// <summary>
/// 這個類別作為顯示S_DungeonListData資料顯示的類別
/// 
/// 呼叫Init後,要呼叫SetGameData(S_DungeonListData DungeonListData)指定要顯示的資料
/// </summary>
public class cUIDataViewSlot_DungeonPart : cUIDataViewSlot_PartBase
{
    // 刷新按鈕
    private NGUIButton m_DungeonRefreshBtn = null;

    // 掉落物品按鈕
    private NGUIButton m_DungeonEliteInfoBtn = null;

    // 關卡資料
    private S_DungeonData m_pDungeonData = null;

    // 關卡資料
    private int m_DungeonID = 0;

    // 初始化
    public override void Init(GameObject pTmpObj, cUIGameDataViewSlot pParentSlot, cUIDataViewSlot_Common pCommon)
    {
        // 自己的初始化
        InitPartBase(pTmpObj, pParentSlot, pCommon);

        // Both buttons are wired once, here. SetGameData only toggles their visibility, and shows
        // them just for elite dungeons.
        m_DungeonRefreshBtn = NGUICustomTools.SetButton(pTmpObj, "DungeonRefreshBtn", OnRefreshBtn_Client, null, 1210,"sound002");
        m_DungeonEliteInfoBtn = NGUICustomTools.SetButton(pTmpObj, "DungeonEliteInfoBtn", OnEliteInfoBtn_Client, null, 1211,"sound002");
    }

    // 設定資料
    public override bool SetGameData(I_GameData pData)
    {
        // Both cached fields are reset first, so a failed call leaves no stale dungeon for the
        // click handlers. A non-elite dungeon keeps m_pDungeonData null but still sets
        // m_DungeonID.
        m_pDungeonData = null;
        m_DungeonID = 0;
        S_DungeonListData DungeonListData = pData as S_DungeonListData;
        if (DungeonListData == null )
        {
            return false;
        }

        m_DungeonID = DungeonListData.DungeonDBFID;
        S_Dungeon_Tmp DungeonTmp = GameDataDB.DungeonDB.GetData(DungeonListData.DungeonDBFID);
        // A missing template hides the whole part and returns false. Data of the wrong type
        // returns false earlier, without changing visibility.
        if (DungeonTmp == null)
        {
            Debug.LogWarning("設定的Dungeon[" + DungeonListData.DungeonDBFID + "]沒有樣版資料 ");
            SetVisible(false);
            return false;
        }

        // Name and Desc are joined with no separator. For elite dungeons the runs left are
        // appended: EliteTimes 3 and ConqureTimes 1 give "  2/3". With no role record the count
        // stays 0, giving "  0/3".
        String DungeonInfo = DungeonTmp.Name + DungeonTmp.Desc;
        if (DungeonTmp.emDungeonType == ENUM_DungeonType.Elite)
        {
            int TimesLeft = 0;
            m_pDungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID(DungeonListData.DungeonDBFID);
            if (m_pDungeonData != null)
            {
                TimesLeft = DungeonTmp.EliteTimes - m_pDungeonData.ConqureTimes;
            }

            DungeonInfo += string.Format("  {0}/{1}", TimesLeft, DungeonTmp.EliteTimes);
        }


        // ShowInfo re-enables the query icon, so the ShowQueryIcon(false) call must come after it.
        m_pCommonUI.ShowInfo(DungeonInfo,DungeonTmp.Desc2);
        m_pCommonUI.ShowQueryIcon(false);

        m_DungeonRefreshBtn.SetVisible(DungeonTmp.emDungeonType == ENUM_DungeonType.Elite);
        m_DungeonEliteInfoBtn.SetVisible(DungeonTmp.emDungeonType == ENUM_DungeonType.Elite);

        SetVisible(true);
        return true;
    }
    
    // 按下刷新
    private void OnRefreshBtn_Client(NGUIElement Element, System.Object UserData)
    {
        // m_pDungeonData is set only for elite dungeons that have a role record. A refresh click
        // for anything else shows the notify box.
        if (m_pDungeonData == null)
        {   // 沒有紀錄就不能刷新
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1206), 50, null, null);
            return;
        }

        S_Dungeon_Tmp DungeonTmp = GameDataDB.DungeonDB.GetData(m_pDungeonData.DungeonDBFID);
        if (DungeonTmp == null)
        {
            Debug.LogWarning("無法取得DungeonDBFID[" + m_pDungeonData.DungeonDBFID + "]的樣版");
            return;
        }

        // A refresh is offered only after every elite run is used. With EliteTimes 3, ConqureTimes
        // must be at least 3.
        if (m_pDungeonData.ConqureTimes < DungeonTmp.EliteTimes)
        {   // 還沒挑戰完成
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1207), 50, null, null);
            return;
        }

        // 是否可以在檢查VIP狀態後執行功能
        Project1App.RoleSys().CheckCanRefreshVIPFuntionAndShowCheckBox(ENUM_VIPType.RefreshEliteDungeon, 1208, String.Empty, CB_DoRefresh);

    }
    
    // 實際刷新專用的Callback
    public void  CB_DoRefresh(NGUIButton btn)
    {            
        if (m_pDungeonData == null)
        {   // 沒有設定關卡,不能刷新
            Debug.LogWarning("沒有設定任何關卡資料");
            return;
        }

        // The button's user data is unboxed straight to int and used as the price. The unboxing
        // throws if the user data is not a boxed int.
        int Price = (int)btn.GetUserData();

        // The reset call below is reached only when this money check passes.
        if (!Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(Price,String.Empty))
        {
            return;
        }

        JsonSlot_Dungeon.ResetEliteDungeonConqureTimes(m_pDungeonData.DungeonDBFID);
    }

    // 按下詳細資料
    private void OnEliteInfoBtn_Client(NGUIElement Element, System.Object UserData)
    {
        // This uses m_DungeonID, which is set for any valid list data, not only for elite
        // dungeons.
        UI_DungeonEliteInfo.Instance.SetShowEliteDropInfoInfo(m_DungeonID);

        // The dungeon list screen is hidden afterwards only when it is open.
        if (UI_DungeonList.Instance.IsVisible())
        {   // 把別的畫面關掉
            UI_DungeonList.Instance.Hide();            
        }        
    }

}
