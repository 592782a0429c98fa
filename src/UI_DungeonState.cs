/*
 * Builds and drives the dungeon HUD as a lazily created singleton that owns a set of sub-widgets:
 * combo, fever, skills, joystick, boss HP, hit warning, timer, campaign info, score bar, drop
 * counts, MP charge, pickups and road sign. Initialize binds every widget to the base GUI once, so
 * widget calls that touch the GUI rely on it having run; Update_DropItemInfo initializes on
 * demand. Each Update forwards the frame to most widgets and links the score bar's fever effect to
 * the fever state. Game systems push events through thin forwarding methods, and the drop counts
 * held here feed the revive, fail and pause screens.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_DungeonState : GameFramework.NGUIChild
{
    const string                GUI_PREFAB_PATH = "DungeonStateGUI";

    /// <summary>
    /// Backing field for Instance; it is set on first access and nothing in this class clears it.
    /// </summary>
    private static UI_DungeonState  _instance   = null;

    NGUIButton                      m_PauseBtn;

    /// <summary>
    /// Widgets are constructed along with the HUD but stay unbound until Initialize passes them the
    /// base GUI through Init.
    /// </summary>
    cUIComboInfo                    m_ComboInfo = new cUIComboInfo();
    cUIFeverInfo                    m_FeverInfo = new cUIFeverInfo();
    cUISkillInfo                    m_SkillInfo = new cUISkillInfo();
    cUIJoystick                     m_Joystick  = new cUIJoystick();   
    cUIBossHPBar                    m_BossHPBar = new cUIBossHPBar();
    cUIHitWarning                   m_HitWarning = new cUIHitWarning();
    cUIDungeonTimer                 m_Timer = new cUIDungeonTimer();
    cUICompaignInfo                 m_CompaignInfo = new cUICompaignInfo();
    cUIDungeonScoreBar              m_ScoreBar = new cUIDungeonScoreBar();
    cUIDungeonDropItemInfo          m_DropItemInfo = new cUIDungeonDropItemInfo();
    cUIMPCharge                     m_MPCharge = new cUIMPCharge();
    cUIPickupItemInfo               m_PickupItemInfo = new cUIPickupItemInfo();
    cUIRoadSign                     m_RoadSign = new cUIRoadSign();

    //======================================================
    private UI_DungeonState()
        : base(UI_DungeonState.GUI_PREFAB_PATH)
    {

    }

    //======================================================
    public static UI_DungeonState Instance
    {
        get
        {
            // The constructor is private, so this getter is the only way to get the HUD, and it
            // creates it on first use.
            if (UI_DungeonState._instance == null)
            {
                UI_DungeonState._instance = new UI_DungeonState();
            }

            return UI_DungeonState._instance;
        }
    }

    //======================================================
    public override void Initialize()
    {
        // Makes Initialize idempotent, so repeated calls, such as the on-demand one in
        // Update_DropItemInfo, don't bind the button and widgets twice.
        if (IsInitialize() == true)
            return;

        // The base class initializes before the pause button and widgets are bound to m_BaseGUI
        // below.
        base.Initialize();

        //==================================================================
        m_PauseBtn = GameFramework.NGUICustomTools.SetButton(m_BaseGUI, "PauseBtn", OnPauseBtn_Click, null, 0, "sound002");
        
        // Each widget receives the same base GUI object to find its own elements in.
        m_ComboInfo.Init(m_BaseGUI);
        m_FeverInfo.Init(m_BaseGUI);
        m_SkillInfo.Init(m_BaseGUI);
        m_BossHPBar.Init(m_BaseGUI);
        m_HitWarning.Init(m_BaseGUI);
        m_Timer.Init(m_BaseGUI);
        m_Joystick.Init(m_BaseGUI);
        m_CompaignInfo.Init(m_BaseGUI);
        m_ScoreBar.Init(m_BaseGUI);
        m_DropItemInfo.Init(m_BaseGUI);
        m_MPCharge.Init(m_BaseGUI);
        m_PickupItemInfo.Init(m_BaseGUI);
        m_RoadSign.Init(m_BaseGUI);
    }

    //======================================================
    public override void ReleaseUI()
    {
        // Widget releases run before base.ReleaseUI.
        m_ComboInfo.Release();
        m_FeverInfo.Release();
        m_SkillInfo.Release();
        m_BossHPBar.Release();
        m_HitWarning.Release();
        m_Timer.Release();
        m_CompaignInfo.Release();
        m_ScoreBar.Release();
        m_DropItemInfo.Release();
        m_MPCharge.Release();
        m_RoadSign.Release();

        base.ReleaseUI();
    }

    //======================================================
    public override void Show()
    {
        base.Show();

        // Runs on every Show, so the skill, combo and MP charge widgets re-evaluate each time the
        // HUD reappears, not only once at Initialize.
        CheckFunctionOpen();

        //==================================================
        UI_UserGuide.Instance.ShowUserGuide_ForUIOpen(UIName(), true);
    }

    //======================================================
    public override void Hide()
    {
        base.Hide();
    }

    //======================================================
    public void ResetUI()
    {
        m_ComboInfo.ResetComboCount();
        m_FeverInfo.ResetFever();
        SetBossGameObjID(-1);
        m_HitWarning.ResetHitWarning();
        m_SkillInfo.Reset();
        // The timer and campaign info are not zeroed here; they only re-check whether they should
        // be displayed.
        m_Timer.CheckShowUI();
        m_CompaignInfo.CheckShowUI();
        m_ScoreBar.ResetScoreBar();
        m_DropItemInfo.Reset();
        m_MPCharge.Reset();
    }    
    
    //======================================================
    public void ResetFever()
    {
        m_FeverInfo.ResetFever();
    }

    //======================================================
    public void ResetMPCharge()
    {
        m_MPCharge.Reset();
    }

    //======================================================
    private void CheckFunctionOpen()
    {
        m_SkillInfo.CheckFunctionOpen();
        m_ComboInfo.CheckFunctionOpen();
        m_MPCharge.CheckFunctionOpen();
    }

    //======================================================
    public override void Update()
    {
        base.Update();

        // Joystick visibility is recomputed every frame from the other open screens.
        Update_Joystick();
        m_ComboInfo.Update();
        m_FeverInfo.Update();
        m_BossHPBar.Update();
        m_SkillInfo.Update();
        m_HitWarning.Update();
        m_Timer.Update();
        m_ScoreBar.Update();
        // The score bar's fever effect is set from the fever state every frame, so it switches off
        // in the same frame that OnFever turns false.
        m_ScoreBar.ShowFeverEffect(m_FeverInfo.OnFever());
        m_MPCharge.Update();

        if (Input.GetKeyUp(KeyCode.F) == true)
        {
            m_FeverInfo.StarFever();
        }
    }
    
    //======================================================
    public GameObject GetUIPanelGameObject()
    {
        return m_RoadSign.GetUIPanelGameObject();
    }

    //======================================================
    public void SetRoadSignIconDegrees(int Degrees)
    {
        m_RoadSign.SetRoadSignIconDegrees(Degrees);
    }

    //======================================================
    public void Update_Joystick_ForOnLoading()
    {
        // A separate rule for the loading phase: the joystick shows only while the loading screen
        // is hidden, and its position is still updated.
        m_Joystick.SetVisible(!(UI_IOnLoading.Instance.IsVisible()));
        m_Joystick.UpdateJoystickPosition();
    }

    //======================================================
    void Update_Joystick()
    {
        // Starts visible; either the user guide or the revive screen being open hides the
        // joystick, and its position is updated in every case.
        bool IsVisible = true;

        if (UI_UserGuide.Instance.IsVisible() == true)
        {
            IsVisible = false;
        }

        if(UI_DungeonRevive.Instance.IsVisible() == true)
        {
            IsVisible = false;
        }

        m_Joystick.SetVisible(IsVisible);
        m_Joystick.UpdateJoystickPosition();
    }

    //======================================================
    public void Update_DropItemInfo(int ItemCount, int StoneCount, int MoneyCount)
    {
        // This can be called before the HUD has been shown, so it initializes first to make sure
        // the drop info widget is bound before the counts are written.
        if (IsInitialize() == false)
            Initialize();

        m_DropItemInfo.Update_DropItemInfo(ItemCount, StoneCount, MoneyCount);
    }
    
    //======================================================
    public void ShowReviveUI()
    {
        // In PVP there is no revive: the run goes straight to the PVP fail path with false for
        // bDelAll, and the timer is hidden. Otherwise the revive screen opens with the current
        // drop counts, but only if it isn't already open.
        if (Project1App.instance.DungeonSystem.IsPVPMode() == true)
        {
            ShowPVPDungeonFail(false);
            m_Timer.SetVisible(false);
        }
        else
        {
            if (UI_DungeonRevive.Instance.IsVisible() == false)
            {
                UI_DungeonRevive.Instance.ShowRevive(m_DropItemInfo.GetItemCount(), m_DropItemInfo.GetStoneCount(), m_DropItemInfo.GetMoneyCount());
            }
        }

    }
    
    //======================================================
    public void ShowActiveDungeonFail()
    {
        if (UI_DungeonRevive.Instance.IsVisible() == false)
        {
            UI_DungeonRevive.Instance.ShowActiveDungeonFail(m_DropItemInfo.GetItemCount(), m_DropItemInfo.GetStoneCount(), m_DropItemInfo.GetMoneyCount());
        }
    }

    //======================================================

    public void ShowPVPDungeonFail(bool bDelAll)
    {
        // Once the dungeon is marked finished, later fail calls return here, so SetDungeonFinish
        // and the fail screen are reached at most once until the finish state changes.
        if (Project1App.instance.DungeonSystem.IsDungeonFinish() == true)
            return;

        Project1App.instance.DungeonSystem.SetDungeonFinish(bDelAll);

        if (UI_DungeonRevive.Instance.IsVisible() == false)
        {
            UI_DungeonRevive.Instance.ShowPVPDungeonFail();
        }
    }    
    
    //======================================================
    public void HideForDungeonScoreUI()
    {
        // The joystick is hidden explicitly because Hide alone doesn't touch it here; ResetUI runs
        // only if the HUD was visible.
        m_Joystick.SetVisible(false);

        if (IsVisible() == true)
            ResetUI();

        Hide();
    }

    //======================================================
    public void SetBossGameObjID(int BossGameObjID)
    {
        m_BossHPBar.SetBossGameObjID(BossGameObjID);
    }

    //======================================================
    public void SetPVPTargetHeroGameObjID(System.Collections.Generic.List<int> HeroGameObjID)
    {
        m_BossHPBar.SetPVPTargetHeroGameObjID(HeroGameObjID);
    }

    //======================================================
    public void UpdateCompaignInfo(int TimeToCounDown, int NowKillMob, int NowPickupItem)
    {
        Debug.Log("UpdateCompaignInfo  TimeToCounDown[" + TimeToCounDown + "] NowKillMob[" + NowKillMob + "] NowPickupItem[" + NowPickupItem + "]");

        // The campaign widget gets only the kill and pickup counts; the countdown goes to the
        // shared timer, as in SetPVPDungeonInfo and SetTimerToCountDown.
        m_CompaignInfo.UpdateCompaignInfo(NowKillMob, NowPickupItem);
        m_Timer.SetTimerToCountDown(TimeToCounDown, true);
    }

    //======================================================
    public void SetPVPDungeonInfo(int TimeToCountDown)
    {
        m_Timer.SetTimerToCountDown(TimeToCountDown, true);
    }

    //======================================================
    public void SetTimerToCountDown(int TimeToCounDown)
    {
        m_Timer.SetTimerToCountDown(TimeToCounDown, true);
    }

    //======================================================
    public void HideUIForDungeonFinish()
    {
        // Only the timer and campaign info are hidden; the rest of the HUD stays as it is.
        m_Timer.SetVisible(false);
        m_CompaignInfo.SetVisible(false);
    }

    //======================================================
    public void SetComboCount(int Count)
    {
        // Combo counts are ignored while fever is active. A count of 8 or more shows the count,
        // then resets the combo and starts fever. For example, 7 just shows 7, while 8 shows 8,
        // resets to zero and starts fever, after which further counts are dropped until fever
        // ends.
        if( m_FeverInfo.OnFever() == false )
        {
            m_ComboInfo.SetComboCount(Count);

            if (Count >= 8)
            {
                m_ComboInfo.ResetComboCount();
                m_FeverInfo.StarFever();
            }
        }
    }

    //======================================================
    public void SetFullCombo()
    {
        Debug.LogWarning("還未實作直接讓Combo全滿功能");
    }

    //======================================================
    public void SetDungeonScore(int DungeonScore)
    {
        m_ScoreBar.UpdateDungeonScore(DungeonScore);
    }

    //======================================================
    public void AddComboTime_FormBossWarningTime()
    {
        // The same 5 seconds go to whichever timer is running: the fever timer during fever,
        // otherwise the combo timer.
        if( m_FeverInfo.OnFever() == true )
        {
            m_FeverInfo.AddComboTime_FormBossWarningTime(5.0f);
        }
        else
        {
            m_ComboInfo.AddComboTime_FormBossWarningTime(5.0f);
        }
    }

    //======================================================
    public int GetFeverCount()
    {
        // Reports how many times fever has been used, as counted by the fever widget.
        return m_FeverInfo.GetFeverUsedCount();
    }

    //======================================================
    public void SetWeaponSkillTmp(S_WeaponSkill_Tmp pTmp)
    {
        m_SkillInfo.SetWeaponSkillTmp(pTmp);
    }

    //======================================================
    public void RefreshSkillItemSlot()
    {
        m_SkillInfo.RefreshSkillItemSlot();
    }

    //======================================================
    public void SetAutoAttack(bool bValue)
    {
        // With no main player, neither the player nor the joystick is changed, so the two
        // auto-attack states stay in step.
        PlayerSprite pPlayer = Project1App.RoleSys().GetMainPlayerGameObjectSprite();

        if (pPlayer == null)
            return;

        pPlayer.SetAutoAttack(bValue);
        // The joystick only mirrors the flag that was just set on the player.
        m_Joystick.SetAutoAttack(bValue);
    }

    //======================================================
    public void SetJoystickVisible(bool bValue)
    {
        m_Joystick.SetVisible(bValue);
    }

    //======================================================
    public void ShowHitWarning()
    {
        m_HitWarning.ShowHitWarning();
    }

    //======================================================
    public bool OnMPCharge()
    {
        // Reports the MP charge widget's own charge state.
        return m_MPCharge.OnMPCharge();
    }

    //======================================================
    public void SetMPChargeAudioSource(AudioSource pAudioSource)
    {
        m_MPCharge.SetAudioSource(pAudioSource);
    }

    //======================================================
    public void ShowPickUpSkillItem(int ItemDBFID)
    {
        // ItemDBFID is passed through unchanged; the pickup widget resolves what to display.
        m_PickupItemInfo.ShowPickupItemInfo(ItemDBFID);
    }

    //======================================================
    private void OnPauseBtn_Click(NGUIElement Element, object UserData)
    {
        // The pause button toggles: a second press hides the open pause screen, and opening it
        // passes the current item, stone and money counts.
        if (UI_DungeonPause.Instance.IsVisible() == true)
        {
            UI_DungeonPause.Instance.Hide();
        }
        else
        {
            UI_DungeonPause.Instance.ShowPause(m_DropItemInfo.GetItemCount(), m_DropItemInfo.GetStoneCount(), m_DropItemInfo.GetMoneyCount());
        }
    }
}
