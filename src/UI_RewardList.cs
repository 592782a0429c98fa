/*
 * Lists the player's reward entries in a scrolling slot container, extends the list when a slot
 * near its end is pressed, and handles the request and response for claiming one reward. Show
 * resets the claimed-slot marker and calls RefreshUI. RefreshUI rebuilds a sorted copy of the role
 * system's reward data, wires every shown slot and toggles the empty-list label. ReceiveReward
 * validates an entry, records its slot position and sends the claim; ReceiveRewardResult later
 * hides the wait screen and shows either the gift box result or a notice. The back button and the
 * device return both go to UI_RewardMain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;


public class UI_RewardList : NGUIChild
{
    #region UI Base
    private UI_RewardList()
        : base( GUI_PREFAB_PATH )
    {

    }
    private static UI_RewardList _instance = null;

    public static UI_RewardList Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = new UI_RewardList();
            }
            return _instance;
        }
    }
    /// <summary>
    /// After the one-time setup the list is hidden at once, so it appears only through Show.
    /// </summary>
    public override void Initialize()
    {
        if ( IsInitialize() )
        {
            return ;
        }
        base.Initialize();

        InitTitle();

        m_RewardContainer.InitContainer( m_BaseGUI, "RewardPackagePlane(ClippedView)", "RewardPackageGrid", "RewardSlot",
                                        3 );

        m_NoRewardLab = NGUICustomTools.SetLabel( m_BaseGUI, "NoRewardLab", 2808  );

        EnalbeFadeEffect( true );
        Hide();
    }
    public override void ReleaseUI()
    {
        m_RewardContainer.Release();

        base.ReleaseUI();
    }
    #endregion UI Base

    #region UI 初始
    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone( m_BaseGUI, 661 );
        m_TitleBar.SetPreBtn_CB( OnPreBtn_Click );
    }
    #endregion UI 初始

    #region 外部行為
    public void SetShowRewardList()
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }
    #endregion 外部行為

    #region 內部行為
    public override void Show()
    {
        base.Show();

        m_GetRewardSlotPos = -1; //預設都不是從獎勵欄位領回來的

        RefreshUI();

    }
    /// <summary>
    /// m_GetRewardSlotPos is non-negative only when ReceiveReward has passed its checks since the
    /// last Show. In that case, if any slot is shown, the view focuses the first slot; for example,
    /// after a claim from position 4 the list returns to slot 0.
    /// </summary>
    public void RefreshUI()
    { 
        ShowRewardList();

        m_TitleBar.ShowRewardCount();

        int RewardCount = m_RewardContainer.GetShowCount();

        if ( m_GetRewardSlotPos >= 0 &&
             RewardCount > 0 )
        {
            m_RewardContainer.FocusOnSlot( 0, true );
        }
    }
    private void ShowRewardList()
    {
        m_RewardData = new List<S_RewardData>( Project1App.RoleSys().GetRewardData() );

        //因為不能更動原始順序，所以要處理完之後再Copy一份出來不能更改來源 Array的順序
        NGUICustomTools.InsertionSort( m_RewardData, (new GUIDComparer( I_GameDataSortRule.CompareLongValue_DESC )).Compare );

        m_RewardContainer.ShowGameListT( m_RewardData, false );

        int RewardCount = m_RewardContainer.GetShowCount();
        for ( int i = 0; i < RewardCount; i++ )
        {
            cUIRewardPackageSlot Slot = m_RewardContainer.GetSlot( i );
            if ( Slot == null )
            {
                continue;
            }
            // This index is the slot's position in the sorted copy. OnPackageSlot_PressUp compares
            // it with the shown count.
            Slot.Button.SetUserData( i ); //指定slot的位置
            Slot.Button.OnPressUpCallBack = OnPackageSlot_PressUp;
        }

        //檢查有沒有是顯示中的
        m_NoRewardLab.SetVisible( true );
        // The label starts visible and is hidden as soon as any slot reports itself visible. It
        // stays only when no slots are shown or every shown slot is hidden or null.
        for ( int i = 0; i < RewardCount; i++ )
        { 
            cUIRewardPackageSlot Slot = m_RewardContainer.GetSlot( i );
            if ( Slot == null )
            {
                continue;
            }

            if ( Slot.IsVisible() == true )
            {
                m_NoRewardLab.SetVisible( false );
                break;
            }
        }
    }
    /// <summary>
    /// Example: with 20 of 30 rewards shown and a press on index 16, 20 - 16 = 4 is within
    /// m_DynamicUpdateNeedCount of 5, so ShowRewardList rebuilds the list. Once the shown count
    /// reaches the reward total, presses do nothing. The flag is set and cleared within this one
    /// call.
    /// </summary>
    private void OnPackageSlot_PressUp( NGUIElement Element, object UserData )
    {
        //為了動態增加slot表格上的欄位，所以當按到最後一個欄位時要刷新出新欄位
        int pPos = ( int )UserData;
        int ShowCount = m_RewardContainer.GetShowCount();
        if ( ShowCount >= Project1App.RoleSys().GetRewardData().Count ) //總數不等於個數
        {
            return;
        }
        
        if ( ShowCount - pPos <= m_DynamicUpdateNeedCount )
        {
            m_bDynamicAddSlot = true;
        }

        if ( m_bDynamicAddSlot == true )
        {
            ShowRewardList(); //refresh UI
            m_bDynamicAddSlot = false;
        }
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject( true );
    }
    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject( false );
    }
    /// <summary>
    /// Sends the view back to UI_RewardMain and returns true. The title bar's back button reuses
    /// this path.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        UI_RewardMain.Instance.Show_ForReturn();

        return true;
    }
    #endregion 內部行為

    #region 手機監聽事件
    private void OnPreBtn_Click( NGUIElement Element, object UserData )
    {
        OnDeviceReturnBtnPress();
    }
    #endregion 手機監聽事件

    #region 獎勵單
    /// <summary>
    /// Orders reward entries by AddDate, handing both tick counts to the delegate given at
    /// construction. Any pair where either side is null or not an S_RewardData compares as 0.
    /// </summary>
    public class GUIDComparer : IComparer< I_GameData >
    {
        public delegate int MyCompareValue_DESC( long x, long y );
        private MyCompareValue_DESC m_ASC_CB;
        public GUIDComparer( MyCompareValue_DESC CB )
        {
            m_ASC_CB = CB;
        }
        public int Compare( I_GameData pGameDataX, I_GameData pGameDataY )
        {
            S_RewardData pRewardDataX = pGameDataX as S_RewardData;
            S_RewardData pRewardDataY = pGameDataY as S_RewardData;

            if ( pGameDataX != null && pGameDataX is I_GameData &&
                 pRewardDataX != null &&
                 pGameDataY != null && pGameDataY is I_GameData &&
                 pRewardDataY != null )
            {
                 DateTime X = pRewardDataX.AddDate;
                 DateTime Y = pRewardDataY.AddDate;

                 return m_ASC_CB( X.Ticks, Y.Ticks );
            }

            return 0;
        }
    }

    #endregion 獎勵單

    #region 領取獎勵
    /// <summary>
    /// Each failed check returns without recording a slot or sending anything. Only after the gift
    /// box space check passes is the slot position kept for RefreshUI; the wait screen is then
    /// shown before the claim for pRewardData.Pos goes out.
    /// </summary>
    public void ReceiveReward( int SlotPos, S_RewardData pRewardData )
    {
        if ( pRewardData == null )
        {
            Debug.LogWarning( "ReceiveReward:沒有指定要領取的獎勵" );
            return;
        }

        if ( pRewardData.IsEmpty() )
        {
            Debug.LogWarning( "ReceiveReward:獎勵資料是空的" );
            return;        
        }

        S_GiftBox_Tmp pGiftBoxData = GameDataDB.GiftBoxDB.GetData( pRewardData.GiftBoxID );
        if ( pGiftBoxData == null )
        {
            Debug.LogWarning( "ReceiveReward:無法取得獎勵指定的禮包[" + pRewardData.GiftBoxID + "]的樣版" );
            return;        
        }

        if ( pGiftBoxData.GiftBoxNeedSize_ForReward( 1 ) == false )
        {
            return; // 空間不足就不處理
        }

        m_GetRewardSlotPos = SlotPos;

        UI_WaitRespone.Instance.Show();
        JsonSlot_Reward.ReceiveReward( pRewardData.Pos );
    }
    /// <summary>
    /// A missing reward at RewardPos leaves the name empty and the type Null, but a result is still
    /// shown. A GiftBoxID of 0 or more opens the gift box display, while a negative one shows a
    /// notice formatted from StrID 2811 with the reward name.
    /// </summary>
    public void ReceiveRewardResult( int RewardPos, int GiftBoxID )
    {
        UI_WaitRespone.Instance.Hide();

        string RewardName = string.Empty;
        ENUM_RewardType emRewardType = ENUM_RewardType.Null;
        S_RewardData pRewardData = Project1App.RoleSys().GetRewarData_ByPos( RewardPos );
        if ( pRewardData == null )
        {
            Debug.LogWarning( "ReceiveRewardResult:無法取得獎勵位置[" + RewardPos + "]的資料" );
        }
        else
        {
            RewardName = pRewardData.GetRewardName();
            emRewardType = pRewardData.emRewardType;
        }

        if ( GiftBoxID >= 0 )
        {
            UI_ShowGiftBox.Instance.ShowReceiveRewardSuccess( RewardName, GiftBoxID, emRewardType );
        }
        else
        {
            string strMsg = string.Format( GameDataDB.StrID(2811) , RewardName );
            UI_OkCancelBox.Instance.SetNotifyBox( strMsg, 50, null,null );
        }
    }
    #endregion 領取獎勵

    #region GUI_NAME
    private const string GUI_PREFAB_PATH = "RewardListGUI";  // Prefab的路徑名稱
    #endregion GUI_NAME

    #region UI介面物件
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    private T_UISlotContainer< cUIRewardPackageSlot > m_RewardContainer =
    new T_UISlotContainer<cUIRewardPackageSlot>();
   
    #endregion UI介面物件

    #region 變數
    private NGUILabel m_NoRewardLab;

    private List<S_RewardData> m_RewardData;

    private bool m_bDynamicAddSlot = false;
    private int m_GetRewardSlotPos = -1; //領取獎勵的位置

    /// <summary>
    /// How many slots from the end of the shown list a press must land within to rebuild the list.
    /// </summary>
    private int m_DynamicUpdateNeedCount = 5;
    #endregion 變數
}
