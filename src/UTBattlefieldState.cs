/*
 * Sets up a battlefield test scene. begin initializes the NGUI root when the scene has one, caches
 * the dungeon system, applies the AI switch from the debug setting and registers a test mob
 * template. Each update ticks the role skill system, the client magic system and GameObjSystem. It
 * then has the dungeon system either keep initializing the client magic system or, once that
 * reports ready, set up its sprites. Prepare_MainPlayer and Prepare_Mob create sprites under IDs
 * counted from ClientMagicSystem.MainPlayerGameObjID, and the static Prepare_Skill overrides
 * effect names from the debug setting.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class UTBattlefieldState : SceneState
{
    /// <summary>
    /// Cached in begin; update dereferences it, so begin must run before the first update.
    /// </summary>
    DungeonSystem m_DungeonSystem = null;

    protected Project1App gameApplication
    {
        get
        {
            return fc as Project1App;
        }
    }

    /// <summary>
    /// IDs of the mobs Prepare_Mob creates, in scene order Mob1, Mob2 and so on.
    /// </summary>
    List<int> MobGameObjIDs = new List<int>();

    public UTBattlefieldState( string name, string sceneName, GameApplication gameApplication) : base( name, sceneName, gameApplication)
	{
	}

	public override void begin()
	{
		base.begin();

        // The NGUI root is optional; a scene without this object skips the init.
        GameObject UIRoot = GameObject.Find("UI Root (2D)");
        if( UIRoot != null)
        {
            NGUIRoot.InitNGUIRoot(UIRoot);
        }

        m_DungeonSystem = Project1App.instance.DungeonSystem;

        Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
        // Without a debug setting SetEnableAI is not called at all.
        if( debugSetting != null)
        {
            Project1App.instance.ClientMagicSys.SetEnableAI(debugSetting.AIUnitTest);
        }

        // Must run before Prepare_Mob, which looks up the template GUID 91001 that this registers.
        Prepare_TestData();
    }

    #region
    //測試
    void Prepare_TestData()
    {
        string MobString = string.Empty;

        // One mob template as JSON: GUID 91001, max HP 50, move speed 3.0, skill timer 3000, and
        // every skill and drop item slot zero.
        MobString = "{\"GUID\":91001,\"Name\":\"測試用\",\"AvatarID\":\"mh_01\",\"iEffectScale\":3,\"iLevel\":1,\"emType\":1,\"fPoint\":3,\"iAttackDmg\":1,\"iMaxHP\":50,\"iMaxMP\":100,\"iRestoreHP\":5,\"fMoveSpeed\":3.0,\"fAttack_DmgDec\":0,\"fAttack_DmgInc\":0,\"fCrits_Inc\":0,\"fUnCrits_Inc\":0,\"iDropItemDBFID_0\":0,\"iDropItemCount_0\":0,\"fDropItemRate_0\":0,\"iDropItemDBFID_1\":0,\"iDropItemCount_1\":0,\"fDropItemRate_1\":0,\"iDropItemDBFID_2\":0,\"iDropItemCount_2\":0,\"fDropItemRate_2\":0,\"iDropItemDBFID_3\":0,\"iDropItemCount_3\":0,\"fDropItemRate_3\":0,\"iDropItemDBFID_4\":0,\"iDropItemCount_4\":0,\"fDropItemRate_4\":0,\"iDropMoney\":100,\"iExp\":100,\"emAIType\":1,\"iSearchRange\":5,\"iSkillTimer\":3000,\"iSkillID_0\":0,\"iSkillID_1\":0,\"iSkillID_2\":0,\"iSkillID_3\":0,\"iSkillID_4\":0,\"iSkillID_5\":0,\"iSkillID_6\":0,\"iSkillID_7\":0,\"iSkillID_8\":0,\"iSkillID_9\":0,\"iSkillID_HP_0\":0,\"iSkillID_HP_Rate_0\":70,\"iSkillID_HP_1\":0,\"iSkillID_HP_Rate_1\":50,\"iSkillID_HP_2\":0,\"iSkillID_HP_Rate_2\":20,\"iSkillID_UnderAttack\":0,\"iSkillID_UnderAttack_Rate\":100,\"iSkillID_Dead\":0}"; 
        // Parses the JSON into S_Mob_Tmp objects under the table name S_Mob_Tmp, then adds them to
        // MobDB.
        List<object> MobDataList = GameDataDB.CovertData<S_Mob_Tmp>("S_Mob_Tmp", MobString);
        GameDataDB.MobDB.AddDataFromList(MobDataList);
    }

    //測試
    void Prepare_MainPlayer()
    {
        S_ItemData weaponItem = null;

        Project1App_DebugSetting debugSettings = Project1App.instance.GetDebugSetting();

        S_HeroData heroData = new S_HeroData();
        // debugSettings is used without a null check, so a debug setting is required here.
        heroData.iHeroID = debugSettings.MagicSetting.HeroID;
        heroData.iLevel = 99;
        // Syncs the hero at level 99, makes it the active hero and marks role sync done, all
        // before the sprite is created.
        Project1App.RoleSys().SyncHeroData(heroData);
        Project1App.RoleSys().SetNowUsedHeroID(heroData.iHeroID, true);
        Project1App.RoleSys().SetRoleSyncDone(true);

        // The role system, GameObjSystem and the hero sprite all use the same main player ID.
        Project1App.RoleSys().SetPlayerGameObjID(ClientMagicSystem.MainPlayerGameObjID);

        gameApplication.GameObjSystem.SetMainPlayerGameObjID(ClientMagicSystem.MainPlayerGameObjID);

        Project1App.instance.ClientGameObjSys.CreateHeroSprite(ClientMagicSystem.MainPlayerGameObjID, heroData, Vector3.zero, Vector3.forward);
    }

    void Prepare_Mob()
    {
        // Default max HP, replaced by the debug setting's MobMaxHP when a debug setting exists.
        int MobMaxHP = 100;

        Project1App_DebugSetting debugSettings = Project1App.instance.GetDebugSetting();
        if( debugSettings != null)
        {
            MobMaxHP = debugSettings.MagicSetting.MobMaxHP;
        }

        int MobGUID = 91001;
        S_Mob_Tmp mobTmp = GameDataDB.MobDB.GetData(MobGUID);
        if( mobTmp != null)
        {
            // Changes the template object returned by MobDB before any mob is created from it.
            mobTmp.iMaxHP = MobMaxHP;

            //Skill
            int NewSkillID = debugSettings.MagicSetting.MobSkillID;
            // Every skill slot is overwritten with the single debug skill ID; an empty vSkillID
            // leaves nothing to change.
            int MobSkllCount = mobTmp.vSkillID.Count;
            for( int i = 0; i < MobSkllCount; ++i)
            {
                mobTmp.vSkillID[i] = NewSkillID;
            }

            //Move
            float NewSpeed = debugSettings.MagicSetting.MobSpeed;
            // A speed of zero or less keeps the template's own move speed.
            if(NewSpeed >0.0f)
            {
                mobTmp.fMoveSpeed = NewSpeed;
            }
        }

        int MobCount = 0;
        // Scans for scene objects named Mob1, Mob2 and so on, stopping at the first missing
        // number. With Mob1 and Mob2 present, the third pass finds no Mob3, logs a count of 2 and
        // exits.
        while (true)
        {
            MobCount++;

            GameObject MobGameObj = GameObject.Find("Mob"+MobCount);
            if( MobGameObj == null)
            {
                Debug.Log("一共建立" + (MobCount-1) + "個Mob" );
                break;
            }
            // Mob IDs follow the main player's ID, so the first mob gets MainPlayerGameObjID + 1.
            int GameObjID = ClientMagicSystem.MainPlayerGameObjID + MobCount;

            S_PlayerGraph playerAvatar = new S_PlayerGraph();
            playerAvatar.emGameObjType = ENUM_ObjectType.Mob;
            playerAvatar.iRoleTemplateID = MobGUID;

            // Passes the scene object found above, with avatar data that points at template 91001.
            gameApplication.GameObjSystem.CreateSpriteForUnitTest(GameObjID, MobGameObj, playerAvatar);

            MobGameObjIDs.Add(GameObjID);
        }
    }

    /// <summary>
    /// Does nothing unless a debug setting exists, MagicUnitTest is on and WeaponSkillID is between
    /// 1 and 12.
    /// </summary>
    public static void Prepare_Skill()
    {
        Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
        if( debugSetting == null || !debugSetting.MagicUnitTest )
        {
            return;
        }

        CMagicSetting magicSetting = debugSetting.MagicSetting;

        if( magicSetting.WeaponSkillID <= 0 || magicSetting.WeaponSkillID > 12)
        {
            return;
        }

        S_WeaponSkill_Tmp weaponSkillData = GameDataDB.WeaponSkillDB.GetData(magicSetting.WeaponSkillID);
        if (weaponSkillData == null)
        {
            UnityEngine.Debug.LogWarning("Prepare_Skill:無法取得技能[" + magicSetting.WeaponSkillID + "]的樣版");
            return;
        }

        // Buff skills take the effect ID from their buff template. Other skills parse their
        // EffectID string, and TryParse leaves the ID at 0 when parsing fails.
        int SkillEffectID = 0;
        if ( weaponSkillData.emSkillType == ENUM_SkillType.Buff)
        {
            int BuffID = weaponSkillData.GetSkillValue_Int(ENUM_WeaponSkillID.Buff_BuffID);
            S_Buff_Tmp buffData = GameDataDB.BuffDB.GetData(BuffID);
            if( buffData == null)
            {
                UnityEngine.Debug.LogWarning("Prepare_Skill:無法取得Buff[" + BuffID + "]的樣版");
                return;
            }

            SkillEffectID = buffData.BuffEffectID;
        }
        else
        {
            int.TryParse(weaponSkillData.EffectID, out SkillEffectID);
        }

        S_MagicSkillEffect_Tmp magicSkillEffectData = GameDataDB.MagicSkillEffectDB.GetData(SkillEffectID);
        if( magicSkillEffectData == null)
        {
            UnityEngine.Debug.LogWarning("Prepare_Skill:無法取得特效[" + SkillEffectID + "]的樣版");
            return;
        }

        // Each name override applies only when the debug setting gives a non-empty string. The
        // change goes to the template object returned by MagicSkillEffectDB.
        if (magicSetting.ShutEffectName != null && magicSetting.ShutEffectName.Length > 0)
        {
            magicSkillEffectData.ShutEffectSetting.EffectName = magicSetting.ShutEffectName;
        }

        if (magicSetting.BulletEffectName != null && magicSetting.BulletEffectName.Length > 0)
        {
            magicSkillEffectData.BulletEffectSetting.EffectName = magicSetting.BulletEffectName;
        }

        if (magicSetting.HitEffectName != null && magicSetting.HitEffectName.Length > 0)
        {
            magicSkillEffectData.HitEffectSetting.EffectName = magicSetting.HitEffectName;
        }
    }

    public override void update()
    {
        C_MagicRoleSkill.Update();
        gameApplication.ClientMagicSys.Update();

        gameApplication.GameObjSystem.Update();

        Update_ClientMaginSystem();
    }

    /// <summary>
    /// Polls every frame. Until IsInitClientMagicSystemOk reports true it keeps calling
    /// InitClientMagicSystem; after that it calls SetupGameObjectSpriteForClientMagicSystem on
    /// every frame.
    /// </summary>
    void Update_ClientMaginSystem()
    {
        if ( !m_DungeonSystem.IsInitClientMagicSystemOk() )
        {
            m_DungeonSystem.InitClientMagicSystem(true);
        }
        else
        {
            m_DungeonSystem.SetupGameObjectSpriteForClientMagicSystem();
        }
    }
    #endregion
}
