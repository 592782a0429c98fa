/*
 * Builds the system menu board: slots for settings, account and billboard, plus a game-rules slot
 * only when the current packing info provides a rule UI. CreateSlotData registers each slot with
 * the base board. Settings and account open their panels through the function bar, while billboard
 * and rules open with this board's function as their origin.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using VoxelBusters.NativePlugins;

public class UI_SystemMain : UI_IBoardView
{
    private const string GUI_PREFAB_PATH = "";

    /// <summary>
    /// Created on first access to Instance and reused after that.
    /// </summary>
    private static UI_SystemMain _instance = null;
    
    #region Constructor & Destructor

    /// <summary>
    /// Has no prefab path of its own; the base constructor gets an empty string.
    /// </summary>
    private UI_SystemMain() : base(string.Empty)
    {
    }
    
    public static UI_SystemMain Instance
    {
        get
        {
            if (UI_SystemMain._instance == null)
            {
                UI_SystemMain._instance = new UI_SystemMain();
            }
            return _instance;
        }
    }    
    #endregion
    //=====================================================================
    // Public
    //=====================================================================

    //-----------------------------------------------------------
    public override void Initialize()
    {
        // Repeated calls return early, so base.Initialize runs at most once.
        if (this.IsInitialize())
        {
            return;
        }

        base.Initialize();
    }

    protected override void CreateBoardSlotData()
    {
        // These three slots are always added.
        CreateSlotData(710, 714, "BoardBase_Icon29", OnSetting_Click,   null, false);
        CreateSlotData(711, 715, "BoardBase_Icon30", OnAccount_Click,   null, false);
        CreateSlotData(712, 716, "BoardBase_Icon31", OnBillboard_Click, null, false);

        S_PackingInfo info = PackingInfoMgr.GetNowPackingInfo();

        // The rules slot exists only when the packing info has a GameRuleUI.
        if(info.GameRuleUI != null)
        {
            CreateSlotData(713, 717, "BoardBase_Icon32", OnPrivate_Click,   null, false);
        }
    }
    #region BoardEvent

    //-----------------------------------------------------------
    private void OnSetting_Click(NGUIElement Element, object UserData)
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_SystemSoundSetting.Instance.GetFunction(), true);
    }

    //-----------------------------------------------------------
    private void OnAccount_Click(NGUIElement Element, object UserData)
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_SystemAccountSetting.Instance.GetFunction(), true);
    }

    //-----------------------------------------------------------
    private void OnBillboard_Click(NGUIElement Element, object UserData)
    {
        // This board's function is passed as the origin for the billboard.
        UI_BillBoard.Instance.SetShowBillBoard(GetFunction());
    }

    //-----------------------------------------------------------
    private void OnPrivate_Click(NGUIElement Element, object UserData)
    {
        S_PackingInfo info = PackingInfoMgr.GetNowPackingInfo();

        // Does nothing when the packing info has no rule UI at click time.
        if (info.GameRuleUI == null)
        {
            return;
        }

        // Opens the rule UI with this board's function as its origin.
        info.GameRuleUI.SetShowGameRole(this.GetFunction(), null);
    }
    #endregion
}
