/*
 * Runs the pet training screen. It is a singleton created on first use, and it shows three
 * training slots, a label for the day count and a refresh button. RefreshUI reads the training
 * list from the role system and pads it to three entries with CheckPetTrainingData. It then passes
 * the list to the slot container, and Update ticks each shown slot every frame. A step reward
 * opens a gift-box popup, and stat gains go to UI_PetTrainingNotify. The m_bFinding flag is set
 * from outside; UI_PetTrainingOnFind reads it when its waiting animation ends, then refreshes this
 * screen and clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class UI_PetTraining : NGUIChild
{
    #region 必要元件
    private    const  string              GUI_PREFAB_PATH                              = "PetTrainingGUI";

    private static   UI_PetTraining       _instance                                    = null;

    /// <summary>
    /// Holds one cUIPetTrainingSlot per training position. Initialize builds it with three slots,
    /// and slot indexes match the Pos values of the training data.
    /// </summary>
    private    T_UISlotContainer< cUIPetTrainingSlot  >  m_PetTrainingContainer = new T_UISlotContainer<cUIPetTrainingSlot>();

    private    NGUILabel                  m_RefreshCountLab                            = null;

    private    cUIPackageTitle            m_TitleBar                                   = new cUIPackageTitle();

    /// <summary>
    /// Changed only through SetFinding and GetFinding. UI_PetTrainingOnFind checks it in OnFinish
    /// to decide whether this screen needs a refresh.
    /// </summary>
    private    bool                       m_bFinding                                   = false;

    private FilterRule_Quest m_QuestFilter = new FilterRule_Quest();
    #endregion

    #region 單例UI
    /// <summary>
    /// The constructor is private, so the Instance getter is the only way to create the screen.
    /// </summary>
    private UI_PetTraining() : base(GUI_PREFAB_PATH){}

    public static UI_PetTraining Instance
    {
        get
        {
            if( _instance == null )
            {
                // The first access creates the screen, and every later access returns that same
                // object.
                _instance = new UI_PetTraining();
            }

            return _instance;
        }
    }
    #endregion

    #region 繼續步驟衍伸出來的方法區
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        // This guard lets RefreshUI call Initialize lazily without building the GUI twice.
        if( IsInitialize() == true )
        {
            return;
        }

        base.Initialize();

        //{建立物件容器
        m_PetTrainingContainer.InitContainer( m_BaseGUI, "PetTrainingPlane(ClippedView)", "PetTrainingGrid", "PetTrainingSlot", 3 );
        // Slots stay hidden until ShowGameListT fills them with data.
        m_PetTrainingContainer.SetAllSlotVisible( false );
        //}

        //{標題列
        InitTitle();
        //}

        NGUICustomTools.SetButton( m_BaseGUI, "RefreshCountBtn", OnRefreshBtn_Click, null, 1176, "sound002" );

        m_RefreshCountLab = NGUICustomTools.GetChild<NGUILabel>( m_BaseGUI, "RefreshCountLab" );

        // Fading is enabled before the first Hide, so the screen is built but starts out closed.
        EnalbeFadeEffect( true );
        Hide();
    }

    public override void ReleaseUI()
    {
        m_PetTrainingContainer.Release();

        base.ReleaseUI();
    }

    public void SetFinding( bool value )
    {
        m_bFinding = value;
    }

    public bool GetFinding()
    {
        return m_bFinding;
    }
    #endregion

    #region 初始化
    void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone( m_BaseGUI, 1150 );
        m_TitleBar.SetPreBtn_CB( OnBackBtn_Click );
    }
    #endregion

    #region Show函數
    /// <summary>
    /// 顯示主介面
    /// </summary>
    public void SetShowPetTraining()
    {
        SetFadeInType_NextPage();
        // The fade type is set before the function bar opens this screen, so the transition uses
        // the next-page fade; Show_ForReturn does the same with the previous-page fade.
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }

    public void Show_ForReturn()
    {
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
    }

    /// <summary>
    /// 傳入寵物資料
    /// </summary>
    public void SetSelectedPetDatas( int PetTrainingPos, List<S_PetData> pPetDatas )
    {
        // The training position is used directly as the slot index. An index with no slot gives
        // null, and the call only logs a warning.
        cUIPetTrainingSlot cSlot = m_PetTrainingContainer.GetSlot( PetTrainingPos );
        if( cSlot == null )
        {
            Debug.LogWarning( "無法取得指定位置[" + PetTrainingPos + "]上的PetTrainingSlot" );
            return;
        }

        cSlot.SetSelectedPetDatas( pPetDatas );
    }
    #endregion

    #region 覆寫NGUIChild的物件函數
    public override void Show()
    {
        base.Show();

        // Every Show rebuilds the slots and the refresh label from current role data.
        RefreshUI();
    }

    public override void Hide()
    {
        base.Hide();

        // Hiding every slot here means the next RefreshUI has to fill them again.
        m_PetTrainingContainer.SetAllSlotVisible( false );
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject( true );
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject( false );
    }

    public override bool OnDeviceReturnBtnPress()
    {
        // Going back opens the dungeon map. Returning true marks the device back press as handled.
        UI_DungeonMap.Instance.SetShowDungeonMap();
        return true;
    }
    #endregion

    #region 更新UI區
    public void RefreshUI()
    {
        // Lazy initialization lets callers such as CheckCanGetReward refresh the screen before it
        // has ever been opened.
        if( IsInitialize() == false )
        {
            Initialize();
        }

        ShowPetTraining();
        ShowRefreshInfo();
    }
    /// <summary>
    /// 逐禎事件
    /// </summary>
    public override void Update()
    {
        base.Update();

        // Only the first nShowCount slots, the ones filled by ShowGameListT, get a per-frame tick.
        int nShowCount = m_PetTrainingContainer.GetShowCount();
        for( int i = 0; i < nShowCount; ++i )
        {
            cUIPetTrainingSlot cSlot = m_PetTrainingContainer.GetSlot(i);
            cSlot.Update();
        }
    }

    private void ShowPetTraining()
    {
        List<S_PetTraining> cPetTrainingDatas = Project1App.RoleSys().GetPetTrainingDatas();
        // Entries are appended in place to the list object returned by GetPetTrainingDatas, so the
        // container always receives at least three items.
        CheckPetTrainingData( cPetTrainingDatas );

        m_PetTrainingContainer.ShowGameListT( cPetTrainingDatas, true );
    }

    private void ShowRefreshInfo()
    {
        int nDayCount                 = Project1App.RoleSys().GetPetTrainingDayCount();
        // The day count fills the first placeholder and the fixed 3 fills the second; a count of 1
        // gives the arguments (1, 3).
        m_RefreshCountLab.Text        = string.Format( GameDataDB.StrID( 1177 ), nDayCount , 3 ) ;
    }
    #endregion

    #region 工具方法
    /// <summary>
    /// Pads the list with reset placeholder entries until it holds three, numbering them from the
    /// current count. With one entry, nLeftCount is 2 and entries with Pos 1 and 2 are added; an
    /// empty list gets Pos 0, 1 and 2. With three or more entries the loop does not run.
    /// </summary>
    public static void CheckPetTrainingData( List<S_PetTraining> pPetTrainingData )
    {
        int nDatasCount = pPetTrainingData.Count;

        int nLeftCount = 3 - nDatasCount;
        for( int i = 0; i < nLeftCount; i++ )
        {
            S_PetTraining data = new S_PetTraining();
            data.Reset();
            data.Pos = nDatasCount + i;

            pPetTrainingData.Add( data );
        }
    }

    public void ShowStepReward( 
        int PetTrainingPos, 
        int GiftBoxID, 
        ENUM_PetTrainingType emType, 
        int PetAddValue, 
        bool bDouble )
    {
        // Fresh data is only requested while the screen is open; a hidden screen rebuilds itself
        // on its next Show.
        if( IsVisible() == true )
        {
            //+請求一次刷新資料
            RefreshUI();
        }

        if( GiftBoxID > 0 )
        {
            UI_ShowGiftBox.Instance.ShowGiftBox_ForPetTrainingStepReward( GiftBoxID );

            S_PetTraining data = Project1App.RoleSys().GetPetTrainingDataByPos( PetTrainingPos );
            if( data == null )
            {
                Debug.LogWarning( "無法取得PetTrainingPos[" + PetTrainingPos + "]上的試煉資料" );
            }
            else
            {
                // The finish-reward callback is attached to the gift box's close, with the
                // position as user data. It is attached only when the stored GiftBoxID for that
                // position is 3 or more.
                if( data.GiftBoxID >= 3 )
                {
                    UI_ShowGiftBox.Instance.SetCloseCallback(CB_GetFinishReward, PetTrainingPos);
                }
            }
        }

        if( PetAddValue > 0 )
        {
            UI_PetTrainingNotify.Instance.SetShowPetReward( emType, PetAddValue, bDouble );
        }
    }

    public void ShowStartTrainingEffect( int PetTrainingPos )
    {
        cUIPetTrainingSlot cSlot = m_PetTrainingContainer.GetSlot( PetTrainingPos );
        if( cSlot == null )
        {
            Debug.LogWarning( "無法取得PetTrainingPos[" + PetTrainingPos + "]顯示所在的cUIPetTrainingSlot" );
            return;
        }

        cSlot.ShowStartTrainingEffect();
    }

    void CB_GetFinishReward( NGUIButton btn )
    {
        // Reads back the position that ShowStepReward stored as user data in SetCloseCallback.
        int PetTrainingPos = (int)btn.GetUserData();

        cUIPetTrainingSlot cSlot = m_PetTrainingContainer.GetSlot( PetTrainingPos );
        if( cSlot == null )
        {
            Debug.LogWarning( "無法取得PetTrainingPos[" + PetTrainingPos + "]顯示所在的cUIPetTrainingSlot" );
            return;
        }

        cSlot.GetFinishReward();
    }
    #endregion

    #region 檢查按鈕紅點
    /// <summary>
    /// 取的所有欄位裡是否有可以收取獎勵
    /// </summary>
    public bool CheckCanGetReward()
    {
        // RefreshUI fills the slots even when the screen is closed. The old visibility is saved so
        // that a screen that was closed can be hidden again afterwards, which hides its slots too.
        bool bVisibel = IsVisible();
        //+請求一次刷新資料
        RefreshUI();

        bool bResult = false;
        int nShowCount = m_PetTrainingContainer.GetShowCount();
        for( int i = 0; i < nShowCount; ++i )
        {
            cUIPetTrainingSlot cSlot = m_PetTrainingContainer.GetSlot(i);
            if( cSlot == null )
                continue;

            if( cSlot.CanGetReward() == true )
            {
                bResult = true;
                // The loop stops at the first slot with a reward to collect, since one is enough
                // to return true.
                break;
            }
        }

        if( bVisibel == false )
            Hide();

        return bResult;
    }

    #region 測試資料
    /// <summary>
    /// Pushes three sample entries, with positions 0 to 2, into the role system through
    /// SyncPetTraining. Their finish times are set relative to now.
    /// </summary>
    void AddUnityTestData()
    {
        {
            S_PetTraining data = new S_PetTraining();
            data = new S_PetTraining();
            data.Pos           = 0;
            data.Type          = ENUM_PetTrainingType.Vit;
            data.State         = ENUM_PetTrainingState.Training;
            data.GiftBoxID     = 2;
            data.RefreshCount  = 0;
            data.PetPos        = new int[]{0,-1,-2};
            data.FinishTime    = cUIColdDownTimerLab.GetDateTime_ByAddSecond(60*60*1);  //3600sec -> 60min -> 1hour

            Project1App.RoleSys().SyncPetTraining( data );
        }

        {
            S_PetTraining data = new S_PetTraining();
            data = new S_PetTraining();
            data.Pos           = 1;
            data.Type          = ENUM_PetTrainingType.Edx;
            data.State         = ENUM_PetTrainingState.Training;
            data.GiftBoxID     = 0;
            data.RefreshCount  = 1;
            data.PetPos        = new int[]{0,-1,-2};
            data.FinishTime    = cUIColdDownTimerLab.GetDateTime_ByAddSecond(60*60*4);  //14400sec -> 240min -> 4hour

            Project1App.RoleSys().SyncPetTraining( data );
        }

        {
            S_PetTraining data = new S_PetTraining();
            data = new S_PetTraining();
            data.Pos           = 2;
            data.Type          = ENUM_PetTrainingType.Null;
            data.State         = ENUM_PetTrainingState.Null;
            data.GiftBoxID     = 0;
            data.RefreshCount  = 2;
            data.PetPos        = new int[]{-2,-2,-2};
            data.FinishTime    = cUIColdDownTimerLab.GetDateTime_ByAddSecond(60*30);  //1800sec -> 30min

            Project1App.RoleSys().SyncPetTraining( data );
        }
    }
    #endregion

    #region 按鈕事件
    void OnBackBtn_Click( NGUIElement Element, System.Object UserData )
    {
        // The title bar's back button follows the same path as the device back button.
        OnDeviceReturnBtnPress();
    }

    void OnRefreshBtn_Click( NGUIElement Element, System.Object UserData )
    {
        DoRefreshPetTrainingDayCount();
    }

    public void DoRefreshPetTrainingDayCount()
    {
        // The refresh is allowed only when the day count is 0. Otherwise a notice box is shown and
        // nothing is sent.
        if( Project1App.RoleSys().GetPetTrainingDayCount() > 0 )
        {
            UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID( 1180 ), 50, null, null );
            return;
        }
        // The VIP check shows a confirmation box and calls CB_DoRefresh when the player confirms.
        Project1App.RoleSys().CheckCanRefreshVIPFuntionAndShowCheckBox( ENUM_VIPType.PetTrainingRefreshCount
                                                                       , 1179
                                                                       , string.Empty
                                                                       , CB_DoRefresh );
    }
    void CB_DoRefresh( NGUIButton btn )
    {
        // The button's user data holds the item id for the mall money check. The refresh request
        // is sent only if that check passes.
        int nItemId = (int)btn.GetUserData();

        if( !Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(nItemId, string.Empty ) )
            return;

        JsonSlot_Pet.PetTrainingRefreshCount(0);
    }
    #endregion
    #endregion
}
