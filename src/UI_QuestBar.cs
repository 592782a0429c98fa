/*
 * Runs a single shared side panel that lists quest slots picked by a quest-bar filter, shows a
 * daily-target treasure progress bar with its treasure slots, and slides in or out when its side
 * button is pressed. Initialize finds and wires the child widgets once. Show and RefreshUI both
 * rebuild through ShowQuestBar, which fills the list and then updates the reward icon, the
 * treasure bar and the "all quests done" view. Slot effects are turned on by Show and turned off
 * by Hide, by ReleaseUI and when the panel slides out. m_bUIShow and m_bOnMoving are shared by
 * SetSideVisible and its tween callback, so a second slide cannot start while one is running.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;

using GameFramework;
using UnityEngine;

public class UI_QuestBar : NGUIChild
{
    /// <summary>
    /// Creates the instance on first access through the private constructor, which passes the
    /// prefab name to the base class.
    /// </summary>
    public static UI_QuestBar Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_QuestBar();

            return _instance;
        }
    }
    
    private UI_QuestBar() : base(GUI_PREFAB_PATH) {}

    const string GUI_PREFAB_PATH = "QuestBarGUI";

    /// <summary>
    /// Treasure sprites are numbered from "Treasure1", so grid child 0 maps to Treasure1, child 1
    /// to Treasure2, and so on.
    /// </summary>
    const int TREASURE_START_NUMBER = 1;

    private static UI_QuestBar _instance = null;

    private NGUISprite m_ArrowIcon = null;
    private NGUISprite m_NewIcon = null;

    private bool m_bOnMoving = false;
    /// <summary>
    /// Slide distance, set in Initialize to the background width minus the width of the side
    /// button's collider. For example, a 400-wide background and a 60-wide collider give a 340
    /// slide, which leaves a strip as wide as the button.
    /// </summary>
    private float m_movingWidth = 0.0f;

    private NGUILabel m_PercentLabel = null;
    private UnityEngine.GameObject m_dailyTargetTreasureGrid = null;
    private NGUIProgressBar m_FinishProgressBar = null;

    //已完成所有任务的整体视图
    private UnityEngine.GameObject m_FinishAllQuestView = null;   
    T_UISlotContainer<cUIQuestBarSlot> m_QuestContainer = new T_UISlotContainer<cUIQuestBarSlot>();
    //该类定了相应的筛选规则
    FilterRule_Quest m_QuestData = new FilterRule_Quest();
    //滑动效果
    NGUISlideEffect m_Effect1 = new NGUISlideEffect();

    /// <summary>
    /// Whether the panel is slid in. It changes only in SideBtn_MoveCB, when a slide finishes.
    /// </summary>
    private bool m_bUIShow = true;

    private List<cUIDailyTargetTreasure> m_dailyTargetTreasures = new List<cUIDailyTargetTreasure>();

    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        m_QuestContainer.InitContainer(m_BaseGUI, "QuestBarListPlane(ClippedView)", "QuestBarListGrid", "QuestBarSlot", 3);

        NGUICustomTools.SetButton(m_BaseGUI, "SideBtn", OnSideBtn_Click, null, 0, "sound002");

        m_ArrowIcon = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "ArrowIcon");

        m_NewIcon = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "NewIcon");

        var bgPlane = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "QuestBarBackground");

        var sideBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "SideBtn");

        m_movingWidth = bgPlane.GetWidth() - sideBtn.GetComponent<UnityEngine.BoxCollider>().size.x;

        var titleLabel = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "TitleLabel");
        titleLabel.Text = GameDataDB.StrID(2904);

        var dailyTargetTreasurePrefab = NGUICustomTools.GetGameObject(m_BaseGUI, "DailyTargetTreasure", true);
        // Grid下当前所有宝袋，添加UI Slot并挂在宝袋下。
        m_dailyTargetTreasureGrid = NGUICustomTools.GetGameObject(m_BaseGUI, "DailyTargetTreasureGrid", true);
        // The count is read before any clones are added, so the loop runs once for each original
        // grid child and does not grow as clones are added.
        int amount = m_dailyTargetTreasureGrid.transform.childCount;
        m_dailyTargetTreasures.Clear();
        for (int i = 0; i < amount; i++)
        {
            var dailyTargetTreasureGO = NGUITools.AddChild(m_dailyTargetTreasureGrid, dailyTargetTreasurePrefab);

            cUIDailyTargetTreasure dailyTargetTreasure = new cUIDailyTargetTreasure();
            
            // The lookup searches the whole GUI. If a TreasureN sprite is missing, the added clone
            // gets no slot, so the list can hold fewer entries than amount, and later list
            // positions differ from the i passed to Init.
            var dailyTargetTreasureNGUISprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "Treasure" + (TREASURE_START_NUMBER + i));
			if (dailyTargetTreasureNGUISprite == null) {
				continue;
			}

            dailyTargetTreasure.Init(dailyTargetTreasureGO, i, dailyTargetTreasureNGUISprite);

            m_dailyTargetTreasures.Add(dailyTargetTreasure);

            // The placeholder sprite is destroyed after it has been handed to Init.
            UnityEngine.Object.Destroy(dailyTargetTreasureNGUISprite.GetGameObject());
        }

        // The template is destroyed only after every clone has been made from it.
        UnityEngine.Object.Destroy(dailyTargetTreasurePrefab);

        m_PercentLabel = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "PercentLabel");

        m_FinishProgressBar = NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI, "FinishProgressBar");
        // The range of 0 to 100 matches the percentage that ShowTreasureBar passes in.
        m_FinishProgressBar.SetRange(0, 100);

        m_FinishAllQuestView = NGUICustomTools.GetGameObject(m_BaseGUI, "FinishAllQuestView", true);

        var finishQuestLab = NGUICustomTools.GetChild<NGUILabel>(m_FinishAllQuestView, "FinishQuestLab");
        finishQuestLab.Text = GameDataDB.StrID(2903);


        // The view starts hidden; ShowQuestBar decides its state from the slot count.
        m_FinishAllQuestView.SetActive(false);

        m_bUIShow = true;
        m_bOnMoving = false;
    }

    public override void ReleaseUI()
    {
        // Slot effects are switched off before the container releases its slots.
        ShowQuestEffect(false);
        m_QuestContainer.Release();

        base.ReleaseUI();
    }

    public override void Show()
    {
        base.Show();

        ShowQuestBar();


        ShowQuestEffect(true);
    }

    public override void Hide()
    {
        base.Hide();

        ShowQuestEffect(false);
    }

    public override void Update()
    {
        base.Update();

        // Only the slots currently shown are updated each frame.
        for (int i = 0, max = m_QuestContainer.GetShowCount(); i < max; i++)
        {
            var questBarSlot = m_QuestContainer.GetSlot(i);
            if (questBarSlot == null) {
                continue;
            }

            questBarSlot.Update();
        }
    }

    public void RefreshUI()
    {
        if (IsVisible() == false)
            return;

        ShowQuestBar();
    }

    private void ShowQuestBar()
    {
        var listFilter = new List<I_GameData>();

        // The flag is set before DoFilter so that the quest-bar selection is applied.
        m_QuestData.bQuestBar = true;
        m_QuestData.DoFilter(listFilter);

        m_QuestContainer.ShowGameList(listFilter, true);

        ShowCanFinishQuest();
        ShowTreasureBar();

        // The "all done" view appears only when the filter has produced no slots to show.
        m_FinishAllQuestView.SetActive(m_QuestContainer.GetShowCount() == 0);
    }

    private void ShowCanFinishQuest()
    {
        // The icon is hidden first, then shown at the first slot with a claimable reward, and the
        // loop stops there.
        m_NewIcon.SetVisible(false);

        for (int i = 0, max = m_QuestContainer.GetShowCount(); i < max; i++)
        {
            var questBarSlot = m_QuestContainer.GetSlot(i);
            if (questBarSlot == null) {
                continue;
            }

            if (questBarSlot.CanGetQuestReward())
            {
                m_NewIcon.SetVisible(true);
                break;
            }
        }
    }

    void ShowQuestEffect(bool bValue)
    {
        for (int i = 0, max = m_QuestContainer.GetShowCount(); i < max; i++)
        {
            var questBarSlot = m_QuestContainer.GetSlot(i);
            if (questBarSlot == null) {
                continue;
            }

            questBarSlot.ShowQuestEffect(bValue);
        }
    }

    public override bool OnDeviceReturnBtnPress()
    {
        return false;
    }

    public void GetSignInQuestReward(S_QuestPack questPack)
    {
        var serverTimeNow = Project1App.instance.GetServerTimeNow();
		// If the pack has expired, notice text 586 is shown and the list is refreshed; no request
		// is sent.
		if (questPack.DeadlineTime <= serverTimeNow) {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(586), 50, null, null);
            Instance.RefreshUI();

            return;
        }

        var questTmp = questPack.GetQuestTmp();
        if (questTmp != null)
        {
            var giftBoxTmp = GameDataDB.GiftBoxDB.GetData(questTmp.RewardGiftBoxID);
            if (giftBoxTmp != null)
            {
                // The request is stopped only when the gift box template exists and reports that
                // there is not room for one reward. A missing quest or gift box template still
                // lets the request go through.
                if (!giftBoxTmp.GiftBoxNeedSize_ForReward(1))
                    return;
            }
        }

        // The wait overlay is shown before the reward request is sent.
        UI_WaitRespone.Instance.Show();
        JsonSlot_Quest.GetQuestReward(questPack.QuestID);
    }

    private void OnSideBtn_Click(NGUIElement Element, object UserData)
    {
        // Asks for the opposite of the current state.
        SetSideVisible(m_bUIShow == false);
    }

    public void SetSideVisible(bool bShow)
    {
        // The call is ignored while a slide is running or when the panel is already in the
        // requested state.
        if (m_bOnMoving == true)
            return;

        if (m_bUIShow == bShow)
            return;

        m_Effect1.Clear();

        ENUM_MoveType moveType = ENUM_MoveType.LtoR;
        
        // A panel that is shown moves left to right to slide out; a hidden one moves right to left
        // to come back. This overwrites the starting value set above.
        if (m_bUIShow == true)
            moveType = ENUM_MoveType.LtoR;
        else
            moveType = ENUM_MoveType.RtoL;

        // Runs a 0.5-second EaseInOut move over m_movingWidth and calls SideBtn_MoveCB when it
        // ends.
        m_Effect1.AddMoveOut(0, m_BaseGUI, "QuestBar", moveType, m_movingWidth, 0.5f, 0.0f, false, UITweener.Method.EaseInOut, string.Empty, SideBtn_MoveCB);
        m_Effect1.RunSlideEffect(0, false);

        m_bOnMoving = true;
    }

    private void SideBtn_MoveCB(int ID)
    {
        // The state changes only after the tween finishes. When the panel is hidden, the arrow is
        // turned 180 degrees about Y so that it mirrors.
        m_bUIShow = !m_bUIShow;
        m_bOnMoving = false;

        if (m_bUIShow == true)
            m_ArrowIcon.gameObject.transform.localRotation = UnityEngine.Quaternion.Euler(0.0f, 0.0f, 0.0f);
        else
            m_ArrowIcon.gameObject.transform.localRotation = UnityEngine.Quaternion.Euler(0.0f, 180.0f, 0.0f);

        ShowQuestEffect(m_bUIShow);
    }

    public void DoSlideUI_ForUserGuide()
    {
        // This only slides the panel out; a panel that is already hidden is left alone.
        if (m_bUIShow == false)
            return;

        OnSideBtn_Click(null, null);
    }

    public void ShowTreasureReward(int index) {
        if (IsVisible() == false) {
            return;
        }
        // Indices outside the slot list are ignored.
        if (index >= m_dailyTargetTreasures.Count || index < 0) {
            return;
        }

        m_dailyTargetTreasures[index].ShowRewardUI();
    }

    private void ShowTreasureBar() {
        var finishPercent = Project1App.RoleSys().GetDailyTargetTreasureFinishPercent();
        // For example, 75 sets the label to "75%" and the bar to 75 of 100.
        m_PercentLabel.Text = string.Format("{0}%", finishPercent);

        m_FinishProgressBar.SetValue(finishPercent, false);

        foreach (var treasure in m_dailyTargetTreasures) {
            treasure.RefreshUI();
        }
    }

    /// <summary>
    /// ResetByOrder moves the database's ordered cursor back to the start, and each GetDataByOrder
    /// call steps it forward. Only templates of type DailyTarget are collected.
    /// </summary>
    private List<S_Quest_Tmp> GetDailyTargetQuests()
    {
        var questTmps = new List<S_Quest_Tmp>();

        var recordCount = GameDataDB.QuestDB.GetDataSize();
        GameDataDB.QuestDB.ResetByOrder();

        for (int i = 0; i < recordCount; i++)
        {
            var questTmp = GameDataDB.QuestDB.GetDataByOrder();
            if (questTmp.emQuestType != ENUM_QuestType.DailyTarget)
                continue;

            questTmps.Add(questTmp);
        }

        return questTmps;
    }
}
