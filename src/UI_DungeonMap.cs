/*
 * Drives the dungeon chapter map screen as a lazily created singleton. Initialize finds the map
 * objects and builds the slot container, the three function buttons and the mode choice panel, and
 * Show refreshes which chapter and stage are displayed. SetShowDungeonMap is the entry point after
 * login or after a battle. It runs a chain of checks, and the first check that takes over the
 * screen ends the call. The return flags raised by the Set methods are each consumed once by that
 * chain. Map guides are stored per stage ID in PlayerPrefs, where 999 marks a guide as already
 * shown.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using NGUITools = NGUITools;

using DG.Tweening;


public class UI_DungeonMap : NGUIChild
{
    const string GUI_PREFAB_PATH = "DungeonMapGUI";
    private static UI_DungeonMap _instance;

    private NGUISprite m_EffectPos;

    private NGUIButton m_PVPBtn;
    private NGUIButton m_ActiveBtn;
    private NGUIButton m_PetTraining; //寵物訓練按鈕
    private NGUISprite m_PetTrainingNewIcon;

    private GameObject m_ChoiceDungeonObj; //選擇噩夢或英雄本的UI
    private NGUISprite m_ChoiceDungeonBG;
    private cUIDungeonSlot m_LastChoiceDungeonSlot; //紀錄最後按下的關卡

    //Dungeon Slot Container
    private cUIDungeonSlotContainer m_DungeonSlotContainer = new cUIDungeonSlotContainer();

    //按鈕相關
    private cUIDungeonMapEasyTouch m_MapEsayTouch = new cUIDungeonMapEasyTouch();
    private BoxCollider m_UIDragScrollViewCollider;

    //關卡Box
    private List<cUIMapFuncSlot> m_MapFuncSlots = new List<cUIMapFuncSlot>(); //紀錄關卡功能按鈕

    //章節通關特效計時器
    private C_GameUpdateTimer m_ChapterUpdateTimer = new C_GameUpdateTimer();

    private UI_DungeonMap()
        : base(GUI_PREFAB_PATH)
    {

    }
    /// <summary>
    /// The screen is created on first read and then reused, so flags set before it is shown stay
    /// pending until the chain consumes them.
    /// </summary>
    public static UI_DungeonMap Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_DungeonMap();
            return _instance;
        }
    }

    /// <summary>
    /// Returns at once if already initialized. The container is cleared before Init, so setting up
    /// again after ReleaseUI starts from an empty slot list.
    /// </summary>
    public override void Initialize()
    {
        if (IsInitialize())
            return;
        base.Initialize();

        //特效
        m_EffectPos = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "EffectPos");

        NGUIPanel pClippedPanel = NGUICustomTools.GetChild<NGUIPanel>(m_BaseGUI, "MapPlane(ClippedView)");
        // Clips the scrolling map to a fixed 960 by 640 area.
        pClippedPanel.SetClippingSize(960, 640);

        //讀取關卡列表
        m_DungeonSlotContainer.Clear();
        m_DungeonSlotContainer.Init(m_BaseGUI, m_MapEsayTouch);

        Init_DungeonFuncBtn();

        //選擇噩夢 or 英雄本
        Init_ChoiceDungeonType();

        //Drag與按鈕結合功能 - Begin
        GameObject pUIDragScrollViewObj = NGUICustomTools.GetGameObject(m_BaseGUI, "MapTexture0", true);
        // Kept so that SetUIDragScrollViewColliderEnable can switch map dragging on or off.
        m_UIDragScrollViewCollider = pUIDragScrollViewObj.GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Clears both slot collections before the base release, so a later Initialize adds the three
    /// function slots again without duplicating them.
    /// </summary>
    public override void ReleaseUI()
    {
        m_DungeonSlotContainer.Clear();
        m_MapFuncSlots.Clear();
        base.ReleaseUI();
    }

    #region Com Back From 功能

    /// <summary>
    /// Each Set method below raises one of these flags. The matching Check method clears the flag
    /// when it acts, so each return is handled once.
    /// </summary>
    private bool m_bComeBackFromElitDungeon = false; //是否是從精英關卡戰鬥完後回來的
    private int m_ComeBackFromElitDungeonID = 0;     //是從那個精英關卡回來的

    private bool m_bComBackFromPVPDungeon = false; //是否是從PVP關卡戰鬥完後回來的
    private bool m_bComBackFromPetPVPDungeon = false; //是否是從PetPVP關卡戰鬥完後回來的

    //開新的章節
    private bool m_bChapterClear = false;       //這次回來的關卡，讓章節通關
    private bool m_bOnPlayChapterClear = false; //章節通關中
    private int m_FinishChapterNo;              //通關的章節

    /// <summary>
    /// Drops every pending return and stops any chapter-clear playback. Once m_bOnPlayChapterClear
    /// is false, Update no longer advances the timer, so the follow-up SetShowDungeonMap is never
    /// called. m_FinishChapterNo is not reset.
    /// </summary>
    public void InitComBackFrom()
    {
        m_bComeBackFromElitDungeon = false;
        m_ComeBackFromElitDungeonID = 0;
        m_bComBackFromPVPDungeon = false;
        m_bComBackFromPetPVPDungeon = false;
        m_bChapterClear = false;
        m_bOnPlayChapterClear = false;
    }

    #endregion

    private void Init_DungeonFuncBtn()
    {
        // Each entry pairs a slot subclass with a button name, a StrID value and a function name.
        // The order here is the order in which CheckGameOpenFunction visits the slots.
        Init_DungeonFuncBtn_AddNew(new cUIMapFuncSlot_PVP(), "PVPBtn", 348, "PVPMain");
        Init_DungeonFuncBtn_AddNew(new cUIMapFuncSlot_Active(), "ActiveBtn", 341, "CompaignMain");
        Init_DungeonFuncBtn_AddNew(new cUIMapFuncSlot_PetTraining(), "PetTrainingBtn", 1150, "PetTraining"); //寵物訓練按鈕 
    }

    private void Init_DungeonFuncBtn_AddNew(cUIMapFuncSlot pSlot , string BtnName , int StrID , string FunctionName)
    {
        //獲得遊戲物件
        GameObject pObj = NGUICustomTools.GetGameObject(m_BaseGUI, BtnName, true);
        // The slot is initialized before it is listed, so every slot the checks reach has already
        // been set up.
        pSlot.Init(pObj, StrID, FunctionName);

        m_MapFuncSlots.Add(pSlot);
    }

    /// <summary>
    /// 初始化選擇噩夢 or 英雄本
    /// </summary>
    private void Init_ChoiceDungeonType()
    {
        m_ChoiceDungeonObj = NGUICustomTools.GetGameObject(m_BaseGUI, "ChoiceDungeonType", true);
        // The UserData for each mode button is its dungeon type, and OnChoiceDungeonBtn_Click
        // casts it back to ENUM_DungeonType. The close button passes null.
        NGUICustomTools.SetButton(m_ChoiceDungeonObj, "ChoiceDungeonNormalBtn", OnChoiceDungeonBtn_Click, ENUM_DungeonType.Main, 1200, "sound002");
        NGUICustomTools.SetButton(m_ChoiceDungeonObj, "ChoiceDungeonHardBtn", OnChoiceDungeonBtn_Click, ENUM_DungeonType.Elite, 1201, "sound002");
        NGUICustomTools.SetButton(m_ChoiceDungeonObj, "ChoiceDungeonCloseBtn", OnChoiceDungeonCloseBtn_Click, null, 0, "sound002");
        // The panel and its background stay hidden until ShowDungeonTypeChoice(true, ...) is
        // called.
        m_ChoiceDungeonObj.SetActive(false);

        m_ChoiceDungeonBG = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "background_dungeonselect");
        m_ChoiceDungeonBG.SetVisible(false);
    }

    /// <summary>
    /// Checks run in priority order: the first-login bulletin, daily reward and commercial, then
    /// chapter clear, then returns from elite, PVP and PetPVP. The function bar opens the map only
    /// when every check returns false. For example, coming back from an elite stage that also
    /// cleared a chapter plays the clear first. Its timer later calls this method again, and if the
    /// first-login checks pass, the elite list opens next.
    /// </summary>
    public void SetShowDungeonMap()
    {
        if (UI_BillBoard.Instance.ShowBillBoardForFirstLogin()) //檢查是否要顯示Gatcha活動
            return;

        if (UI_RewardBar.Instance.ShowDailyRewardForFirstLogin()) //檢查是否要顯示每日登入
            return;

        if (UI_Commercial.Instance.ShowCommericalForFirstLogin()) //檢查是否顯示商業廣告
            return;
              
        if (CheckChapterClear()) //章節通關
            return;

        if (CheckComeBackFromElitDungeon()) //檢查是否從精英關卡回來
            return;

        if (CheckComeBackFromPVPDungeon()) //檢查是否是從PVP演出回來
            return;

        if (CheckComeBackFromPetPVPDungeon())
            return;

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public void SetUIDragScrollViewColliderEnable(bool value)
    {
        m_UIDragScrollViewCollider.enabled = value;
    }

    /// <summary>
    /// Slots are refreshed before CheckGameOpenFunction(true), which may show user guides, and the
    /// side bars are shown last.
    /// </summary>
    public override void Show()
    {
        base.Show();

        Show_DungeonInfo();

        CheckGameOpenFunction(true); //檢查功能開啟
        
        UI_RewardBar.Instance.ShowOnMapUI();
        UI_QuestBar.Instance.Show();
        UI_FunctionBar.Instance.Show();
    }

    /// <summary>
    /// Resets the map, registers touch callbacks, then refreshes the slots. Hide unregisters what
    /// this registers.
    /// </summary>
    void Show_DungeonInfo()
    {
        m_DungeonSlotContainer.ResetMap();
        m_MapEsayTouch.RegisterTouchCB();
        Refresh_DungeonInfo();
    }

    public override void Hide()
    {
        base.Hide();
        m_MapEsayTouch.UnRegiserTouchCB();

        UI_RewardBar.Instance.Hide();
        UI_QuestBar.Instance.Hide();
    }
   
    /// <summary>
    /// 更新地圖與關卡資訊
    /// </summary>
    public void Refresh_DungeonInfo()
    {
        //取得關卡最推進到的關卡
        int iMaxPassedNormalDungeonDBFID = Project1App.RoleSys().GetMaxPassedNormalDungeonDBFID();

        // A value of 0 means no normal stage has been passed yet, so chapter 1 is shown with stage
        // 101 and that stage's guide is checked.
        if (iMaxPassedNormalDungeonDBFID == 0) //還沒有打過任何關卡
        {
            //預設顯示第一章第一關
            m_DungeonSlotContainer.ShowDungeoSlot(1, 101);
            CheckMapGuide(101);
            return;
        }

        //進度章節
        S_Dungeon_Tmp pDungeonTemp = GameDataDB.DungeonDB.GetData(iMaxPassedNormalDungeonDBFID);
        if (pDungeonTemp == null)
        {
            UnityEngine.Debug.LogWarning("Refresh_DungeonInfo:無法取得最近通關關卡[" + iMaxPassedNormalDungeonDBFID + "]的樣版");
            return;
        }

        // Despite its name, bNextChapter becomes true only when the chapter's last stage is passed
        // and the container has no slots for the following chapter.
        bool bNextChapter = false;
        int iStartChapter = pDungeonTemp.ChNo;

        if (pDungeonTemp.bChFinish == true) //打完這個章節的最後一關了
        {
            if (m_DungeonSlotContainer.CheckDungeonSlots(iStartChapter + 1) == true) //確定有下一章節
                iStartChapter++;
            else
                bNextChapter = true;
        }

        // For example, if the passed stage has ChNo 2 and bChFinish set, chapter 3 is shown with
        // iNextDungeonDBFID when chapter 3 has slots. Otherwise chapter 2 is shown with 0. After
        // that, the mode panel is closed and the guide for the next stage is checked.
        if (bNextChapter == true) //這章就是最後一章
            m_DungeonSlotContainer.ShowDungeoSlot(iStartChapter, 0);
        else
            m_DungeonSlotContainer.ShowDungeoSlot(iStartChapter, pDungeonTemp.iNextDungeonDBFID);

        //預防在魔王相關按鈕都沒開啟的情況下，還有噩夢/英雄本的選單開啟
        ShowDungeonTypeChoice(false, null);

        //檢查教學關卡是否能秀出來
        CheckMapGuide(pDungeonTemp.iNextDungeonDBFID);
    }

    /// <summary>
    /// Always returns true after passing the back key to the logout check.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        UI_ILogin.Instance.CheckLogout(false);//自動處理Logout
        return true;
    }

    /// <summary>
    /// 進入關卡
    /// </summary>
    public void EnterDungeon(int DungeonDBFID, ENUM_Function emReturn)
    {
        Debug.Log("進入關卡:" + DungeonDBFID);
        // The enter screen opens only when the cost check passes, and that check already shows the
        // reason when it fails.
        if (CheckDungeonCost(DungeonDBFID) == false)
            return;

        UI_DungeonEnter.Instance.SetShowEnterdungeon(DungeonDBFID, emReturn);
    }
    /// <summary>
    /// GetFruitCost returns -1 for an unknown stage, which counts as a failure. Otherwise the
    /// player's AP must be at least the cost. For example, a cost of 6 with 5 AP formats 6 into
    /// text 356, opens the buy-AP prompt and returns false.
    /// </summary>
    public static bool CheckDungeonCost(int DungeonDBFID)
    {
        int iCostFruit = S_Dungeon_Tmp.GetFruitCost(DungeonDBFID);
        if (iCostFruit == -1)
        {
            Debug.LogWarning("CheckDungeonCost:關卡[" + DungeonDBFID + "]不存在");
            return false;
        }

        if (Project1App.RoleSys().GetRoleAPSP() < iCostFruit) //AP不足
        {
            string strMessage = string.Format(GameDataDB.StrID(356), iCostFruit);
            Project1App.instance.StoreSys.ShowBuyMoreAP(strMessage);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 檢查各按鈕是否該出現
    /// </summary>
    private void CheckGameOpenFunction(bool bShowUserGuide)
    {
        //顯示功能檢查
        UI_FunctionBar.Instance.CheckOpenFunction(bShowUserGuide);

        //個別功能檢查
        foreach (cUIMapFuncSlot pSlot in m_MapFuncSlots)
        {
            // The function bar is checked before the map's own slots. Each slot then updates its
            // enabled state and its new marker.
            pSlot.CheckFuncEnable(bShowUserGuide);
            pSlot.CheckNew();
        }
    }

    public override void Update()
    {
        base.Update();

        // The chapter-clear timer advances only while playback is flagged.
        if (m_bOnPlayChapterClear == true)
            UpdateChaterClearEffect();
    }

    /// <summary>
    /// 顯示選擇噩夢或是英雄本
    /// </summary>
    /// <param name="ChrNo"></param>
    public void ShowDungeonTypeChoice(int ChrNo)
    {
        // If the chapter has no choice node, the overload logs a warning and leaves the panel
        // visible with no remembered slot, so the mode buttons only log a warning.
        cUIDungeonSlot pSlot = m_DungeonSlotContainer.GetChChoiceNode(ChrNo);
        ShowDungeonTypeChoice(true, pSlot);
    }

    /// <summary>
    /// Hiding always forgets the remembered slot. Showing parents the slot's object under the panel
    /// at zero offset and remembers the slot for the mode buttons.
    /// </summary>
    public void ShowDungeonTypeChoice(bool bValue, cUIDungeonSlot pSlot)
    {
        m_ChoiceDungeonObj.SetActive(bValue);
        m_ChoiceDungeonBG.SetVisible(bValue); //背景

        if (bValue == false)
        {
            //關閉按鈕
            m_LastChoiceDungeonSlot = null;
            return;
        }

        if (pSlot == null)
        {
            //沒有傳入可用按鈕
            m_LastChoiceDungeonSlot = null;
            Debug.LogWarning("ShowDungeonTypeChoice:傳入的Slot是空的");
            return;
        }

        //顯示按鈕
        NGUICustomTools.AddGameObject(pSlot.GetGameObject(), m_ChoiceDungeonObj, Vector3.zero);

        //設定最後點擊的初始關卡
        m_LastChoiceDungeonSlot = pSlot;
    }

    /// <summary>
    /// 隱藏每個關卡的星星數
    /// </summary>
    /// <param name="bValue"></param>
    private void SetDungeonSlotStarLabVisible(bool bValue)
    {
        
    }

    private void OnPVPBtn_Click(NGUIElement Element, System.Object UserData)
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_PVPMain.Instance.GetFunction(), true);
    }

    private void OnActiveBtn_Click(NGUIElement Element, System.Object UserData)
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_CompaignMain.Instance.GetFunction(), true);
    }

    private void OnPetTrainingBtn_Click(NGUIElement Element, System.Object UserData)
    {
        UI_PetTraining.Instance.SetShowPetTraining();
    }

    /// <summary>
    /// Only the chapter of the remembered slot's stage is used: the list opens for that chapter in
    /// the type the button passed.
    /// </summary>
    private void OnChoiceDungeonBtn_Click(NGUIElement Element, System.Object UserData)
    {
        if (m_LastChoiceDungeonSlot == null)
        {
            Debug.LogWarning("OnChoiceDungeonBtn_Click:沒有選擇到任何章節");
            return;
        }

        ENUM_DungeonType pType = (ENUM_DungeonType)UserData; //取得噩夢or英雄本

        int DungeonDBFID = m_LastChoiceDungeonSlot.GetDungeonDBFID(); //從這個關卡開始

        S_Dungeon_Tmp pDungeonTemp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeonTemp == null)
        {
            Debug.LogWarning("OnChoiceDungeonBtn_Click:無法取得關卡[" + DungeonDBFID + "]的樣版");
            return;
        }

        //進入關卡中的選擇頁面
        UI_DungeonList.Instance.SetShowDungeonList(pDungeonTemp.ChNo, pType, 0);
    }

    private void OnChoiceDungeonCloseBtn_Click(NGUIElement Element, System.Object UserData)
    {
        ShowDungeonTypeChoice(false , null);
    }

    #region Chapter Clear

    /// <summary>
    /// Only records the request. The effect plays when SetShowDungeonMap reaches CheckChapterClear.
    /// </summary>
    public void SetChapterClear(int ChapterNo)
    {
        m_bChapterClear = true;
        m_FinishChapterNo = ChapterNo;
    }

    /// <summary>
    /// Consumes the flag, then shows the map through base.Show instead of Show, so the side bars
    /// are not shown and the function checks run without user guides. After that it plays effect
    /// 3030 at EffectPos and starts a 5-second timer.
    /// </summary>
    private bool CheckChapterClear()
    {
        if (m_bChapterClear == false)
            return false;
        m_bChapterClear = false;

        //new 一個UIDungeonMap出來
        base.Show();
        Show_DungeonInfo();

        CheckGameOpenFunction(false); //檢查功能開啟

        //播動畫
        C_ParticleEffect.CreateParticleOnUI(3030, m_BaseGUI, m_EffectPos.GetGameObject(), null);

        //開啟計時器
        m_ChapterUpdateTimer.InitTimer(5f); //特效播5秒鐘
        
        //章節通關中
        m_bOnPlayChapterClear = true;

        return true;
    }

    private void UpdateChaterClearEffect()
    {
        // UpdateTimer uses scaled Time.deltaTime, so the 5 seconds do not advance while timeScale
        // is 0.
        bool bResult = m_ChapterUpdateTimer.UpdateTimer(Time.deltaTime);
        if (bResult == false)
            return;
        
        //章節演出完成
        m_bOnPlayChapterClear = false;
        // The flag is already cleared, so the SetShowDungeonMap call below passes
        // CheckChapterClear and moves on to the later checks.
        Debug.LogWarning("關卡演出完成");

        //關卡要開始下一個迴圈
        SetShowDungeonMap();
    } 

    #endregion

    #region Mail From Elit Dungeon

    public void SetComeBackFromElitDungeon(int DungeonDBFID)
    {
        m_bComeBackFromElitDungeon = true;
        m_ComeBackFromElitDungeonID = DungeonDBFID;
    }

    /// <summary>
    /// Reopens the elite list for the stage's chapter. The flag is cleared and true is returned
    /// even when the template lookup fails, so the map is not opened in that case either.
    /// </summary>
    private bool CheckComeBackFromElitDungeon()
    {
        if (m_bComeBackFromElitDungeon == false)
            return false;

        //顯示噩夢的關卡列表
        S_Dungeon_Tmp pDungeonTemp = GameDataDB.DungeonDB.GetData(m_ComeBackFromElitDungeonID);
        if (pDungeonTemp != null)
            UI_DungeonList.Instance.SetShowDungeonList(pDungeonTemp.ChNo, ENUM_DungeonType.Elite, 0);
        else
            Debug.LogWarning("SetShowDungeonMap:無法取得DungeonID[" + m_ComeBackFromElitDungeonID + "]的樣版");

        m_bComeBackFromElitDungeon = false;
        m_ComeBackFromElitDungeonID = 0;
        return true;
    }

    #endregion

    #region Mail From PVP

    public void SetComeBackFromPVPDungeon()
    {
        m_bComBackFromPVPDungeon = true;
    }

    /// <summary>
    /// A PVP return opens the PVP challenge screen instead of the map.
    /// </summary>
    private bool CheckComeBackFromPVPDungeon()
    {
        if (m_bComBackFromPVPDungeon == false)
            return false;

        m_bComBackFromPVPDungeon = false;
        UI_PVPChallenge.Instance.SetShowPVPChallenge();
        return true;
    }

    #endregion

    #region Mail From PetPVP
    public void SetComeBackFromPetPVPDungeon()
    {
        m_bComBackFromPetPVPDungeon = true;
    }

    /// <summary>
    /// Shows the PetPVP target screen and passes the PVP main function to it.
    /// </summary>
    private bool CheckComeBackFromPetPVPDungeon()
    {
        if (m_bComBackFromPetPVPDungeon == false)
            return false;

        m_bComBackFromPetPVPDungeon = false;

        // 打完锦标赛回来，回到地图后显示锦标赛目标
        UI_PVPTargetPet.Instance.ShowPVPTargetPet(UI_PVPMain.Instance.GetFunction());
        return true;
    }

    #endregion

    #region USER GUIDE

    /// <summary>
    /// Unlike CheckMapGuide, this ignores stored guide state and play records. The guide template
    /// is looked up only to confirm it exists before the owning stage is found.
    /// </summary>
    public void ShowMapGuide(int MapGuideID)
    {
        //取得關卡教學物件
        S_UserGuide_Tmp pUserGuideTemp = GameDataDB.UserGuideDB.GetData(MapGuideID);
        if (pUserGuideTemp == null)
        {
            Debug.LogWarning("ShowMapGuide:無法取得UserGuide[" + MapGuideID + "]的樣版");
            return;
        }

        //取得關卡編號
        int iMapDungeonID = GetDungeonID_ByMapGuideID(MapGuideID);
        if (iMapDungeonID == 0)
        {
            Debug.LogWarning("ShowMapGuide:無法取得UserGuide[" + MapGuideID + "]可以對應的關卡編號");
            return;
        }

        OpenMapDungeonGuide(iMapDungeonID);
    }
    /// <summary>
    /// The guide opens only for a stage with no play record whose stored value is not 999. A key never
    /// written reads as 0, and ResetUserGuideData writes 0.
    /// </summary>
    private void CheckMapGuide(int DungeonID)
    {
        int iDungeonGuideReadValue = ReadMapUserGuide(DungeonID);

        if (Project1App.RoleSys().GetDungeonData_ByDungeonID(DungeonID) != null) //代表你打過，不需要教學
            return;

        if (iDungeonGuideReadValue == 999)
            return;

        // Opening the guide stores 999, so each stage shows its guide once until
        // ResetUserGuideData clears it.
        OpenMapDungeonGuide(DungeonID);
    }

    /// <summary>
    /// A guide object is attached only when the slot has none, so repeated calls do not stack
    /// objects. The value 999 is written whenever the slot is found, but not when any lookup fails.
    /// </summary>
    private void OpenMapDungeonGuide(int DungeonID)
    {
        //取得進入關卡樣版
        S_Dungeon_Tmp pDungeonTemp = GameDataDB.DungeonDB.GetData(DungeonID);
        if (pDungeonTemp == null)
        {
            Debug.LogWarning("OpenMapDungeonGuide:查不到DungeonID[" + DungeonID + "]的樣版");
            return;
        }

        cUIDungeonSlot pUIDungeonSlot = m_DungeonSlotContainer.GetUIDungeonSlot(DungeonID);
        if (pUIDungeonSlot == null)
        {
            Debug.LogWarning("ShowMapGuide:無法取得DungeonID[" + DungeonID + "]在地圖上顯示的Slot");
            return;
        }

        //代表物件不存在
        if (pUIDungeonSlot.IsUserGuideGameObjectExist() == false)
        {
            //取得教學樣版
            S_UserGuide_Tmp pUserGuideTemp = GameDataDB.UserGuideDB.GetData(pDungeonTemp.UserGuideID);
            if (pUserGuideTemp == null)
            {
                Debug.LogWarning("OpenMapDungeonGuide:無法取得UserGuide[" + pDungeonTemp.UserGuideID + "]的樣版");
                return;
            }

            GameObject pUserGuideObj = UI_UserGuide.CreateUserGuideGameObject(pUserGuideTemp);
            if (pUserGuideObj == null)
            {
                Debug.LogWarning("ShowMapGuide:無法產生教學元件[" + pUserGuideTemp.GUIName + "]");
                return;
            }

            pUIDungeonSlot.SetUserGuideGameObject(pUserGuideObj);
        }

        WriteMapUserGuide(DungeonID);
    }

    /// <summary>
    /// 取得關卡教學編號，對應的關卡編號，不是很有效率，只有在按到Guide按鈕時才被呼叫到
    /// </summary>
    /// <param name="MapGuideID"></param>
    /// <returns></returns>
    private int GetDungeonID_ByMapGuideID(int MapGuideID)
    {
        // This is a linear scan in table order. ResetByOrder must run first so that GetDataByOrder
        // starts at the first row. It returns the GUID of the first stage whose UserGuideID
        // matches, or 0 if none does.
        int DataSize = GameDataDB.DungeonDB.GetDataSize();
        GameDataDB.DungeonDB.ResetByOrder();                    

        for (int i = 0; i < DataSize ; i++)
        {
            S_Dungeon_Tmp pTemp = GameDataDB.DungeonDB.GetDataByOrder();
            if (pTemp == null)
                continue;

            if (pTemp.UserGuideID == MapGuideID)
                return pTemp.GUID;                     
        }

        return 0;
    }

    //重設教學關卡狀態
    public void ResetUserGuideData()
    {
        // Writes 0 for 20 keys, chapter times 100 plus stages 1 to 5: stages 101 to 105, 201 to
        // 205, 301 to 305 and 401 to 405. Keys for other stages keep their values.
        for (int i = 1; i <= 4; i++)
        {
            for (int j = 1; j <= 5; j++)
            {
                WriteMapUserGuide(i * 100 + j, 0);
            }
        }
        
    }

    /// <summary>
    /// 寫入教學狀態，使用PlayPrefs
    /// </summary>
    /// <param name="DungeonID"></param>
    /// <param name="iValue"></param>
    private void WriteMapUserGuide(int DungeonID, int iValue = 999)
    {
        // The key is MapDungeonGuide_ followed by the stage ID, for example MapDungeonGuide_101.
        // The default value 999 marks the guide as shown.
        PlayerPrefs.SetInt(string.Format("MapDungeonGuide_{0}", DungeonID), iValue);
    }

    private int ReadMapUserGuide(int DungeonID)
    {
        return PlayerPrefs.GetInt(string.Format("MapDungeonGuide_{0}", DungeonID), 0);
    } 

    #endregion
}
