/*
 * Fills a data view slot for one dungeon list entry and handles its elite dungeon buttons.
 * SetGameData looks up the dungeon template, writes the name and clear counts through the shared
 * common UI, and keeps the player's dungeon record. The reset button checks that record before
 * asking for the VIP reset, and CB_DoRefresh then sends the reset request.
 */
using UnityEngine;
using Prototype;
using GameFramework;

public class cUIDataViewNewSlot_DungeonPart : cUIDataViewNewSlot_PartBase
{
    //***** UI Module common member... *****
    NGUIButton m_DungeonRefreshBtn = null;
    NGUIButton m_DungeonEliteInfoBtn = null;

    S_DungeonData m_pDungeonData = null;
    int m_DungeonID = 0;

    override public void Init( GameObject pTmpObj, cUIGameDataViewNewSlot pParentSlot, cUIDataViewNewSlot_Common pCommon)
    {
        InitPartBase( pTmpObj, pParentSlot, pCommon);
        

        m_DungeonRefreshBtn = NGUICustomTools.SetButton( pTmpObj, "DungeonRefreshBtn", OnRefreshBtn_Client, null, (int)(Prototype.StringTable.ID.Temp_No1210), "sound002"); //重置按鈕
        m_DungeonEliteInfoBtn = NGUICustomTools.SetButton( pTmpObj, "DungeonEliteInfoBtn", OnEliteInfoBtn_Client, null, (int)(Prototype.StringTable.ID.Temp_No1211), "sound002" );//說明
    }

    override public bool SetGameData(I_GameData pData)
    {
        // Both fields are cleared first, so a rejected entry leaves no earlier dungeon for the
        // buttons to act on.
        m_pDungeonData = null;
        m_DungeonID = 0;
        S_DungeonListData pTmpListData = pData as S_DungeonListData;

        if (pTmpListData == null)
        {
            return false;
        }

        m_DungeonID = pTmpListData.DungeonDBFID;
        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(pTmpListData.DungeonDBFID);

        if (pDungeonTmp == null)
        {
            Debug.LogWarning("設定的Dungeon[" + pTmpListData.DungeonDBFID + "]沒有樣版資料 ");

            SetVisible(false);
            return false;
        }

        string Name = pDungeonTmp.Name + pDungeonTmp.Desc;

        if( pDungeonTmp.emDungeonType == ENUM_DungeonType.Elite )
        {
            // Remaining clears are EliteTimes minus ConqureTimes, shown after the name. With
            // EliteTimes 3 and ConqureTimes 1 the suffix is "  2/3"; with no dungeon record the
            // count stays 0, giving "  0/3".
            int RemainTime = 0;
            m_pDungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID( pTmpListData.DungeonDBFID );
            if( m_pDungeonData != null )
            {
                RemainTime = pDungeonTmp.EliteTimes - m_pDungeonData.ConqureTimes;
            }
            Name += string.Format( "  {0}/{1}", RemainTime, pDungeonTmp.EliteTimes );
        }

        m_pCommonUI.ShowInfo( Name, pDungeonTmp.Desc2 );
        // This runs after ShowInfo, which turns the query button on, so the button stays hidden
        // for dungeon slots.
        m_pCommonUI.ShowQueryIcon(false);
        m_DungeonRefreshBtn.SetVisible(pDungeonTmp.emDungeonType == ENUM_DungeonType.Elite);
        m_DungeonEliteInfoBtn.SetVisible(pDungeonTmp.emDungeonType == ENUM_DungeonType.Elite);

        SetVisible(true);

        return true;
    }

    void OnRefreshBtn_Client( NGUIElement Element, System.Object UserData )
    {
        if( m_pDungeonData == null )
        {
            UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID( (int)(Prototype.StringTable.ID.Temp_No1206) ), 50 ); //您指定的難關未解鎖
            return;
        }

        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData( m_pDungeonData.DungeonDBFID );
        if( pDungeonTmp == null )
        {
            Debug.LogWarning( "無法取得DungeonDBFID[" + m_pDungeonData.DungeonDBFID + "]的樣版" );
            return;
        }

        // The reset flow goes on only once ConqureTimes has reached EliteTimes; below that, the
        // notice box is shown instead.
        if( m_pDungeonData.ConqureTimes < pDungeonTmp.EliteTimes )
        {
            UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID( (int)(Prototype.StringTable.ID.Temp_No1207) ), 50 ); //已經無法重置
            return;
        }

        // CB_DoRefresh is handed over as the callback, so the actual reset runs only when that
        // check box invokes it.
        Project1App.RoleSys().CheckCanRefreshVIPFuntionAndShowCheckBox( ENUM_VIPType.RefreshEliteDungeon, (int)(Prototype.StringTable.ID.Temp_No1208), string.Empty, CB_DoRefresh );

    }

    public void CB_DoRefresh(NGUIButton btn)
    {
        if( m_pDungeonData == null )
        {
            Debug.LogWarning( "沒有設定任何關卡資料" );
            return;
        }


        // The button's user data is read as an int and passed to the store money check. The reset
        // request is sent only if that check returns true.
        int Item_Common_StrID = (int)btn.GetUserData();

        if( Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(Item_Common_StrID, string.Empty) == false )
        {
            return;
        }

        JsonSlot_Dungeon.ResetEliteDungeonConqureTimes( m_pDungeonData.DungeonDBFID );
    }

    void OnEliteInfoBtn_Client( NGUIElement Element, System.Object UserData )
    {
        UI_DungeonEliteInfo.Instance.SetShowEliteDropInfoInfo( m_DungeonID );
        
        // After the elite info panel is asked to show this entry's drops, the dungeon list is
        // hidden if it is currently visible.
        if( UI_DungeonList.Instance.IsVisible() )
        {
            UI_DungeonList.Instance.Hide();
        }
    }
}
