/*
 * Singleton NGUI page that lists bulletin board entries downloaded from the web server. Show and
 * RefreshUI both go through ShowBillBoard, which starts a download when the cached list is empty
 * or older than 600 seconds. Otherwise it draws the cached entries that fall inside their begin
 * and end window. The download runs asynchronously: LoadBillBoardFromServer clears the cache and
 * sets a loading flag, and the callback parses the JSON, stamps the load time and calls
 * ShowBillBoard again. Back navigation depends on the page stored by SetShowBillBoard, and the
 * More button widens how many entries are drawn.
 */
#define OutputDebugString
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;

public class UI_BillBoard : NGUIChild
{
    private const string GUI_PREFAB_PATH = "BillBoardGUI";
    private static UI_BillBoard _instance;

    private T_UISlotContainer<cUIBillBoardSlot> m_BillBoardContainer = new T_UISlotContainer<cUIBillBoardSlot>();
    cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    /// <summary>
    /// Time.realtimeSinceStartup of the last successful load; zero means nothing has loaded yet,
    /// which turns off the staleness check in ShowBillBoard.
    /// </summary>
    private float m_LastUpdateTime = 0f;
    List<S_BillBoardInfo> m_BillBoardDatas = new List<S_BillBoardInfo>();
    /// <summary>
    /// Number of cached entries, counted from the front, that ShowBillBoard looks at; starts at 5
    /// and grows by 5 per More click.
    /// </summary>
    private int m_NowShowCount = 5;
    /// <summary>
    /// Makes ShowBillBoardForFirstLogin return true only once, until ResetFirstLogin clears it.
    /// </summary>
    private bool m_bFirstShow = false;
    /// <summary>
    /// Blocks overlapping requests; the callback clears it on both success and failure.
    /// </summary>
    private bool m_bLoading = false;

    /// <summary>
    /// Page the back button returns to: Map or SystemMain, while any other value logs a warning and
    /// opens the dungeon map's function.
    /// </summary>
    private ENUM_Function m_emReturn = ENUM_Function.Map;

    private UI_BillBoard()
        : base(GUI_PREFAB_PATH)
    { }

    public static UI_BillBoard Instance
    {
        get
        {
            if (null == _instance)
                _instance = new UI_BillBoard();

            return _instance;
        }
    }


    public override void Initialize()
    {
        if (true == IsInitialize())
            return;

        base.Initialize();

        m_BillBoardContainer.InitContainer(m_BaseGUI, "BillBoardListPlane(ClippedView)", "BillBoardListGrid", "BillBoardSlot", 3);

        List<I_GameData> ListData_CostMaterial = new List<I_GameData>();

        // An empty list leaves the grid blank until server data arrives.
        m_BillBoardContainer.ShowGameList(ListData_CostMaterial, true);
        GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "MoreBtn", OnMore_Click, null, 732, "sound002");

        InitTitle();
        EnalbeFadeEffect(true);
    }
    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 731);
        m_TitleBar.SetPreBtn_CB(OnBackBtn_Click);
    }

    public override void ReleaseUI()
    {
        m_BillBoardContainer.Release();

        base.ReleaseUI();
    }



    #region 佈告欄相關

    /// <summary>
    /// 用於給LoginFlow判斷要不要show廣告欄
    /// 只有show過一次之後就一直都不show了
    /// </summary>
    /// <returns></returns>
    public bool ShowBillBoardForFirstLogin()
    {
        if (m_bFirstShow)
        {
            return false;
        }

        m_bFirstShow = true;
        SetShowBillBoard(ENUM_Function.Map);
        return true;
    }
    public void ResetFirstLogin()
    {
        m_bFirstShow = false;
    }

    public void SetShowBillBoard(ENUM_Function emReturn)
    {
        m_emReturn = emReturn;
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.BillBoard, true);
    }

    public void Show_ForReturn()
    {
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    /// <summary>
    /// NGUI中的返回按鈕
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        switch (m_emReturn)
        {
            case ENUM_Function.Map:
                {
                    UI_DungeonMap.Instance.SetShowDungeonMap();
                    break;
                }
            case ENUM_Function.SystemMain:
                {
                    UI_SystemMain.Instance.Show_ForReturn();
                    break;
                }
            default:
                {
                    UnityEngine.Debug.LogWarning("沒有針對[" + m_emReturn + "]實作返回方式");
                    UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                    break;
                }
        }


        // Every branch reports the press as handled.
        return true;
    }

    public override void Show()
    {
        base.Show();

        ShowBillBoard();
    }

    /// <summary>
    /// 從Server更新資料
    /// </summary>
    public void RefreshUI()//update
    {
        ShowBillBoard();
    }

    private void ShowBillBoard()
    {
        if (0 == m_BillBoardDatas.Count)
        {
            LoadBillBoardFromServer();
        }
        else
       {
            float fCurrentTime = Time.realtimeSinceStartup;
            // Example: loaded at 100 s and shown at 750 s, 650 > 600, so it reloads instead of
            // drawing. The time is stamped here and again in the callback.
            if (0f != m_LastUpdateTime && (fCurrentTime - m_LastUpdateTime) > 600) //600秒更新
            {
                LoadBillBoardFromServer();
                m_LastUpdateTime = fCurrentTime;
                return;
            }

            DateTime CurrentTime = Project1App.instance.GetServerTimeNow();
            List<I_GameData> ShowList = new List<I_GameData>();
            // Entries are trimmed to the first nMaxShow before the date filter. With 8 entries, a
            // count of 5 and entry 2 expired, only 4 rows are drawn; later entries do not fill the
            // gap.
            int nMaxShow = Mathf.Min(m_NowShowCount, m_BillBoardDatas.Count);
            for (int i = 0; i < nMaxShow; ++i)
            {
                int BeginCompare = DateTime.Compare(CurrentTime, m_BillBoardDatas[i].BeginTime);
                int EndCompare = DateTime.Compare(CurrentTime, m_BillBoardDatas[i].EndTime);
                // An entry is shown only when BeginTime <= now <= EndTime, with both ends
                // inclusive.
                if (0 > BeginCompare || 0 < EndCompare)//替代原來的剩餘時間檢查
                {
                    continue;
                }
                ShowList.Add((I_GameData)(m_BillBoardDatas[i]));
            }

            m_BillBoardContainer.ShowGameList(ShowList, true);
        }
    }

    private void LoadBillBoardFromServer()
    {
        if (m_bLoading)
            return;
        m_bLoading = true;
        // While the request is pending the cache is empty, so any ShowBillBoard call lands back
        // here and returns on the loading flag.
        m_BillBoardDatas.Clear();
        Project1App.instance.LoadDataFromWebServer("/billboard/getbillboard.php", 
            string.Empty,
            string.Empty,
            CB_LoadBillBoardFromServer);
    }

    private void CB_LoadBillBoardFromServer(bool bResult, string Text)
    {
        m_bLoading = false;
        if (false == bResult)
        {
            UnityEngine.Debug.LogWarning("載入佈告欄內失敗:"+Text);
            return;
        }
        Text = Project1App.instance.GetJsonString(Text);

        billboard_data MyData = LitJson.JsonMapper.ToObject<billboard_data>(Text);
        // A missing data field leaves the cache empty, so the next Show asks the server again.
        if (null == MyData.data)
        {
            UnityEngine.Debug.LogWarning("佈告欄的data欄位是空的");
            return;
        }

        int count = MyData.data.Length;
        UnityEngine.Debug.Log("收到佈告欄[" + count + "]筆資料");
        for (int i = 0; i < count; i++)
        {
            S_BillBoardInfo NewData = new S_BillBoardInfo();
            NewData.Title = MyData.data[i].Title;
            NewData.ImageURL = MyData.data[i].ImageURL;

            //時間轉換成DateTime就好，免得又要用到GetDataTimeFormString了
            if (null != MyData.data[i].BeginTime)
            {
                // A null or empty string leaves the time field untouched; DateTime.Parse throws on
                // text it cannot read.
                if(MyData.data[i].BeginTime.Length > 0)
                    NewData.BeginTime = DateTime.Parse(MyData.data[i].BeginTime);
            }
            if (null != MyData.data[i].EndTime)
            {
                if (MyData.data[i].EndTime.Length > 0)
                    NewData.EndTime = DateTime.Parse(MyData.data[i].EndTime);
            }
            m_BillBoardDatas.Add(NewData);
        }

        m_LastUpdateTime = Time.realtimeSinceStartup;

        if (0 == m_BillBoardDatas.Count)
        {
            // The grid is cleared directly, because calling ShowBillBoard with an empty cache
            // would only start another download.
            m_BillBoardContainer.ShowGameList(new List<I_GameData>(), true);
            return;
        }

        // The cache is now filled and the timestamp is fresh, so this call draws the list rather
        // than reloading.
        ShowBillBoard();
    }

    #endregion 佈告欄相關

    #region 按按鈕事件
    private void OnBackBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }

    private void OnMore_Click(NGUIElement Element, object UserData)
    {
        // The count grows only while entries remain hidden. With 12 entries it goes 5, 10, 15 and
        // then stops; with 10 entries it goes 5, 10 and stops.
        if(m_BillBoardDatas.Count > m_NowShowCount)
            m_NowShowCount += 5;

        ShowBillBoard();
    }
    #endregion

}
