/*
 * Shows a waiting popup during a training search or a pet evolution. SetShowFinding or
 * SetShowEvolution sets the mode and then calls Show, which locks buttons and resets the timer.
 * Update then counts four one-second ticks, adding a dot to the message on each tick and turning
 * the icon during a search. After the fourth tick the popup hides and calls OnFinish. OnFinish
 * passes control to UI_PetEvolutionCheck or UI_PetTrainingNotify, and refreshes UI_PetTraining and
 * clears its finding flag if that flag is set.
 */
using UnityEngine;
using GameFramework;

public class UI_PetTrainingOnFind : NGUIChild
{
    #region 必要元件
    const string                     GUI_PREFAB_PATH                           = "PetTrainingOnFindGUI";

    static UI_PetTrainingOnFind      _instance                                 = null;

    NGUILabel                        m_MsgLab                                  = null;

    NGUISprite                       m_IconSprite                              = null;

    /// <summary>
    /// Counts the timer ticks since Show; it goes back to 0 after the fourth tick.
    /// </summary>
    int                              m_WaitSecond                              = 0;

    ENUM_PetTrainingType             m_emType;

    bool                             m_bEvolution                              = false;

    /// <summary>
    /// The timer has a 1.0 interval, and Update treats each true result from UpdateTimer as one
    /// second.
    /// </summary>
    C_GameUpdateTimer                m_UpdateTime                              = new C_GameUpdateTimer( 1.0f );
    #endregion

    #region 單例UI
    UI_PetTrainingOnFind() : base( GUI_PREFAB_PATH ){}

    public static UI_PetTrainingOnFind Instance
    {
        get
        {
            if( _instance == null )
            {
                _instance = new UI_PetTrainingOnFind();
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
        if( IsInitialize() == true )
        {
            return;
        }

        base.Initialize();

        m_MsgLab = NGUICustomTools.GetChild<NGUILabel>( m_BaseGUI, "InfoLabel" );
        m_IconSprite = NGUICustomTools.GetChild<NGUISprite>( m_BaseGUI, "Icon" );

        Hide();
    }
    #endregion

    #region 覆寫NGUIChild的物件函數
    public override void Show()
    {
        base.Show();

        NGUIButton.SetLockButton(true);

        // The timer, the tick count and the icon rotation are reset so that each Show starts the
        // four-tick sequence again from an unrotated icon.
        m_UpdateTime.Reset();
        m_WaitSecond = 0;
        m_IconSprite.GetGameObject().transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        ShowContentLab();
        ShowIconSprite();
    }

    void ShowContentLab()
    {
        if( m_bEvolution == true )
        {
            m_MsgLab.Text = GameDataDB.StrID( 935 );
        }
        else
        {
            m_MsgLab.Text = GameDataDB.StrID( 1182 );
        }
    }

    void ShowIconSprite()
    {
        if( m_bEvolution == true )
        {
            m_IconSprite.SetSpriteName( "Pet_OnEvolution" );
        }
        else
        {
            m_IconSprite.SetSpriteName( "Pet_TrainingOnSearch" );
        }
        m_IconSprite.MakePixelPerfect();
    }

    #endregion

    #region Show函數
    public void SetShowFinding( ENUM_PetTrainingType emType )
    {
        m_emType = emType;
        m_bEvolution = false;
        Show();
    }

    public void SetShowEvolution()
    {
        m_emType = ENUM_PetTrainingType.Null;
        m_bEvolution = true;
        Show();
    }

    public override void Hide()
    {
        if( IsVisible() == false )
            return;

        base.Hide();

        NGUIButton.SetLockButton(false);
    }
    #endregion

    #region 按鈕事件
    /// <summary>
    /// 取得使否接受返回
    /// </summary>
    /// <returns></returns>
    public override bool OnDeviceReturnBtnPress()
    {
        // Returns true without hiding, so the device back button is used up and does nothing while
        // the popup waits.
        return true;
    }
    #endregion

    #region 逐禎函數
    public override void Update()
    {
        // Update can run before Initialize or while the popup is hidden, and these guards skip the
        // timer in both cases.
        if( IsInitialize() == false )
            return;

        if( IsVisible() == false )
            return;

        base.Update();

        //+逐秒刷新訊息
        if( m_UpdateTime.UpdateTimer( Time.deltaTime ) == true )
        {
            m_WaitSecond++;
            if( m_bEvolution == false )
            {
                // The icon turns about its Y axis by 180 degrees per tick: tick 1 gives 180, tick
                // 2 gives 360 and tick 3 gives 540, so it flips each second. In evolution mode it
                // stays unrotated.
                m_IconSprite.GetGameObject().transform.localRotation = Quaternion.Euler( 0.0f
                                                                                       , m_WaitSecond * 180 
                                                                                       , 0.0f );

            }

            // On the fourth tick the message is reset, the popup hides and releases the button
            // lock, and OnFinish runs.
            if( m_WaitSecond >= 4 )
            {
                ShowContentLab();
                m_WaitSecond = 0;

                //+完成資訊
                Hide();
                OnFinish();
            }
            // Dots build up across ticks, giving the base text plus one, two and then three dots.
            // Because the append runs after the reset on the fourth tick, the text ends as the
            // base text plus one dot.
            m_MsgLab.Text += ".";
        }
    }

    private void OnFinish()
    {
        if( m_bEvolution == true )
        {
            UI_PetEvolutionCheck.Instance.RequestPetEvolution();
        }
        else
        {
            UI_PetTrainingNotify.Instance.SetShowFindNewPath( m_emType );
        }

        // The training screen is refreshed only when it asked for the search by setting its
        // finding flag, and the flag is cleared after the refresh.
        if( UI_PetTraining.Instance.GetFinding() == true )
        {
            UI_PetTraining.Instance.RefreshUI();
            UI_PetTraining.Instance.SetFinding( false );
        }
    }
    #endregion
}
