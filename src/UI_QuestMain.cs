/*
 * Presents a quest menu board with four icon slots. Three of them open the quest package on the
 * main, extension or achievement list, and the fourth opens the story list. Each time the board is
 * shown, the three quest slots are checked against the quest package. A slot gets a new-icon when
 * its quest type has an accepted quest or one that can be accepted. The board is a lazily created
 * singleton reached through Instance.
 */
using UnityEngine;

public class UI_QuestMain : UI_IBoardView
{
    private const string GUI_PREFAB_PATH = "";
    private static UI_QuestMain _instance;

    #region OnCreate
    /// <summary>
    /// Private so that Instance is the only way to create the board.
    /// </summary>
    UI_QuestMain() : base(string.Empty) { }

    public static UI_QuestMain Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_QuestMain();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();
    }
    #endregion


    #region UI BoardView
    protected override void CreateBoardSlotData()
    {
        CreateSlotData(550, 562, "BoardBase_Icon1", OnMainQuest_Click);
        CreateSlotData(551, 563, "BoardBase_Icon40", OnExtensionQuest_Click);
        CreateSlotData(578, 579, "BoardBase_Icon39", OnAchievementQuest_Click);
        CreateSlotData(564, 565, "BoardBase_Icon24", OnStoryList_Click);
    }

    public override void Show()
    {
        base.Show();

        // Slot indices 0 to 2 follow the order of the first three CreateSlotData calls (main,
        // extension, achievement), and the story slot at index 3 gets no check.
        CheckQuestState(0, ENUM_QuestType.Main);
        CheckQuestState(1, ENUM_QuestType.Extension);
        CheckQuestState(2, ENUM_QuestType.Achievement);
    }

    private void CheckQuestState(int SlotPos, ENUM_QuestType emQuestType)
    {
        // Initializes the quest package on demand so its quest state can be read even before that
        // screen has been opened.
        if(!UI_QuestPackage.Instance.IsInitialize())
        {
            UI_QuestPackage.Instance.Initialize();            
        }

        bool IsHadAcceptingQuest = false;
        bool IsHadCanAcceptQuest = false;
        UI_QuestPackage.Instance.CheckQuestState(emQuestType, ref IsHadAcceptingQuest, ref IsHadCanAcceptQuest);

        // This step only ever sets the new-icon; nothing in this method removes it when both flags
        // are false.
        if (IsHadAcceptingQuest || IsHadCanAcceptQuest)
        {
            m_BoardView.SetSlot_NewIconName(SlotPos, "BoardBase_IconNew");
        }
    }

    private void OnMainQuest_Click(NGUIElement Element, object UserData)
    {
        UI_QuestPackage.Instance.SetShowQuest(ENUM_QuestType.Main, GetFunction());
    }

    private void OnExtensionQuest_Click(NGUIElement Element, object UserData)
    {
        UI_QuestPackage.Instance.SetShowQuest(ENUM_QuestType.Extension, GetFunction());
    }

    private void OnAchievementQuest_Click(NGUIElement Element, object UserData)
    {
        UI_QuestPackage.Instance.SetShowQuest(ENUM_QuestType.Achievement, GetFunction());
    }

    private void OnStoryList_Click(NGUIElement Element, object UserData)
    {
        UI_StoryList.Instance.SetShowStory();
    }
    #endregion
}
