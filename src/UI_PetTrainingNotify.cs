/*
 * Shows a popup with a pet training result: either a newly found training path or a stat gain.
 * Each Show function stores the training type, shows the popup and fills the icon and text through
 * SetIcon. While the popup is visible it locks all buttons, except its own OK button, which
 * ignores the lock. Hide releases the lock. When the result is an Exp gain and there is level-up
 * data, closing the popup hides the training screen and opens UI_PetLevelUpInfo.
 */
using UnityEngine;
using GameFramework;

public class UI_PetTrainingNotify : NGUIChild
{
    #region 必要元件
    const string                      GUI_PREFAB_PATH                           = "PetTrainingNotifyGUI";

    static UI_PetTrainingNotify       _instance                                 = null;

    NGUIButton                        m_OkBtn                                  = null;

    NGUILabel                         m_ContentLab                              = null;

    NGUISprite                        m_IconSprite                              = null;

    NGUISprite                        m_TrainingTypeSprite                      = null;

    /// <summary>
    /// Remembered from the last Show call so that OnOkBtn_Click knows whether to check for pet
    /// level-ups.
    /// </summary>
    ENUM_PetTrainingType              m_emPetTrainingType                       = ENUM_PetTrainingType.Null;
    #endregion

    #region 單例UI
    UI_PetTrainingNotify() : base( GUI_PREFAB_PATH ){}

    public static UI_PetTrainingNotify Instance
    {
        get
        {
            if( _instance == null )
            {
                _instance = new UI_PetTrainingNotify();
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

        m_OkBtn = NGUICustomTools.GetChild<NGUIButton>( m_BaseGUI, "OkBtn" );
        m_OkBtn.Text = GameDataDB.StrID( 1550 );
        m_ContentLab = NGUICustomTools.GetChild<NGUILabel>( m_BaseGUI, "ContentLab" );
        m_IconSprite = NGUICustomTools.GetChild<NGUISprite>( m_BaseGUI, "IconSprite" );
        m_TrainingTypeSprite = NGUICustomTools.GetChild<NGUISprite>( m_BaseGUI, "TrainingTypeSprite" );

        // Show locks every button globally, so the OK button has to ignore that lock, or the popup
        // could not be closed.
        m_OkBtn.SetIgnoreLock( true );
        m_OkBtn.OnClickCallBack += OnOkBtn_Click;
        m_OkBtn.SetClickSound( "sound002" );

        NGUICustomTools.SetLabel( m_BaseGUI, "TitleLab", 75 );

        Hide();

        EnalbeFadeEffect( true );
        // Initialize hides the popup before the fade is set up, so the scale-in effect applies
        // from the first real Show.
        SetFadeInType( ENUM_UIFadeType.ScaleIn );
    }

    #endregion

    #region 覆寫NGUIChild的物件函數
    public override void Show()
    {
        base.Show();

        // Other UI stays locked until Hide releases the lock.
        NGUIButton.SetLockButton( true );

        SoundEffect.PlaySoundEffect( "sound004", 0.0f );
    }

    public override void Hide()
    {
        // The early return stops a Hide on a popup that is already hidden from clearing a button
        // lock that another UI set.
        if( IsVisible() == false )
            return;

        base.Hide();

        NGUIButton.SetLockButton( false );
    }
    #endregion

    #region Show函數
    public void SetShowFindNewPath( ENUM_PetTrainingType emType )
    {
        m_emPetTrainingType = emType;

        //+sound
        Show();

        // The value stays 0 for a type that SetIcon does not map, because its default branch
        // leaves the value unchanged.
        int nTypeStrID              = 0;
        SetIcon( emType, ref nTypeStrID );

        m_ContentLab.Text           = string.Format( GameDataDB.StrID( 1181 )
                                                     ,GameDataDB.StrID( nTypeStrID ) );
    }

    public void SetShowPetReward( ENUM_PetTrainingType emType, int PetAddValue, bool bDouble )
    {
        m_emPetTrainingType = emType;

        Show();

        int nTypeStrID              = 0;
        SetIcon( emType, ref nTypeStrID );

        int nStrID;
        // The bDouble flag chooses between the two text templates. Both are given the type name
        // first and PetAddValue second.
        if( bDouble == true )
        {
            nStrID = 1185;
        }
        else
        {
            nStrID = 1184;
        }

        m_ContentLab.Text           = string.Format( GameDataDB.StrID( nStrID )
                                                     , GameDataDB.StrID( nTypeStrID )
                                                     , PetAddValue );
    }

    /// <summary>
    /// Maps the training type to a sprite name and a text id. An unknown type logs a warning, sets
    /// an empty sprite name and leaves StrID unchanged.
    /// </summary>
    void SetIcon( ENUM_PetTrainingType emType, ref int StrID )
    {
        string spriteName = string.Empty;
        switch( emType )
        {
            case ENUM_PetTrainingType.Vit:
            {
                spriteName = "Pet_TrainingTypeVIT";
                StrID = 1153;
                break;
            }

            case ENUM_PetTrainingType.Edx:
            {
                spriteName = "Pet_TrainingTypeEDX";
                StrID = 1154;
                break;
            }

            case ENUM_PetTrainingType.Def:
            {
                spriteName = "Pet_TrainingTypeDEF";
                StrID = 1155;
                break;
            }

            case ENUM_PetTrainingType.Tou:
            {
                spriteName = "Pet_TrainingTypeTOU";
                StrID = 1156;
                break;
            }

            case ENUM_PetTrainingType.Exp:
            {
                spriteName = "Pet_TrainingTypeTOU";
                StrID = 1188;
                break;
            }

            default:
            {
                Debug.LogWarning( "沒有針對[" + emType + "]設定要顯示的Icon" );
                break;
            }
        }

        m_TrainingTypeSprite.SetSpriteName( spriteName );
    }
    #endregion

    #region 按鈕事件
    public override bool OnDeviceReturnBtnPress()
    {
        Hide();
        return true;
    }

    /// <summary>
    /// The popup hides itself first, which releases the button lock before any follow-up screen
    /// opens.
    /// </summary>
    void OnOkBtn_Click( NGUIElement Element, System.Object UserData )
    {
        //+執行返回動作
        OnDeviceReturnBtnPress();

        //+如果有寵物升級
        if( m_emPetTrainingType == ENUM_PetTrainingType.Exp )
        {
            if( UI_PetLevelUpInfo.Instance.HasLevelUpPetData() == true )
            {
                // The training screen is hidden before the level-up info opens, and the
                // PetTraining function is passed to it.
                UI_PetTraining.Instance.Hide();
                UI_PetLevelUpInfo.Instance.Show_NextLevelUp( ENUM_Function.PetTraining, false );
            }

        }
    }
    #endregion
}
