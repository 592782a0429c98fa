/*
 * Runs a pet PVP battle scene. begin resets and sets up the shared dungeon system, shows the
 * loading screen and preloads resources for the player's attack team and the opponent's defend
 * team. update waits until that preload succeeds, then opens the battle UI and starts the camera
 * opening, and from then on drives music and the dungeon's client magic system each frame. end
 * hides the GUI and releases dungeon resources.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetPVPState : GameFramework.SceneState
{

    DungeonSystem m_DungeonSystem;


    GameState_BGMusic m_BGMusic = new GameState_BGMusic();
    S_Dungeon_Tmp m_DungeonTmp;

    /// <summary>
    /// True from begin until update first sees the preload succeed; while true, update returns
    /// early and nothing else runs.
    /// </summary>
    bool m_bOnLoading;

    public PetPVPState(string name, string sceneName, GameFramework.GameApplication gameApplication)
        : base(name, sceneName, gameApplication)
    {

    }
    protected Project1App gameApplication
    {
        get { return this.fc as Project1App; }
    }

    //FrameState狀態被暫停時會呼叫的介面
    public override void suspend()
    {
        Debug.Log("PetPVPState.suspend");

        base.suspend();
        UI_DungeonPause.Instance.Show();
    }

    //在這裡寫初始化
    public override void begin()
    {
        base.begin();


        // Sets time scale to 1 on entry so the battle runs at normal speed whatever it was before.
        Time.timeScale = 1.0f;
        InitGUI();
        begin_SetupDungeonSystem();

        //顯示載入副本的Loading畫面
        UI_IOnLoading.Instance.ShowForLoadDungeon();
        UI_IOnLoading.Instance.Show();
        m_bOnLoading = true;

        m_BGMusic.Reset();

        //預讀副本所需資源
        List<S_PetData> PetDatas = new List<S_PetData>();
        //攻擊隊伍
        List<S_PetData> PVPAttackTeam = Project1App.RoleSys().GetPetPVPTeam().GetPetDatasByTeamType(ENUM_PetPVPTeamType.Attack);
        //防守隊伍
        List<S_PetData> PVPDefendTeam = UI_PVPPetTeam.Instance.GetDungeonPVPTeam().GetPetDatasByTeamType(ENUM_PetPVPTeamType.Defend);

        PetDatas.AddRange(PVPAttackTeam);
        PetDatas.AddRange(PVPDefendTeam);

        // Both teams go into one list so a single preload covers every pet in the battle.
        ResourcePreLoad.PreloadDungeonResource(Project1App.instance.DungeonSystem.GetDungeonDBFID(), PetDatas);


    }
    void begin_SetupDungeonSystem()
    {
        m_DungeonSystem = Project1App.instance.DungeonSystem;
        m_DungeonSystem.ResetClientMagicSystem();
        m_DungeonSystem.SetupDungeon();


        int DungeonDBFID = m_DungeonSystem.GetDungeonDBFID();
        m_DungeonTmp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        // A missing template only logs; m_DungeonTmp stays null and is still passed to the music
        // setup every frame.
        if (m_DungeonTmp == null)
            Debug.LogWarning("無法取得副本所使用的樣版 S_Dungeon_Tmp ID[" + DungeonDBFID + "]");
    }

    //在這裡寫更新
    public override void update()
    {
        base.update();

        //與主CityState不同的地方 副本還在INIT時會有Loding畫面等待
        //所以Loding畫面等待狀態下也不能做其他處理
        if (m_bOnLoading)
        {
            bool ResouceReady = ResourcePreLoad.CheckPreLoadSuccess();
            if (!ResouceReady)
            {
                UI_IOnLoading.Instance.Show();

                return;
            }
            m_bOnLoading = false;
            UI_IOnLoading.Instance.Hide();

            OpenPetPVPStateUI();
            m_DungeonSystem.StarDungeon_CameraOpeningAni_PetPVP();

            // Unloading unused assets and collecting garbage happen once, right after loading
            // ends, because m_bOnLoading is cleared before them.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        m_BGMusic.SetupBGMusic(m_DungeonTmp);
        m_BGMusic.Update_FinishDungeonSound();


        UI_WaitRespone.Instance.Update();

        update_ClientMaginSystem();

        // GM users can open the GM tool with the G key, and the magic debug view is refreshed
        // every frame for them.
        if (UI_GMTool.Instance.IsGM())
        {
            if (Input.GetKeyUp(KeyCode.G))
            {
                UI_GMTool.Instance.Show();
            }
            UI_MagicDebug.Instance.ForceUpdate();
        }
    }

    void update_ClientMaginSystem()
    {
        // Client magic setup is retried each frame until it reports success; after that the
        // dungeon update runs instead.
        if (!m_DungeonSystem.IsInitClientMagicSystemOk())
        {
            if (m_DungeonSystem.InitClientMagicSystem(false))
            {
                //setup all client magic callback delegate
                InitClientMagicSystemForState();
            }
        }
        else
        {
            //////////////////////
            bool bUpdate = true;
            // The dungeon update gets false while the friend info panel, the failed or victory
            // effect, or the wait-response UI is visible.
            if (UI_FriendInfo.Instance.IsVisible())
                bUpdate = false;
            if (UI_DungeonEffect.Instance.IsShowEffect(ENUM_DungeonUIEffect.Failed) ||
                UI_DungeonEffect.Instance.IsShowEffect(ENUM_DungeonUIEffect.Victory))
            {
                bUpdate = false;
            }
            if (UI_WaitRespone.Instance.IsVisible())
            {
                bUpdate = false;
            }
            gameApplication.DungeonSystem.Update(bUpdate);
        }
    }

    void InitClientMagicSystemForState()
    {
    }

    //在這裡寫結束
    public override void end()
    {
        // The GUI is hidden before dungeon resources are released and music reset, and the base
        // end runs last.
        EndGUI();
        GameState_Tools.ReleaseResourceWhenDungeonFinsih(true);

        m_BGMusic.Reset();

        base.end();

    }

    void InitGUI()
    {
        Project1App.instance.guiManager.SetEnable(true);

        UI_MagicDebug.Instance.Initialize();
    }
    void EndGUI()
    {
        Project1App.instance.guiManager.SetEnable(false);
        Project1App.instance.guiManager.HideAllGUI();
    }

    //打開副本操作UI
    public static void OpenPetPVPStateUI()
    {
        UI_DungeonPetPVP.Instance.Show();
    }

    //關閉副本操作UI
    public static void ClosePetPVPStateUI()
    {
        UI_DungeonPetPVP.Instance.Hide();
    }
}
