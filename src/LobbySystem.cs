/*
 * Stages the player's hero and pets in the lobby scene and records where they should stand for
 * each lobby screen. SetupLobby reads marker objects from the scene into m_RolePos and arms a 1.5
 * second timer. Update counts that timer down, then SetupLobby_CreateHeros spawns the hero and
 * SetLobbyState reapplies the remembered state, which chooses a marker pose, hero visibility and
 * whether pets are summoned or cleared. A separate flow chooses a friend's pet:
 * CheckFriendAssertPet sends the request, OnChat_RequestFriendPetResult stores the reply, and
 * NotifyServerUseFriendPet reports the choice when a dungeon is entered.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbySystem
{
    /// <summary>
    /// Lobby hero sprite; SetupLobby destroys it, and SetupLobby_CreateHeros destroys it again
    /// before each re-creation.
    /// </summary>
    private GameObjectSprite m_TempMainPlayer = null;
    /// <summary>
    /// Most recent pet made by CreatePetOnUI; each call replaces this reference, and
    /// SetLobbyPetRotateY turns this pet.
    /// </summary>
    private GameObjectSprite m_TempMainPet = null;
    private bool m_bShowFirstQuest = false;

    //在建立英雄時會先把全部的角色位置紀錄下來
    private Dictionary<ENUM_RolePos, C_RolePosInfo> m_RolePos = new Dictionary<ENUM_RolePos, C_RolePosInfo>();

    //<等待Hero建立用的>
    private float           m_SetupLobby_WaitTimer = 0.0f;
    /// <summary>
    /// Kept so that Update can reapply the state once the delayed hero exists, and so that
    /// SetupLobby_CreateHeros knows whether to summon pets.
    /// </summary>
    private ENUM_LobbyState m_emLobbyState = ENUM_LobbyState.Null;
    /// <summary>
    /// Last marker accepted by SetLobbyRolePos. It is recorded even while no hero exists, so a hero
    /// created later is moved to it.
    /// </summary>
    private ENUM_RolePos    m_emNowRolePos = ENUM_RolePos.Null;

    //<使用朋友協助時用>
    private string          m_FriendAccountName = string.Empty;
    /// <summary>
    /// Set together with m_FriendAccountName only when OnChat_RequestFriendPetResult succeeds;
    /// ResetFriendAssertPet clears both.
    /// </summary>
    private S_PetData       m_FriendPetData = null;
    public void Initialize()
    {
    }
    public void ReleaseSource()
    {
    }
    public void SetupLobby()
    {
        m_bShowFirstQuest = false;

        //<避免指令要求的過程中還有Update要更新Hero資料, 會導致找不到Hero而錯誤, 所以先延緩一個唯率再讓Hero去Create>
        m_SetupLobby_WaitTimer = 1.5f;
        // Drops the previous hero before the timer re-creates it; SetupLobby leaves m_TempMainPet
        // untouched.
        if (m_TempMainPlayer != null)
        {
            m_TempMainPlayer.DestroyGameObjectSprite();
        }
        m_TempMainPlayer = null;
        
        // Resets the shared standby animation mode to normal before any hero is built.
        M_PlayerAnimation.emStandByMode = ENUM_AnimStandbyMode.ENUM_AnimStandbyMode_Normal;

        //<取得Camer位置>
        SetupLobby_RolePos();
    }
    /// <summary>
    /// Spawns the current hero at the origin, then moves it to m_emNowRolePos. Update calls this
    /// when the SetupLobby timer runs out and calls SetLobbyState right after.
    /// </summary>
    public void SetupLobby_CreateHeros()
    {
        if (m_TempMainPlayer != null)
        {
            m_TempMainPlayer.DestroyGameObjectSprite();
        }

        //<遊戲開始時, 先把Hero設定位置走到傳送點旁邊站定>
        S_HeroData TempHeroData = Project1App.RoleSys().GetNowHeroData();
        // With no hero data, or no sprite for the new ID, the method stops early and nothing is
        // positioned or summoned.
        if (TempHeroData == null)
        {
            Debug.LogWarning("SetupLobby_CreateHeros:無法取得目前使用中的Hero資料");
            return;
        }
        
        //<開始在遊戲景場中, 資料建立Hero角色>
        int gameObjSpriteID = Project1App.instance.ClientGameObjSys.CreateHeroSprite(-1, TempHeroData, Vector3.zero, Vector3.forward);

        //<把建立的Hero取出來>
        m_TempMainPlayer = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(gameObjSpriteID);
        if (m_TempMainPlayer == null)
        {
            Debug.LogWarning("SetupLobby_CreateHeros:無法取得建部GameObjectSprite[" + gameObjSpriteID + "]");
            return;
        }
        
        //<取得MovementMotor控制元件>
        M_MovementMotor TempMotor = m_TempMainPlayer.GetGameObject().GetComponent<M_MovementMotor>();
        // A missing motor only logs a warning; positioning and summoning still go ahead.
        if (TempMotor == null)
        {
            Debug.LogWarning("SetupLobby_CreateHeros:無法取得M_MovementMotor");
        }
        else
        {
            //<大廳中不會有移動問題>
            TempMotor.SetEnable(false);
        }

        //<設定Hero要準備的動作>
        SetLobbyRolePos(m_emNowRolePos);

        //<如果是要進入副本召喚夥伴>
        if (m_emLobbyState==ENUM_LobbyState.EnterDungeon)
        {
            // Only the EnterDungeon state summons pets here; the other states rely on
            // SetLobbyState to clear or keep pets.
            Project1App.instance.PetWeaponSys.SummonHeroPetWeapon();
        }
    }
    //<由UI層面創立的物件>
    public int CreatePetOnUI(S_PetData pPetData, float PosX = 0f, float PosZ = 0f)
    {
        // Creates the pet, runs GameObjSystem.Update, then looks the sprite up by ID. The ID is
        // returned even when the lookup fails, so callers can't assume m_TempMainPet was set.
        int GameObjSpriteID = Project1App.instance.PetWeaponSys.CreatePetGameObjectOnLobby(pPetData);
        Project1App.instance.GameObjSystem.Update();

        //<把建立的Pet取出來>
        m_TempMainPet = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjSpriteID);
        if (m_TempMainPet == null)
        {
            Debug.LogWarning("ShowPetData:無法取得Pet的GameObjectSprite[" + GameObjSpriteID + "]");
        }
        else
        {
            //<取得MovementMotor控制元件>
            M_MovementMotor TempMotor = m_TempMainPet.GetGameObject().GetComponent<M_MovementMotor>();
            if (TempMotor == null)
            {
                Debug.LogWarning("CreatePetOnUI:無法取得M_MovementMotor");
            }
            else
            {
                //<大廳中不會有移動問題>
                TempMotor.SetEnable(false);
            }
            //<UI上的物件不需要Collider>
            m_TempMainPet.EnableCollider(false);

            // Example: PosX 1, PosZ 2 and a template UIPosY of 0 give (1, 998.9, 2); a nonzero
            // UIPosY replaces only the height.
            Vector3 vUIPos = new Vector3(PosX, 998.9f, PosZ);
            S_Pet_Tmp petTmp = pPetData.GetPetTmp();
            if (petTmp != null && petTmp.UIPosY != 0f)
            {
                vUIPos.y = petTmp.UIPosY;
            }
            m_TempMainPet.SetPositionAndDirection(vUIPos, Vector3.back, false);
            // The fixed local Y rotation of 210 degrees overrides the facing that
            // SetPositionAndDirection just set.
            m_TempMainPet.GetGameObject().transform.localRotation = Quaternion.Euler(0f, 210f, 0f);
        }

        return GameObjSpriteID;
    }
    /// <summary>
    /// Returns -1 when no lobby hero exists.
    /// </summary>
    public int GetLobbyHeroGameObjectID()
    {
        if (m_TempMainPlayer != null)
            return m_TempMainPlayer.GetGameObjID();
        return -1;
    }
    /// <summary>
    /// With bForceUpdate, the avatar refresh runs first. Hero and pet visibility are then switched
    /// together, and neither changes when no hero exists.
    /// </summary>
    private void SetLobbyHeroVisible(bool bValue, bool bForceUpdate)
    {
        if (bForceUpdate == true)
        {
            //<重0算他的英雄服裝, 以防有更換的部份>
            RefreshLobbyHeroAvatar();
        }
        if (m_TempMainPlayer == null)
            return;

        m_TempMainPlayer.SetVisible(bValue);

        Project1App.instance.PetWeaponSys.SetPetGameObjectVisible(bValue);
    }
    public GameObjectSprite GetLobbyHeroSprite()
    {
        return m_TempMainPlayer;
    }
    public GameObjectSprite GetLobbyPetSprite()
    {
        return m_TempMainPet;
    }
    /// <summary>
    /// Returns Vector3.zero when there is no hero, which is the same value as a hero standing at
    /// the origin.
    /// </summary>
    public Vector3 GetLobbyHeroPosition()
    {
        if (m_TempMainPlayer == null)
            return Vector3.zero;
        return m_TempMainPlayer.GetPosition();
    }
    /// <summary>
    /// Rebuilds the hero's look from the current hero data. A fresh S_PlayerGraph is filled by
    /// GetPlayerGraph, and its sAvatar is pushed to the existing game object by ID without
    /// re-creating the sprite.
    /// </summary>
    public void RefreshLobbyHeroAvatar()
    {
        if (m_TempMainPlayer == null)
            return;
        S_HeroData TempHeroData = Project1App.RoleSys().GetNowHeroData();
        if (TempHeroData == null)
        {
            Debug.LogWarning("RefreshLobbyHeroAvatar:無法取得目前使用中的Hero資料");
            return;
        }
        int GameObjID = m_TempMainPlayer.GetGameObjID();

        S_PlayerGraph Graph = new S_PlayerGraph();
        TempHeroData.GetPlayerGraph(Graph);

        Project1App.instance.GameObjSystem.SyncPlayerAvatar(GameObjID, Graph.sAvatar);
    }
    //<設定出UI中角色的位置>
    private void SetupLobby_RolePos()
    {
        // A marker missing from the scene only logs a warning and leaves that screen without a
        // pose; SetLobbyRolePos then warns if asked for it.
        SetupLobby_RolePos(ENUM_RolePos.RoleUI,             "RolePos_RoleUI");
        SetupLobby_RolePos(ENUM_RolePos.ItemEnchange,       "RolePos_ItemEnchangeUI");
        SetupLobby_RolePos(ENUM_RolePos.PetUI,              "RolePos_PetUI");
        SetupLobby_RolePos(ENUM_RolePos.HeroPetEnterDungeonUI, "RolePos_HeroPetEnterDungeonUI");
        SetupLobby_RolePos(ENUM_RolePos.FrientPetEnterDungeonUI, "RolePos_FriendPetEnterDungeonUI");
    }
    /// <summary>
    /// Copies a marker's localPosition, world forward and localRotation into m_RolePos, then
    /// destroys the marker so it does not show in the lobby.
    /// </summary>
    private void SetupLobby_RolePos(ENUM_RolePos emCamerPos, string GameObjName)
    {
        //<找出景場上的物件回傳他的位置, 並Destroy這個物件, 不讓他出現在景場上>
        GameObject TempPosGameObj = GameObject.Find(GameObjName);
        if (TempPosGameObj == null)
        {
            Debug.LogWarning("SetupLobby_CameraPos:景場中沒有提定的物件[" + GameObjName + "]存在");
            return;
        }

        // An existing entry is never overwritten, so the first pose recorded for a key is kept for
        // this object's life even if SetupLobby runs again.
        if (m_RolePos.ContainsKey(emCamerPos) == false)
        {
            C_RolePosInfo NewPos = new C_RolePosInfo();
            NewPos.Position = TempPosGameObj.transform.localPosition;
            NewPos.Dir = TempPosGameObj.transform.forward;
            NewPos.Rotation = TempPosGameObj.transform.localRotation;
            m_RolePos.Add(emCamerPos, NewPos);
        }

        // Runs whether or not the key was new. Once the marker is gone, a later SetupLobby can't
        // find it and logs a warning, but the stored pose remains.
        Object.Destroy(TempPosGameObj);
    }
    /// <summary>
    /// Plays the enhancement success or failure animation through SetDelayPlayAnim with a 0.5
    /// delay; does nothing without a hero.
    /// </summary>
    public void LobbyHeroPlayEnchance(bool bSuccess)
    {
        if (m_TempMainPlayer == null)
            return;

        if (bSuccess == true)
        {
            m_TempMainPlayer.SetDelayPlayAnim(ENUM_Anim.EnchanceSuccess, 0.5f);
        }
        else
        {
            m_TempMainPlayer.SetDelayPlayAnim(ENUM_Anim.EnchanceFail, 0.5f);
        }
    }
    /// <summary>
    /// Stores the state first, so a state set before the hero exists is reapplied by Update. Each
    /// case picks the marker, hero visibility and pet handling: ShowRole keeps the current marker,
    /// ShowPet hides the hero and leaves pets alone, and Null hides the hero and clears pets.
    /// Unlisted states are only stored.
    /// </summary>
    public void SetLobbyState(ENUM_LobbyState emLobbyState, bool bForceUpdate = false)
    {
        m_emLobbyState = emLobbyState;
        switch (m_emLobbyState)
        {
            case ENUM_LobbyState.Null:
                SetLobbyRolePos(ENUM_RolePos.RoleUI);
                SetLobbyHeroVisible(false, bForceUpdate);
                Project1App.instance.PetWeaponSys.ClearPetGameObjectSprite();
                break;
            case ENUM_LobbyState.EnterDungeon:
                SetLobbyRolePos(ENUM_RolePos.RoleUI);
                SetLobbyHeroVisible(true, bForceUpdate);
                Project1App.instance.PetWeaponSys.SummonHeroPetWeapon();
                break;
            case ENUM_LobbyState.ShowRole:
                SetLobbyHeroVisible(true, bForceUpdate);
                Project1App.instance.PetWeaponSys.ClearPetGameObjectSprite();
                break;
            case ENUM_LobbyState.ShowPet:
                SetLobbyRolePos(ENUM_RolePos.PetUI);
                SetLobbyHeroVisible(false, bForceUpdate);
                break;
            case ENUM_LobbyState.ItemEnchange:
                SetLobbyRolePos(ENUM_RolePos.ItemEnchange);
                SetLobbyHeroVisible(true, bForceUpdate);
                Project1App.instance.PetWeaponSys.ClearPetGameObjectSprite();
                break;
            case ENUM_LobbyState.CosplayRoom:
                SetLobbyRolePos(ENUM_RolePos.RoleUI);
                SetLobbyHeroVisible(true, bForceUpdate);
                Project1App.instance.PetWeaponSys.ClearPetGameObjectSprite();
                break;
        }
    }
    //<設定出UI中角色的位置>
    private void SetLobbyRolePos(ENUM_RolePos emRolePos)
    {
        // Before SetupLobby has recorded any marker, this returns silently without recording the
        // pose as current.
        if (m_RolePos.Count == 0)
            return;

        if (m_RolePos.ContainsKey(emRolePos) == false)
        {
            Debug.LogWarning("SetLobbyCameraPos:指定的位置[" + emRolePos + "]不存在");
            return;
        }
        // Recorded before the hero check, so SetupLobby_CreateHeros can apply it once the hero is
        // spawned.
        m_emNowRolePos = emRolePos;

        if (m_TempMainPlayer == null)
            return;

        m_TempMainPlayer.SetPositionAndDirection(m_RolePos[emRolePos].Position, m_RolePos[emRolePos].Dir, true);
    }
    /// <summary>
    /// When the map is empty or lacks the key, Pos and Dir keep whatever values the caller passed
    /// in.
    /// </summary>
    public void GetLobbyRolePos(ENUM_RolePos emRolePos, ref Vector3 Pos, ref Vector3 Dir)
    {
        if (m_RolePos.Count == 0)
            return;

        if (m_RolePos.ContainsKey(emRolePos) == false)
        {
            Debug.LogWarning("GetLobbyRolePos:指定的位置[" + emRolePos + "]不存在");
            return;
        }
        Pos = m_RolePos[emRolePos].Position;
        Dir = m_RolePos[emRolePos].Dir;
    }
    /// <summary>
    /// Adds RotateY to the hero's current local yaw and zeroes pitch and roll. For example, yaw 350
    /// plus 20 gives 370, which Unity treats as 10 degrees.
    /// </summary>
    public void SetLobbyRoleRotateY(float RotateY)
    {
        if (m_TempMainPlayer == null)
            return;

        Quaternion newRot = Quaternion.identity;
        newRot.eulerAngles = new Vector3(0, m_TempMainPlayer.GetGameObject().transform.localEulerAngles.y + RotateY, 0);
        m_TempMainPlayer.GetGameObject().transform.localRotation = newRot;
    }
    /// <summary>
    /// Same yaw-only turn as SetLobbyRoleRotateY, applied to the pet from the latest CreatePetOnUI.
    /// </summary>
    public void SetLobbyPetRotateY(float RotateY)
    {
        if (m_TempMainPet == null)
            return;
        Quaternion newRot = Quaternion.identity;
        newRot.eulerAngles = new Vector3(0, m_TempMainPet.GetGameObject().transform.localEulerAngles.y + RotateY, 0);
        m_TempMainPet.GetGameObject().transform.localRotation = newRot;
    }
    /// <summary>
    /// Starts the friend pet request. Any earlier choice is cleared first, so a pending or failed
    /// request leaves no friend pet. The reply arrives in OnChat_RequestFriendPetResult, which
    /// hides the wait dialog.
    /// </summary>
    public void CheckFriendAssertPet(string FriendAccountName)
    {
        ResetFriendAssertPet();

        if (FriendAccountName.Length <= 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox("沒有指定好友的名稱");
            return;
        }
        //<要求好此的資料>
        UI_WaitRespone.Instance.Show();
        JsonSlot_PVP.RequestFriendPet(FriendAccountName);
    }
    /// <summary>
    /// Reports the chosen friend pet through JsonSlot_PVP.SetUseFriendPet, with a flag for whether
    /// the friend is of Helper type; any other type is also registered through AddAssertFriendPet.
    /// </summary>
    private void SetFriendAssertPet(string FriendAccountName)
    {
        if (FriendAccountName == null || FriendAccountName.Length <= 0)
            return;

        S_FriendData FriendData = Project1App.instance.FriendSys.GetFriendData_ByAccountName(FriendAccountName, true);
        // An unknown friend shows the StrID(633) notice formatted with the account name, and
        // nothing is sent.
        if (FriendData == null)
        {
            string strMsg = string.Format(GameDataDB.StrID(633), FriendAccountName);
            UI_OkCancelBox.Instance.SetNotifyBox(strMsg);
            return;
        }
        bool bHelper = FriendData.GetFriendType() == ENUM_FriendType.Helper;
        JsonSlot_PVP.SetUseFriendPet(m_FriendAccountName, bHelper);

        //若非PVP使用時, 表示為"協助關係", 需再加入雙邊的單方關係
        if (bHelper == false)
        {
            Project1App.instance.FriendSys.AddAssertFriendPet(m_FriendAccountName);
        }
    }
    public void ResetFriendAssertPet()
    {
        m_FriendAccountName = string.Empty;
        m_FriendPetData = null;

        Project1App.instance.PetWeaponSys.ClearPetGameObjectSprite_ByType(false);
    }
    /// <summary>
    /// Handles the reply to CheckFriendAssertPet. It stores the friend name and the friend's PVP
    /// pet only when the friend is known, Result is nonzero and a pet exists; every failure leaves
    /// the fields as CheckFriendAssertPet cleared them.
    /// </summary>
    public void OnChat_RequestFriendPetResult(int Result, string FriendAccountName)
    {
        UI_WaitRespone.Instance.Hide();

        S_FriendData FriendData = Project1App.instance.FriendSys.GetFriendData_ByAccountName(FriendAccountName, true);
        if (FriendData == null)
        {
            string strMsg = string.Format(GameDataDB.StrID(633), FriendAccountName);
            UI_OkCancelBox.Instance.SetNotifyBox(strMsg);
            return;
        }

        //<0:不存在, 1:找到>
        if (Result == 0)
        {
            string strMsg = string.Format(GameDataDB.StrID(632), FriendData.GetFriendName());
            UI_OkCancelBox.Instance.SetNotifyBox(strMsg);
            return;
        }

        S_PetData FriendPetData = FriendData.GetPVPPetData();
        if (FriendPetData == null)
        {
            Debug.LogWarning("SetFriendAssertPet:好友[" + FriendData.GetAccountName() + "]沒有指定協助的寵物");
            return;
        }

        m_FriendAccountName = FriendAccountName;
        m_FriendPetData = FriendPetData;
    }
    /// <summary>
    /// Runs when a dungeon is entered. With no stored friend it returns at once; only Normal and
    /// PVP entries report the friend pet, and practice or other entry types send nothing.
    /// </summary>
    public void NotifyServerUseFriendPet()
    {
        if (m_FriendAccountName.Length <= 0)
            return;

        ENUM_EnterDungeonType emType = UI_DungeonEnter.Instance.GetEnterDungeonType();
        switch (emType)
        {
            case ENUM_EnterDungeonType.Normal:
            case ENUM_EnterDungeonType.PVP:
                SetFriendAssertPet(m_FriendAccountName);
                break;
            case ENUM_EnterDungeonType.Practice_MySelf:
            case ENUM_EnterDungeonType.Practice_Friend:
                //<Measure測試, 開始不需要送封包>
                break;
        }
    }
    /// <summary>
    /// Looks the friend up again on each call rather than caching it; returns null when no friend
    /// pet has been accepted.
    /// </summary>
    public S_FriendData GetFriendData()
    {
        if (m_FriendAccountName == null || m_FriendAccountName.Length == 0)
            return null;
        return Project1App.instance.FriendSys.GetFriendData_ByAccountName(m_FriendAccountName, true);
    }
    public S_PetData GetFriendPetData()
    {
        return m_FriendPetData;
    }
    /// <summary>
    /// Counts the SetupLobby delay down by frame time. On the frame it reaches zero or below, the
    /// hero is created and the stored state is reapplied without forcing an avatar refresh.
    /// Example: 1.5 s at 0.5 s per frame fires once, on the third frame.
    /// </summary>
    public void Update()
    {
        if (m_SetupLobby_WaitTimer > 0f)
        {
            m_SetupLobby_WaitTimer -= Time.deltaTime;
            if (m_SetupLobby_WaitTimer <= 0f)
            {
                SetupLobby_CreateHeros();
                SetLobbyState(m_emLobbyState, false);
            }
        }

        Update_PlayerAnimTest();
    }
    /// <summary>
    /// Releasing keys 1 through 9 or the right mouse button plays the matching animation on the
    /// lobby hero; this is checked every frame.
    /// </summary>
    private void Update_PlayerAnimTest()
    {
        if (m_TempMainPlayer == null)
            return;

        if (Input.GetKeyUp(KeyCode.Alpha1) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.Stand);
        }
        if (Input.GetKeyUp(KeyCode.Alpha2) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.Fight);
        }
        if (Input.GetKeyUp(KeyCode.Alpha3) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.Arrival);
        }
        if (Input.GetKeyUp(KeyCode.Alpha4) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.Skill);
        }
        if (Input.GetKeyUp(KeyCode.Alpha5) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.Dead);
        }
        if (Input.GetKeyUp(KeyCode.Alpha6) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.Stun);
        }
        if (Input.GetKeyUp(KeyCode.Alpha7) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.Fear);
        }
        if (Input.GetKeyUp(KeyCode.Alpha8) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.EnchanceSuccess);
        }
        if (Input.GetKeyUp(KeyCode.Alpha9) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.EnchanceFail);
        }
        if (Input.GetMouseButtonUp(1) == true)
        {
            m_TempMainPlayer.PlayAnim(ENUM_Anim.Attack);
        }
    }
    public void HideAllNpcQuestIcon()
    {
    }
}
