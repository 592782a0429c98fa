/*
 * Coordinates one dungeon run on the client: it records the current dungeon, builds the scene for
 * either a normal run or a pet PVP match, and drives the per-frame update of the shared game
 * systems. Two fields, m_bPVPMode and m_emPVPType, route setup, state initialization and updates.
 * Only SyncPVPTargetBase sets them and Release resets them. Pet PVP uses m_State_PetPVP and
 * m_DungeonStage_PetPVP; every other case uses m_State and m_DungeonStage. The order shown is
 * SetCurrentDungeonMap, then StoryModeDataFinish (which calls StartDungeonMap to initialize state
 * and load the map), then SetupDungeon, which finds objects in the loaded scene, then
 * InitClientMagicSystem and repeated Update calls. Boss cameras, deploy positions and triggers are
 * delegated to helper objects, and each Update attaches magic-system objects to sprites that lack
 * one.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 副本系統
/// 1. 副本關卡
/// 2. 副本中的波次資料管理
/// 3. 副本中的Boss攝影機管理
/// 4. 副本中的戰鬥站位管理
/// 5. 觸發物管理
/// </summary>
public class DungeonSystem
{
    #region Var
    //與目前副本相關
    int m_DungeonDBFID;         // 副本DBFID
    /// <summary>
    /// Set by SetDungeonFinish and cleared only by SetCurrentDungeonMap, so it stays true until the
    /// next dungeon is chosen; Release does not reset it.
    /// </summary>
    bool m_DungeonFinish = false;

    //副本關卡
    DungeonStage m_DungeonStage = new DungeonStage();

    //寵物競技 副本關卡 (目前對戰中)
    DungeonStage_PetPVP      m_DungeonStage_PetPVP  = new DungeonStage_PetPVP();
    //寵物競技目標玩家故事與資料
    DungeonPVPTarget         m_DungeonPVPTarget     = new DungeonPVPTarget();

    //管理現在的狀態
    DungeonSystem_State      m_State      = new DungeonSystem_State();
    //寵物競技 副本狀態管理
    DungeonSystem_State_PetPVP m_State_PetPVP      = new DungeonSystem_State_PetPVP();

    //Boss攝影機
    DungeonSystem_BossCamera m_BossCamera = new DungeonSystem_BossCamera();

    //部署站位
    DungeonSystem_DeployPos  m_DeployPos  = new DungeonSystem_DeployPos();

    //觸發物
    DungeonSystem_Trigger    m_Trigger    = new DungeonSystem_Trigger();

    //與挑戰目標玩家的PVP相關
    ENUM_PVPType    m_emPVPType             = ENUM_PVPType.Role;
    /// <summary>
    /// True once SyncPVPTargetBase has run; together with m_emPVPType it chooses between the normal
    /// and pet PVP paths in SetupDungeon, Update and StartDungeonMap.
    /// </summary>
    bool            m_bPVPMode              = false;

    /// <summary>
    /// Set to false at the start of InitClientMagicSystem and true only when that method reaches
    /// its end, so an early return leaves IsInitClientMagicSystemOk reporting false.
    /// </summary>
    bool            m_bInitClientMagicSystem = false;
    #endregion

    #region Constructor
    public DungeonSystem()
    {

    }

    #endregion

    #region Function
    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize()
    {
        S_Dungeon_Tmp.BuildDungeonLink(); //建立副本的連結指標
    }

    /// <summary>
    /// 釋放
    /// </summary>
    public void Release()
    {
        //Boss攝影機
        m_BossCamera.Release();

        //部署站位
        m_DeployPos.Release();

        //觸發器
        m_Trigger.Release();

        // Both state managers are released whichever mode ran, so the next dungeon starts from a
        // released state on either path.
        m_State.Release();
        m_State_PetPVP.Release();

        //與挑戰目標玩家的PVP相關
        m_emPVPType             = ENUM_PVPType.Role;
        // With the flag reset here, a later dungeon takes the normal path unless SyncPVPTargetBase
        // is called again before setup.
        m_bPVPMode              = false;
    }

    /// <summary>
    /// 佈置當前副本
    /// </summary>
    public void SetupDungeon()
    {
        if (m_bPVPMode == false)
        {
            SetupDungeon_Normal();
        }
        else
        {
            // A role duel uses the normal setup with a target player, Pet uses the pet setup, and
            // any other PVP type also falls through to the pet setup by default.
            switch (m_emPVPType)
            {
                case ENUM_PVPType.Role:     //玩家決鬥
                    SetupDungeon_Normal();
                    break;
                case ENUM_PVPType.Pet:      //寵物競技
                    SetupDungeon_PetPVP();
                    break;
                default:
                    SetupDungeon_PetPVP();
                    break;
            }
        }
    }


    /// <summary>
    /// 佈置當前副本 ( 正常副本 )
    /// </summary>
    private void SetupDungeon_Normal()
    {
        // Boss cameras, deploy positions and triggers are read from the scene before the hero is
        // created, because SetupDungeon_CreateHeros places the hero at
        // m_DeployPos.GetPlayerDeployPos().
        m_BossCamera.SetupDungeon_GetBossCamera();

        // 其他的站位 
        m_DeployPos.SetupDungeon_GetDeployPos();

        //觸發物
        m_Trigger.SetupDungeon_GetTrigger();

        // 設定滿血對戰玩家
        M_PlayerAnimation.emStandByMode = ENUM_AnimStandbyMode.ENUM_AnimStandbyMode_Fight;
        // 建立出戰英雄
        SetupDungeon_CreateHeros();
    }

    /// <summary>
    /// 佈置當前副本 ( 寵物競技 )
    /// </summary>
    private void SetupDungeon_PetPVP()
    {

        //初始化要給 寵物競技系統的攝影機。
        m_State_PetPVP.InitCamera();


        // 其他的站位 
        m_DeployPos.SetupDungeon_GetDeployPos();


        //設定戰鬥 隊伍
        DungeonPVPTeam MyTeam = Project1App.RoleSys().GetPetPVPTeam();

        //設定 我戰鬥隊伍的 副本數值，計算 HP/MP，取得 寵物佔用的實體(設定位置)。
        m_DungeonStage_PetPVP.SetPlayerPetTeamData(MyTeam);

        //設定 敵對目標的PVP隊伍，計算 HP/MP，取得 寵物佔用的實體(設定位置) 。
        m_DungeonPVPTarget.SetupPetPVPTeam();

        //設定 敵對 戰鬥隊伍的 副本數值，計算 HP/MP，取得 寵物佔用的實體(設定位置)。
        m_DungeonStage_PetPVP.SetTargetPlayerPetTeamData(m_DungeonPVPTarget.GetPetPVPTeam());
    }


    /// <summary>
    /// Plays the pet PVP opening camera spin on m_State_PetPVP, whose camera SetupDungeon_PetPVP
    /// initialized through InitCamera.
    /// </summary>
    public void StarDungeon_CameraOpeningAni_PetPVP()
    {
        //身為 攻方時 的 攝影機迴轉動畫。
        //由GameState_steup 呼叫。
        m_State_PetPVP.CameraOpeningAni();
    }
    /// <summary>
    /// 建立副本中的英雄成像
    /// </summary>
    void SetupDungeon_CreateHeros()
    {
        RoleSystem roleSys = Project1App.RoleSys();

        // With no selected hero the code falls back to hero ID 1; if that also returns null, the
        // method logs and returns without creating a hero or setting movement ranges.
        S_HeroData nowHeroData = roleSys.GetNowHeroData();
        if (nowHeroData == null)
        {
            Debug.LogWarning("進副本時沒有選定要使用的角色");
            //先用預設資料
            nowHeroData = roleSys.GetHeroData(1);
        }

        if(nowHeroData == null)
        {
            Debug.LogWarning("進副本時沒有任何可以使用的英雄角色成像");
            return;
        }

        // The spawn point comes from the deploy positions read in SetupDungeon_Normal, so that
        // lookup must run before this method.
        Vector3 Pos = m_DeployPos.GetPlayerDeployPos();

        //角色出現在起始位置
        Project1App.instance.ClientGameObjSys.CreateHeroSprite(roleSys.GetPlayerGameObjID(),nowHeroData, Pos, UnityEngine.Vector3.forward);

        // The hero's final ball distance attribute bounds how far drop items and healing balls may
        // move; both sprite classes get the same value.
        float fBallRange = nowHeroData.sRoleAttr.sFinial.fBallDistance;
      
	    //設定道具及血球的可移動範圍
	    DropItemSprite.SetMovingRange(fBallRange);
	    HealingBallSprite.SetMovingRange(fBallRange);

        //進入關卡開始計算死亡次數
        Project1App.RoleSys().GetRoleData().ResetPlayerDeadCount();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update(bool bUpdateMagicSystem)
    {
        //若現在是BOOSS特寫攝影機狀態，就只更新需要的東西。
        if (IsBossCameraEnable())
        {
            // While a boss close-up or boss death camera is active, both camera updates run and
            // bUpdateMagicSystem is forced off. For that frame the magic system, drop items, pet
            // weapons and the dungeon state are skipped, while sprites, items, hotkeys and roles
            // still update.
            UpdateBossCamera();
            UpdateBossDeadCamera();
            bUpdateMagicSystem = false;
        }

        Project1App.instance.GameObjSystem.Update();
        Project1App.instance.ClientGameObjSys.update();
        Project1App.instance.ItemSys.Update();
        Project1App.instance.HotKeySys.Update();
        Project1App.instance.roleSystem.Update();

        if(bUpdateMagicSystem)
        {
            //這兩個object沒像其他類型的class一樣跟著ClientMagicSys一起更新，所以改放在這裡
            C_MagicRoleSkill.Update();
            Project1App.instance.ClientMagicSys.Update();
            Project1App.instance.DropItemSys.Update();

            //萌獸武器更新
            Project1App.instance.PetWeaponSys.Update();

            // Pet PVP has its own state manager; normal dungeons and role duels both go through
            // m_State.
            if (m_bPVPMode && m_emPVPType == ENUM_PVPType.Pet)
            {
                m_State_PetPVP.Update();
            }
            else
            {
                m_State.Update();
            }
        }

        // Runs every frame, boss camera frames included, so a sprite without a magic object ID
        // gets one once it passes the filters in SetupGameObjectSpriteForClientMagicSystem.
        SetupGameObjectSpriteForClientMagicSystem();
    }

    /// <summary>
    /// 重置進入副本時的警告動畫狀態
    /// 玩家死亡時用到
    /// </summary>
    public void ResetWarning()
    {
        m_State.SetPlayWarningEffect(false);
    }

    /// <summary>
    /// 播放警告動畫
    /// </summary>
    /// <returns>true表示已經完成工作，false表示播放動畫中</returns>
    public bool PlayWarning()
    {
        // Always answered by m_State, including in pet PVP mode; m_State_PetPVP is not consulted.
        return m_State.PlayWarning();
    }

    /// <summary>
    /// 播放勝利動畫
    /// </summary>
    /// <returns>true表示已經完成工作，false表示播放動畫中</returns>
    public bool PlayVictory()
    {
        return m_State.PlayVictory();
    }

    /// <summary>
    /// 佈建客戶端滿魔法系統
    /// </summary>
    public bool InitClientMagicSystem(bool bCreateMainPlayer)
    {
        // Cleared first so that each early return below leaves the system reported as not ready.
        m_bInitClientMagicSystem = false;

        Project1App.instance.ClientMagicSys.SetEnable(true);
        
        // When bCreateMainPlayer is false, only the magic system is enabled and the method
        // succeeds without touching the player.
        if(bCreateMainPlayer)
        {
            int GameObjID = Project1App.RoleSys().GetPlayerGameObjID();
    	    GameObjectSprite GameObjSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
            // The player's sprite must already exist, as created by SetupDungeon_CreateHeros,
            // because its position is where the magic object is created.
            if(GameObjSprite == null)
            {
                return false;
            }
            Project1App.instance.ClientMagicSys.CreateMagicObj_ForMainPlayRoleData(GameObjSprite.GetPosition());
            C_MagicObj_Role MagicObj = Project1App.instance.ClientMagicSys.GetMagicObj_ForRoleData(GameObjID);
            if(MagicObj == null)
            {
                Debug.LogWarning("因為無法取得主玩家[" + GameObjID + "]建立的法術物件");
                return false;
            }
            
            // Stores the new magic object's ID on the sprite, linking the two.
            GameObjSprite.SetMagicObjID(MagicObj.GetMagicObjID());

            // Same fallback to hero ID 1 as in SetupDungeon_CreateHeros.
            S_HeroData HeroData = Project1App.RoleSys().GetNowHeroData();
            if (HeroData == null)
            {
                //先用預設資料
                HeroData = Project1App.RoleSys().GetHeroData(1);
            }
            // Attributes are recalculated for the hero's ID, then equipment buffs are cast, before
            // the role data is pushed to the magic system.
            Project1App.RoleSys().CalHeroAttr(HeroData.iHeroID);

            //裝備道具時的狀態須套給角色
            CastItemBuffToPlayer();
            
            Project1App.instance.ClientMagicSys.UpdateRoleData_Attr(GameObjID, HeroData.sRoleAttr);
            // The role starts at full health and mana, because current HP and MP are set to the
            // final maximums. The cast to int truncates, so a maximum of 1234.9 becomes 1234.
            Project1App.instance.ClientMagicSys.UpdateRoleData_HP(GameObjID, (int)(HeroData.sRoleAttr.sFinial.fMaxHP));
            Project1App.instance.ClientMagicSys.UpdateRoleData_MP(GameObjID, (int)(HeroData.sRoleAttr.sFinial.fMaxMP));

        }

        // Reached only when every step above succeeded.
        m_bInitClientMagicSystem = true;

        return true;
    }


    /// <summary>
    /// 將裝備許的BUFF給主角
    /// </summary>
    public void CastItemBuffToPlayer()
    {
        int GameObjID = Project1App.RoleSys().GetPlayerGameObjID();
        // GetItemBuffID fills this fresh list, and the whole list is then passed in one call to
        // add the buffs to the player's role.
        List<int> BuffList = new List<int>();
        Project1App.RoleSys().GetItemBuffID(BuffList);
        Project1App.instance.ClientMagicSys.AddBuffToRole(GameObjID, BuffList);
    }


    /// <summary>
    /// 檢查客戶端滿魔法系統是否已經初始化完畢
    /// </summary>
    public bool IsInitClientMagicSystemOk()
    {
        return m_bInitClientMagicSystem;
    }

    /// <summary>
    /// 重置為未初始化
    /// </summary>
    public void ResetClientMagicSystem()
    {
        // Marks the magic system as not ready without disabling it; only another
        // InitClientMagicSystem call sets the flag back.
        m_bInitClientMagicSystem = false;
    }
     
    /// <summary>
    /// 設定客戶端成像物件能擁有滿魔法系統必要物件
    /// </summary>
    public void SetupGameObjectSpriteForClientMagicSystem()
    {
        // Candidates are sprites without a magic object ID. Each is filtered, given a magic object
        // by the helper for its type, and then receives that object's ID.
        List<int> GameObjIDs = Project1App.instance.GameObjSystem.GetGameObjectSprite_NoMagicID();
        foreach (int id in GameObjIDs)
        {
            GameObjectSprite pSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(id);
            if (pSprite == null)
            {
                Debug.LogWarning("無法取得GameObjectSprite[" + id + "]");
                continue;
            }
            // Sprites not yet in NORMAL state are skipped now and looked at again on a later
            // frame, since Update calls this method every frame.
            if (pSprite.CurrentGameObjectState != GameObjectState.NORMAL)
            {
                continue;
            }

            // UI-only avatars never get magic objects.
            if (pSprite.GetPlayerGraph().sAvatar.bUIObj)
            {
                continue;
            }
            
            // If the magic system already holds role data for this ID, creation is skipped, so no
            // second magic object is made for the same sprite.
            C_GameObjData pData = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(id);
            if (pData != null)
            {
                continue;
            }
            ENUM_ObjectType ObjType = pSprite.GetPlayerGraph().emGameObjType;
            switch (ObjType)
            {
                case ENUM_ObjectType.Pet:
                    SetupGameObjectSprite_Pet(id, pSprite);
                    break;
                case ENUM_ObjectType.PetPVP:
                    SetupGameObjectSprite_PetPVP(id, pSprite);
                    break;
                case ENUM_ObjectType.FriendPet:
                    SetupGameObjectSprite_FriendPet(id, pSprite);
                    break;
                case ENUM_ObjectType.Mob:
                    SetupGameObjectSprite_Mob(id, pSprite);
                    break;
                case ENUM_ObjectType.PVPTargetHero:
                    SetupGameObjectSprite_PVPTargetHero(id, pSprite);
                    break;
                case ENUM_ObjectType.PVPTargetPet:
                    SetupGameObjectSprite_PVPTargetPet(id, pSprite);
                    break;
                //never
                case ENUM_ObjectType.Player:
                    // Moves on to the next sprite; the main player gets its magic object in
                    // InitClientMagicSystem instead.
                    continue;
                default:
                    Debug.LogWarning("SetupGameObjectSpriteForClientMagicSystem:無法建立此類型[" + ObjType + "]的法術系統物件");
                    // Unlike the other skips, an unhandled type ends the whole pass with return,
                    // so sprites later in the list wait for the next frame.
                    return;
            }

            /// 檢查
            C_MagicObj_Role pMagicObj = Project1App.instance.ClientMagicSys.GetMagicObj_ForRoleData(id);
            // The helpers return early when their data is missing, so there may be no magic object
            // here. The sprite then keeps no ID and is tried again on the next frame.
            if (pMagicObj == null)
            {
                Debug.LogWarning("因為無法取得角色[" + id + "]建立的法術物件");
                continue;
            }
            pSprite.SetMagicObjID(pMagicObj.GetMagicObjID());
        }
    }
    /// <summary>
    /// 設定萌寵成像物件能擁有滿魔法系統必要物件
    /// </summary>
    private void SetupGameObjectSprite_Pet(int GameObjID, GameObjectSprite Sprite)
    {
        // Own pets are on team 0, and their data is looked up by the sprite's PetWeaponPos slot
        // among the local role's pets.
        int TeamID = 0;
        S_PetData PetData = Project1App.RoleSys().GetPetDataByPos(Sprite.GetPlayerGraph().PetWeaponPos);
        if (PetData == null)
        {
            Debug.LogWarning("SetupGameObjectSpriteForClientMagicSystem:無法取得PetPos[" + Sprite.GetPlayerGraph().PetWeaponPos + "]上的PetData");
            return;
        }
        Project1App.instance.ClientMagicSys.CreateMagicObj_ForPetWeapon(GameObjID, TeamID, PetData, Sprite.GetPosition());
    }


    /// <summary>
    /// 設定萌寵競技用 成像物件
    /// </summary>
    private void SetupGameObjectSprite_PetPVP(int GameObjID, GameObjectSprite Sprite)
    {
        //TeamID  客戶端顯示 攻守隊伍。 
        int TeamID = 0;
        // Looked up by slot in the local role's pets and placed on team 0 like an ordinary pet,
        // but created through the pet PVP constructor.
        S_PetData PetData = Project1App.RoleSys().GetPetDataByPos(Sprite.GetPlayerGraph().PetWeaponPos);
        if (PetData == null)
        {
            Debug.LogWarning("SetupGameObjectSprite_PetPVP:無法取得PetPos[" + Sprite.GetPlayerGraph().PetWeaponPos + "]上的PetData");
            return;
        }
        Project1App.instance.ClientMagicSys.CreateMagicObj_ForPetPVP(GameObjID, TeamID, PetData, Sprite.GetPosition());
    }
    /// <summary>
    /// 設定好友的萌寵 成像物件
    /// </summary>
    private void SetupGameObjectSprite_FriendPet(int GameObjID, GameObjectSprite Sprite)
    {
        int TeamID = 0;
        
        // A friend's pet comes from the lobby system rather than from a slot, so PetWeaponPos
        // appears only in the warning text.
        S_PetData PetData = Project1App.instance.LobbySystem.GetFriendPetData();
        if (PetData == null)
        {
            Debug.LogWarning("SetupGameObjectSpriteForClientMagicSystem:無法取得PetPos[" + Sprite.GetPlayerGraph().PetWeaponPos + "]上的PetData");
            return;
        }
        Project1App.instance.ClientMagicSys.CreateMagicObj_ForPetWeapon(GameObjID, TeamID, PetData, Sprite.GetPosition());
    }
    /// <summary>
    /// 設定怪物成像物件能擁有滿魔法系統必要物件
    /// </summary>
    private void SetupGameObjectSprite_Mob(int GameObjID, GameObjectSprite Sprite)
    {
        //由於群體怪物行動上的需求，制定同個父物件的怪物能視為同一隊伍
        int TeamID = 1;        
        // Mobs default to team 1. A mob whose parent ID is zero or more, and whose parent has an
        // AI object, takes that group's ID instead; for example, a parent in group 5 makes each of
        // its children team 5.
        if (Sprite.GetParentGameObjID() >= 0)
        {
            C_AIObj pGroupBase = Project1App.instance.ClientMagicSys.GetAIObjByGameObjID(Sprite.GetParentGameObjID());
            if (pGroupBase != null)
            {
                TeamID = pGroupBase.GetGroupID();
            }
        }

        Project1App.instance.ClientMagicSys.CreateMagicObj_ForMob(GameObjID, TeamID, Sprite.GetPlayerGraph().iRoleTemplateID, Sprite.GetPosition(),Sprite.GetPlayerGraph().bBossObj);
    }

    private void SetupGameObjectSprite_PVPTargetHero(int GameObjID, GameObjectSprite Sprite)
    {
        // Finds the opponent hero by the avatar's hero ID in the synced target data; when none is
        // found, nothing is created and no warning is logged.
        S_HeroData pHeroData = m_DungeonPVPTarget.GetHeroData_ByHeroID(Sprite.GetPlayerGraph().sAvatar.iHeroID);

        if (pHeroData != null)
        {
            Project1App.instance.ClientMagicSys.CreateMagicObj_ForPVPTargetHero(pHeroData, Sprite.GetPosition());
        }
    }
    private void SetupGameObjectSprite_PVPTargetPet(int GameObjID, GameObjectSprite Sprite)
    {
        // Opponent pets use team 1, the same value mobs default to, and their data comes from the
        // synced target's pet slots.
        int TeamID = 1;

        S_PetData PetData = m_DungeonPVPTarget.GetPetData_ByPos(Sprite.GetPlayerGraph().PetWeaponPos);

        if (PetData == null)
        {
            Debug.LogWarning("SetupGameObjectSpriteForClientMagicSystem:無法取得PetPos[" + Sprite.GetPlayerGraph().PetWeaponPos + "]上的PetData");
            return;
        }

        Project1App.instance.ClientMagicSys.CreateMagicObj_ForPVPTargetPet(GameObjID, TeamID, PetData, Sprite.GetPosition());
    }


    /// <summary>
    /// 是否為故事進行模式
    /// </summary>
    public bool IsStoryMode()
    {
        // Returns true unconditionally; no state in this class affects it.
        return true;
    }

    /// <summary>
    /// 取得當前副本的DBFID
    /// </summary>
    public int GetDungeonDBFID()
    {
        return m_DungeonDBFID;
    }

    /// <summary>
    /// 副本是否完成
    /// </summary>
    public bool IsDungeonFinish()
    {
        return m_DungeonFinish;
    }

    /// <summary>
    /// 設定副本為完成狀態
    /// </summary>
    /// <param name="bClearStage">是否要清除關卡的狀態</param>
    public void SetDungeonFinish(bool bClearStage = true)
    {
        m_DungeonFinish = true;
        // With bClearStage false, only the flag changes; otherwise the magic system is also
        // disabled for the finish and the stage is marked finished.
        if(bClearStage)
        {
            Project1App.instance.ClientMagicSys.SetDisableForDungeonFinish();
            m_DungeonStage.SetFinish();
        }
    }

    /// <summary>
    /// Yes No 視窗按下Yes的回呼
    /// </summary>
    private void OnOkCancelBox_OkBtnClick(NGUIButton caller)
    {
        // Returns to the game server through JsonSlot_Dungeon when Yes is pressed.
        JsonSlot_Dungeon.BackToGameServer();
    }

    /// <summary>
    /// 副本退出時要執行的工作
    /// </summary>
    public void ChangeBackGameServer()
    {
        // Clears sprites, magic objects, drops and healing balls, then switches to LobbyState
        // through the loading path; StartDungeonMap performs the same four clears on entry.
        Project1App.instance.GameObjSystem.ClearAllGameObjectSprite();
        Project1App.instance.MagicObjSystem.ClearMagicObjSprite();
        Project1App.instance.DropItemSys.ClearAllDropItemSprite();
        Project1App.instance.HealingBallSys.ClearAllHealingBallSprite();

        Project1App.instance.ChangeStateByLoading("LobbyState");
    }

    /// <summary>
    /// 取得佈置站位
    /// </summary>
    public void GetDeployPosByName(string DeployName, List<Vector3> Pos, int Count, int PosGroupID, bool bRand = true)
    {
        m_DeployPos.GetDeployPosByName(DeployName, Pos, Count, PosGroupID,bRand);
    }

    /// <summary>
    /// 取得Boss佈置站位
    /// </summary>
    public void GetBossDeployPosAndDir(ref Vector3 Pos, ref Vector3 Dir, ref Vector3 EulerAngles, int PosGroupID)
    {
        m_DeployPos.GetBossDeployPosAndDir(ref Pos, ref Dir, ref EulerAngles, PosGroupID);
    }

    /// <summary>
    /// 取得觸發物
    /// </summary>
    public M_TriggerController GetTrigger(ENUM_TriggerType TriggerType, int TriggerID)
    {
        return m_Trigger.GetTrigger(TriggerType, TriggerID);
    }

    /// <summary>
    /// 取得副本關卡資料
    /// 
    /// 本函式常應用在取得 觸發器關聯的下一場景佈署 之用個。
    //  接關寵物競技時取得自己隊伍目前的佈置資料之用。
    /// </summary>
    public S_DungeonStageData GetDungeonStageData(int GameObjID)
    {
        return m_DungeonStage.GetDungeonStageData(GameObjID);
    }

    /// <summary>
    /// Boss怪物 Dead動作開始時的呼叫函式
    /// </summary>
    /// <param name="GameObjID">GameObjID</param>
    /// <param name="StageData">關卡資料</param>
    /// <param name="MobData">怪物資料</param>
    public void OnBossDead(int GameObjID, S_DungeonStageData StageData, S_DungeonStageData_Mob MobData)
    {
        m_DungeonStage.OnBossDead(GameObjID,StageData,MobData);
    }

    /// <summary>
    /// 設定目前世界地圖
    /// </summary>
    public void SetCurrentDungeonMap(int DungeonDBFID)
    {
        // Choosing a dungeon resets the finish flag and both stage records but leaves PVP mode
        // alone, which only SyncPVPTargetBase and Release change.
        m_DungeonDBFID  = DungeonDBFID;
        m_DungeonFinish = false;
        m_DungeonStage.Reset();

        m_DungeonStage_PetPVP.Reset();

    }

    /// <summary>
    /// 添加副本怪物進入主角清單
    /// </summary>
    public void AddDungenoMob(int DungeonDeployDBFID, int GameObjID, int MobDBFID, int StageID, bool bBoss)
    {
        // Mobs are recorded only in the normal stage, not in the pet PVP stage.
        m_DungeonStage.AddStageMob(DungeonDeployDBFID, GameObjID, MobDBFID, StageID, bBoss);
    }

    private void StartDungeonMap()
    {
        Debug.Log("StartDungeonMap");

        // Reads the template for the dungeon set by SetCurrentDungeonMap; a missing template or an
        // empty map name stops here before any system is reset.
        S_Dungeon_Tmp DungeonTmp = GameDataDB.DungeonDB.GetData(m_DungeonDBFID);
        if (DungeonTmp == null)
        {
            Debug.LogWarning("無法取得開啟副本[" + m_DungeonDBFID + "]的樣版");
            return;
        }
        if (DungeonTmp.MapName == null || DungeonTmp.MapName.Length == 0)
        {
            Debug.LogWarning("副本[" + DungeonTmp.GUID + "][" + DungeonTmp.Name + "]沒有設定地圖");
            return;
        }

        // The magic system is reinitialized and all leftover sprites, magic objects, drops and
        // healing balls are cleared before the state manager is set up.
        Project1App.instance.ClientMagicSys.InitClientMagicSystem();
        
        // 先刪除所有不必要的東西
        Project1App.instance.GameObjSystem.ClearAllGameObjectSprite();
        Project1App.instance.MagicObjSystem.ClearMagicObjSprite();
        Project1App.instance.DropItemSys.ClearAllDropItemSprite();
        Project1App.instance.HealingBallSys.ClearAllHealingBallSprite();

        // Exactly one state manager is initialized here, chosen by the same condition Update uses
        // to pick which one to update.
        if (m_bPVPMode && m_emPVPType == ENUM_PVPType.Pet)
        {
            m_State_PetPVP.Init(m_DungeonDBFID, m_DungeonStage_PetPVP, m_DungeonPVPTarget);
        }
        else
        {
            // 開啟場景
            m_State.Init(m_DungeonDBFID, m_DungeonStage, m_DungeonPVPTarget, m_bPVPMode);
        }

        // The loading transition comes last, after the chosen state manager has been initialized.
        Project1App.instance.ChangeStateByLoading_ForDungeon(DungeonTmp);
    }

    /// <summary>
    /// 副本資料建立完成
    /// </summary>
    public void StoryModeDataFinish()
    {
        Debug.Log("副本資料傳送完成");

        // 先隱藏所有的GUI
        UI_WaitRespone.Instance.Hide();
        Project1App.instance.guiManager.HideAllGUI();

        // In any PVP mode, role duel or pet, the opponent hero's attributes are computed before
        // StartDungeonMap runs.
        if(m_bPVPMode)
        {
            //計算 1:1 pvp 敵手的 先手裡
            //计算 PVP目标的 先手里，实跑 4次 战斗
            //寵物競技的話 不提供 計算 角色 1:1 先手 PVP 。
            m_DungeonPVPTarget.CalPVPTargetHeroAttr();
        }

        StartDungeonMap();
    }

    /// <summary>
    /// 開啟Boss特寫攝影機功能
    /// </summary>
    /// <remarks>
    /// 呼叫此函式會暫停所有控制，直到給定時間
    /// </remarks>
    public void StartBossCamera(GameObjectSprite pBossGameObjSprite, int PosGroupID)
    {
        m_BossCamera.StartBossCamera(pBossGameObjSprite, PosGroupID);
    }

    /// <summary>
    /// Boss特寫攝影機是否開啟中
    /// </summary>
    public bool IsBossCameraEnable()
    {
        return m_BossCamera.IsBossCameraEnable();
    }

    /// <summary>
    /// 更新Boss特寫攝影機
    /// </summary>
    public void UpdateBossCamera()
    {
        m_BossCamera.UpdateBossCamera();
    }

    /// <summary>
    /// Boss怪物 Dead動畫播完時的呼叫函式
    /// </summary>
    public void StartBossDeadCamera(int BossGameObjID)
    {
        m_BossCamera.StartBossDeadCamera(BossGameObjID);
    }

    /// <summary>
    /// 更新 Boss怪物 Dead動畫播完 之後的動畫
    /// </summary>
    public void UpdateBossDeadCamera()
    {
        m_BossCamera.UpdateBossDeadCamera();
    }

    /// <summary>
    /// 因為目標玩家的問題，啟動PVP功能
    /// </summary>
    public bool IsPVPMode()
    {
        return m_bPVPMode;
    }

    /// <summary>
    /// 是否寵物競技
    /// </summary>
    public bool IsPetPVPMode()
    {
        // True only for pet PVP; a role duel returns false here but true from IsPVPMode.
        return m_bPVPMode && m_emPVPType == ENUM_PVPType.Pet;
    }

    /// <summary>
    /// 同步PVP目標的基本資料
    /// </summary>
    public void SyncPVPTargetBase(int iRoleDBID, int WorldID, string strAccountName, ENUM_PVPType emPVPType)
    {
        // This is the only place PVP mode is turned on. It must run before StoryModeDataFinish and
        // SetupDungeon for them to take the PVP path.
        m_bPVPMode          = true;
        m_emPVPType         = emPVPType;
        m_DungeonPVPTarget.SyncPVPTarget_Base(iRoleDBID, WorldID, strAccountName);
    }

    /// <summary>
    /// 同步PVP目標的英雄資料
    /// </summary>
    public void SyncPVPTargetHero(S_HeroData pHeroData)
    {
        m_DungeonPVPTarget.SyncPVPTarget_Hero(pHeroData);
    }

    /// <summary>
    /// 同步PVP目標的寵物資料
    /// </summary>
    public void SyncPVPTargetPet(S_PetData pPetData)
    {
        m_DungeonPVPTarget.SyncPVPTarget_Pet(pPetData);
    }

    /// <summary>
    /// 同步PVP目標的寵物競技資料
    /// </summary>
    public void SyncPVPTargetPetPVPData(S_PetPVPData pPetPVPData)
    {
        m_DungeonPVPTarget.SyncPVPTarget_PetPVPData(pPetPVPData);
    }

    /// <summary>
    /// 同步PVP目標的裝備物品資料
    /// </summary>
    public void SyncPVPTargetItemEquip(S_ItemData pItemData)
    {
        m_DungeonPVPTarget.SyncPVPTarget_ItemEquip(pItemData);
    }

    /// <summary>
    /// 指定PVPTarget的英雄
    /// </summary>
    /// <param name="HeroID">英雄DBFID</param>
    /// <param name="emEquipPos">裝備部位</param>
    /// <returns>若沒有找到會回傳null</returns>
    public S_ItemData GetPVPTargetHeroItemEquip_ByHeroIDAndEquipPos(int HeroID, ENUM_EquipPosition emEquipPos)
    {
        return m_DungeonPVPTarget.GetItemEquipData_ByHeroIDAndEquipPos(HeroID,emEquipPos);
    }

    /// <summary>
    /// 指定PVPTarget的英雄取得所有裝備道具
    /// </summary>
    /// <param name="HeroID">英雄DBFID</param>
    /// <returns>若沒有找到會回傳null</returns>
    public List<S_ItemData> GetPVPTargetHeroItemEquip_ByHeroID(int HeroID)
    {
        return m_DungeonPVPTarget.GetItemEquipData_ByHeroID(HeroID);
    }

    /// <summary>
    /// 指定PVPTarget的英雄
    /// </summary>
    /// <param name="HeroID">英雄DBFID</param>
    /// <returns>若沒有找到會回傳null</returns>
    public S_HeroData GetPVPTargetHero_ByHeroID(int HeroID)
    {
        return m_DungeonPVPTarget.GetHeroData_ByHeroID(HeroID);
    }

    /// <summary>
    /// 指定PVPTarget的英雄
    /// </summary>
    /// <param name="GameObjID">遊戲物件ID</param>
    /// <returns>若沒有找到會回傳null</returns>
    public S_HeroData GetPVPTargetHero_ByGameObjID(int GameObjID)
    {
        return m_DungeonPVPTarget.GetHeroData_ByGameObjID(GameObjID);
    }

    /// <summary>
    /// 指定PVPTarget的萌獸
    /// </summary>
    /// <param name="PetPos">萌獸位置</param>
    /// <returns>若沒有找到會回傳null</returns>
    public S_PetData GetPVPTargetPet_ByPetPos(int PetPos)
    {
        return m_DungeonPVPTarget.GetPetData_ByPos(PetPos);
    }

    /// <summary>
    /// StageFinish。
    /// 依照規定執行秒數之後，才通知需要 StageFinish 相關事宜。
    /// </summary>
    /// <param name="StageID">StageID</param>
    /// <param name="MyWinCount">MyWinCount</param>
    /// <param name="TargetWinCount">TargetWinCountt</param>
    public void StageFinish(int StageID, int MyWinCount,int TargetWinCount,int WinnerRoleDBID)
    {
        //需要晚幾秒，才通知 StageFinish 回合結束。
        List<object> ParamList = new List<object>{StageID, MyWinCount,TargetWinCount,WinnerRoleDBID};
        // CB_StageFinish runs after 2.0 seconds and reads the four values from the list by
        // position in this order, while the UI is told at once that a stage finish is pending.
        Project1App.instance.StartCoroutineForCommon(CB_StageFinish,ParamList,2.0f);
        UI_DungeonPetPVP.Instance.SetStageFinishForTime(true);
    }

    /// <summary>
    /// 收到 StageFinish 的 相關消息，計算該廻合的 勝負，觸發 通知 UI ( 玩家建築物 & 目標玩家建築物 ) 刷新。
    /// </summary>
    public void CB_StageFinish(List<object> parms)
    {
        //參數數量不正確
        if(parms.Count == 0) { return; }

        //實際上會得到的參數。
        int StageID = (int)parms[0], MyWinCount = (int)parms[1], TargetWinCount = (int)parms[2],WinnerRoleDBID = (int)parms[3];

        //関卡設定，本次獲勝數等
        m_State_PetPVP.StageFinish(StageID, MyWinCount, TargetWinCount,WinnerRoleDBID);

        //刷新寵物競技 UI
        UI_DungeonPetPVP.Instance.StageFinish(StageID,MyWinCount,TargetWinCount,WinnerRoleDBID);
    }

    #endregion
}
