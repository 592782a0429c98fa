/*
 * Builds a singleton board with three fixed entry slots for week, day and special campaigns. The
 * week slot opens UI_CompaignList in week mode, the day slot opens UI_CompaignLimitTime's function
 * through the function bar, and the special slot only logs. Show picks a fade from the return flag
 * and calls base.Show. It then marks the day slot with a new icon when UI_CompaignLimitTime
 * reports a new day campaign, and always puts a lock icon on the special slot.
 */
using UnityEngine;

/// <summary>
/// UI:活動區三項入口處
/// </summary>
public class UI_CompaignMain : UI_IBoardView
{
    /// <summary>
    /// 此介面所需讀取Prefab Resource路徑
    /// </summary>
    private const string GUI_PREFAB_PATH = "";

    //-----------------------------------------------------------------
    private static UI_CompaignMain _instance = null;
    public static UI_CompaignMain Instance
    {
        get
        {
            if (null == _instance)
                _instance = new UI_CompaignMain();
            return _instance;
        }
    }
    //---------------------------------

    /// <summary>
    /// 是不是由其他UI呼叫回來的
    /// </summary>
    private bool m_bCallForReturn = false;

    //-----------------------------------------------------------------
    private UI_CompaignMain()
        : base(string.Empty)
    {
    }

    //Initialize
    public override void Initialize()
    {
        // The guard keeps initialization to one pass, which also sets the ScaleIn fade once.
        if (IsInitialize()) return;

        base.Initialize();

        SetFadeInType(ENUM_UIFadeType.ScaleIn);
    }
    //-----------------------------------------------------------------
    protected override void CreateBoardSlotData()
    {
        // The slots are created in this order, so they sit at indices 0, 1 and 2. The index-based
        // icon calls in Show depend on that order.
        CreateSlotData(750, 753, "BoardBase_Icon16", OnWeek_Click, null);
        CreateSlotData(751, 754, "BoardBase_Icon17", OnDay_Click, null);
        CreateSlotData(752, 755, "BoardBase_Icon18", OnSpecial_Click, null);
    }
    public override void Show()
    {
        if (m_bCallForReturn)
            SetFadeInType_PrevPage();
        else
            SetFadeInType(ENUM_UIFadeType.ScaleIn);

        m_bCallForReturn = false;

        base.Show();

        // The icons are set after base.Show, on slot 1 (day) and slot 2 (special) as created
        // above.
        if (UI_CompaignLimitTime.Instance.CheckHasNewDayCompaign())
        {
            m_BoardView.SetSlot_NewIconName(1, "BoardBase_IconNew");
        }

        m_BoardView.SetSlot_ExtIconName(2, "BoardBase_IconLock");
    }
    public override void Show_ForReturn()//被UI呼叫回來介面時
    {
        // Sets the flag so the next Show uses the previous-page fade instead of ScaleIn.
        m_bCallForReturn = true;
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }
    /// <summary>
    /// 週副本
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnWeek_Click(NGUIElement Element, object UserData)
    {
        // No GroupID is passed, so UI_CompaignList keeps its current day list and only switches to
        // week mode.
        UI_CompaignList.Instance.SetShowCompaignList(ENUM_DungeonCompaignType.Week);
    }
    /// <summary>
    /// 日副本
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnDay_Click(NGUIElement Element, object UserData)
    {
        // The day entry goes through the function bar to the limit-time view rather than straight
        // to the list.
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_CompaignLimitTime.Instance.GetFunction(), true);
    }
    /// <summary>
    /// 特別副本
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnSpecial_Click(NGUIElement Element, object UserData)
    {
        Debug.Log("OnSpecial_Click");
    }
}
