using System.Collections.Generic;
using UnityEngine;
using GameFramework;

/// <summary>
/// 新手教學: shows a chain of S_UserGuide_Tmp pages over the screen. A page puts its guide
/// object (GUIName, an NGUI element under UserGuideUI) under "GuideRoot" and its texts Desc1 to
/// Desc10 one by one in "DescLab"; a tap on "NextBtn" goes on, and after the last text the page's
/// NextID follows. What was already shown is kept in PlayerPrefs.
/// </summary>
public class UI_UserGuide : NGUIChild
{
    private const string GUI_PREFAB_PATH = "UserGuideGUI";
    private const string PREFS_UI_GUIDE = "UserGuide_UI_{0}";
    private const string PREFS_FUNCTION_OPEN = "UserGuide_Function_{0}";
    private const int MAX_DESC_COUNT = 10;

    private static UI_UserGuide _instance = null;

    private GameObject m_GuideRoot = null;
    private GameObject m_BGObj = null;
    private NGUILabel m_DescLab = null;

    private S_UserGuide_Tmp m_NowGuide = null;
    private GameObject m_NowGuideObj = null;
    private List<string> m_Descs = new List<string>();
    private int m_DescIndex = 0;

    private UI_UserGuide() : base(GUI_PREFAB_PATH) { }

    public static UI_UserGuide Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_UserGuide();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize()) { return; }

        base.Initialize();

        m_GuideRoot = NGUICustomTools.GetGameObject(m_BaseGUI, "GuideRoot", true);
        m_BGObj = NGUICustomTools.GetGameObject(m_BaseGUI, "BG", true);
        m_DescLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "DescLab");
        NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "NextBtn", OnNextBtn_Click);
        Hide();
    }

    public override void Hide()
    {
        ClearGuideObj();
        m_NowGuide = null;
        base.Hide();
    }

    public override void ReleaseUI()
    {
        ClearGuideObj();
        m_NowGuide = null;
        base.ReleaseUI();
    }

    public override bool OnDeviceReturnBtnPress()
    {
        if (!IsVisible())
            return false;

        ShowNextDesc();
        return true;
    }

    /// <summary>
    /// 產生教學樣版指定的教學物件
    /// </summary>
    public static GameObject CreateUserGuideGameObject(S_UserGuide_Tmp pUserGuideTemp)
    {
        if (pUserGuideTemp == null)
            return null;

        return NGUIGenerator.GetUIGameObject(pUserGuideTemp.GUIName);
    }

    /// <summary>
    /// 介面開啟時的教學. bFirstTimeOnly: only when this screen's guide was never shown (the first
    /// time guide, FirstTimeID); false is the help button and shows its guide (UserGuideID).
    /// </summary>
    public void ShowUserGuide_ForUIOpen(string UIName, bool bFirstTimeOnly)
    {
        S_UserGuideUIMapping_Tmp pMapping = GetUIMapping(UIName);
        if (pMapping == null)
            return;

        if (bFirstTimeOnly == false)
        {
            ShowGuide(pMapping.UserGuideID);
            return;
        }

        string Key = string.Format(PREFS_UI_GUIDE, pMapping.GUID);
        if (PlayerPrefs.GetInt(Key, 0) != 0)
            return;

        // 第一次準備進入關卡時: once the player has played that stage, the guide is not needed
        if (pMapping.CheckDungeonID > 0 &&
            Project1App.RoleSys().GetDungeonData_ByDungeonID(pMapping.CheckDungeonID) != null)
            return;

        PlayerPrefs.SetInt(Key, 1);
        ShowGuide(pMapping.FirstTimeID);
    }

    /// <summary>
    /// 目前開啟中介面的教學 (the first visible screen that has a guide)
    /// </summary>
    public void ShowUserGuide_ForUIOpen(bool bFirstTimeOnly)
    {
        foreach (IChildGUI gui in GUIManager.instance.GetAllGUI())
        {
            if (gui == this || !gui.IsVisible())
                continue;

            if (GetUIMapping(gui.UIName()) == null)
                continue;

            ShowUserGuide_ForUIOpen(gui.UIName(), bFirstTimeOnly);
            return;
        }
    }

    /// <summary>
    /// 功能第一次開啟時的教學 (S_FunctionSwitch_Tmp.FirstOpenUserGuide), only once per function
    /// </summary>
    public void ShowUserGuide_ForGameFuncitonOpen(string FunctionName)
    {
        if (CheckFunctionHasOpened_ForUserGuide(FunctionName))
            return;

        S_FunctionSwitch_Tmp pFunction = UI_FunctionBar.GameFunctionSwitchTmp(FunctionName);
        if (pFunction == null)
            return;

        PlayerPrefs.SetInt(string.Format(PREFS_FUNCTION_OPEN, FunctionName), 1);

        if (pFunction.FirstOpenUserGuide > 0)
            ShowGuide(pFunction.FirstOpenUserGuide);
    }

    /// <summary>
    /// 功能開啟的教學是否已經顯示過
    /// </summary>
    public bool CheckFunctionHasOpened_ForUserGuide(string FunctionName)
    {
        return PlayerPrefs.GetInt(string.Format(PREFS_FUNCTION_OPEN, FunctionName), 0) != 0;
    }

    /// <summary>
    /// 重置教學, bClearRecord also forgets which guides were shown
    /// </summary>
    public void ResetUserGuideData(bool bClearRecord)
    {
        if (IsVisible())
            Hide();

        if (bClearRecord == false)
            return;

        int Size = GameDataDB.UserGuideUIMappingDB.GetDataSize();
        GameDataDB.UserGuideUIMappingDB.ResetByOrder();
        for (int i = 0; i < Size; ++i)
        {
            S_UserGuideUIMapping_Tmp pMapping = GameDataDB.UserGuideUIMappingDB.GetDataByOrder();
            if (pMapping != null)
                PlayerPrefs.SetInt(string.Format(PREFS_UI_GUIDE, pMapping.GUID), 0);
        }

        Size = GameDataDB.FunctionSwitchDB.GetDataSize();
        GameDataDB.FunctionSwitchDB.ResetByOrder();
        for (int i = 0; i < Size; ++i)
        {
            S_FunctionSwitch_Tmp pFunction = GameDataDB.FunctionSwitchDB.GetDataByOrder();
            if (pFunction != null)
                PlayerPrefs.SetInt(string.Format(PREFS_FUNCTION_OPEN, pFunction.Name), 0);
        }
    }

    private S_UserGuideUIMapping_Tmp GetUIMapping(string UIName)
    {
        if (string.IsNullOrEmpty(UIName))
            return null;

        int Size = GameDataDB.UserGuideUIMappingDB.GetDataSize();
        GameDataDB.UserGuideUIMappingDB.ResetByOrder();
        for (int i = 0; i < Size; ++i)
        {
            S_UserGuideUIMapping_Tmp pMapping = GameDataDB.UserGuideUIMappingDB.GetDataByOrder();
            if (pMapping != null && pMapping.Name == UIName)
                return pMapping;
        }
        return null;
    }

    private void ShowGuide(int UserGuideID)
    {
        S_UserGuide_Tmp pGuide = GameDataDB.UserGuideDB.GetData(UserGuideID);
        if (pGuide == null)
        {
            if (UserGuideID > 0)
                Debug.LogWarning("ShowGuide:無法取得UserGuide[" + UserGuideID + "]的樣版");
            Hide();
            return;
        }

        Show();
        ClearGuideObj();

        m_NowGuide = pGuide;
        m_NowGuideObj = CreateUserGuideGameObject(pGuide);
        if (m_NowGuideObj != null)
            NGUICustomTools.AddGameObject(m_GuideRoot, m_NowGuideObj, Vector3.zero);

        // UseBG: the text is shown on its own background, apart from what it points at
        m_BGObj.SetActive(pGuide.UseBG != 0);

        m_Descs.Clear();
        string[] Descs = { pGuide.Desc1, pGuide.Desc2, pGuide.Desc3, pGuide.Desc4, pGuide.Desc5,
                           pGuide.Desc6, pGuide.Desc7, pGuide.Desc8, pGuide.Desc9, pGuide.Desc10 };
        for (int i = 0; i < MAX_DESC_COUNT; ++i)
        {
            if (string.IsNullOrEmpty(Descs[i]) == false)
                m_Descs.Add(Descs[i]);
        }

        m_DescIndex = 0;
        m_DescLab.Text = (m_Descs.Count > 0) ? m_Descs[0] : string.Empty;
    }

    private void ShowNextDesc()
    {
        if (m_NowGuide == null)
        {
            Hide();
            return;
        }

        ++m_DescIndex;
        if (m_DescIndex < m_Descs.Count)
        {
            m_DescLab.Text = m_Descs[m_DescIndex];
            return;
        }

        // 這頁說完, 接下一頁或結束
        ShowGuide(m_NowGuide.NextID);
    }

    private void ClearGuideObj()
    {
        if (m_NowGuideObj != null)
        {
            Object.Destroy(m_NowGuideObj);
            m_NowGuideObj = null;
        }
    }

    private void OnNextBtn_Click(NGUIElement Element, System.Object UserData)
    {
        ShowNextDesc();
    }
}
