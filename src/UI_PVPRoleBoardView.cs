/*
 * Shows the two-slot board for player PVP, practice and ranked challenge, and controls how it is
 * entered and left. m_bCallForReturn records whether the next Show comes from a return.
 * Show_ForReturn sets it before opening this function, and Show reads it to choose the backward or
 * forward fade and then clears it. Going back leads to the map if that was the previous function,
 * otherwise to the PVP main board.
 */
using UnityEngine;

public class UI_PVPRoleBoardView : UI_IBoardView
{
    //========================================
    //    Singleton
    //========================================
    private const string GUI_PREFAB_PATH = "";
    //-----
    private static UI_PVPRoleBoardView _instance;
    public static UI_PVPRoleBoardView Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_PVPRoleBoardView();
            return _instance;
        }
    }
    //========================================
    //    UI_PVPRoleBoardView
    //========================================
    private bool m_bCallForReturn;

    //========================================
    //    UI_PVPRoleBoardView::override
    //========================================
    private UI_PVPRoleBoardView()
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
        //-----練習
        CreateSlotData(600, 603, "BoardBase_Icon33", OnParctice_Click, null);
        //-----挑戰
        CreateSlotData(601, 604, "BoardBase_Icon34", OnChalleng_Click, null);
    }
    //========================================
    //    Function
    //========================================
    public void SetShowUI_PVPRole()
    {
        //-----
        SetFadeInType_NextPage();

        //-----
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }

    public override void Show()
    {
        // The fade type must be chosen before base.Show; clearing the flag right after makes a
        // later normal open fade forward again.
        if (m_bCallForReturn)
        {
            SetFadeInType_PrevPage();
        }
        else
        {
            SetFadeInType_NextPage();
        }
        m_bCallForReturn = false;
        base.Show();
    }

    /// <summary>
    /// Unlike OnDeviceReturnBtnPress, which always goes to the PVP main board, this override can
    /// jump straight back to the map.
    /// </summary>
    public override void ReturnPrevPage()
    {
        //-----如果上一個功能是地圖，那就直接回到地圖
        if (UI_FunctionBar.Instance.GetPreFunction() == ENUM_Function.Map)
        {
            UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.Map);
        }
        else
        {
            //-----否則回到PVP主選單
            UI_PVPMain.Instance.Show_ForReturn(); 
        }
    }

    /// <summary>
    /// Only sets the flag and opens the function; the fade is actually chosen in Show.
    /// </summary>
    public override void Show_ForReturn()
    {
        //-----
        m_bCallForReturn = true;

        //-----
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }
    //========================================
    //    UI_PVPRoleBoardView::override
    //========================================
    public override bool OnDeviceReturnBtnPress()
    {        
        //-----
        UI_PVPMain.Instance.Show_ForReturn();        
       
        return true;
    }
    //========================================
    //    Function_Click
    //======================================== 
    private void OnParctice_Click(NGUIElement Element, object UserData)
    {
        // Practice uses the player's own PVP data, which UI_PVPTarget compares by account name to
        // choose its self view; this board's function becomes the return point.
        UI_PVPTarget.Instance.SetShowPVPTarget(Project1App.RoleSys().GetRolePVPQueryData(), GetFunction());
    }
   
    private void OnChalleng_Click(NGUIElement Element, object UserData)
    {
        UI_PVPChallenge.Instance.SetShowPVPChallenge();
    }
}
