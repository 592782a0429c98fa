/*
 * Runs the lobby scene. On entry it restores time scale, picks the dungeon map's return view from
 * the last dungeon's type, enables the GUI, turns off client magic and sets up the lobby. It also
 * releases scene asset bundles, initialises in-app purchase if needed and starts preloading the
 * map UI. Each update refreshes the loading and wait panels, then returns early until the preload
 * succeeds. After that it ticks the game systems and one platform system chosen by operator type,
 * and starts lobby music once its clip is available. On exit it hides the GUI and releases
 * resources in the partial mode that keeps dungeon data.
 */
using System;
using UnityEngine;
using GameFramework;

public class LobbyState : SceneState 
{
    /// <summary>
    /// Set once the lobby music starts, so the clip is not requested again; end clears it so the
    /// next visit restarts the music.
    /// </summary>
    private bool m_BGMousePlay;
    /// <summary>
    /// True from begin until the map UI preload succeeds; while it is true, update skips every
    /// system below.
    /// </summary>
    private bool m_bCheckPreLoad;

    public LobbyState(string name,string sceneName, GameApplication gameApplication)
        :base(name,sceneName,gameApplication)
    {        
    }

    protected Project1App gameApplication
    {
        get
        {
            return this.fc as Project1App;
        }
    }

    //========================================
    //  實作 - SceneState
    //========================================    
    public override void onGUI()
    {
        base.onGUI();
    }

    public override void begin()
    {
        base.begin();
        
        Time.timeScale = 1;

        // Runs before InitChildGUI, so the return target is set before OpenLobbyStateUI shows the
        // dungeon map.
        CheckLoadingFromWhere();

        InitChildGUI();

		//關掉魔法放放系統
        Project1App.instance.ClientMagicSys.SetEnable(false);

        Project1App.instance.LobbySystem.SetupLobby();

        ResourceMgr.ReleaseAssetBundle(ENUM_GameResourceType.Scene);               

        if (Project1App.instance.StoreSys.IsIAPInit() == false)
        {
            Project1App.instance.StoreSys.InitIAP();
        }

        m_bCheckPreLoad = true;
        ResourcePreLoad.PreloadUIFunction(ENUM_Function.Map);
    }

    private void CheckLoadingFromWhere()
    {
        int dungeonId = Project1App.instance.DungeonSystem.GetDungeonDBFID();

        S_Dungeon_Tmp dungeonTmp = GameDataDB.DungeonDB.GetData(dungeonId);
        // With no matching template the map keeps its default view.
        if (dungeonTmp == null)
        {
            return;
        }
        
        switch (dungeonTmp.emDungeonType)
        {
            case ENUM_DungeonType.Elite:
                UI_DungeonMap.Instance.SetComeBackFromElitDungeon(dungeonId);
                break;

            case ENUM_DungeonType.PVP:
                // The PVP return view is set only when the PVPMain function is open; otherwise
                // nothing changes.
                if (UI_FunctionBar.CheckGameFunctionOpen("PVPMain",false) == true)
                {
                    UI_DungeonMap.Instance.SetComeBackFromPVPDungeon();
                }
                break;

            case ENUM_DungeonType.PetPVP:
                if (UI_FunctionBar.CheckGameFunctionOpen("PetPVPMain", false) == true)
                {
                    UI_DungeonMap.Instance.SetComeBackFromPetPVPDungeon();
                }
                break;

            // These dungeon types need no return view.
            case ENUM_DungeonType.Main:
            case ENUM_DungeonType.Achievement:
            case ENUM_DungeonType.Active:
                break;

            default:
                Debug.LogWarning("CheckLoadingFromWhere:沒有針對[" + dungeonTmp.emDungeonType + "]設計要檢查的方式");
                break;
        }
    }

    public override void update()
    {
        base.update();

        UI_IOnLoading.Instance.Update();
        UI_WaitRespone.Instance.Update();
        
        // The loading and wait panels above still update while the preload gate holds the systems
        // and music back.
        if (m_bCheckPreLoad)
        {
            if (ResourcePreLoad.CheckPreLoadSuccess() == false)
            {
                return;
            }
            m_bCheckPreLoad = false;
        }

        gameApplication.LobbySystem.Update();
        gameApplication.GameObjSystem.Update();
        gameApplication.ClientGameObjSys.update();
        gameApplication.ItemSys.Update();
        gameApplication.HotKeySys.Update();
        gameApplication.roleSystem.Update();

        // Chosen by substring, in this order: "9U" goes to UCSystem, then "QH" or "4399" goes to
        // ThirdPartySystem, and anything else to Facebook. A string containing both "9U" and "QH"
        // goes to UCSystem.
        if (C_ResourceControl.NowOperatorType.IndexOf("9U") >= 0)
            UCSystem.Update();
        else if (C_ResourceControl.NowOperatorType.IndexOf("QH") >= 0 || C_ResourceControl.NowOperatorType.IndexOf("4399") >= 0)
            ThirdPartySystem.Update();            
        else
            gameApplication.FacebookSys.Update();

        if (!m_BGMousePlay)
        {
            // Requested every frame until GetClip returns a clip, which is then played with the
            // value 30.
            AudioClip miAduioClip = SoundClipGenerator.GetClip("music001");
            if (miAduioClip)
            {
                m_BGMousePlay = true;
                Project1App.instance.SetBGMusic(miAduioClip,30);
            }
        }

        FunTest();
    }

    void FunTest()
    {
    }

    //離開大廳狀態
    public override void end()
    {
        EndGUI();

        // false keeps magic objects, drops, healing balls and the dungeon system, and clears only
        // the sprites, caches, sound and HUD entries.
        GameState_Tools.ReleaseResourceWhenDungeonFinsih(false);

        m_BGMousePlay = false;

        base.end();
    }

    //========================================
    //  子GUI的設定
    //========================================
    private void InitChildGUI()
    {
        //啟用GUI系統
        Project1App.instance.guiManager.SetEnable(true);
        UI_PackageBase.Instance.Initialize();	//因為UI_Tips會檢目UI_PackageBase,要先初始化
        UI_PackageBaseNew.Instance.Initialize();
        UI_MagicDebug.Instance.Initialize();

        OpenLobbyStateUI();
        // Hidden after OpenLobbyStateUI, so no wait spinner is left visible on entry.
        UI_WaitRespone.Instance.Hide();
        UI_PingCheck.Instance.StartPingCheck();
    }

    public static void OpenLobbyStateUI()
    {
        UI_DungeonMap.Instance.SetShowDungeonMap();

    }

    public void EndGUI()
    {
        //停掉GUI系統
        Project1App.instance.guiManager.SetEnable(false);
        Project1App.instance.guiManager.HideAllGUI();
    }
    
    #region  =================== Test ===============

    private void SetTestData()
    {
        
    }
    #endregion
}
