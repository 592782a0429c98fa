/*
 * Drives the on-screen state for a pet PVP dungeon stage: a countdown timer plus two info panels,
 * one for the player's attack team and one for the target's defend team. Outside event calls set
 * the time limit, assign each team's pet game-object IDs and report stage results. Update ticks
 * the timer until a time-based finish is flagged and pushes pet HP into both panels until a stage
 * result arrives. Initialize must run first, since it creates the timer and panels that Update,
 * ReleaseUI and the event calls use.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class UI_DungeonPetPVP : NGUIChild {
    #region 建構子
    private UI_DungeonPetPVP() : base(GUI_PREFAB_PATH) {
    }

    private static UI_DungeonPetPVP _instance;

    /// <summary>
    /// Creates the single instance on first access; the private constructor forces all use through
    /// this property.
    /// </summary>
    public static UI_DungeonPetPVP Instance {
        get {
            if (_instance == null) {
                _instance = new UI_DungeonPetPVP();
            }
            return _instance;
        }
    }
    #endregion

    private const string GUI_PREFAB_PATH = "DungeonStatePetPVPGUI";

    /// <summary>
    /// Player (attack) and target (defend) panels stay null until InitUIDungeonPetPVPInfo runs from
    /// Initialize.
    /// </summary>
    cUIDungeonPetPVPInfo m_UIPVPPetPlayerInfo;
    cUIDungeonPetPVPInfo m_UIPVPPetTargetInfo;

    cUIDungeonTimer m_Timer = new cUIDungeonTimer();

    /// <summary>
    /// Each team's pet IDs; SetPetTeamGameObjID stores the caller's list object itself, so later
    /// changes to that list show up here.
    /// </summary>
    List<int> PlayerGameObjIDs = new List<int>();
    List<int> TargetGameObjIDs = new List<int>();

    /// <summary>
    /// m_StageFinish stops HP refresh once a stage result arrives; m_StageFinishForTime stops the
    /// timer ticking. Setting either team clears both.
    /// </summary>
    bool m_StageFinish = false;
    bool m_StageFinishForTime = false;

    #region overrides

    public override void Initialize() {
        // Repeat calls return early, so panels and timer are only built once.
        if (IsInitialize()) {
            return;
        }

        base.Initialize();

        m_Timer.Init(m_BaseGUI);

        InitUIDungeonPetPVPInfo();
    }

    public override void ReleaseUI() {
        m_Timer.Release();
        m_UIPVPPetPlayerInfo.Release();
        m_UIPVPPetTargetInfo.Release();

        PlayerGameObjIDs.Clear();
        TargetGameObjIDs.Clear();

        base.ReleaseUI();
    }


    private void InitUIDungeonPetPVPInfo() {
        GameObject guiObj = NGUICustomTools.GetGameObject(m_BaseGUI, "PlayerInfo", true);
        m_UIPVPPetPlayerInfo = new cUIDungeonPetPVPInfo();
        m_UIPVPPetPlayerInfo.Init(guiObj);

        guiObj = NGUICustomTools.GetGameObject(m_BaseGUI, "TargetInfo", true);
        m_UIPVPPetTargetInfo = new cUIDungeonPetPVPInfo();
        m_UIPVPPetTargetInfo.Init(guiObj);
    }


    public override void Hide() {
        // The timer's display check runs only when hiding a screen that is currently shown.
        if (IsVisible()) {
            ResetUI();
        }

        base.Hide();
    }


    void ResetUI() {
        m_Timer.CheckShowUI();
    }


    public override void Update() {
        base.Update();

        // The timer stops ticking once a time-based finish has been set.
        if (m_StageFinishForTime == false) {
            m_Timer.Update();
        }

        if (m_StageFinish == false) {
            UpdatePetData(m_UIPVPPetPlayerInfo, PlayerGameObjIDs);
            UpdatePetData(m_UIPVPPetTargetInfo, TargetGameObjIDs);
        }
        // Panel updates run every frame regardless of the finish flags.
        m_UIPVPPetPlayerInfo.Update();
        m_UIPVPPetTargetInfo.Update();
    }


    public override bool OnDeviceReturnBtnPress() {
        return false;
    }

    /// <summary>
    /// Scans the player's pets in list order and returns the first one with data, HP above zero and
    /// a sprite; with IDs [5, 9] where pet 5 has 0 HP, pet 9's transform is returned, and null if
    /// none qualify.
    /// </summary>
    public Transform GetSurvivalPet() {
        Transform RetValue = null;
        for (int i = 0; i < PlayerGameObjIDs.Count; i++) {

            C_GameObjData ex = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(PlayerGameObjIDs[i]);
            if (ex == null) {
                continue;
            }

            if (ex.GetHP() <= 0) {
                continue;
            }

            GameObjectSprite goSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(PlayerGameObjIDs[i]);
            if (goSprite == null) {
                continue;
            }

            RetValue = goSprite.GetGameObject().transform;
            break;
        }
        return RetValue;
    }

    #endregion

    #region update dungeon petpvp status
    public void UpdatePetData(cUIDungeonPetPVPInfo dungeonPetPVPInfo, List<int> GameObjIDs) {
        dungeonPetPVPInfo.SetPetHP(GameObjIDs);
    }

    #endregion

    #region On Event Api
    /// <summary>
    /// 設置關卡時間
    /// </summary>
    public void SetDungeonTime(int LimitTimeSecond) {		//顯示關卡剩餘時間
        m_Timer.SetTimerToCountDown(LimitTimeSecond, false);
    }

    //設置PVP隊伍
    public void SetPetTeamGameObjID(int StageNo, ENUM_PetPVPTeamType emTeamType, List<int> GameObjIDs) {
        #region
        // Clearing both flags lets HP refresh and the timer resume for a new stage.
        m_StageFinish = false;
        m_StageFinishForTime = false;

        // Attack fills the player panel and Defend the target panel, each first marking slot HP
        // setup as not finished before showing pets and setting their HP.
        switch (emTeamType) {
            case ENUM_PetPVPTeamType.Attack: {
                    PlayerGameObjIDs = GameObjIDs;
                    m_UIPVPPetPlayerInfo.SetSlotInitHPFinish(false);
                    m_UIPVPPetPlayerInfo.ShowPVPPet(GameObjIDs);
                    m_UIPVPPetPlayerInfo.InitPetHP(GameObjIDs);
                }
                break;
            case ENUM_PetPVPTeamType.Defend: {
                    TargetGameObjIDs = GameObjIDs;
                    m_UIPVPPetTargetInfo.SetSlotInitHPFinish(false);
                    m_UIPVPPetTargetInfo.ShowPVPPet(GameObjIDs);
                    m_UIPVPPetTargetInfo.InitPetHP(GameObjIDs);
                }
                break;
            // Other team types change no panel, though the finish flags were already cleared.
            default: {
                }
                break;
        }
        #endregion
    }

    //設置時間到關卡結束
    public void SetStageFinishForTime(bool value) {
        m_StageFinishForTime = value;
    }

    //關卡結束
    public void StageFinish(int StageID, int MyWinCount, int TargetWinCount, int WinnerRoleDBID) {
        #region
        Debug.Log("通知關卡結束  Starge[" + StageID + "]結束 MyWinCount[" + MyWinCount + "] TargetWinCount[" + TargetWinCount + "] WinnerRoleDBID[" + WinnerRoleDBID + "]");
        m_StageFinish = true;

        // Only the winner's panel lights icons, using that side's count: if the winner ID differs
        // from the local role's, the target panel gets TargetWinCount, e.g. 2.
        if (WinnerRoleDBID == Project1App.RoleSys().GetRoleDBID()) {
            m_UIPVPPetPlayerInfo.SetLightIcon(MyWinCount);
        } else {
            m_UIPVPPetTargetInfo.SetLightIcon(TargetWinCount);
        }
        #endregion
    }

    #endregion
}
