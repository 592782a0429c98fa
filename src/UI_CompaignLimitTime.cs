/*
 * Builds a board of limited-time daily campaigns, with one slot per campaign group.
 * SynDayCompaignIDs takes the campaign IDs sent by the server. The filter methods keep only
 * Day-type campaigns whose dates, weekday and daily hours cover the server time now, then group
 * them. CreateBoardSlotData and Show build the slots from the first ID of each group and mark the
 * unseen ones as new. Seen flags are kept in PlayerPrefs under keys made from the campaign ID and
 * its begin date. Clicking a group marks it seen and opens the campaign list for that group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class UI_CompaignLimitTime : UI_IBoardView
{
    const string GUI_PREFAB_PATH = "";
    //--------------------
    static UI_CompaignLimitTime _instance;
    /// <summary>
    /// Last ID list from the server, in the order sent; kept only to detect unchanged updates.
    /// </summary>
    List<int> m_DayCompaignIDs = new List<int>();
    /// <summary>
    /// First passing ID of each group, in the order met; this order sets the slot order.
    /// </summary>
    List<int> m_DayCompaignIDsForGroup = new List<int>();
    /// <summary>
    /// GroupID to every passing campaign ID in that group.
    /// </summary>
    Dictionary<int, List<int>> m_DayCompaignIDsWithGroup = new Dictionary<int, List<int>>();
    /// <summary>
    /// Set by Show_ForReturn so that the next Show uses the previous-page fade.
    /// </summary>
    bool m_bCallForReturn;

    protected UI_CompaignLimitTime()
        : base(GUI_PREFAB_PATH)
    {
    }

    public static UI_CompaignLimitTime Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_CompaignLimitTime();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Passes the GroupID as slot user data, which OnGroup_Click casts back to int. IDs without a
    /// template are skipped, and Show must skip the same ones to keep slot indices aligned.
    /// </summary>
    protected override void CreateBoardSlotData()
    {
        foreach(int CompaignID in m_DayCompaignIDsForGroup)
        {
            S_DungeonCompaign_Tmp pTmp = GameDataDB.DungeonCompaignDB.GetData(CompaignID);
            if (pTmp == null)
            {
                Debug.LogWarning("OnBoard_Click:無法取得活動ID["+CompaignID+"]的樣版");
                continue;
            }

            CreateSlotData(pTmp.Name, pTmp.GroupDesc, "BoardBase_Icon52", OnGroup_Click, pTmp.GroupID, false, GetDayCompaignEndTime(CompaignID).ToString());
        }
    }
    public override void Initialize()
    {
        if (IsInitialize() == true)
            return;

        base.Initialize();
    }
    public override void Show()
    {
        if( m_bCallForReturn == true )
            SetFadeInType_PrevPage();
        else
            SetFadeInType_NextPage();
        m_bCallForReturn = false;

        // The notice appears over the board, and the board still opens even when it is empty.
        if (m_DayCompaignIDsForGroup.Count == 0)
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(761), 50, null, null);

        base.Show();

        // Counts only IDs that have a template, matching the slots CreateBoardSlotData created.
        int SlotID=0;
        foreach (int CompaignID in m_DayCompaignIDsForGroup)
        {
            S_DungeonCompaign_Tmp pTmp = GameDataDB.DungeonCompaignDB.GetData(CompaignID);
            if (pTmp == null)
            {
                Debug.LogWarning("OnBoard_Click:無法取得活動ID[" + CompaignID + "]的樣版");
                continue;
            }

            if (IsNewDayCompaignByCompaignID(CompaignID) == true)
                m_BoardView.SetSlot_NewIconName(SlotID, "BoardBase_IconNew");

            SlotID++;
        }
    }
    /// <summary>
    /// Goes to the map when no earlier function is recorded, and to the campaign main screen
    /// otherwise.
    /// </summary>
    public override void ReturnPrevPage()
    {
        if (UI_FunctionBar.Instance.GetPreFunction() == ENUM_Function.Null)
        {
            UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.Map);
        }
        else
        {
            UI_CompaignMain.Instance.Show_ForReturn();
        }
    }
    public override void Show_ForReturn()
    {
        m_bCallForReturn = true;
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }
    /// <summary>
    /// A null or empty update is ignored, so the previous list stays in place. The comparison is
    /// order-sensitive: [1,2] followed by [2,1] still refilters. A board already visible is rebuilt
    /// by calling Show again.
    /// </summary>
    public void SynDayCompaignIDs(int[] CompaignIDs)
    {
        if (CompaignIDs == null || CompaignIDs.Length == 0)
            return;

        Debug.Log("SynDayCompaignIDs Count[" + CompaignIDs.Length + "]");
        List<int> TempList = new List<int>();
        foreach (int CompaignID in CompaignIDs)
            TempList.Add(CompaignID);

        bool bSame = m_DayCompaignIDs.SequenceEqual(TempList);
        if (bSame == true)
        {
            Debug.Log("SynDayCompaignIDs 內容一樣，界面不刷新");
            return;
        }

        m_DayCompaignIDs.Clear();
        foreach (int CompaignID in CompaignIDs)
            m_DayCompaignIDs.Add(CompaignID);
        FilterDayCompaignIDsForServerData();
        if (IsVisible() == true)
            Show();
    }
    /// <summary>
    /// True only for a Day-type campaign whose begin date and end date strings are both filled in.
    /// </summary>
    public static bool IsLimitTimeDayCompaign(int CompaignID)
    {
        S_DungeonCompaign_Tmp pTmp = GameDataDB.DungeonCompaignDB.GetData(CompaignID);
        if (pTmp == null)
        {
            Debug.LogWarning("CheckDayCompaignLimitTime:無法取得活動ID[" + CompaignID + "]的樣版");
            return false;
        }

        if (pTmp.emType != ENUM_DungeonCompaignType.Day)
            return false;

        if (pTmp.BeginDate == null || pTmp.BeginDate.Length == 0)
            return false;
        if (pTmp.EndData == null || pTmp.EndData.Length == 0)
            return false;

        return true;
    }
    /// <summary>
    /// Open times are encoded as HHMM, so 1330 means 13:30, and -1 means none. Weekday -1 allows
    /// any day; other values are compared with DayOfWeek as an int, where Sunday is 0. The overall
    /// window runs from the begin date at its begin time (midnight if -1) to the end date at its
    /// end time. When the end time is -1, the window ends at the following midnight, so the whole
    /// end day counts.
    /// </summary>
    public static bool CheckDayCompaignLimitTime(int CompaignID)
    {
        S_DungeonCompaign_Tmp pTmp = GameDataDB.DungeonCompaignDB.GetData(CompaignID);
        if( pTmp == null)
        {
            Debug.LogWarning("CheckDayCompaignLimitTime:無法取得活動ID["+CompaignID+"]的樣版");
            return false;
        }

        if (IsLimitTimeDayCompaign(CompaignID) == false)
            return false;

        DateTime TimeNow = Project1App.instance.GetServerTimeNow();

        if (pTmp.emWeekDay != -1 && pTmp.emWeekDay != (int)TimeNow.DayOfWeek)
            return false;

        DateTime BeginTime;
        if (pTmp.BeginTime == -1)
        {
            BeginTime = DateTime.Parse(string.Format("{0} {1}:{2}:{3}", pTmp.BeginDate, 0, 0, 0));
        }
        else
        {
            BeginTime = DateTime.Parse(string.Format("{0} {1}:{2}:{3}", pTmp.BeginDate, 0, 0, 0));
            BeginTime = BeginTime.AddHours(pTmp.BeginTime / 100);
            BeginTime = BeginTime.AddMinutes(pTmp.BeginTime % 100);
        }
        
        DateTime EndTime;
        if (pTmp.EndTime == -1)
        {
            EndTime = DateTime.Parse(string.Format("{0} {1}:{2}:{3}", pTmp.EndData, 0, 0, 0));
            EndTime = EndTime.AddDays(1.0);
        }
        else
        {
            EndTime = DateTime.Parse(string.Format("{0} {1}:{2}:{3}", pTmp.EndData, 0, 0, 0));
            EndTime = EndTime.AddHours(pTmp.EndTime / 100);
            EndTime = EndTime.AddMinutes(pTmp.EndTime % 100);
        }

        // Both bounds are inclusive: a now equal to the begin or end time still passes.
        if ((BeginTime - TimeNow).TotalSeconds > 0 || (EndTime - TimeNow).TotalSeconds < 0)
            return false;
        //是否有每日活動時段的限制
        if (pTmp.BeginTime != -1 && pTmp.EndTime != -1)
        {
            DateTime BeginTime1 = DateTime.Parse(string.Format("{0}-{1}-{2} 00:00:00", TimeNow.Year, TimeNow.Month, TimeNow.Day));
            BeginTime1 = BeginTime1.AddHours(pTmp.BeginTime / 100);
            BeginTime1 = BeginTime1.AddMinutes(pTmp.BeginTime % 100);
            DateTime EndTime1 = DateTime.Parse(string.Format("{0}-{1}-{2} 00:00:00", TimeNow.Year, TimeNow.Month, TimeNow.Day));
            EndTime1 = EndTime1.AddHours(pTmp.EndTime / 100);
            EndTime1 = EndTime1.AddMinutes(pTmp.EndTime % 100);

            if ((BeginTime1 - TimeNow).TotalSeconds > 0 || (EndTime1 - TimeNow).TotalSeconds < 0)
                return false;
        }

        return true;
    }
    /// <summary>
    /// Computes the end time shown on the slot. With both HHMM times set, it is today at EndTime.
    /// An every-day campaign without them ends at midnight after its end date. A weekday campaign
    /// without them ends at midnight after today. If no template exists, the current server time is
    /// returned.
    /// </summary>
    public static DateTime GetDayCompaignEndTime(int CompaignID)
    {
        DateTime TimeNow = Project1App.instance.GetServerTimeNow();
        DateTime EndTime = TimeNow;

        S_DungeonCompaign_Tmp pTmp = GameDataDB.DungeonCompaignDB.GetData(CompaignID);
        if (pTmp == null)
        {
            Debug.LogWarning("CheckDayCompaignLimitTime:無法取得活動ID[" + CompaignID + "]的樣版");
            return EndTime;
        }
        if (pTmp.emWeekDay == -1)
        {//每天的活動
            if (pTmp.BeginTime != -1 && pTmp.EndTime != -1)
            {//有設定會在什麼時間區段開啟活動
                EndTime = DateTime.Parse(string.Format("{0}-{1}-{2} 00:00:00", TimeNow.Year, TimeNow.Month, TimeNow.Day));
                EndTime = EndTime.AddHours(pTmp.EndTime / 100);
                EndTime = EndTime.AddMinutes(pTmp.EndTime % 100);
            }
            else
            {//沒有特別指定，就以結束日期的00:00為準
                DateTime TempTime = DateTime.Parse(pTmp.EndData);
                EndTime = DateTime.Parse(string.Format("{0}-{1}-{2} 00:00:00", TempTime.Year, TempTime.Month, TempTime.Day));
                EndTime = EndTime.AddDays(1.0);
            }
        }
        else
        {//指定星期幾活動
            if (pTmp.BeginTime != -1 && pTmp.EndTime != -1)
            {//有設定會在什麼時間區段開啟活動
                EndTime = DateTime.Parse(string.Format("{0}-{1}-{2} 00:00:00",TimeNow.Year,TimeNow.Month,TimeNow.Day));
                EndTime = EndTime.AddHours(pTmp.EndTime / 100);
                EndTime = EndTime.AddMinutes(pTmp.EndTime % 100);
            }
            else
            {//沒有特別指定，就以指定星期的00:00為準
                EndTime = DateTime.Parse(string.Format("{0}-{1}-{2} 00:00:00", TimeNow.Year, TimeNow.Month, TimeNow.Day));
                EndTime = EndTime.AddDays(1.0);
            }
        }

        return EndTime;
    }
    /// <summary>
    /// Same grouping as FilterDayCompaignIDsForServerData, but it walks the whole campaign table in
    /// its stored order instead of the server's list.
    /// </summary>
    public void FilterDayCompaignIDs()
    {
        m_DayCompaignIDsForGroup.Clear();
        m_DayCompaignIDsWithGroup.Clear();

        DateTime TimeNow = Project1App.instance.GetServerTimeNow();
        int TmpCount = GameDataDB.DungeonCompaignDB.GetDataSize();
        //----------
        GameDataDB.DungeonCompaignDB.ResetByOrder();
        for (int i = 0; i < TmpCount; ++i)
        {
            S_DungeonCompaign_Tmp pTmp = GameDataDB.DungeonCompaignDB.GetDataByOrder();
            if (pTmp == null)
                continue;

            if (pTmp.emType != ENUM_DungeonCompaignType.Day)
                continue;

            if (CheckDayCompaignLimitTime(pTmp.GUID) == false)
                continue;

            // The first ID seen for a group becomes its board slot, and later IDs are only added
            // to that group's list.
            List<int> pTimeTmpList = null;
            m_DayCompaignIDsWithGroup.TryGetValue(pTmp.GroupID, out pTimeTmpList);
            if(pTimeTmpList == null)
            {
                m_DayCompaignIDsForGroup.Add(pTmp.GUID);
                //----------
                pTimeTmpList = new List<int>();
                m_DayCompaignIDsWithGroup.Add(pTmp.GroupID, pTimeTmpList);
            }
            pTimeTmpList.Add(pTmp.GUID);
        }
    }
    public void FilterDayCompaignIDsForServerData()
    {
        m_DayCompaignIDsForGroup.Clear();
        m_DayCompaignIDsWithGroup.Clear();

        DateTime TimeNow = Project1App.instance.GetServerTimeNow();
        int TmpCount = m_DayCompaignIDs.Count;
        foreach (int CompaignID in m_DayCompaignIDs)
        {
            S_DungeonCompaign_Tmp pTmp = GameDataDB.DungeonCompaignDB.GetData(CompaignID);
            if (pTmp == null)
                continue;

            if (pTmp.emType != ENUM_DungeonCompaignType.Day)
                continue;

            if (CheckDayCompaignLimitTime(pTmp.GUID) == false)
                continue;

            List<int> pTimeTmpList = null;
            m_DayCompaignIDsWithGroup.TryGetValue(pTmp.GroupID, out pTimeTmpList);
            if (pTimeTmpList == null)
            {
                m_DayCompaignIDsForGroup.Add(pTmp.GUID);
                //----------
                pTimeTmpList = new List<int>();
                m_DayCompaignIDsWithGroup.Add(pTmp.GroupID, pTimeTmpList);
            }
            pTimeTmpList.Add(pTmp.GUID);
        }
    }
    /// <summary>
    /// Returns the list held in the map itself, so changes a caller makes show up here. For an
    /// unknown group it returns a new empty list and logs a warning.
    /// </summary>
    public List<int> GetDayCompaignIDsByGroupID(int GroupID)
    {
        List<int> pTimeTmpList = null;
        m_DayCompaignIDsWithGroup.TryGetValue(GroupID, out pTimeTmpList);
        if (pTimeTmpList == null)
        {
            Debug.LogWarning("GetDayCompaignIDsByGroupID:無法取得活動群組ID[" + GroupID + "]的樣版");
            return new List<int>();
        }

        return pTimeTmpList;
    }
    /// <summary>
    /// Writes 0 for each group's first campaign, which makes them all show as new again.
    /// </summary>
    public void ResetNewDayCompaignData()
    {
        foreach (int CompaignID in m_DayCompaignIDsForGroup)
        {
            string key = GetViewdDayCompaignKey(CompaignID);
            if (key == string.Empty)
                continue;
            PlayerPrefs.SetInt(key, 0);
        }
    }
    public bool CheckHasNewDayCompaign()
    {
        foreach (int CompaignID in m_DayCompaignIDsForGroup)
        {
            if (IsNewDayCompaignByCompaignID(CompaignID) == true)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Only a stored 1 counts as viewed, so a key never written (default 0) is new. A campaign
    /// without a template is never new.
    /// </summary>
    public bool IsNewDayCompaignByCompaignID(int CompaignID)
    {
        string key = GetViewdDayCompaignKey(CompaignID);
        if (key == string.Empty)
            return false;

        int IsViewd = PlayerPrefs.GetInt(key, 0);
        if (IsViewd == 1)
            return false;

        return true;
    }
    public void SaveViewdDayCompaign(int CompaignID)
    {
        if (IsNewDayCompaignByCompaignID(CompaignID) == true)
        {
            string key = GetViewdDayCompaignKey(CompaignID);
            if (key == string.Empty)
                return;

            PlayerPrefs.SetInt(key, 1);
        }
    }
    /// <summary>
    /// Including BeginDate in the key means a campaign rerun with a new begin date gets a fresh key
    /// and shows as new again. An empty result means the template is missing.
    /// </summary>
    string GetViewdDayCompaignKey(int CompaignID)
    {
        S_DungeonCompaign_Tmp pTmp = GameDataDB.DungeonCompaignDB.GetData(CompaignID);
        if (pTmp == null)
        {
            Debug.LogWarning("CheckDayCompaignLimitTime:無法取得活動ID[" + CompaignID + "]的樣版");
            return string.Empty;
        }
        return string.Format("{0}_{1}", CompaignID, pTmp.BeginDate);
    }
    /// <summary>
    /// Marks the group's first campaign as seen, then checks it again because the window may have
    /// closed since the board was built. In that case it shows notice 759 and goes back. An empty
    /// group list skips the check and opens the list directly.
    /// </summary>
    void OnGroup_Click(NGUIElement Element, System.Object UserData)
    {
        int DayCompaignGroupID = (int)UserData;
        List<int> pTimeTmpList = GetDayCompaignIDsByGroupID(DayCompaignGroupID);
        if (pTimeTmpList.Count > 0)
        {
            int CompaignID = pTimeTmpList[0];
            SaveViewdDayCompaign(CompaignID);
            if (CheckDayCompaignLimitTime(CompaignID) == false)
            {
                UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(759), 50, null, null);
                ReturnPrevPage();
                return;
            }
        }
        UI_CompaignList.Instance.SetShowCompaignList(ENUM_DungeonCompaignType.Day, DayCompaignGroupID);
    }
}
