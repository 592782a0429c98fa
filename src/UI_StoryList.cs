/*
 * Shows a scrollable list of story entries in a slot container, under a title bar whose back
 * button returns to the quest board. SetShowStory only opens the function bar. The list is built
 * in Show, and RefreshUI rebuilds it the same way. Each build fills a fresh list through the story
 * filter, shows it and scrolls to the last entry.
 */
using System.Collections.Generic;
using GameFramework;

public class UI_StoryList : NGUIChild
{
    private const string GUI_PREFAB_PATH = "StoryListGUI";
    private static UI_StoryList _instance;

    //UI Obj
    private T_UISlotContainer<cUIStoryListSlot> m_StoryContainer = new T_UISlotContainer<cUIStoryListSlot>();
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    //Data
    private FilterRule_Story m_StoryData = new FilterRule_Story();

    #region OnCreate
    UI_StoryList()
        :
    base(GUI_PREFAB_PATH)
    {

    }

    public static UI_StoryList Instance 
    {
        get
        {
            if(_instance == null)
            {
                _instance = new UI_StoryList();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {        
        if (IsInitialize())
            return;

        base.Initialize();
        
        m_StoryContainer.InitContainer(m_BaseGUI, "StoryListPlane(ClippedView)", "StoryListGrid", "StorySlot", 3);

        InitTitle();

        EnalbeFadeEffect(true);
    }

    public override void ReleaseUI()
    {
        // The slot container is released before the base class releases the GUI it was set up on.
        m_StoryContainer.Release();

        base.ReleaseUI();
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 564);
        m_TitleBar.SetPreBtn_CB(OnBackBtn_Click);
    }
    #endregion

    public void SetShowStory()
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public override void Show()
    {
        base.Show();

        ShowStoryList();
    }

    public void RefreshUI()
    {
        ShowStoryList();
    }

    private void ShowStoryList()
    {
        // A new list for each build, so entries from an earlier build never carry over.
        List<I_GameData> AllRewardBoxData = new List<I_GameData>();
        m_StoryData.DoFilter(AllRewardBoxData);

        m_StoryContainer.ShowGameList(AllRewardBoxData, true);
        // Focuses the last slot: with 12 entries, index 11 is passed along with the count of 12
        // and 5.
        m_StoryContainer.FocusOnSlot_ByVerical(AllRewardBoxData.Count, AllRewardBoxData.Count - 1, 5);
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
        // Device back and the title bar's back button both return to the quest board through
        // Show_ForReturn.
        UI_QuestMain.Instance.Show_ForReturn();        
        return true;
    }

    private void OnBackBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }
}
