/*
 * Runs the dungeon scene. On entry it restores normal time scale, prepares the dungeon UI, caches
 * the dungeon system and its template, shows the loading screen and starts preloading resources.
 * Each update waits for the preload to finish, keeping the loading screen up. Once it finishes,
 * the dungeon HUD opens and unused assets are freed on that frame only. From then on each update
 * drives background music, the wait spinner and the client magic system, which is initialised
 * lazily and then ticked with a flag that turns false while certain popups or the victory or
 * failure effect are visible. On exit it disables the GUI and releases dungeon resources through
 * GameState_Tools.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

/// <summary>
/// 副本狀態
/// </summary>
public class DungeonState : SceneState 
{
    //========================================
    //  屬性
    //========================================

    private DungeonSystem m_DungeonSystem;
    /// <summary>
    /// Template for the current dungeon, looked up in begin_SetupDungeonSystem; it stays null when
    /// the lookup fails and is still handed to the music helper every frame.
    /// </summary>
    private S_Dungeon_Tmp m_DungeonTmp;
    /// <summary>
    /// True from begin until ResourcePreLoad reports success; while true, update stops right after
    /// refreshing the loading screen.
    /// </summary>
    private bool m_bOnLoading;
    
    /// <summary>
    /// One helper per state instance; it is Reset in both begin and end so each dungeon visit
    /// starts its music state fresh.
    /// </summary>
    private GameState_BGMusic m_BGMusic = new GameState_BGMusic();

    //========================================
    //  實作 - GameState
    //========================================
    public DungeonState(string name,string sceneName, GameApplication gameApplication)
        : base(name,sceneName,gameApplication)
    {

    }

    protected Project1App gameApplication
    {
        get
        {
            // The as-cast gives null when the owning application is not a Project1App, so the
            // member calls through this property would then throw.
            return this.fc as Project1App;
        }
    }

    //========================================
    //  實作 - State
    //========================================
    public override void suspend()
    {
        Debug.Log("DungeonState.suspend");
        base.suspend();

        //Revive介面不能顯示,否則顯示Pause的介面
        if (UI_DungeonFinishWait.Instance.IsVisible() == false)
        {
            UI_DungeonPause.Instance.Show();
        }
    }

    //========================================
    //  實作 - SceneState
    //========================================
    public override void begin()
    {
        base.begin();

        // Restores normal game speed, so the dungeon runs even if time scale was left at another
        // value.
        Time.timeScale = 1;

        InitGUI();

        // Sets m_DungeonSystem, which update_ClientMaginSystem dereferences on every frame after
        // loading.
        begin_SetupDungeonSystem();

		// ShowForLoadDungeon configures the loading screen for a dungeon; update then keeps
		// calling Show until the preload completes.
		UI_IOnLoading.Instance.ShowForLoadDungeon();
		UI_IOnLoading.Instance.Show();

        //載入過程將搖桿停用,避免怪物進來時,因為搖桿被使用到,讓角色動到
        UI_DungeonState.Instance.SetJoystickVisible(false);
        // Must be set after the preload flag's consumers exist; update reads it on the next frame
        // to hold the HUD closed.
        m_bOnLoading = true;

        m_BGMusic.Reset();

        //根據編輯檔,進行資源預載
        var petData = new List<S_PetData>();

        // Preloads by dungeon ID with an empty pet list; completion is polled each frame in update
        // through CheckPreLoadSuccess.
        ResourcePreLoad.PreloadDungeonResource(Project1App.instance.DungeonSystem.GetDungeonDBFID(), petData);
    }

    private void begin_SetupDungeonSystem()
    {
        //副本場景所需要的資料的初始化
        this.m_DungeonSystem = Project1App.instance.DungeonSystem;
        // Reset here; update_ClientMaginSystem later checks IsInitClientMagicSystemOk and
        // initialises it on a later frame.
        m_DungeonSystem.ResetClientMagicSystem();
        m_DungeonSystem.SetupDungeon();

        //取得副本所使用的樣版
        int nDungeonId = this.m_DungeonSystem.GetDungeonDBFID();
        this.m_DungeonTmp = GameDataDB.DungeonDB.GetData(nDungeonId);
        // A missing template only logs a warning, so the state keeps running with m_DungeonTmp
        // null.
        if(this.m_DungeonTmp==null)
        {
            Debug.LogWarning("無法取得副本所使用的樣版 S_Dungeon_Tmp ID["+nDungeonId+"]");
        }        
    }

    public override void update()
    {
        base.update();

        if( m_bOnLoading)
        {
            // The joystick is refreshed even while loading, as InitGUI also does, before the
            // preload result is checked.
            UI_DungeonState.Instance.Update_Joystick_ForOnLoading();
            bool bFinish = ResourcePreLoad.CheckPreLoadSuccess();
            if( bFinish==false )
            {
                UI_IOnLoading.Instance.Show();
                return;
            }

            // Clearing the flag makes the HUD opening and the asset cleanup below run on one frame
            // only, the first one after the preload succeeds.
            m_bOnLoading = false;
            UI_IOnLoading.Instance.Hide();
            // true resets the HUD and the reward-upgrade data, so a new dungeon starts its loot
            // level from zero.
            OpenDungeonStateUI( true );           

            Resources.UnloadUnusedAssets();
            GC.Collect();            
        }

        //副本音樂播放
		m_BGMusic.SetupBGMusic( this.m_DungeonTmp );
        // Runs every frame after loading, right after SetupBGMusic is given the template, which
        // may be null.
        m_BGMusic.Update_FinishDungeonSound();

        //轉圈UI的更新
        UI_WaitRespone.Instance.Update();

        // Never reached while loading, because of the early return above, so the magic system
        // starts only after the preload is done.
        update_ClientMaginSystem();

        //為了測試暫用的
        if (UI_GMTool.Instance.IsGM())
        {
            // GetKeyUp is true only on the frame the key is released, so one press opens the GM
            // window once.
            if (Input.GetKeyUp(KeyCode.G)) //顯示GM視窗
            {
                UI_GMTool.Instance.Show();
            }

            UI_MagicDebug.Instance.ForceUpdate();
        }
        
    }

    void FunTest()
    {
    }

    private void update_ClientMaginSystem()
    {
        // Until InitClientMagicSystem(true) returns true it is retried each frame;
        // InitClientMagicSystemForState runs on the frame it succeeds.
        if( m_DungeonSystem.IsInitClientMagicSystemOk()==false)
        {
            bool bRes = m_DungeonSystem.InitClientMagicSystem( true );
            if( bRes==true)
            {
                InitClientMagicSystemForState();
            }
        }
        else
        {
            // Starts true and is cleared by any visible blocking panel or a running victory or
            // failure effect; the dungeon system is still updated each frame, only with this flag
            // passed.
            bool bApUpdate = true;

            if (UI_Dialogue.Instance.IsVisible())
            {
                bApUpdate = false;
            }
            
            if (UI_PetLevelUp.Instance.IsVisible())
                bApUpdate = false;

            if (UI_PetLevelUpInfo.Instance.IsVisible())
                bApUpdate = false;

            if (UI_PetAttrRefresh.Instance.IsVisible())
                bApUpdate = false;

            if (UI_FriendInfo.Instance.IsVisible())
                bApUpdate = false;

            if (UI_DungeonEffect.Instance.IsShowEffect(ENUM_DungeonUIEffect.Failed) ||
                UI_DungeonEffect.Instance.IsShowEffect(ENUM_DungeonUIEffect.Victory))
                bApUpdate = false;

            if (UI_WaitRespone.Instance.IsVisible())
                bApUpdate = false;

            // Reached through the gameApplication property rather than m_DungeonSystem, both of
            // which come from the application instance.
            gameApplication.DungeonSystem.Update( bApUpdate );
        }
    }

    private void InitClientMagicSystemForState()
    {
        UI_DungeonState.Instance.SetAutoAttack(true);

        //設定魔法按鈕的技能
        S_HeroData miHero = Project1App.RoleSys().GetNowHeroData();
        // A missing hero only logs a warning and skips the weapon skill; pet weapons below are
        // still summoned.
        if (miHero == null)
        {
            Debug.LogWarning("初始法術系統時,無法取得目前使用的英雄角色");
        }
        else
        {
            UI_DungeonState.Instance.SetWeaponSkillTmp(miHero.GetWeaponComboSkillTmp());
        }

        //召喚寵物武器
        gameApplication.PetWeaponSys.SummonHeroPetWeapon();
        // A friend pet is summoned, and the server told of its use, only when the lobby system
        // holds friend pet data.
        S_PetData friendPetData = gameApplication.LobbySystem.GetFriendPetData();
        if (friendPetData != null)
        {
            gameApplication.PetWeaponSys.SummonFriendPetWeapon(friendPetData);
            gameApplication.LobbySystem.NotifyServerUseFriendPet();
        }        
    }

    //設定NPC的任務
    private void  begin_SetNPcQuest()
    {
    }

    //離開副本場景
    public override void end()
    {
        // GUI is disabled and hidden before the sprites, HUD entries and dungeon system are
        // cleared.
        EndGUI();

        // The default argument true gives the full release, including DungeonSystem.Release.
        GameState_Tools.ReleaseResourceWhenDungeonFinsih();
        m_BGMusic.Reset();

        base.end();
    }


    //========================================
    //  子GUI的設定
    //========================================

    private void InitGUI()
    {
        //啟用GUI系統
        Project1App.instance.guiManager.SetEnable(true);

        UI_MagicDebug.Instance.Initialize();
        UI_DungeonEffect.Instance.Initialize();
        UI_FriendInfo.Instance.ResetAskAddFreend_AfterDungeonFinish();
        UI_DungeonRevive.Instance.ResetDeadcount();
        UI_PingCheck.Instance.StartPingCheck();
        UI_DungeonState.Instance.Update_Joystick_ForOnLoading();
        UI_PackageBase.Instance.Initialize();
        UI_DungeonScore.Instance.Initialize();
        UI_DungeonRewardUpgrade.Instance.Initialize();        
    }

    //bResetUI:要不要把UI狀態清掉
    //NpcQuestGenerator.WriteInNpcQuest時就會設定UI狀態了,再Reset會有問題
    public static void OpenDungeonStateUI( bool bResetUI )
    {
        UI_RoleInfoBar.Instance.Show();
        UI_DungeonState.Instance.Show();
        UI_DungeonState.Instance.SetJoystickVisible(true);

        if (bResetUI)
        {
            UI_DungeonState.Instance.ResetUI();
            // 新的關卡: 戰利品等級從頭算起
            UI_DungeonRewardUpgrade.Instance.ResetData();
        }
    }

    /// <summary>
    /// Mirrors OpenDungeonStateUI, but a reset here leaves the reward-upgrade data untouched.
    /// </summary>
    public static void CloseDungeonStateUI( bool bResetUI)
    {
        UI_RoleInfoBar.Instance.Hide();
        UI_DungeonState.Instance.Hide();
        UI_DungeonState.Instance.SetJoystickVisible(false);

        if (bResetUI)
        {
            UI_DungeonState.Instance.ResetUI();
        }
    }


    private void EndGUI()
    {
        // The dungeon timer is set to zero before the GUI manager is disabled and all panels
        // hidden.
        UI_DungeonState.Instance.SetTimerToCountDown(0);

        Project1App.instance.guiManager.SetEnable(false);
        Project1App.instance.guiManager.HideAllGUI();
    }
}
