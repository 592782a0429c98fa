/*
 * Edits the on/off switches for six push notification types, kept in
 * GameSystemData.PushNotificationTypeOn under the type index as a string key from "0" to "5".
 * LoadSystemSetting adds true for any missing key, then initializes once: it collects row titles,
 * builds the slot container and title bar, pushes stored off states onto the checkboxes and hides
 * the page. Show lists the rows and reapplies the switch states, and Hide saves through
 * Project1App.SaveData. The back button and the device return button both route by m_emReturn.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_PushNotificationSetting : NGUIChild
{
    const string GUI_PREFAB_PATH = "PushNotificationSettingGUI";
    /// <summary>
    /// Six types, whose indexes 0 to 5 serve as dictionary keys, slot indexes and title offsets.
    /// </summary>
    const int PUSH_NOTIFICATION_TYPE_COUNT = 6;
    static UI_PushNotificationSetting _instance = null;

    float m_LastUpdateTime = 0f;
    bool m_bFirstShow = false;
    ENUM_Function m_emReturn;
    GameSystemData m_GameSystemData;
    T_UISlotContainer<cUI_PushNotificationSettingSlot> m_PushNotificationContainer = new T_UISlotContainer<cUI_PushNotificationSettingSlot>();    
    cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    List<S_PushNotificationInfo> m_SettingDatas = new List<S_PushNotificationInfo>();    
    int m_NowShowCount = 5;
    


    private UI_PushNotificationSetting() : base(GUI_PREFAB_PATH) 
    {
        // Captured once; every read and write of the switches goes through this reference.
        m_GameSystemData = Project1App.GetGameSystemData();
    }

    public static UI_PushNotificationSetting Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PushNotificationSetting();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {

        if (IsInitialize()) { return; }
        base.Initialize();

        CollectData();  
        m_PushNotificationContainer.InitContainer(m_BaseGUI, "PNListPlane(ClippedView)", "PNListGrid", "PNSlot", 3);

        // The container is first shown with an empty list; the rows are filled on Show.
        List<I_GameData> GameDateList = new List<I_GameData>();

        m_PushNotificationContainer.ShowGameList(GameDateList);
        InitTitle();
        SetSwitchStateForFirstLoad();
        // Initialization leaves the page hidden, so it appears only when it is shown.
        Hide();
        EnalbeFadeEffect(true);
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 1400);
        m_TitleBar.SetPreBtn_CB(OnBackBtn_Click);
    }

    public void LoadSystemSetting()
    {
        // Runs before Initialize so that SetSwitchStateForFirstLoad finds every key already
        // present; a missing "3", for example, is added as true first.
        LoadSetting();

        if (!IsInitialize())
        {
            Initialize();
        }
    }

    void SetSwitchStateForFirstLoad()
    {
        //如果進來有沒有設定過的先設成true for 新開功能的情況
        for (int i = 0; i < PUSH_NOTIFICATION_TYPE_COUNT; i++)
        {
            string Key = i.ToString();
            bool Value = true;
            // A stored false unchecks that slot and a stored true changes nothing; a missing key
            // goes to SetPushNotificationOn with true, which neither adds the key nor touches the
            // slot.
            if (m_GameSystemData.PushNotificationTypeOn.TryGetValue(Key, out Value))
            {
                if (!Value)
                {
                    SetPushNotificationOn((ENUM_PushNotificationType)i, false);
                }
            }
            else
            {
                SetPushNotificationOn((ENUM_PushNotificationType)i, true);
            }
        }
    }

    /// <summary>
    /// 手動設定GUI上的開關
    /// </summary>
    public void SetPushNotificationOn(ENUM_PushNotificationType emType, bool bValue)
    {
        string TypeStr = ((int)emType).ToString();
        // Only an existing key is updated; this method never adds one.
        if(m_GameSystemData.PushNotificationTypeOn.ContainsKey(TypeStr))
        {
            m_GameSystemData.PushNotificationTypeOn[TypeStr] = bValue; 
        }
       
        // Only an off state is pushed to the slot checkbox; turning a type on leaves the GUI
        // untouched.
        if(bValue == false)
        {
            cUI_PushNotificationSettingSlot TargetSlot = m_PushNotificationContainer.GetSlot((int)emType);
            if(TargetSlot != null)
            {
                TargetSlot.m_pOnOffCheckBox.SetChecked(bValue);   //要設定在勾選前
            }
            
            return;
        }
    }
    /// <summary>
    /// 判斷某個推播類型開關是否開啟
    /// </summary>
    public bool GetPushNotificationOn(ENUM_PushNotificationType emType)
    {
        string TypeStr = ((int)emType).ToString();
        // A missing key reads as off here, unlike LoadSetting, which treats it as on.
        bool State = true;
        if (m_GameSystemData.PushNotificationTypeOn.TryGetValue(TypeStr, out State))
        {
            return State;        
        }

        return false;
    }

    /// <summary>
    /// 存檔
    /// </summary>
    public void SaveSetting()
    {
        Project1App.SaveData();
    }

    /// <summary>
    /// 讀檔
    /// </summary>
    void LoadSetting()
    {
        string DebugStr = "讀入推播各類型設定開關: ";
        for(int i = 0;i < PUSH_NOTIFICATION_TYPE_COUNT;++i)
        {
            string TypeStr = i.ToString();
            bool IsOn = true;

            // A missing type is added as true, and each type's state is appended to one log line.
            if (!m_GameSystemData.PushNotificationTypeOn.TryGetValue(TypeStr, out IsOn))
            {
                IsOn = true;
                //沒有這個類型，就設定成true   
                m_GameSystemData.PushNotificationTypeOn.Add(TypeStr, true);
            }

            DebugStr = DebugStr + "Type:" + ((ENUM_PushNotificationType)i).ToString() + "[" + IsOn + "] ";
        }


        Debug.Log(DebugStr);
    }

    public override void ReleaseUI()
    {
        m_PushNotificationContainer.Release();

        base.ReleaseUI();
    }

    void CollectData()
    {
        m_SettingDatas.Clear();

        for (int i = 0; i < PUSH_NOTIFICATION_TYPE_COUNT; i++)
        {
            S_PushNotificationInfo Info = new S_PushNotificationInfo();
            // Row titles come from string ids 1410 + i, which is 1410 to 1415 for the six types.
            Info.Title = GameDataDB.StrID(1410 + i);
            m_SettingDatas.Add(Info);
        }
    }

    public void SetShowPushNotificationSetting(ENUM_Function emReturn)
    {
        m_emReturn = emReturn;
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(ENUM_Function.PushNotificationSetting, true);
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

    public override bool OnDeviceReturnBtnPress()
    {
        // Every branch reports the press as handled by returning true; any caller other than Map,
        // SystemMain or SystemSound logs a warning and falls back to the dungeon map's function
        // bar.
        switch (m_emReturn)
        {            
            case ENUM_Function.Map:
                UI_DungeonMap.Instance.SetShowDungeonMap();
                break;
            case ENUM_Function.SystemMain:
                UI_SystemMain.Instance.Show_ForReturn();
                break;
            case ENUM_Function.SystemSound:
                UI_SystemSoundSetting.Instance.Show_ForReturn();    
                break;
            default:
                Debug.LogWarning("沒有針對[" + m_emReturn + "]實作返回方式");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }

        return true;
    }

   
    public override void Show()
    {
        base.Show();
        // Rows are shown before the switch states are applied, so the slots for the checkboxes
        // exist.
        ShowPushNotification();
        SetSwitchStateForFirstLoad();
    }

    public override void Hide()
    {
        base.Hide();
        // The settings are saved on every hide.
        SaveSetting();
    }

    public  void RefreshUI()
    {
        ShowPushNotification();
    }

    void ShowPushNotification()
    {
        // Nothing is listed before CollectData has filled the titles.
        if (m_SettingDatas.Count == 0)
        {
            return;
        }

        float NowTime = Time.realtimeSinceStartup;
        if (m_LastUpdateTime != 0.0f)
        {
            if (NowTime - m_LastUpdateTime > 600f)
            {
                m_LastUpdateTime = NowTime;
                return; 
            }
        }

        // Copied into an I_GameData list because the container's ShowGameList takes that type.
        List<I_GameData> GameDataList = new List<I_GameData>();
        int iAmount = m_SettingDatas.Count;
        for (int idx = 0; idx < iAmount; idx++)
        {
            GameDataList.Add(m_SettingDatas[idx]);
        }

        m_PushNotificationContainer.ShowGameList(GameDataList);        
    }   
    void OnBackBtn_Click(NGUIElement Element, object UserData)
    {
       OnDeviceReturnBtnPress();
    }
}
