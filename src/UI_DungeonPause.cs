/*
 * Runs the in-dungeon pause screen as a singleton. Show freezes game time with timeScale 0, stops
 * camera shake, records the real start time and locks buttons. Hide sets timeScale back to 1,
 * unlocks buttons and reports the paused milliseconds only if the screen was visible. The buttons
 * use the ignore-lock setup, so they still respond while the lock is on.
 */
using UnityEngine;
using GameFramework;
using NGUITools = NGUITools;

public class UI_DungeonPause : NGUIChild
{
    const string GUI_PREFAB_PATH = "DungeonPauseGUI";
    private static UI_DungeonPause _instance;

    private NGUIButton m_pMusicBtn; //是否開啟背景音樂
    private NGUIButton m_pSoundBtn; //是否開啟音效

    /// <summary>
    /// Keys into m_TextMapping for the three drop labels, passed as int values 0, 1 and 2.
    /// </summary>
    private enum StrID
    {
        GiftBox,    //禮物盒
        Stone,      //強化石
        Money,      //金錢
    }

    /// <summary>
    /// Read from realtimeSinceStartup, which keeps counting while timeScale is 0.
    /// </summary>
    float m_PauseBeginTime;
    
    private C_TextMapping m_TextMapping = new C_TextMapping();

    private UI_DungeonPause()
        : base(GUI_PREFAB_PATH)
    {
        
    }
    public static UI_DungeonPause Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_DungeonPause();
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
            return;
        base.Initialize();

        m_pMusicBtn = NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "MusicBtn", OnMusicBtn_Click, null);
        m_pSoundBtn = NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "SoundBtn", OnSoundBtn_Click, null);
        NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "FinishBtn", OnFinishBtn_Click, null, 363);
        NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "ContinueBtn", OnContinueBtn_Click, null, 365);
        NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "HelpBtn", OnHelpBtn_Click, null);

        //初始UI文字
        NGUICustomTools.SetLabel(m_BaseGUI, "WarningLab", 361);
        NGUICustomTools.SetLabel(m_BaseGUI, "TitleLab", 367);        
        
        // The labels are registered against the enum keys and then emptied until ShowPause fills
        // them.
        m_TextMapping.Release();
        m_TextMapping.Register_Label(m_BaseGUI, (int)StrID.GiftBox, "DropItemLab");
        m_TextMapping.Register_Label(m_BaseGUI, (int)StrID.Stone, "DropStoneLab");
        m_TextMapping.Register_Label(m_BaseGUI, (int)StrID.Money, "DropMoneyLab");
        m_TextMapping.ClearAllText();
    }

    public override void Show()
    {
        base.Show();

        m_pMusicBtn.OnSelected(UI_SystemSoundSetting.Instance.GetMusicOn());
        m_pSoundBtn.OnSelected(UI_SystemSoundSetting.Instance.GetSoundOn());

        //暫停遊戲
        Time.timeScale = 0f;

        //停散相機搖晃
        C_EffectCreator.StopShakeCamera();

        //計算暫停時間
        m_PauseBeginTime = Time.realtimeSinceStartup;

        NGUIButton.SetLockButton(true);
    }

    public override void Hide()
    {
        // Only a shown screen was a pause: hiding every screen (GUIManager.HideAllGUI) hides this one too.
        bool bPaused = IsVisible();
        base.Hide();

        //遊戲繼續
        Time.timeScale = 1f;

        //計算暫停時間
        float fSecond = Time.realtimeSinceStartup - m_PauseBeginTime;
        // For example, 2.5 real seconds gives 2500 ms, and the cast truncates any fraction. The
        // value is computed on every Hide but sent only when bPaused is true.
        int   iMillsecond = (int)(fSecond * 1000f);
        if (bPaused)
            JsonSlot_Dungeon.DungeonPauseTime(iMillsecond);

        NGUIButton.SetLockButton(false);
    }

    public override void ForceUpdate()
    {
        base.ForceUpdate();
        // Applies the freeze again while visible, in case timeScale was changed elsewhere.
        if(IsVisible())
            Time.timeScale = 0f;
    }

    public override void Update()
    {
        base.Update();

        //如果要開啟商店，就關閉這個畫面
        if (UI_StoreList.Instance.IsVisible())
            Hide();
    }

    /// <summary>
    /// Does nothing while the revive screen is visible. Otherwise it shows the screen first and
    /// then fills the three drop counts.
    /// </summary>
    public void ShowPause(int GiftBoxCount, int StoneCount, int Money)
    {
        if (UI_DungeonRevive.Instance.IsVisible())
            return;

        Show();

        m_TextMapping.ShowText((int)StrID.GiftBox, GiftBoxCount.ToString(), true);
        m_TextMapping.ShowText((int)StrID.Stone, StoneCount.ToString(), true);
        m_TextMapping.ShowText((int)StrID.Money, Money.ToString(), true);
    }

    private void OnMusicBtn_Click(NGUIElement Element, System.Object UserData)
    {
        NGUIButton pBtn = Element as NGUIButton;

        // Calling OnSelected() with no argument reads the current state, and the negated value
        // becomes both the button state and the sound setting.
        bool bNowSelect = !pBtn.OnSelected();
        pBtn.OnSelected(bNowSelect);

        UI_SystemSoundSetting.Instance.SetMusicOn(bNowSelect);
    }

    private void OnSoundBtn_Click(NGUIElement Element, System.Object UserData)
    {
        NGUIButton pBtn = Element as NGUIButton;

        bool bNowSelect = !pBtn.OnSelected();
        pBtn.OnSelected(bNowSelect);

        UI_SystemSoundSetting.Instance.SetSoundOn(bNowSelect);
    }


    private void OnFinishBtn_Click(NGUIElement Element, System.Object UserData)
    {
        string strContent = GameDataDB.StrID(361); //離開戰場冒險中的角色與敵人資料會被刪除。您確定要離開關卡嗎？
        // The OK and Cancel callbacks both close the pause screen.
        UI_OkCancelBox.Instance.SetOkCancelBox(strContent, 50, 51,CB_FinishOK); //確定 / 取消

        UI_OkCancelBox.Instance.SetCancelCallback(CB_FinishCancel, 0);
    }

    /// <summary>
    /// Hides the dungeon state score UI first. Hide then restores time and reports the pause before
    /// the dungeon returns to the game server. The wait screen covers the reply, and the stage is
    /// logged as failed.
    /// </summary>
    void CB_FinishOK(NGUIButton btn)
    {
        UI_DungeonState.Instance.HideForDungeonScoreUI();

        Hide();
        //結束關卡
        JsonSlot_Dungeon.BackToGameServer();
        UI_WaitRespone.Instance.Show();

        GameLog.Dungeon(ENUM_DungeonLog.Failed, Project1App.instance.DungeonSystem.GetDungeonDBFID());
    }

    void CB_FinishCancel(NGUIButton btn)
    {
        Hide();
    }

    private void OnContinueBtn_Click(NGUIElement Element, System.Object UserData)
    {
        Hide();
        Time.timeScale = 1f;       
    }

    private void OnHelpBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Opens the user guide for the dungeon state screen rather than for this pause screen.
        UI_UserGuide.Instance.ShowUserGuide_ForUIOpen(UI_DungeonState.Instance.UIName(), false);
    }
    
}
