/*
 * Sets up a test scene for a single NPC's skills: begin turns AI off, gives the main camera an
 * AudioSource for sound effects, and spawns one mob from the debug setting's MobDBID under the
 * fixed object ID 10001. Each update ticks the combat and game-object systems and, once the mob's
 * sprite is NORMAL, keeps a reference to it and a plane 0.7 units above it along its up axis. A
 * left click casts the configured skill toward the mouse point on that plane; laser skills are
 * cancelled after their NPC cast time, and keys 1 and 2 play the arrival and death effects.
 */
using UnityEngine;
using GameFramework;


public class UTNpcSkillState : SceneState
{
    DungeonSystem m_DungeonSystem;

    public UTNpcSkillState(string name, string sceneName, GameApplication gameApplication)
        : base(name, sceneName, gameApplication)
    {
    }

    protected Project1App gameApplication
    {
        get { return this.fc as Project1App; }
    }

    /// <summary>
    /// Fixed object ID for the single test mob, used for spawning, sprite lookup, casting and
    /// cancelling.
    /// </summary>
    int MobGameObjID = 10001;
    Project1App_DebugSetting DebugSetting;
    public override void begin()
    {
        base.begin();

        Project1App.instance.ClientMagicSys.SetEnableAI(false);

        // Cached once here and read by Prepare_Mob, update and DoMobCastMagic.
        DebugSetting = Project1App.instance.GetDebugSetting();

        m_DungeonSystem = Project1App.instance.DungeonSystem;
        //--------------------------------
        // 以下開始準備專屬的測試資料
        Camera mainCamera = Camera.main;
        AudioSource audioSource = mainCamera.gameObject.AddComponent<AudioSource>();
        if (audioSource == null)
        {
            Debug.LogWarning("在Camera上加入AudioSource失敗");
        }
        else
        {
            SoundEffect.SetSoundEffectAudioSource(audioSource);
        }
        Prepare_Mob();
    }

    void Prepare_Mob()
    {
        // MobDBID 0 means no mob was chosen; a missing template also stops here, and in both cases
        // nothing is spawned.
        int mobDBID = DebugSetting.NpcSkillSetting.MobDBID;
        if (mobDBID == 0)
        {
            Debug.LogWarning("沒有指定要載入的MobDBID");
            return;
        }

        S_Mob_Tmp data = GameDataDB.MobDB.GetData(mobDBID);
        if (data == null)
        {
            Debug.LogWarning("無法取得測試用怪物樣版[" + mobDBID + "]");
            return;
        }

        S_PlayerGraph graphData = new S_PlayerGraph();
        graphData.emGameObjType = ENUM_ObjectType.Mob;
        graphData.iRoleTemplateID = mobDBID;
        // Only registers the object data at the origin facing forward; the sprite is fetched later
        // by update_ClientMaginSystem once it reaches NORMAL.
        this.gameApplication.GameObjSystem.AddNewGameObjectData(MobGameObjID, graphData, 
                                                                Vector3.zero, Vector3.forward, 0f);        
    }

    public override void update()
    {
        C_MagicRoleSkill.Update();
        this.gameApplication.ClientMagicSys.Update();
        this.gameApplication.GameObjSystem.Update();
        update_ClientMaginSystem();

        //---------------------------------------
        if(Input.GetMouseButtonUp(0))
        {
            DoMobCastMagic();            
        }

        //---------------------------------------
        if(m_ContinueSkillTimer > 0f)
        {
            // A laser cast is cancelled once more real seconds than its cast time have passed
            // since the click; a 2500 ms cast time gives 2.5, so the cancel fires in the first
            // frame after 2.5 s, and resetting the timer to 0 stops further checks.
            float EndTime = Time.realtimeSinceStartup;
            if(EndTime - m_ContinueSkillStartTime > m_ContinueSkillTimer)
            {
                m_ContinueSkillTimer = 0f;
                C_MagicNpcSkill.NpcCancelMagic(MobGameObjID);
            }
        }


        //---------------------------------------
        int mobDBID = DebugSetting.NpcSkillSetting.MobDBID;
        // Without a valid mob template the key tests below are skipped.
        S_Mob_Tmp mobData = GameDataDB.MobDB.GetData(mobDBID);
        if(mobData == null)
        {
            return;
        }

        if(Input.GetKeyUp(KeyCode.Alpha1))
        {
            m_MobSprite.PlayAnim(ENUM_Anim.Arrival, string.Empty, false);
            MonsterSprite monsterSprite = m_MobSprite as MonsterSprite;
            if (monsterSprite != null)
            {
                monsterSprite.PlayShowEffectAndSound();
            }
        }

        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            m_MobSprite.PlayAnim(ENUM_Anim.Dead, string.Empty, false);
            MonsterSprite monsterSprite = m_MobSprite as MonsterSprite;
            if (monsterSprite != null)
            {
                monsterSprite.PlayDeadEffectAndSound();
            }
        }
    }

    void update_ClientMaginSystem()
    {
        if (!m_DungeonSystem.IsInitClientMagicSystemOk())
        {
            // 初始化Client戰鬥系統
            m_DungeonSystem.InitClientMagicSystem(false);
        }
        else
        {
            m_DungeonSystem.SetupGameObjectSpriteForClientMagicSystem();
            // The sprite is looked up again while it is missing or not NORMAL; the plane is built
            // only when it is found NORMAL, from the mob's up axis and a point 0.7 units above it,
            // so a mob at (0,0,0) with up (0,1,0) gives the plane y = 0.7.
            if (m_MobSprite == null || m_MobSprite.CurrentGameObjectState != GameObjectState.NORMAL)
            {
                m_MobSprite = this.gameApplication.GameObjSystem.GetGameObjectSpriteByID(MobGameObjID);
                if (m_MobSprite != null && m_MobSprite.CurrentGameObjectState == GameObjectState.NORMAL)
                {
                    GameObject go = m_MobSprite.GetGameObject();
                    m_MovementPlane = new Plane(go.transform.up, go.transform.position + (go.transform.up * 0.7f));
                }
            }
        }
    }

    GameObjectSprite m_MobSprite;
    Plane m_MovementPlane;
    /// <summary>
    /// Laser cast time in seconds; 0 means no cancel is pending.
    /// </summary>
    float m_ContinueSkillTimer;
    float m_ContinueSkillStartTime;
    void DoMobCastMagic()
    {
        // The target point is computed on m_MovementPlane, which update_ClientMaginSystem sets
        // once the mob sprite is NORMAL.
        Vector3 directionVector = Input.mousePosition;        
        Vector3 mouseWorldPoint = VectorTool.ScreenPointToWorldPointOnPlane(directionVector, m_MovementPlane, Camera.mainCamera);

        int skillID = DebugSetting.NpcSkillSetting.SkillID;
        S_WeaponSkill_Tmp weaponSkillData = GameDataDB.WeaponSkillDB.GetData(skillID);
        if (weaponSkillData == null)
        {
            Debug.LogWarning("無法取得技能[" + skillID + "]的樣版");
            return;
        }

        GameObjectSprite mobSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(MobGameObjID);
        if (mobSprite == null)
        {
            return;
        }
        Vector3 mobDirection = mouseWorldPoint - mobSprite.GetPosition();
        C_MagicObj_Role magicObjRole = Project1App.instance.ClientMagicSys.GetMagicObj_ForRoleData(MobGameObjID);
        if (magicObjRole == null)
        {
            return;
        }
        // The mob is turned toward the mouse point before the cast is sent.
        magicObjRole.SetDirection(mobDirection);


        C_MagicNpcSkill.NpcCastMagic(MobGameObjID, Vector3.zero, mouseWorldPoint, weaponSkillData);

        if(weaponSkillData.emSkillType == ENUM_SkillType.Laser)
        {
            // Laser_NpcCastTime is read as milliseconds and converted to seconds for the check in
            // update; a new laser click restarts the timer.
            m_ContinueSkillTimer = weaponSkillData.GetSkillValue_Int(ENUM_WeaponSkillID.Laser_NpcCastTime) / 1000f;
            m_ContinueSkillStartTime = Time.realtimeSinceStartup;
        }        
    }
}
