/*
 * Sets up a unit-test scene for the client combat system. On begin it injects a test mob template
 * into the game DB, creates the main hero, spawns mobs for scene objects named Mob1, Mob2 and so
 * on, optionally summons pet weapons, and patches a skill's effect template, all driven by the
 * app's debug setting. Each update then ticks the role-skill, client magic, game-object and
 * pet-weapon systems, keeps initializing or refreshing the dungeon's client magic system,
 * reapplies pet skill IDs from the setting, and maps keypad keys to player and mob animations.
 * Spawned mob IDs are kept in MobGameObjIDs for the animation test.
 */
using UnityEngine;
using System.Collections.Generic;

using GameFramework;




public class UTMagicState : SceneState
{
    /// <summary>
    /// Taken from the app in begin; update_ClientMaginSystem calls into it, so update must not run
    /// before begin.
    /// </summary>
    DungeonSystem m_DungeonSystem;

    public UTMagicState(string name, string sceneName, GameApplication gameApplication)
        : base(name, sceneName, gameApplication)
    {
    }

    /// <summary>
    /// Casts the base class's fc to Project1App; the result is null if fc is another
    /// GameApplication type.
    /// </summary>
    protected Project1App gameApplication
    {
        get { return this.fc as Project1App; }
    }

    public override void begin()
    {
        base.begin();

        // Without a root object by this exact name, NGUI root setup is skipped and the rest of
        // begin still runs.
        GameObject uiroot = GameObject.Find("UI Root (2D)");
        if (uiroot != null)
        {
            NGUIRoot.InitNGUIRoot(uiroot);
        }

        m_DungeonSystem = Project1App.instance.DungeonSystem;


        //------------------------------------------------------------------------
        // 設定進關是否啟動AI
        Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
        // A missing debug setting leaves AI as it was; the Prepare_ methods below read the setting
        // again and skip what depends on it when it is missing.
        if (debugSetting != null)
        {
            Project1App.instance.ClientMagicSys.SetEnableAI(debugSetting.AIUnitTest);
        }

        //--------------------------------
        // 以下開始準備專屬的測試資料
        Prepare_TestData();

        // Order matters: Prepare_TestData must run before Prepare_Mob, which looks up template
        // 91001, and Prepare_MainPlayer must run before Prepare_PetWeapon, which tags each pet
        // with the hero ID set here as current.
        Prepare_MainPlayer();
        Prepare_Mob();
        Prepare_PetWeapon();
        Prepare_Skill();
    }

    /// <summary>
    /// 準備測試的DB資料
    //  測試用ID:91001~91010
    /// </summary>
    void Prepare_TestData()
    {
        // A single mob template with GUID 91001, written as JSON in the S_Mob_Tmp field layout; it
        // is converted into S_Mob_Tmp objects and added to MobDB so later lookups by ID 91001 find
        // it.
        string strMobDataTmp =
            "{\"GUID\":91001,\"Name\":\"測試用\",\"AvatarID\":\"mh_01\",\"iEffectScale\":3,\"iLevel\":1,\"emType\":1,\"fPoint\":3,\"iAttackDmg\":1,\"iMaxHP\":50,\"iMaxMP\":100,\"iRestoreHP\":5,\"fMoveSpeed\":3.0,\"fAttack_DmgDec\":0,\"fAttack_DmgInc\":0,\"fCrits_Inc\":0,\"fUnCrits_Inc\":0,\"iDropItemDBFID_0\":0,\"iDropItemCount_0\":0,\"fDropItemRate_0\":0,\"iDropItemDBFID_1\":0,\"iDropItemCount_1\":0,\"fDropItemRate_1\":0,\"iDropItemDBFID_2\":0,\"iDropItemCount_2\":0,\"fDropItemRate_2\":0,\"iDropItemDBFID_3\":0,\"iDropItemCount_3\":0,\"fDropItemRate_3\":0,\"iDropItemDBFID_4\":0,\"iDropItemCount_4\":0,\"fDropItemRate_4\":0,\"iDropMoney\":100,\"iExp\":100,\"emAIType\":1,\"iSearchRange\":5,\"iSkillTimer\":3000,\"iSkillID_0\":0,\"iSkillID_1\":0,\"iSkillID_2\":0,\"iSkillID_3\":0,\"iSkillID_4\":0,\"iSkillID_5\":0,\"iSkillID_6\":0,\"iSkillID_7\":0,\"iSkillID_8\":0,\"iSkillID_9\":0,\"iSkillID_HP_0\":0,\"iSkillID_HP_Rate_0\":70,\"iSkillID_HP_1\":0,\"iSkillID_HP_Rate_1\":50,\"iSkillID_HP_2\":0,\"iSkillID_HP_Rate_2\":20,\"iSkillID_UnderAttack\":0,\"iSkillID_UnderAttack_Rate\":100,\"iSkillID_Dead\":0}";
        List<object> dataList = GameDataDB.CovertData<S_Mob_Tmp>("S_Mob_Tmp", strMobDataTmp);
        GameDataDB.MobDB.AddDataFromList(dataList);
    }




    /// <summary>
    /// Sets only the hero ID and level from the debug setting, registers them with the role system
    /// as the current hero and marks role sync done, then spawns the hero sprite at the origin
    /// facing forward. The fixed ClientMagicSystem.MainPlayerGameObjID is given to both the role
    /// system and the game object system so both refer to the same sprite.
    /// </summary>
    void Prepare_MainPlayer()
    {
        Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
        if (debugSetting == null)
        {
            return;
        }
        S_HeroData heroData = new S_HeroData();
        heroData.iHeroID = debugSetting.MagicSetting.HeroID;
        heroData.iLevel = debugSetting.MagicSetting.HeroLv;
        Project1App.RoleSys().SyncHeroData(heroData);
        Project1App.RoleSys().SetNowUsedHeroID(heroData.iHeroID, true);
        Project1App.RoleSys().SetRoleSyncDone(true);

        int mainPlayerObjID = ClientMagicSystem.MainPlayerGameObjID;
        Project1App.RoleSys().SetPlayerGameObjID(mainPlayerObjID);
        this.gameApplication.GameObjSystem.SetMainPlayerGameObjID(mainPlayerObjID);

        Project1App.instance.ClientGameObjSys.CreateHeroSprite(
            mainPlayerObjID,
            heroData,
            Vector3.zero,
            Vector3.forward);
    }

    /// <summary>
    /// Object IDs of spawned mobs, appended by Prepare_Mob and walked each frame by MobAnimTest.
    /// </summary>
    List<int> MobGameObjIDs = new List<int>();
    void Prepare_Mob()
    {
        // Defaults to 100 HP when there is no debug setting; with one, MobMaxHP is used as given.
        int MaxHP = 100;
        Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
        if (debugSetting != null)
        {
            MaxHP = debugSetting.MagicSetting.MobMaxHP;
        }

        int mobDBID = 91001;
        S_Mob_Tmp data = GameDataDB.MobDB.GetData(mobDBID);
        if (data != null)
        {
            data.iMaxHP = MaxHP;
            // With a debug setting, every entry of vSkillID is replaced by MobSkillID; without one
            // the loop count is 0 and the template's skills stay as loaded.
            int SkillID = debugSetting != null ? debugSetting.MagicSetting.MobSkillID : 0;
            int loopCount = debugSetting != null ? data.vSkillID.Count : 0;
            for(int i=0;i< loopCount; i++)
            {
                data.vSkillID[i] = SkillID;
            }

            float MobSpeed = debugSetting != null ? debugSetting.MagicSetting.MobSpeed : 0f;
            // Only a positive MobSpeed overrides the template speed, so 0 keeps the 3.0 from the
            // test JSON.
            if (MobSpeed > 0f)
            {
                data.fMoveSpeed = MobSpeed;
            }
        }

        //-------------------------------
        int index = 0;
        // Scene objects are found by name in sequence, Mob1, Mob2 and so on, stopping at the first
        // missing number: with Mob1, Mob2 and Mob4 in the scene, two mobs are created and Mob4 is
        // never reached.
        while (true)
        {
            index++;
            GameObject go = GameObject.Find("Mob" + index);
            if (go == null)
            {
                Debug.Log("一共建立" + (index - 1) + "個Mob");
                break;
            }
            // IDs follow the player's ID, so Mob1 gets MainPlayerGameObjID + 1, Mob2 gets + 2, and
            // so on; every mob uses template 91001.
            int gameObjID = ClientMagicSystem.MainPlayerGameObjID + index;

            S_PlayerGraph graphData = new S_PlayerGraph();
            graphData.emGameObjType = ENUM_ObjectType.Mob;
            graphData.iRoleTemplateID = mobDBID;
            this.gameApplication.GameObjSystem.CreateSpriteForUnitTest(gameObjID, go, graphData);
            MobGameObjIDs.Add(gameObjID);
        }
    }

    /// <summary>
    /// Returns early unless pet-weapon testing is enabled and at least one of the three pet IDs is
    /// nonzero. Each nonzero PetID is synced as a level 1 pet in the slot matching its setting
    /// (PetID1 to slot 0, PetID2 to 1, PetID3 to 2), attached to the current hero.
    /// </summary>
    void Prepare_PetWeapon()
    {
        Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();        
        if (debugSetting == null || !debugSetting.PetWeaponUnitTest)
        {
            return;
        }

        if(debugSetting.PetWeaponSetting.PetID1 == 0 &&
           debugSetting.PetWeaponSetting.PetID2 == 0 &&
           debugSetting.PetWeaponSetting.PetID3 == 0)
        {
            return;
        }

        for(int i=0;i<3;i++)
        {
            int PetID = 0;
            switch(i)
            {
                case 0:
                    PetID = debugSetting.PetWeaponSetting.PetID1;
                    break;
                case 1:
                    PetID = debugSetting.PetWeaponSetting.PetID2;
                    break;
                case 2:
                    PetID = debugSetting.PetWeaponSetting.PetID3;
                    break;
            }

            if (PetID == 0)
                continue;

            S_PetData data = new S_PetData();
            data.iPetID = PetID;
            data.iPos = i;
            data.iExpLv = 1;

            data.iUsedHeroID = Project1App.RoleSys().GetNowHeroID();
            Project1App.RoleSys().SyncPetData(data);
        }

        // Summoning happens once after all slots are synced, and one game-object update runs right
        // away inside begin rather than waiting for the first scene update.
        Project1App.instance.PetWeaponSys.SummonHeroPetWeapon();
        Project1App.instance.GameObjSystem.Update();
    }

    void Prepare_Partner_Pet_DropItem()
    {
    }

    /// <summary>
    /// Static and reads only the debug setting and the game DB, so it does not depend on this
    /// state's fields.
    /// </summary>
    public static void Prepare_Skill()
    {
        Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
        if ( debugSetting == null || !debugSetting.MagicUnitTest)
        {
            return;
        }

        CMagicSetting setting = debugSetting.MagicSetting;
        // Only weapon skill IDs 1 to 12 are handled; anything else returns without a warning.
        if (setting.WeaponSkillID <= 0 || setting.WeaponSkillID > 12)
        {
            return;
        }

        S_WeaponSkill_Tmp weaponSkillData = GameDataDB.WeaponSkillDB.GetData(setting.WeaponSkillID);
        if (weaponSkillData == null)
        {
            Debug.LogWarning("Prepare_Skill:無法取得技能[" + setting.WeaponSkillID + "]的樣版");
            return;
        }

        int effectID = 0;
        // Buff skills take their effect ID from the buff template they name; other skills parse
        // the template's EffectID string, and a string that does not parse leaves effectID at 0,
        // which is then looked up like any other ID.
        if (weaponSkillData.emSkillType == ENUM_SkillType.Buff)
        {
            int buffID = weaponSkillData.GetSkillValue_Int(ENUM_WeaponSkillID.Buff_BuffID);
            S_Buff_Tmp buffData = GameDataDB.BuffDB.GetData(buffID);
            if (buffData == null)
            {
                Debug.LogWarning("Prepare_Skill:無法取得Buff[" + buffID + "]的樣版");
                return;
            }
            effectID = buffData.BuffEffectID;
        }
        else
        {
            int.TryParse(weaponSkillData.EffectID, out effectID);
        }        

        S_MagicSkillEffect_Tmp magicEffectData = GameDataDB.MagicSkillEffectDB.GetData(effectID);
        if (magicEffectData == null)
        {
            Debug.LogWarning("Prepare_Skill:無法取得特效[" + effectID + "]的樣版");
            return;
        }

        
        // Each non-empty effect name from the setting replaces the matching name in the effect
        // template returned by the lookup; null or empty names leave the template's name as it is.
        if (setting.ShutEffectName != null && setting.ShutEffectName.Length > 0)
        {
            magicEffectData.ShutEffectSetting.EffectName = setting.ShutEffectName;
        }

        if (setting.BulletEffectName != null && setting.BulletEffectName.Length > 0)
        {
            magicEffectData.BulletEffectSetting.EffectName = setting.BulletEffectName;
        }

        if (setting.HitEffectName != null && setting.HitEffectName.Length > 0)
        {
            magicEffectData.HitEffectSetting.EffectName = setting.HitEffectName;
        }        
    }

    /// <summary>
    /// Runs every frame: system ticks first, then client magic system setup, pet skill overrides,
    /// and finally the key-driven tests.
    /// </summary>
    public override void update()
    {
        C_MagicRoleSkill.Update();
        this.gameApplication.ClientMagicSys.Update();
        this.gameApplication.GameObjSystem.Update();
        this.gameApplication.PetWeaponSys.Update();
        update_ClientMaginSystem();

        //---------------------------------------
        Update_PetWeaponSkillID();



        //---------------------------------------
        PlayerAnimTest();
        MobAnimTest();

        if (Input.GetKeyUp(KeyCode.F))
        {
            this.gameApplication.ClientMagicSys.UT_CheckBuffRespone_forMagicDmg(99);
        }
    }

    /// <summary>
    /// Until the dungeon reports the client magic system ready, each frame retries its
    /// initialization; once ready, each frame calls SetupGameObjectSpriteForClientMagicSystem
    /// instead.
    /// </summary>
    void update_ClientMaginSystem()
    {
        if (!m_DungeonSystem.IsInitClientMagicSystemOk())
        {
            // 初始化Client戰鬥系統
            m_DungeonSystem.InitClientMagicSystem(true);
        }
        else
        {
            m_DungeonSystem.SetupGameObjectSpriteForClientMagicSystem();
        }
    }

    /// <summary>
    /// Runs each frame, so changing a PetN_SkillID in the debug setting while the scene runs takes
    /// effect on the next update. Slot i here matches the iPos given in Prepare_PetWeapon; a zero
    /// skill ID or an empty slot is skipped.
    /// </summary>
    void Update_PetWeaponSkillID()
    {
        Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
        if (debugSetting == null || !debugSetting.PetWeaponUnitTest)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            int SkillID = 0;
            switch (i)
            {
                case 0:
                    SkillID = debugSetting.PetWeaponSetting.Pet1_SkillID;
                    break;
                case 1:
                    SkillID = debugSetting.PetWeaponSetting.Pet2_SkillID;
                    break;
                case 2:
                    SkillID = debugSetting.PetWeaponSetting.Pet3_SkillID;
                    break;
            }

            if (SkillID == 0)
                continue;

            S_PetData data = Project1App.RoleSys().GetPetDataByPos(i);
            if (data == null)
                continue;

            data.SetUnitTestSkillID(SkillID);
        }
    }

	/// <summary>
	/// Numpad 1 to 5 play Arrival, Skill, Dead, Stun and Fear on the main player; nothing happens
	/// until the player's sprite exists.
	/// </summary>
	void PlayerAnimTest()
	{
        GameObjectSprite Player = this.gameApplication.GameObjSystem.GetGameObjectSpriteByID(ClientMagicSystem.MainPlayerGameObjID);
		if (Player == null)
			return;
		
        if (Input.GetKeyUp(KeyCode.Keypad1))
        {
            Player.PlayAnim(ENUM_Anim.Arrival, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Keypad2))
        {
            Player.PlayAnim(ENUM_Anim.Skill, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Keypad3))
        {
            Player.PlayAnim(ENUM_Anim.Dead, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Keypad4))
        {
            Player.PlayAnim(ENUM_Anim.Stun, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Keypad5))
        {
            Player.PlayAnim(ENUM_Anim.Fear, string.Empty, false);
        }

       
	}

    void MobAnimTest()
    {
        // Numpad 6 to 9 play Arrival, Attack, Stun and Dead on every listed mob. The first ID with
        // no sprite ends the whole method for that frame, so mobs after it in the list get no key
        // handling.
        foreach (int ID in MobGameObjIDs)
        {
            GameObjectSprite Mob = this.gameApplication.GameObjSystem.GetGameObjectSpriteByID(ID);
            if (Mob == null)
                return;

            if (Input.GetKeyUp(KeyCode.Keypad6))
            {
                Mob.PlayAnim(ENUM_Anim.Arrival, string.Empty, false);
            }

            if (Input.GetKeyUp(KeyCode.Keypad7))
            {
                Mob.PlayAnim(ENUM_Anim.Attack, string.Empty, false);
            }

            if (Input.GetKeyUp(KeyCode.Keypad8))
            {
                Mob.PlayAnim(ENUM_Anim.Stun, string.Empty, false);
            }

            if (Input.GetKeyUp(KeyCode.Keypad9))
            {
                Mob.PlayAnim(ENUM_Anim.Dead, string.Empty, false);
            }
        }

    }
}
