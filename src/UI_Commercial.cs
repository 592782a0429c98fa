/*
 * Runs a full-screen promotion viewer that shows one entry at a time from a list fetched from the
 * web server. SetShowCommercial either triggers LoadCommericalFromServer or picks a start index
 * and opens the screen through the function bar, whose Show call then renders the entry at
 * m_NowNowIndex. ShowCommercial moves forward through the list, skipping entries that fail
 * CheckShowCondition, and closes the screen once it runs past the end. Closing goes back to the
 * screen recorded in m_emReturn, or to the store. A "hide today" deadline kept in PlayerPrefs
 * keeps the first-login display from opening again until the next server day.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_Commercial : GameFramework.NGUIChild
{
    /// <summary>
    /// Sentinel store ID for an entry that needs no store template; buying it just closes the
    /// screen.
    /// </summary>
    const int OPEN_PREPAID_ID = -99;
    const string PLAYER_PREFS_COMMERCIAL_HIDE_DEADLINE = "Commerical_Hide_Deadline";
    //----------
    static UI_Commercial _instance;
    /// <summary>
    /// Entries in server order; cleared only right before a reload.
    /// </summary>
    List<S_CommercialInfo> m_pCommercialInfos = new List<S_CommercialInfo>();
    bool m_bCommericalFirstShow;
    /// <summary>
    /// Screen to return to on close, set by each SetShowCommercial call.
    /// </summary>
    ENUM_Function m_emReturn = ENUM_Function.Null;
    const string GUI_PREFAB_PATH = "CommercialGUI";
    /// <summary>
    /// Index of the entry on screen; -1 while the list is empty or being reloaded.
    /// </summary>
    int m_NowNowIndex;
    NGUILabel m_DetailLab;
    NGUITexture m_CommercialTexture;
    NGUIButton m_BuyButton;
    NGUIScrollView m_ScrollView;
    /// <summary>
    /// Clipping height of the scroll panel, read once in Initialize.
    /// </summary>
    float m_PlaneHeight;
    cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    /// <summary>
    /// realtimeSinceStartup when the last load was requested; 0 means no load has happened yet.
    /// </summary>
    float m_LastUpdateTime;
    NGUICheckBox m_HideTodayCheckBox;
    /// <summary>
    /// Raised by every ShowTexture call so that only the newest texture download gets applied.
    /// </summary>
    int m_TextureLoadSerial;
    /// <summary>
    /// Set while a server request is pending so that repeated opens don't send a second request.
    /// </summary>
    bool m_bLoading;
    //----------
    protected UI_Commercial()
        : base(GUI_PREFAB_PATH)
    {
    }
    public static UI_Commercial Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_Commercial();
            }
            return _instance;
        }
    }
    public override void Initialize()
    {
        // Widgets are looked up only once, so repeated calls return early.
        if (IsInitialize() == true)
            return;

        base.Initialize();
        //----------
        m_DetailLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "DescLab");
        m_CommercialTexture = GameFramework.NGUICustomTools.GetChild<NGUITexture>(m_BaseGUI, "CommercialTexture");
        // The click callback is set again per entry by ShowBuyButton.
        m_BuyButton = GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "BuyBtn", OnBuyBtn_Click, null, 736, "sound002"); ;
        m_ScrollView = GameFramework.NGUICustomTools.GetChild<NGUIScrollView>(m_BaseGUI, "Commercial(ClippedView)");
        NGUIPanel TempPanel = GameFramework.NGUICustomTools.GetChild<NGUIPanel>(m_BaseGUI, "Commercial(ClippedView)");
        m_PlaneHeight = TempPanel.GetClippingSize().y;
        m_HideTodayCheckBox = GameFramework.NGUICustomTools.GetChild<NGUICheckBox>(m_BaseGUI, "HideTodayCheckBox");
        m_HideTodayCheckBox.OnStateChangeCallBack += OnHideTodayCheckBox_StateChange;
        NGUILabel HideTodayLabel = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "HideTodayLabel");
        HideTodayLabel.Text = GameDataDB.StrID(744);
        //----------
        InitTitle();
        //----------
        Hide();
    }
    void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI);
        m_TitleBar.SetTitleVisible(false);
        m_TitleBar.SetNextBtn_CB(OnNextBtn_Click);
        m_TitleBar.SetBackgroundForButton_Visible(false);
    }
    /// <summary>
    /// Runs once per instance; returns false when the first-login display already happened. The
    /// close target is the dungeon map.
    /// </summary>
    public bool ShowCommericalForFirstLogin()
    {
        if (m_bCommericalFirstShow == true)
            return false;

        m_bCommericalFirstShow = true;
        SetShowCommercial( UI_DungeonMap.Instance.GetFunction() );
        // Only this path shows the checkbox, and only when no hide deadline is active;
        // SetShowCommercial hides it again before any other open.
        if (IsInHideTime() == false)
            m_HideTodayCheckBox.SetVisible(true);
        return true;
    }
    //Index=-1 會自己判斷今天或下一個時間自動刷新、如果不是-1則是目前選定的Index
    public void SetShowCommercial( ENUM_Function emReturn , int Index = -1 )
    {
        if( IsInitialize() == false )
            Initialize();

        // Clears the previous entry's widgets so nothing stale flashes while the screen opens or
        // loads.
        m_HideTodayCheckBox.SetVisible(false);
        m_CommercialTexture.SetVisible(false);
        m_DetailLab.Text = string.Empty;
        m_emReturn = emReturn;
        //----------
        if ( m_pCommercialInfos.Count == 0 )
        {
            m_NowNowIndex = -1;
            LoadCommericalFromServer();
            return;
        }
        //----------
        if( Index > 0 )
        {
            m_NowNowIndex = Index;
        }
        else
        {
            float TimeNow = Time.realtimeSinceStartup;
            if( m_LastUpdateTime != 0.0f && TimeNow-m_LastUpdateTime > (30*60) )
            {//每半個鐘重新取一次伺服器資料，因為有可能廣告檔更新
                m_pCommercialInfos.Clear();
                m_NowNowIndex = -1;
                LoadCommericalFromServer();
                return;
            }
            else
            {
                m_NowNowIndex = 0;
            }
        }
        //----------
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }
    /// <summary>
    /// Invoked when the function bar opens this screen; it draws the entry chosen beforehand.
    /// </summary>
    public override void Show()
    {
        base.Show();
        //----------
        ShowCommercial(m_NowNowIndex);
    }
    /// <summary>
    /// Fills the label with the remaining sale time. Zero parts are left out: 1 day 3 hours 0
    /// minutes gives the StrID(739) prefix followed by "1" + StrID(740) + "3" + StrID(741).
    /// </summary>
    void ShowDetail(S_CommercialInfo pInfo)
    {
        if( pInfo == null )
            return;

        // An end year before 2014 is the code's marker for "no end time given".
        if( pInfo.EndTime.Year < 2014 )
        {//如果結束時間，根本沒指定，就不要顯示了
            m_DetailLab.SetVisible(false);
            return;
        }
        //----------
        m_DetailLab.SetVisible(true);
        //----------
        DateTime TimeNow = Project1App.instance.GetServerTimeNow();
        TimeSpan TimeLeft = pInfo.EndTime - TimeNow;
        string SaleTimeStr = GameDataDB.StrID(739);
        if( TimeLeft.Days > 0 )
            SaleTimeStr += string.Format("{0}{1}", TimeLeft.Days, GameDataDB.StrID(740));
        if( TimeLeft.Hours > 0 )
            SaleTimeStr += string.Format("{0}{1}", TimeLeft.Hours, GameDataDB.StrID(741));
        if( TimeLeft.Minutes > 0 )
            SaleTimeStr += string.Format("{0}{1}", TimeLeft.Minutes, GameDataDB.StrID(742));
        m_DetailLab.Text = SaleTimeStr;
        
    }
    /// <summary>
    /// The texture stays hidden until its download finishes. If the user moves to another entry
    /// first, the serial no longer matches and the older image is dropped.
    /// </summary>
    void ShowTexture(S_CommercialInfo pInfo)
    {
        m_CommercialTexture.SetVisible(false);
        int Serial = ++m_TextureLoadSerial;
        //----------
        if( pInfo == null )
            return;
        //----------
        if( pInfo.ImageURL == null || pInfo.ImageURL.Length == 0 )
            return;
        Project1App.instance.LoadTextureURL( pInfo.ImageURL , (bResult, pTexture) =>
        {
            if( Serial == m_TextureLoadSerial )
                CB_LoadTextureDone(bResult, pTexture);
        });
    }
    /// <summary>
    /// Advertisements and entries without a store template get no button. Commercial-type stores
    /// use the direct-buy text, and other types use the go-to-store text. Both callbacks end in
    /// DoBuyItem, which chooses the action again from the template.
    /// </summary>
    void ShowBuyButton(S_CommercialInfo pInfo)
    {
        m_BuyButton.SetVisible(false);
        //----------
        if (pInfo == null)
        {
            Debug.Log(" What's happened? pInfo is null.");
            return;
        }
        if(pInfo.IsAdvertisement() == true)
            return; //如果是廣告就不顯示，直接結束
        //----------
        S_Store_Tmp pStoreTmp = pInfo.GetStoreTmp();
        if( pStoreTmp == null )
        {
            LogNotFindCommercialInfo("ShowBuyButton", pInfo);
            return;
        }
        //----------
        m_BuyButton.SetVisible(true);
        if( pStoreTmp.emStoreType == ENUM_StoreType.Commercial )
        {
            m_BuyButton.Text = GameDataDB.StrID(736);
            m_BuyButton.OnClickCallBack = OnBuyBtn_Click;
        }
        else
        {
            m_BuyButton.Text = GameDataDB.StrID(745);
            m_BuyButton.OnClickCallBack = OnGoStore_Click;
        }
    }
    /// <summary>
    /// Shows a notice when the download fails. On success it shows the image at its native pixel
    /// size and scrolls the view back to the top.
    /// </summary>
    void CB_LoadTextureDone(bool bResult, Texture pTexture)
    {
        if (bResult == false)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(737), 50, null, null);
            return;
        }
        if (pTexture == null)
            return;

        m_CommercialTexture.SetVisible(true);
        m_CommercialTexture.SetTexture(pTexture);
        m_CommercialTexture.MakePixelPerfect();
        GoTop();
    }
    /// <summary>
    /// Shows the function bar again, then opens the store main screen or the screen recorded in
    /// m_emReturn. Return targets other than Map and StoreList fall back to the map and log a
    /// warning.
    /// </summary>
    public void CloseCommercial(bool bShowStoreMain = false)
    {
        UI_FunctionBar.Instance.Show();
        //----------
        if (bShowStoreMain == true)
        {
            UI_FunctionBar.Instance.OpenFunctionBarUI(UI_StoreMain.Instance.GetFunction());
            return;
        }
        //----------
        switch(m_emReturn)
        {
        case ENUM_Function.Map :
            UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction());
            break;
        case ENUM_Function.StoreList :
            UI_StoreList.Instance.Show_ForReturn( new List<int>() );
            break;

        default:
            Debug.LogWarning("CloseCommercial:沒有針對["+m_emReturn+"]設定返回的界面");
            UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction());
            break;
        }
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
    /// The device back button moves to the next entry instead of leaving. Returning false while no
    /// entry is selected (index below 0) leaves the press unhandled by this screen.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        if (m_NowNowIndex < 0)
            return false;
        //----------
        ShowCommercial(m_NowNowIndex + 1);
        return true;
    }
    /// <summary>
    /// The checked state stores tomorrow's date as the deadline. The unchecked state stores now,
    /// which IsInHideTime treats as not hidden.
    /// </summary>
    void CheckHideToday()
    {
        DateTime TimeNow = Project1App.instance.GetServerTimeNow();
        if( m_HideTodayCheckBox.IsChecked() == true )
            PlayerPrefs.SetString(PLAYER_PREFS_COMMERCIAL_HIDE_DEADLINE, TimeNow.AddDays(1.0).ToString());
        else
            PlayerPrefs.SetString(PLAYER_PREFS_COMMERCIAL_HIDE_DEADLINE, TimeNow.ToString());

        PlayerPrefs.Save();
    }
    /// <summary>
    /// Compares calendar dates only. Checking the box at 23:50 on day D stores D+1, so the screen
    /// stays hidden for the rest of D and can show again on D+1. The string is written with
    /// DateTime.ToString and read back with Convert.ToDateTime.
    /// </summary>
    bool IsInHideTime()
    {
        string TimeString = PlayerPrefs.GetString(PLAYER_PREFS_COMMERCIAL_HIDE_DEADLINE);
        if( string.IsNullOrEmpty(TimeString) == false )
        {
            DateTime DeadLine = Convert.ToDateTime(TimeString);
            DateTime TimeNow = Project1App.instance.GetServerTimeNow();

            if( DeadLine.Date > TimeNow.Date )
                return true;
        }
        return false;
    }
    void LoadCommericalFromServer()
    {
        // A request is already pending, so its callback will open the screen.
        if( m_bLoading )
            return;
        m_bLoading = true;
        m_LastUpdateTime = Time.realtimeSinceStartup;
        Project1App.instance.LoadDataFromWebServer("/commercial/getcommercial.php", string.Empty, string.Empty, CB_LoadCommericalFromServer);
    }
    /// <summary>
    /// Clears the loading flag before anything else, so a failed request can be retried on the next
    /// open.
    /// </summary>
    void CB_LoadCommericalFromServer(bool bResult, string Text)
    {
        m_bLoading = false;
        if( bResult == false )
        {
            Debug.LogWarning("載入廣告失敗:"+Text);
            return;
        }
        Text = Project1App.instance.GetJsonString(Text);
        commercial_data pData = LitJson.JsonMapper.ToObject<commercial_data>(Text);
        if( pData.data == null )
        {
            Debug.LogWarning("廣告的data欄位是空的");
            return;
        }
        int CreateCount = pData.data.Length;
        Debug.Log("收到廣告["+CreateCount+"]筆資料");
        for( int i = 0 ; i < CreateCount ; i++ )
        {
            S_CommercialInfo pInfo = new S_CommercialInfo();
            pInfo.Title = pData.data[i].Title;
            pInfo.ImageURL = pData.data[i].ImageURL;
            pInfo.StoreID = pData.data[i].StoreID;
            // An empty or missing BeginTime or EndTime stays unset, and the time checks then treat
            // it as unbounded.
            if( pData.data[i].BeginTime != null && pData.data[i].BeginTime.Length > 0 )
                pInfo.BeginTime = Convert.ToDateTime(pData.data[i].BeginTime);
            if( pData.data[i].EndTime != null && pData.data[i].EndTime.Length > 0 )
                pInfo.EndTime = Convert.ToDateTime(pData.data[i].EndTime);
            m_pCommercialInfos.Add(pInfo);
        }
        //----------
        if (CreateCount == 0 || IsInHideTime() == true )
            CloseCommercial();
        else
        {
            // The screen opens on the first one (its Show shows the entry at m_NowNowIndex).
            m_NowNowIndex = 0;
            UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
        }
    }
    /// <summary>
    /// Handles a purchase result. Only a result for the entry on screen matters. If that entry has
    /// now hit its purchase limit, the view advances past it, and it closes when no entry is
    /// current.
    /// </summary>
    public void UpdateStoreBuy_FromServer(S_StoreBuy pStoreBuy)
    {
        S_CommercialInfo pInfo = GetCommericalInfo(m_NowNowIndex);
        if( pInfo == null )
        {
            CloseCommercial();
            return;
        }
        //----------
        if (pInfo.StoreID != pStoreBuy.StoreID)
            return;     //Nothing To Do. 狀況: 目前資料和 Server 傳的不一致
        //----------
        if (CheckShowCondition(pInfo) == false)
            ShowCommercial(m_NowNowIndex + 1);
    }
    /// <summary>
    /// Returns null when m_NowNowIndex is below 0 or past the end. Callers set m_NowNowIndex before
    /// calling.
    /// </summary>
    S_CommercialInfo GetCommericalInfo(int Index)
    {
        if (m_NowNowIndex < 0 || m_NowNowIndex >= m_pCommercialInfos.Count)
            return null;
        return m_pCommercialInfos[m_NowNowIndex];
    }
    /// <summary>
    /// Counts entries that pass CheckShowCondition and that have either no end time or at least
    /// some time left.
    /// </summary>
    public int GetCommercialInfoCount()
    {
        int Count = 0;
        DateTime TimeNow = Project1App.instance.GetServerTimeNow();
        foreach (S_CommercialInfo pInfo in m_pCommercialInfos)
        {
            if (CheckShowCondition(pInfo) == false)
                continue;
            //----------
            if (pInfo.EndTime.Year < 2014)
            {
                ++Count;
                continue;
            }
            TimeSpan Lefttime = pInfo.EndTime - TimeNow;
            if (Lefttime.TotalMinutes > 0)
            {
                ++Count;
            }
        }
        return Count;
    }
    //可能取到-1 表示沒有廣告即將到期的
    public int GetCommericalTimeToEnd()
    {
        int Count = m_pCommercialInfos.Count;
        DateTime TimeNow = Project1App.instance.GetServerTimeNow();
        for( int i = 0 ; i < Count ; ++i )
        {
            S_CommercialInfo pInfo = m_pCommercialInfos[i];
            if (CheckShowCondition(pInfo) == false)
                continue;
            //----------
            if( pInfo.EndTime.Year < 2014 )
                continue;
            TimeSpan Lefttime = pInfo.EndTime - TimeNow ;
            if (Lefttime.Days == 0 && Lefttime.Hours == 0 && Lefttime.Minutes <= 10)
                return i;
        }
        return -1;
    }
    //-------------------------
    void ShowCommercial( int Index )
    {
        Debug.Log("ShowCommercial:" + Index);
        UI_FunctionBar.Instance.Hide();
        //----------
        if( Index == -1 )
        {
            return;
        }
        m_NowNowIndex = Index;
        //----------
        S_CommercialInfo pInfo = GetCommericalInfo(m_NowNowIndex);
        if( pInfo == null )
        {
            CloseCommercial();
            return;
        }
        //----------
        if (CheckShowCondition(pInfo) == false)
        {
            ShowCommercial(m_NowNowIndex + 1);
            return;
        }
        //----------
        ShowDetail(pInfo);
        ShowTexture(pInfo);
        ShowBuyButton(pInfo);
    }
    /// <summary>
    /// Checks in this order: sale window, then store template, then purchase limit. An entry with
    /// no template can show only if it is the prepaid sentinel or an advertisement. MaxTimes of 0
    /// or less means no limit. With MaxTimes 3 and 3 recorded purchases the entry is hidden.
    /// </summary>
    bool CheckShowCondition(S_CommercialInfo pInfo)
    {
        if (pInfo == null)
            return false;
        if (CheckBuyTime(pInfo) == false)
            return false;
        //----------
        S_Store_Tmp pStoreTmp = pInfo.GetStoreTmp();
        if (pStoreTmp == null)
        {
            if (pInfo.StoreID == OPEN_PREPAID_ID || pInfo.IsAdvertisement() == true)
                return true;    //預設的開啟儲值專區，不用設定
            LogNotFindCommercialInfo("CheckShowCondition", pInfo);
            return false;
        }
        //----------
        if (pStoreTmp.MaxTimes <= 0)
            return true;
        //----------
        S_StoreBuy pStoreBuy = Project1App.RoleSys().GetStoreBuy_ByStoreID(pInfo.StoreID);
        if (pStoreBuy == null)
            return true;
        //----------
        return (pStoreBuy.Count < pStoreTmp.MaxTimes);
    }
    /// <summary>
    /// The begin time is inclusive and the end time is exclusive. Years before 2014 count as unset
    /// and impose no bound.
    /// </summary>
    bool CheckBuyTime(S_CommercialInfo pInfo)
    {
        if (pInfo == null )
            return false;

        DateTime TimeNow = Project1App.instance.GetServerTimeNow();
        if (pInfo.BeginTime.Year >= 2014 && TimeNow < pInfo.BeginTime)
        {
            return false;
        }
        if (pInfo.EndTime.Year >= 2014 && TimeNow >= pInfo.EndTime)
        {
            return false;
        }
        return true;
    }
    void LogNotFindCommercialInfo(string functionName, S_CommercialInfo pInfo)
    {
        if (pInfo == null)
        {
            Debug.LogWarning("S_ComercialInfo is null");
            return;
        }

        Debug.LogWarning( string.Format("{0}:廣告[{1}]指定的StoreID[{2}]沒有對應的樣版",functionName , pInfo.Title , pInfo.StoreID ));
    }
    void GoTop()
    {
        m_ScrollView.ResetPosition();
    }
    /// <summary>
    /// Checks the entry again at click time, because it may have expired or hit its limit while on
    /// screen. Commercial-type stores buy in place and keep this screen open. Other store types
    /// close to the store screens.
    /// </summary>
    void DoBuyItem()
    {
        S_CommercialInfo pInfo = GetCommericalInfo(m_NowNowIndex);
        if( pInfo == null )
        {
            CloseCommercial(true);
            return;
        }
        if(CheckShowCondition(pInfo) == false)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(738), 50, null, null);
            return;
        }
        //----------
        if( pInfo.StoreID == OPEN_PREPAID_ID )
        {
            CloseCommercial();
            return;
        }
        //----------
        S_Store_Tmp pStoreTmp = pInfo.GetStoreTmp();
        if( pStoreTmp == null )
        {
            CloseCommercial(true);
            return;
        }
        if( pStoreTmp.emStoreType == ENUM_StoreType.Commercial )
        {
            DoBuyItem_DirectBuy ( pStoreTmp );
        }
        else
        {
            DoBuyItem_OpenStore ( pStoreTmp );
        }
    }
    void DoBuyItem_DirectBuy(S_Store_Tmp pStoreTmp)
    {
        Project1App.instance.StoreSys.BuyStoreItem(pStoreTmp.GUID);
    }
    /// <summary>
    /// Closes to the store main screen first, then opens the store list on this item. The overload
    /// depends on whether the item has a time-sale type.
    /// </summary>
    void DoBuyItem_OpenStore(S_Store_Tmp pStoreTmp)
    {
        CloseCommercial(true);
        if( pStoreTmp == null )
            return;

        if( pStoreTmp.emTimeSaleType == ENUM_TimeSaleType.Null )
            UI_StoreList.Instance.SetShowStoreList(pStoreTmp.GUID);
        else
            UI_StoreList.Instance.SetShowStoreList(true,pStoreTmp.GUID);
    }
    void OnNextBtn_Click(NGUIElement Element, System.Object UserData)
    {
        ShowCommercial(m_NowNowIndex+1);
    }
    void OnBuyBtn_Click(NGUIElement Element, System.Object UserData)
    {
        DoBuyItem();
    }
    void OnGoStore_Click(NGUIElement Element, System.Object UserData)
    {
        DoBuyItem();
    }
    void OnHideTodayCheckBox_StateChange(NGUIElement element, System.Object obj)
    {
        CheckHideToday();
    }
}
