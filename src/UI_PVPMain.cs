/*
 * Builds the top PVP menu as a board of four slots: player battle, pet battle, player ranking and
 * pet ranking. Each slot is wired to a click handler that opens the matching screen. The two pet
 * slots depend on the "PetPVPMain" function being open: Show marks them with a lock icon
 * otherwise, and their handlers return without acting.
 */
using UnityEngine;

public class UI_PVPMain : UI_IBoardView
{
    //========================================
    //    Singleton
    //========================================
    private const string GUI_PREFAB_PATH = "";
    //-----
    private static UI_PVPMain _instance;
    /// <summary>
    /// Lazily created singleton; other PVP screens return here through its Show_ForReturn.
    /// </summary>
    public static UI_PVPMain Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_PVPMain();
            return _instance;
        }
    }
    //========================================
    //    UI_PVPMain
    //========================================
    private UI_PVPMain()
        : base(string.Empty)
    {
    }

    public override void Initialize()
    {
        if (IsInitialize()) return;
        //=====
        base.Initialize();
    }
    //========================================
    //    UI_IBoardView
    //========================================
    protected override void CreateBoardSlotData()
    {
        //-----玩家對戰
        CreateSlotData(591, 594, "BoardBase_Icon34", OnPVPRole_Click, null);
        //-----寵物對戰
        CreateSlotData(592, 595, "BoardBase_Icon53", OnPVPPet_Click, null);
        //-----玩家排行榜
        CreateSlotData(1300, 1302, "BoardBase_Icon35", OnRankRole_Click, null);
        //-----寵物排行榜
        CreateSlotData(1301, 1303, "BoardBase_Icon54", OnRankPet_Click, null);
    }

    public override void Show()
    {
        base.Show();

        if( UI_FunctionBar.CheckGameFunctionOpen( "PetPVPMain", false ) == true )
        {
            // Slot indices follow the creation order in CreateBoardSlotData, so 1 and 3 are the
            // pet slots, and slots 0 and 2 are never touched here.
            m_BoardView.SetSlot_ExtIconName(1, "");
            m_BoardView.SetSlot_ExtIconName(3, "");
        }
        else
        {
            m_BoardView.SetSlot_ExtIconName(1, "BoardBase_IconLock");
            m_BoardView.SetSlot_ExtIconName(3, "BoardBase_IconLock");
        }
    }
    //========================================
    //    Function_Click
    //======================================== 
    private void OnPVPRole_Click(NGUIElement Element, object UserData)
    {
        UI_PVPRoleBoardView.Instance.SetShowUI_PVPRole();
    }

    private void OnPVPPet_Click(NGUIElement Element, object UserData)
    {
        // Repeats the open check from Show so that clicking a locked slot does nothing.
        if( UI_FunctionBar.CheckGameFunctionOpen( "PetPVPMain", false ) == false )
        {           
            return;
        }
        // Passes this board's function so the pet screen's back button can return here.
        UI_PVPTargetPet.Instance.ShowPVPTargetPet(GetFunction());
    }

    private void OnRankRole_Click(NGUIElement Element, object UserData)
    {
        UI_PVPRank.Instance.SetShowPVPRank();
    }

    private void OnRankPet_Click(NGUIElement Element, object UserData)
    {
        if (UI_FunctionBar.CheckGameFunctionOpen("PetPVPMain", false) == false)
        {
            return;
        }
        UI_PVPPetRank.Instance.SetShowPVPRank();
    }
}
