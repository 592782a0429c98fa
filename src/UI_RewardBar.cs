/*
 * Drives a strip of four reward buttons (normal, account, daily, commercial) that share one grid,
 * reached through a lazily created singleton. Initialize binds each slot object to its child
 * GameObject and to the grid once. ShowOnMapUI or ShowOnStoreUI then chooses which slots appear,
 * and the m_bShowOnMapUI flag they leave behind decides which slots Update ticks each frame.
 * Account reward results arrive later through the public result methods, which forward them to the
 * account slot.
 */
using UnityEngine;
using GameFramework;


public class UI_RewardBar : NGUIChild
{


    #region GUI_NAME
    private const string GUI_PREFAB_PATH = "RewardBarGUI";  // Prefab的路徑名稱
    #endregion GUI_NAME

    #region UI Base
    private static UI_RewardBar _instance = null;

    public static UI_RewardBar Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = new UI_RewardBar();
            }
            return _instance;
        }
    }

    private UI_RewardBar()
        : base( GUI_PREFAB_PATH )
    {
    }

    /// <summary>
    /// The IsInitialize guard makes repeated calls harmless, so each slot's Init runs once per
    /// instance. Each slot receives the shared grid so it is laid out with the others.
    /// </summary>
    public override void Initialize()
    {
        if ( IsInitialize() )
        {
            return ;
        }
        
        base.Initialize();

        m_pGrid    = NGUICustomTools.GetChild<NGUIGrid>( m_BaseGUI, "BtnGrid" );

        
        m_Normal.Init( NGUICustomTools.GetGameObject( m_BaseGUI, "1RewardBtn", true ),
                       2835 ,
                       m_pGrid);
        
        m_Account.Init( NGUICustomTools.GetGameObject( m_BaseGUI, "2ReceiveRewardBtn", true ),
                        2836 ,
                        m_pGrid);

        m_Daily.Init( NGUICustomTools.GetGameObject( m_BaseGUI, "3DailyRewardBtn", true ),
                      2837 ,
                      m_pGrid);

        m_Commercial.Init( NGUICustomTools.GetGameObject( m_BaseGUI, "4CommercialBtn", true ),
                           2838,
                           m_pGrid );
    }
    #endregion UI Base


    public override void Hide()
    {
        base.Hide();
        
    }

    /// <summary>
    /// 在主畫面顯示  撥放CD動畫
    /// </summary>
    public void ShowOnMapUI()
    {
        Show();
        m_Account.SetVisible( false ); //給機器戰爭的帳號獎勵,一定要查進度之後才能得知有無，並要處理排序的問題等
        

        m_Normal.SetVisible( true );
        m_Daily.SetVisible( true );

        // The account slot starts hidden and this only starts the check. Its answer comes back
        // later through CheckAccountRewardResult, not here.
        m_Account.CheckAccountReward(); 
        m_Commercial.CheckCommercial();

        m_Normal.CheckCanGetReward();
        m_Daily.CheckCanGetReward();

        // Lays the grid out again after all the visibility changes above.
        m_pGrid.Reposition();                

        m_bShowOnMapUI = true;
    }
    /// <summary>
    /// 在商城顯示 不撥放CD動畫
    /// </summary>
    public void ShowOnStoreUI()
    {
        Show();
        m_Account.SetVisible( false );
        m_Daily.SetVisible( false );
        m_Commercial.SetVisible( false );

        m_Normal.SetVisible( false );

        
        // Clearing the flag stops Update from ticking the normal and daily slots while in the
        // store. The commercial slot keeps updating in both modes.
        m_bShowOnMapUI = false;
    }
    public void ResetDailyRewardForFirstLogin()
    {
        m_Daily.SetDailyRewardFirstShow( false );
    }
    /// <summary>
    /// Re-runs the daily check only while the daily slot's first-show flag is false. Calling
    /// ResetDailyRewardForFirstLogin first therefore forces a fresh check before the slot decides
    /// what to return.
    /// </summary>
    public bool ShowDailyRewardForFirstLogin()
    {
        if ( m_Daily.GetDailyRewardFirstShow() == false )
        {
            m_Daily.CheckCanGetReward();
        }
        return m_Daily.ShowDailyRewardForFirstLogin();
    }
    public override void Update()
    {
        base.Update();

        if ( m_bShowOnMapUI == true )
        {
            m_Normal.Update();
            m_Daily.Update();
        }
        m_Commercial.Update();
    }

    public override bool OnDeviceReturnBtnPress()
    {
        return false;
    }


    #region 機器戰爭的帳號獎勵
    private void CheckAccountReward()
    {
        m_Account.CheckAccountReward();
    }

    /// <summary>
    /// 機器戰爭的帳號獎勵的結果
    /// </summary>
    /// <param name="RewardCount"></param>
    public void CheckAccountRewardResult( int RewardCount )
    {
        m_Account.CheckAccountRewardResult( RewardCount );        
    }    
    /// <summary>
    /// 獎勵結果
    /// </summary>
    /// <param name="Result"></param>
    public void GetAccountRewardResult( ENUM_GetAccountRewardResult Result )
    {
        m_Account.GetAccountRewardResult( Result );
    }

    #endregion 機器戰爭的帳號獎勵

    #region 獎勵欄位
    private cUIRewardNormalSlot     m_Normal    = new cUIRewardNormalSlot();
    private cUIRewardAccountSlot    m_Account   = new cUIRewardAccountSlot();
    private cUIRewardDailySlot      m_Daily     = new cUIRewardDailySlot();
    private cUIRewardCommercialSlot m_Commercial= new cUIRewardCommercialSlot();

    private NGUIGrid                m_pGrid;
    /// <summary>
    /// ShowOnMapUI sets this and ShowOnStoreUI clears it. It stays false until either runs, so
    /// until then Update ticks only the commercial slot.
    /// </summary>
    private bool                    m_bShowOnMapUI = false;
    #endregion 獎勵欄位
}
