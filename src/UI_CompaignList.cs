/*
 * Builds a singleton board view that lists either the week or the day campaigns, one slot per
 * campaign ID. The week list is filled either by FilterWeekCompaignIDs, which scans the campaign
 * table for entries matching the server's current weekday, or by SynWeekCompaignIDs. The day list
 * is filled by SynDayCompaignIDs, or by a group lookup in SetShowCompaignList, which also records
 * which of the two lists to show. CreateBoardSlotData turns the chosen list into slots, and each
 * slot stores its campaign ID as user data. OnBoard_Click reads that ID back and runs a chain of
 * checks before entering the dungeon.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI:活動列表
/// </summary>
public class UI_CompaignList : UI_IBoardView
{
    /// <summary>
    /// 此介面所需讀取Prefab Resource路徑
    /// </summary>
    private const string GUI_PREFAB_PATH = "";

    //-----------------------------------------------------------------
    private static UI_CompaignList _instance = null;
    /// <summary>
    /// Creates the single instance on first access; the constructor is private, so this getter is
    /// the only way to obtain one.
    /// </summary>
    public static UI_CompaignList Instance
    {
        get
        {
            if (null == _instance)
                _instance = new UI_CompaignList();
            return _instance;
        }
    }
    //---------------------------------

    private ENUM_DungeonCompaignType m_emCompaignType;
    /// <summary>
    /// 是不是由其他UI呼叫回來的
    /// </summary>
    private bool m_bCallForReturn = false;
    /// <summary>
    /// 目前周活動的ID列表
    /// </summary>
    private List<int> m_WeekCompaignIDs = new List<int>();
    /// <summary>
    /// 目前日活動的ID列表
    /// </summary>
    private List<int> m_DayCompaignIDs = new List<int>();

    //-----------------------------------------------------------------
    private UI_CompaignList()
        : base(string.Empty)
    {
    }

    //Initialize
    public override void Initialize()
    {
        // Makes repeated Initialize calls no-ops once the base reports the view as initialized.
        if (IsInitialize()) return;

        base.Initialize();
    }
    //-----------------------------------------------------------------
    protected override void CreateBoardSlotData()
    {
        // Picks the ID list by the type last stored through SetShowCompaignList; any other type
        // builds no slots and only logs a warning.
        switch (m_emCompaignType)
        {
            case ENUM_DungeonCompaignType.Week:
                CreateBoardSlotData_ByCompaignID(m_WeekCompaignIDs);
                break;
            case ENUM_DungeonCompaignType.Day:
                CreateBoardSlotData_ByCompaignID(m_DayCompaignIDs);
                break;
            default:
                Debug.LogWarning("CreateBoardSlotData:無法建立類型[" + m_emCompaignType + "]的選項看版");
                break;
        }
    }
    private void CreateBoardSlotData_ByCompaignID(List<int> CompaignIDs)
    {
        // A null or empty list produces an empty board and a warning.
        if (null == CompaignIDs || CompaignIDs.Count == 0)
        {
            Debug.LogWarning("目前沒有任何活動資訊");
            return;
        }

        // The VIP cap is read once per build and applied to every slot, because each campaign
        // dungeon uses the same ActiveDungeon limit.
        int MaxConqureTimes = Project1App.RoleSys().GetVIPInfo_MaxCount(ENUM_VIPType.ActiveDungeon);

        foreach (int CompaignID in CompaignIDs)
        {
            S_DungeonCompaign_Tmp tmp_ActiveDungeon = GameDataDB.DungeonCompaignDB.GetData(CompaignID);
            // A campaign whose template is missing is skipped, so the remaining campaigns still
            // get slots.
            if (null == tmp_ActiveDungeon)
            {
                Debug.LogWarning("CreateBoardSlotData_ByCompaignID:無法取得活動ID[" + CompaignID + "]的樣版");
                continue;
            }

            int APCost = S_Dungeon_Tmp.GetFruitCost(tmp_ActiveDungeon.DungeonDBFID);
            // A cost of -1 marks a failed dungeon lookup, and that campaign is skipped as well.
            if (APCost == -1)
            {
                Debug.LogWarning("CreateBoardSlotData_ByCompaignID:無法取得活動ID[" + CompaignID + "]對應開啟的關卡ID[" + tmp_ActiveDungeon.DungeonDBFID + "]的樣版");
                continue;
            }

            string RoleIconName0 = string.Empty;
            string LevelIconName = string.Empty;
            // A level outside these five cases leaves both icon names empty.
            switch (tmp_ActiveDungeon.emLevel)
            {
                case ENUM_DungeonCompaignLevel.Rookie:
                    RoleIconName0 = "BoardBase_Icon19";
                    LevelIconName = "BoardBase_IconLvRookie";
                    break;
                case ENUM_DungeonCompaignLevel.Easy:
                    RoleIconName0 = "BoardBase_Icon19";
                    LevelIconName = "BoardBase_IconLvEasy";
                    break;
                case ENUM_DungeonCompaignLevel.Normal:
                    RoleIconName0 = "BoardBase_Icon21";
                    LevelIconName = "BoardBase_IconLvNormal";
                    break;
                case ENUM_DungeonCompaignLevel.Hard:
                    RoleIconName0 = "BoardBase_Icon23";
                    LevelIconName = "BoardBase_IconLvHard";
                    break;
                case ENUM_DungeonCompaignLevel.Expert:
                    RoleIconName0 = "BoardBase_Icon23";
                    LevelIconName = "BoardBase_IconLvExpert";
                    break;
            }

            // The remaining count is the cap minus the dungeon's recorded conquests, or the full
            // cap when no record exists. For example, a cap of 3 with ConqureTimes 1 gives 2.
            int LeftConqureTimes = MaxConqureTimes;
            S_DungeonData tmp_DungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID(tmp_ActiveDungeon.DungeonDBFID);
            if (null != tmp_DungeonData)
            {
                LeftConqureTimes -= tmp_DungeonData.ConqureTimes;
            }

            // The format string receives the remaining count as argument 0 and the cap as argument
            // 1.
            string ScreeningValue = string.Format(GameDataDB.StrID(1213), LeftConqureTimes, MaxConqureTimes);

            // The CompaignID passed as user data is the value that OnBoard_Click unboxes as an
            // int.
            CreateSlotData(tmp_ActiveDungeon.Name, ScreeningValue, LevelIconName, tmp_ActiveDungeon.Desc, ENUM_MoneyType.APSP, APCost, RoleIconName0, OnBoard_Click, CompaignID, false);
        }
    }
    /// <summary>
    /// GroupID -1 keeps the current day list; a week request ignores GroupID. The type is stored
    /// before the function bar is asked to open this view's function.
    /// </summary>
    public void SetShowCompaignList(ENUM_DungeonCompaignType emCompaignType, int GroupID = -1)
    {
        m_emCompaignType = emCompaignType;

        if (ENUM_DungeonCompaignType.Day == emCompaignType && GroupID != -1)
        {
            m_DayCompaignIDs = UI_CompaignLimitTime.Instance.GetDayCompaignIDsByGroupID(GroupID);
        }

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }
    public override void Show()
    {
        // The fade direction depends on whether Show_ForReturn set the flag. The flag is then
        // cleared, so the next ordinary show uses the next-page fade.
        if (m_bCallForReturn)
            SetFadeInType_PrevPage();
        else
            SetFadeInType_NextPage();

        m_bCallForReturn = false;

        switch (m_emCompaignType)
        {
            case ENUM_DungeonCompaignType.Week:
                break;
            case ENUM_DungeonCompaignType.Day:
                break;
        }

        base.Show();
    }
    public override void ReturnPrevPage()
    {
        // With no previous function on the bar, the view falls back to the map. Otherwise it
        // returns to its parent by type: day goes to UI_CompaignLimitTime, while week and any
        // other type go to UI_CompaignMain.
        if (ENUM_Function.Null == UI_FunctionBar.Instance.GetPreFunction())
        {
            UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.Map, true);
        }
        else
        {
            switch (m_emCompaignType)
            {
                case ENUM_DungeonCompaignType.Week:
                    UI_CompaignMain.Instance.Show_ForReturn();
                    break;
                case ENUM_DungeonCompaignType.Day:
                    UI_CompaignLimitTime.Instance.Show_ForReturn();
                    break;
                default:
                    UI_CompaignMain.Instance.Show_ForReturn();
                    break;
            }
        }
    }
    public override void Show_ForReturn()//被UI呼叫回來介面時
    {
        // Sets the flag before reopening, so the next Show call uses the previous-page fade.
        m_bCallForReturn = true;
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public void FilterWeekCompaignIDs()
    {
        // Rebuilds the week list from scratch on every call.
        m_WeekCompaignIDs.Clear();

        System.DateTime NowTime = Project1App.instance.GetServerTimeNow();

        int CompaignSize = GameDataDB.DungeonCompaignDB.GetDataSize();

        // ResetByOrder is called before the loop, and the loop then calls GetDataByOrder once for
        // each entry counted by GetDataSize.
        GameDataDB.DungeonCompaignDB.ResetByOrder();
        for (int i = 0; i < CompaignSize; ++i)
        {
            S_DungeonCompaign_Tmp tmp = GameDataDB.DungeonCompaignDB.GetDataByOrder();
            if (null == tmp)
                continue;

            if (tmp.emType != ENUM_DungeonCompaignType.Week)
                continue;

            // DayOfWeek casts to Sunday 0 through Saturday 6. On a Wednesday in server time, only
            // templates with emWeekDay 3 are kept.
            if (tmp.emWeekDay != (int)NowTime.DayOfWeek)
                continue;

            m_WeekCompaignIDs.Add(tmp.GUID);
        }
    }
    /// <summary>
    /// Replaces the week list with the given IDs. For null or empty input, the list stays empty and
    /// the method returns before any refresh.
    /// </summary>
    public void SynWeekCompaignIDs(int[] CompaignIDs)
    {
        m_WeekCompaignIDs.Clear();

        if (null == CompaignIDs || CompaignIDs.Length == 0)
            return;

        foreach (int CompaignID in CompaignIDs)
        {
            m_WeekCompaignIDs.Add(CompaignID);
        }

        // The view is re-shown only when it is visible and currently showing week campaigns.
        if (IsVisible() && ENUM_DungeonCompaignType.Week == m_emCompaignType)
            Show();
    }
    public void SynDayCompaignIDs(int[] CompaignIDs)
    {
        Debug.Log("SynDayCompaignIDs Count[" + (null == CompaignIDs ? 0 : CompaignIDs.Length) + "]");
        // Mirrors SynWeekCompaignIDs for the day list, refreshing only when the view is visible
        // and showing day campaigns.
        m_DayCompaignIDs.Clear();

        if (null == CompaignIDs || CompaignIDs.Length == 0)
            return;

        foreach (int CompaignID in CompaignIDs)
        {
            m_DayCompaignIDs.Add(CompaignID);
        }

        if (IsVisible() && ENUM_DungeonCompaignType.Day == m_emCompaignType)
            Show();
    }

    /// <summary>
    /// Reports the size of the stored list for the given type; any other type returns 0 with a
    /// warning.
    /// </summary>
    public int GetCompaignCount(ENUM_DungeonCompaignType emCompaignType)
    {
        switch (emCompaignType)
        {
            case ENUM_DungeonCompaignType.Week:
                return m_WeekCompaignIDs.Count;
            case ENUM_DungeonCompaignType.Day:
                return m_DayCompaignIDs.Count;
            default:
                Debug.LogWarning("GetCompaignCount:無法轉回類型[" + emCompaignType + "]的數量");
                return 0;
        }
    }

    //------------------------=======================
    //Global Function

    //看板Slot按鈕的事件處理
    private void OnBoard_Click(NGUIElement Element, object UserData)
    {
        // The UserData comes from the CompaignID set on the slot in CreateSlotData_ByCompaignID.
        int CompaignID = (int)UserData;

        Debug.Log("開啟活動:" + CompaignID);

        // A limit-time day campaign that fails its time check shows a notice and returns to
        // UI_CompaignMain before any cost or cap check runs.
        if (UI_CompaignLimitTime.IsLimitTimeDayCompaign(CompaignID) && !UI_CompaignLimitTime.CheckDayCompaignLimitTime(CompaignID))
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(759), 50, null, null);
            UI_CompaignMain.Instance.Show_ForReturn();
            return;
        }
        
        // The dungeon cost check runs before the template lookup; when it fails, this handler
        // returns without any message of its own.
        if (!UI_DungeonMap.CheckDungeonCost(S_DungeonCompaign_Tmp.GetDungeonDBFID(CompaignID)))
            return;

        S_DungeonCompaign_Tmp tmp = GameDataDB.DungeonCompaignDB.GetData(CompaignID);
        if (null == tmp)
        {
            Debug.LogWarning("OnBoard_Click:無法取得活動ID[" + CompaignID + "]的樣版");
            return;
        }

        int DungeonID = tmp.DungeonDBFID;

        S_DungeonData tmp_DungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID(DungeonID);
        // A dungeon is blocked once its conquests reach the VIP cap. For example, with a cap of 3,
        // a third conquest blocks further entry.
        if (null != tmp_DungeonData && tmp_DungeonData.ConqureTimes >= Project1App.RoleSys().GetVIPInfo_MaxCount(ENUM_VIPType.ActiveDungeon))
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1214), 50, null, null);
            return;
        }

        S_Dungeon_Tmp tmpDungeon = GameDataDB.DungeonDB.GetData(DungeonID);
        if (null == tmpDungeon)
        {
            Debug.LogWarning("OnBoard_Click:無法取得副本[" + DungeonID + "]的樣版");
            return;
        }

        // A dungeon with any enter-check type other than Null opens the lock info view instead of
        // entering.
        if (ENUM_EnterChecktype.Null != tmpDungeon.emEnterCheckType)
        {
            UI_DungeonLockInfo.Instance.SetShowLockInfoForActive(CompaignID);
            return;
        }

        // Entry receives the type currently shown together with the campaign ID, so the dungeon
        // view knows which list the click came from.
        UI_DungeonEnter.Instance.SetShowCompaignDungeon(m_emCompaignType, CompaignID);
    }
}
