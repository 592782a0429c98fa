/*
 * A singleton settings screen for background music volume, sound-effect volume, push notifications
 * and interface language. LoadSetting copies stored values from the game's system data into the
 * fields. During Initialize, SetSwitchStateForFirstLoad pushes those values onto the widgets and
 * the app audio, and SaveSetting writes them back on every Hide. Buttons, check boxes and sliders
 * all route through the SetMusic/SetSound setters, which keep the field, slider, check box and app
 * volume in step. The language button opens a selection box whose callback switches the app
 * language through the static SetLanguage.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_SystemSoundSetting : NGUIChild
{
	#region UI物件
	//prefab路徑
    private const string GUI_PREFAB_PATH = "SystemSoundSettingGUI";

    /// <summary>
    /// Created lazily by Instance; the private constructor means no other instance is made.
    /// </summary>
    private static UI_SystemSoundSetting _instance;
    private cUIPackageTitle m_TitleBar;
    private NGUILabel m_LanguageDescLab;
    private NGUIButton m_LanguageOptionBtn;

    private NGUICheckBox m_pMusicCheckBox;
    private NGUIProgressBar m_pMusicPrgBar;
    /// <summary>
    /// Set by the first music slider change event, which is swallowed; see OnMusicSlider_Change.
    /// </summary>
    private bool m_bMusicPrgBarHasShow = false;

    private NGUICheckBox m_pSoundCheckBox;
    private NGUIProgressBar m_pSoundPrgBar;
    private bool m_bSoundPrgBarHasShow = false;

    private NGUICheckBox m_pPushNotificationCheckBox;
    private NGUIButton m_PushNotificationSettingBtn;
    private NGUIButton m_GameRatingBtn;
    private NGUILabel m_VersionLab;
    private NGUILabel m_PhoneLanguageLab;

    /// <summary>
    /// Language choices shown by the selection box; each option's UserData holds an
    /// ENUM_LanguageType.
    /// </summary>
    private List<cSelectOption> m_SortOptions;
    #endregion

    #region 系統設定
    private bool m_bMusicOn = true;
    /// <summary>
    /// Volume steps run from 0 to 10; SetMusicVolume clamps to that range, and the app volume is
    /// the step divided by 10.
    /// </summary>
    private int m_MusicVolume = 5;

    private bool m_bSoundOn = true;
    private int m_SoundVolume = 5;

    private bool m_bPushNotificationOn = true;
    #endregion

    private UI_SystemSoundSetting() : base(GUI_PREFAB_PATH) { }

    #region 取得唯一實體
    public static UI_SystemSoundSetting Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_SystemSoundSetting();
            }
            return _instance;
        }
    }
    #endregion
    
    public override void Initialize()
    {
        // Repeated calls return here, so widgets and callbacks are wired only once.
        if (IsInitialize())
        {
            return;
        }

        base.Initialize();
        

        #region 取得GUI元件
        m_LanguageDescLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "LanguageDescLab");
        m_LanguageDescLab.Text = GameDataDB.StrID(680);
        m_LanguageOptionBtn = NGUICustomTools.SetButton(m_BaseGUI, "LanguageOptionBtn", OnLanguageBtn_Click, null, 0, "sound002");

        NGUICustomTools.SetButton(m_BaseGUI, "MusicDownBtn", OnMusicDownBtn_Click, null, 0, "sound002");
        NGUICustomTools.SetButton(m_BaseGUI, "MusicUpBtn", OnMusicUpBtn_Click, null, 0, "sound002");

        NGUICustomTools.SetButton(m_BaseGUI, "SoundDownBtn", OnSoundDownBtn_Click, null, 0, "sound002");
        NGUICustomTools.SetButton(m_BaseGUI, "SoundUpBtn", OnSoundUpBtn_Click, null, 0, "sound002");
        m_GameRatingBtn = NGUICustomTools.SetButton(m_BaseGUI, "GameRatingBtn", OnGameRatingBtn_Click, null, 700, "sound002");

        // The on/off check boxes get no click handler from SetButton; the state change callbacks
        // set below do the work.
        NGUICustomTools.SetButton(m_BaseGUI, "MusicOnOffBtn", null, null, 0, "sound002");
        m_pMusicCheckBox = NGUICustomTools.GetChild<NGUICheckBox>(m_BaseGUI, "MusicOnOffBtn");
        m_pMusicCheckBox.OnStateChangeCallBack = OnMusicOnOffBtn_Click;

        NGUICustomTools.SetButton(m_BaseGUI, "SoundOnOffBtn", null, null, 0, "sound002");
        m_pSoundCheckBox = NGUICustomTools.GetChild<NGUICheckBox>(m_BaseGUI, "SoundOnOffBtn");
        m_pSoundCheckBox.OnStateChangeCallBack = OnSoundOnOffBtn_Click;

        m_pMusicPrgBar = NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI, "MusicSlider");
        m_pMusicPrgBar.OnSliderChangeCallBack = OnMusicSlider_Change;
        // Matches the 0 to 10 clamp in SetMusicVolume.
        m_pMusicPrgBar.SetRange(0, 10);

        m_pSoundPrgBar = NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI, "SoundSlider");
        m_pSoundPrgBar.OnSliderChangeCallBack = OnSoundSlider_Change;
        m_pSoundPrgBar.SetRange(0, 10);

        NGUICustomTools.SetButton(m_BaseGUI, "APNOnOffBtn", null, null, 0, "sound002");
        m_pPushNotificationCheckBox = NGUICustomTools.GetChild<NGUICheckBox>(m_BaseGUI, "APNOnOffBtn");
        m_pPushNotificationCheckBox.OnStateChangeCallBack = OnPushNotificationOnOffBtn_Click;

        m_PushNotificationSettingBtn = NGUICustomTools.SetButton(m_BaseGUI, "APNBtn", OnPushNotificationSettingBtn_Click, null, 1403, "sound002");
        

        m_VersionLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "VersionLab");

        m_PhoneLanguageLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "PhoneLanguageLab");
        // Show fills in this label's text, but it stays hidden.
        m_PhoneLanguageLab.SetVisible(false);

        NGUICustomTools.SetLabel(m_BaseGUI, "MusicIconLab", 701);
        NGUICustomTools.SetLabel(m_BaseGUI, "SoundIconLab", 702);

        NGUICustomTools.SetLabel(m_BaseGUI, "APNIconLab", 1401);
        NGUICustomTools.SetLabel(m_BaseGUI, "APNDescLab", 1402);
        #endregion

        CreateLanguageOption();
        InitTitle();

        // Must follow the widget lookups above, because the setters it calls write to the sliders
        // and check boxes. The Hide after it closes the page and also saves the state.
        SetSwitchStateForFirstLoad();
        Hide();

        EnalbeFadeEffect(true);
    }
    private void InitTitle()
    {
        m_TitleBar = new cUIPackageTitle();
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 710);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }
    #region 更新系統設定
    public void LoadSystemSetting()
    {
        // Loading comes first so that, on the first call, Initialize applies the stored values to
        // the widgets; when already initialized, only the fields are refreshed.
        LoadSetting();
        if (!IsInitialize()) this.Initialize();
    }
    /// <summary> 重新設定各項開關狀態</summary>
    private void SetSwitchStateForFirstLoad()
    {
        // SetMusicVolume turns music on whenever the volume is above 0, so a stored off state
        // needs SetMusicOn(false) after it to mute again while keeping the stored volume. For
        // example, off with volume 6 leaves the slider at 6, the box unchecked and the app volume
        // at 0.
        if (m_bMusicOn == false)
        {
            //關閉背景音樂
            SetMusicVolume(m_MusicVolume);
            SetMusicOn(false);
        }
        else
        {
            SetMusicVolume(m_MusicVolume);
        }

        if (m_bSoundOn == false)
        {
            //關閉音效
            SetSoundVolume(m_SoundVolume);
            SetSoundOn(false);
        }
        else
        {
            SetSoundVolume(m_SoundVolume);
        }

        // Only the off state is pushed to the check box; when on, the box keeps the state the
        // prefab gives it.
        if (m_bPushNotificationOn == false)
        {
            SetPushNotificationOn(false);
        }
    }
    private void SaveSetting()
    {
        GameSystemData kGameSystemData = Project1App.GetGameSystemData();
        // Without system data nothing is written and SaveData is not called.
        if (kGameSystemData == null) return;

        //音量設定
        kGameSystemData.bMusicMute = (m_bMusicOn == false);
        kGameSystemData.MusicVol = m_MusicVolume;

        //音效設定
        kGameSystemData.bSoundMute = (m_bSoundOn == false);
        kGameSystemData.SoundVol = m_SoundVolume;

        //推播設定
        kGameSystemData.bPushNotificationOn = m_bPushNotificationOn;

        Project1App.SaveData();
    }
    private void LoadSetting()
    {
        GameSystemData kGameSystemData = Project1App.GetGameSystemData();
        // Without system data the field defaults stay: music and sound on at volume 5,
        // notifications on.
        if (kGameSystemData == null) return;

        m_bMusicOn = (kGameSystemData.bMusicMute == false);
        m_MusicVolume = kGameSystemData.MusicVol;

        m_bSoundOn = (kGameSystemData.bSoundMute == false);
        m_SoundVolume = kGameSystemData.SoundVol;

        m_bPushNotificationOn = kGameSystemData.bPushNotificationOn;

        Debug.Log("讀入音效設定: MusicOn[" + m_bMusicOn + "] SoundOn[" + m_bSoundOn + "]");
        Debug.Log("讀入推播設定: PushNotificationOn[" + m_bPushNotificationOn + "]");
    }
    #endregion

    #region 顯示
    public override void Show()
    {
        base.Show();

        //遊戲版號
        m_VersionLab.Text = string.Format("Ver.{0}", Project1ConfigReader.ClientVersion);

        //取得系統的語言 UnityEngine.SystemLanguage
        UnityEngine.SystemLanguage thisSystemLanguage = UnityEngine.Application.systemLanguage;
        m_PhoneLanguageLab.Text = string.Format("系統語言:{0}", thisSystemLanguage);

        bool bDoNotShowGameRatingBtn = false;
        S_PackingInfo kPackingInfo = PackingInfoMgr.GetNowPackingInfo();
        // With no packing info the rating button keeps its previous visibility; otherwise it shows
        // only when a store URL or app ID is non-empty.
        if (kPackingInfo != null)
            m_GameRatingBtn.SetVisible((!bDoNotShowGameRatingBtn) && (kPackingInfo.GooglePlayStoreURL.Length > 0 || kPackingInfo.AppleyiTuneAppID.Length > 0));
    }
    public virtual void Show_ForReturn()
    {
        // Used when coming back to this page: selects the previous-page fade-in and reopens the
        // function bar for this page's function.
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }
    public override void Hide()
    {
        base.Hide();
        // Every hide persists the current switches and volumes, including the hide at the end of
        // Initialize.
        this.SaveSetting();
    }
    #endregion

    #region ChangePackageTitleParentOnUI & ChangePackageTitleParentOutUI
    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }
    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }
    #endregion

    #region OnDeviceReturnBtnPress
    public override bool OnDeviceReturnBtnPress()
    {
        // Back navigation goes to the system main page; returning true reports the press as
        // handled.
        UI_SystemMain.Instance.Show_ForReturn();
        return true;
    }
    #endregion

    #region 系統設定
    public void SetMusicVolume(int Value)
    {
        // Out-of-range steps are clamped. The down button at 0 asks for -1, which stays at 0 with
        // music off; the up button at 10 stays at 10.
        m_MusicVolume = Mathf.Clamp(Value, 0, 10);
        m_bMusicOn = (m_MusicVolume > 0);

        //重新設定值
        Value = m_MusicVolume;

        m_pMusicPrgBar.SetValue(Value);

        //因為會馬上就改變主控的狀態
        //所以必須先改變slider的值再檢查OnOff狀態
        //用到yield有噁心的吸附出現
        m_pMusicCheckBox.SetChecked(m_bMusicOn);

        // Step 7 gives an app volume of 0.7.
        Project1App.instance.SetBGMusicVolume(Value / 10.0f);
    }
    public void SetMusicOn(bool bValue)
    {
        m_bMusicOn = bValue;

        // Turning off mutes the app but leaves m_MusicVolume untouched, so turning on again
        // restores the previous step through SetMusicVolume. If that step is 0, music stays off
        // and the box is unchecked again.
        if (m_bMusicOn == false)
        {
            Project1App.instance.SetBGMusicVolume(0);
            m_pMusicCheckBox.SetChecked(bValue);
            return;
        }

        SetMusicVolume(m_MusicVolume);
    }
    public bool GetMusicOn()
    {
        return m_bMusicOn;
    }
    //---------------------------
    public void SetSoundVolume(int Value)
    {
        m_SoundVolume = Mathf.Clamp(Value, 0, 10);
        m_bSoundOn = (m_SoundVolume > 0);

        //重新設定值
        Value = m_SoundVolume;

        m_pSoundPrgBar.SetValue(Value);

        //因為會馬上就改變主控的狀態
        //所以必須先改變slider的值再檢查OnOff狀態
        //用到yield有噁心的吸附出現
        m_pSoundCheckBox.SetChecked(m_bSoundOn);

        Project1App.instance.SetEffectSoundVolume(Value / 10.0f);
    }
    public void SetSoundOn(bool bValue)
    {
        m_bSoundOn = bValue;

        if (m_bSoundOn == false)
        {
            Project1App.instance.SetEffectSoundVolume(0);
            m_pSoundCheckBox.SetChecked(bValue);
            return;
        }

        SetSoundVolume(m_SoundVolume);
    }
    public bool GetSoundOn()
    {
        return m_bSoundOn;
    }
    //---------------------------
    public void SetPushNotificationOn(bool bValue)
    {
        m_bPushNotificationOn = bValue;

        // Only turning off touches the check box; turning on just records the flag, which
        // SaveSetting persists on Hide.
        if (m_bPushNotificationOn == false)
        {
            m_pPushNotificationCheckBox.SetChecked(bValue);
            return;
        }
    }
    public bool GetPushNotificationOn()
    {
        return m_bPushNotificationOn;
    }
    #endregion

    #region 事件
    private void OnMusicDownBtn_Click(NGUIElement Element, object UserData)
    {
        SetMusicVolume(m_MusicVolume - 1);
    }
    private void OnMusicUpBtn_Click(NGUIElement Element, object UserData)
    {
        SetMusicVolume(m_MusicVolume + 1);
    }
    private void OnMusicOnOffBtn_Click(NGUIElement Element, object UserData)
    {
        // The check box has already changed state, so its new value is the requested on/off.
        SetMusicOn(m_pMusicCheckBox.IsChecked());
    }
    private void OnMusicSlider_Change(NGUIElement Element, object UserData)
    {
        // The first change event only sets the flag and is otherwise ignored; later events convert
        // the slider value.
        if (m_bMusicPrgBarHasShow == false)
        {
            m_bMusicPrgBarHasShow = true;
            return;
        }


        NGUIProgressBar pPediaPrgbar = Element as NGUIProgressBar;

        // The slider value is scaled by 10 and later truncated. A value of 0.75 gives 7.5, which
        // differs from a stored 7 and calls SetMusicVolume(7); exactly 7.0 against a stored 7 is
        // skipped.
        float fValue = pPediaPrgbar.GetSliderValue() * 10.0f;

        if (fValue != m_MusicVolume)
        {
            SetMusicVolume((int)fValue);
        }
    }
    //---------------------------
    private void OnSoundDownBtn_Click(NGUIElement Element, object UserData)
    {
        SetSoundVolume(m_SoundVolume - 1);
    }
    private void OnSoundUpBtn_Click(NGUIElement Element, object UserData)
    {
        SetSoundVolume(m_SoundVolume + 1);
    }
    private void OnSoundOnOffBtn_Click(NGUIElement Element, object UserData)
    {
        SetSoundOn(m_pSoundCheckBox.IsChecked());
    }
    //---------------------------
    private void OnPushNotificationOnOffBtn_Click(NGUIElement Element, object UserData)
    {
        SetPushNotificationOn(m_pPushNotificationCheckBox.IsChecked());
    }
    private void OnPushNotificationSettingBtn_Click(NGUIElement Element, object UserData)
    {
        // Opens the push notification setting page, tagged with ENUM_Function.SystemSound.
        UI_PushNotificationSetting.Instance.SetShowPushNotificationSetting(ENUM_Function.SystemSound);
    }
    //---------------------------
    private void OnSoundSlider_Change(NGUIElement Element, object UserData)
    {
        // Same first-event skip and scaling as the music slider.
        if (m_bSoundPrgBarHasShow == false)
        {
            m_bSoundPrgBarHasShow = true;
            return;
        }


        NGUIProgressBar pPediaPrgbar = Element as NGUIProgressBar;

        float fValue = pPediaPrgbar.GetSliderValue() * 10.0f;

        if (fValue != m_SoundVolume)
        {
            SetSoundVolume((int)fValue);
        }
    }
    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        // The title bar's back button behaves like the device back button.
        OnDeviceReturnBtnPress();
    }
    private void OnGameRatingBtn_Click(NGUIElement Element, object UserData)
    {
        UI_FunctionBar.Instance.ShowGameRatingUI();
    }
    #endregion

    #region 語系
    void CreateLanguageOption()
    {
        //指定選項清單       
        m_SortOptions = new List<cSelectOption>();
        cSelectOption.Create(m_SortOptions, GameDataDB.StrID(681), ENUM_LanguageType.TraditionalChinese);
        cSelectOption.Create(m_SortOptions, GameDataDB.StrID(682), ENUM_LanguageType.SimplifiedChinese);
        cSelectOption.Create(m_SortOptions, GameDataDB.StrID(683), ENUM_LanguageType.English);
        // Marks the option matching the current language as default and shows the first default
        // option on the button. If no option is default, the button text is left as is.
        foreach (cSelectOption pSelectOption in m_SortOptions)
        {
            ENUM_LanguageType lanType = (ENUM_LanguageType)((int)pSelectOption.UserData);

            if (lanType == Project1App.m_CurrentLanguage)
            {
                pSelectOption.DefaultOption = true;
            }

            if (pSelectOption.DefaultOption)
            {
                m_LanguageOptionBtn.Text = pSelectOption.Name;
                break;
            }
        }
    }

    void OnLanguageBtn_Click(NGUIElement Element, object UserData)
    {
        UI_SelectBox.Instance.ShowOption(m_SortOptions, CB_SelectOptoin);
    }
    void CB_SelectOptoin(cSelectOption pOption)
    {
        if (null == pOption)
        {
            Debug.LogWarning("沒有任何語系被選到 ");
            return;
        }
        if (null == pOption.UserData)
        {
            Debug.LogWarning("選到的選項沒有指定代表的語系");
            return;
        }

        // The button text changes before the same-language check, so reselecting the current
        // language only refreshes the label.
        m_LanguageOptionBtn.Text = pOption.Name;

        ENUM_LanguageType newLan = (ENUM_LanguageType)((int)pOption.UserData);
        if (newLan == Project1App.m_CurrentLanguage)
        {
            //是一樣的不切換
            return;
        }

        //執行切換
        SetLanguage(newLan);
    }

    //ENUM_LanguageType: 根據 ENUM_LanguageType 的定義
    public static void SetLanguage(ENUM_LanguageType emType)
    {
        // _Begin and _MAX are exclusive bounds; values at or outside them are ignored and nothing
        // changes.
        if ((int)ENUM_LanguageType._Begin >= (int)emType || (int)ENUM_LanguageType._MAX <= (int)emType)
        {
            return;
        }
        Project1App.m_CurrentLanguage = emType;
        // The new language is saved before ChangeLanguage runs.
        Project1App.instance.SaveSetting();
        Project1App.instance.ChangeLanguage();
    }
    #endregion
}
