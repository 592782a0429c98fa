/*
 * Builds the reward hub board with a reward list entry, an active quest entry and, when the
 * SerialReward function is open, a serial input entry; each entry opens its own UI on click. Show
 * runs CheckNewQuest, which reports whether rewards are waiting or active quests are new or
 * complete. Only while the board is visible does it also mark the matching board slots with a new
 * icon.
 */
using UnityEngine;
using GameFramework;


public class UI_RewardMain : UI_IBoardView
{
    #region GUI_NAME
    private const string GUI_PREFAB_PATH = "";  // Prefab的路徑名稱
    #endregion GUI_NAME

    #region UI Base
    private static UI_RewardMain _instance = null;
     
    public static UI_RewardMain Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = new UI_RewardMain();
            }
            return _instance;
        }
    }

    private UI_RewardMain()
        :base( string.Empty )
    { }

    public override void Initialize()
    {
        if ( IsInitialize() )
        {
            return ;
        }
        base.Initialize();

        SetFadeInType( ENUM_UIFadeType.ScaleIn );
    }
    #endregion UI Base

    #region BoardSlotData
    /// <summary>
    /// Slot indices follow creation order: 0 is the reward list and 1 the active quests.
    /// CheckNewQuest and CheckNewActiveQuest rely on these indices when setting icons, and the
    /// optional serial slot comes last so it never shifts them.
    /// </summary>
    protected override void CreateBoardSlotData()
    {
        //獎勵單
        CreateSlotData( 661,
                        663,
                        "BoardBase_Icon36",
                        OnGetReward_Click );

        //活動任務
        CreateSlotData( 668,
                        669,
                        "BoardBase_Icon50",
                        OnActive_Click );

        //序號
        if ( UI_FunctionBar.CheckGameFunctionOpen("SerialReward") == true )
        {
            CreateSlotData( 662,
                            664,
                            "BoardBase_Icon37",
                            OnInputSerial_Click );
        }
    }
    #endregion BoardSlotData

    #region Public 外部函式
    public override void Show()
    {
        base.Show();

        CheckNewQuest();
    }
    #endregion Public 外部函式

    #region Public 判斷函式
    /// <summary>
    /// The reward count check and the active quest check both run on every call. The returned value
    /// is therefore usable while hidden, even though icons are only set when visible.
    /// </summary>
    public bool CheckNewQuest()
    {
        bool bReward = false;

        //檢查獎勵單
        if ( Project1App.RoleSys().GetRewardCount() > 0 )
        {
            if ( IsVisible() ) //因為要比較多的訊息必須先初始化並讀取資料才能檢查，所以要可見或符合檢查時機才能作，所以檢查都盡量放在可見之後
            {
                m_BoardView.SetSlot_NewIconName( 0, "BoardBase_IconNew" );
            }       

            bReward = true; ;
        }

        bReward |= CheckNewActiveQuest();

        return bReward;
    }
    /// <summary>
    /// Initializes the quest package on demand because CheckQuestState is called on it right after.
    /// Either a new or a complete active quest is enough to return true.
    /// </summary>
    private bool CheckNewActiveQuest()
    {
        //要檢查新任務時
        if ( UI_QuestPackage.Instance.IsInitialize() == false )
        {
            UI_QuestPackage.Instance.Initialize();
        }

        bool bNew       = false;
        bool bComplete  = false;
        UI_QuestPackage.Instance.CheckQuestState( ENUM_QuestType.Active, ref bNew, ref bComplete );
        if ( bNew == true ||
             bComplete == true )
        {
            if ( IsVisible() ) //因為要比較多的訊息必須先初始化並讀取資料才能檢查，所以要可見或符合檢查時機才能作，所以檢查都盡量放在可見之後
            {
                m_BoardView.SetSlot_NewIconName( 1, "BoardBase_IconNew" );
            }
            return true;
        }

        return false;
    }

    #endregion Public 判斷函式

    #region Mouse Event CallBack 
    private void OnGetReward_Click( NGUIElement Element, object UserData )
    {
        UI_RewardList.Instance.SetShowRewardList();
    }
    private void OnInputSerial_Click( NGUIElement Element, object UserData )
    {
        UI_RewardIDInput.Instance.SetShowRewardIDInput();
    }
    private void OnActive_Click( NGUIElement Element, object UserData )
    {
        UI_QuestPackage.Instance.SetShowQuest( ENUM_QuestType.Active, GetFunction() );
    }
    #endregion Mouse Event CallBack
}
