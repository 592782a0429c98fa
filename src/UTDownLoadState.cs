/*
 * Tries out downloaded content in a scene state. Each update runs only Update_Effect, which on a
 * left mouse release looks up a skill effect template by ID and logs a warning if the template is
 * absent. The ID comes from the debug setting, or is 1010 by default. The other methods build a
 * player, mob or pet sprite through GameObjSystem once and then tick GameObjSystem each frame.
 * They use game object IDs 0, 1 and 3, with optional debug-setting overrides for templates and
 * equipment. The mob and pet paths set a failure flag when their template is missing, so their
 * warning is logged once instead of every frame.
 */
using UnityEngine;
using GameFramework;
using DG.Tweening;

public class UTDownLoadState : SceneState
{
    float m_StartTimer=0.0f;
    GameObject m_PlayerModel = null;
    PlayerGenerator m_PlayerGenerator = null;
    /// <summary>
    /// m_CreateSuccess controls Update_PlayerAvatar_Unit1; m_CreateFaile stops the player sprite
    /// paths after a null result.
    /// </summary>
    bool m_CreateSuccess = false;
    bool m_CreateFaile = false;
    GameObjectSprite m_PlayerSprite = null;
    GameObjectSprite m_MobSprite = null;
    /// <summary>
    /// Set when the mob template lookup fails, so Update_MonsterAvatar stops retrying.
    /// </summary>
    bool m_MobCreateFaild = false;
    GameObjectSprite m_HeroSprite = null;
    bool m_HeroCreateFaild = false;
    GameObjectSprite m_PetSprite = null;
    /// <summary>
    /// Set when the pet template lookup fails, so Update_PetAvatar stops retrying.
    /// </summary>
    bool m_PetCreateFaild = false;

    protected Project1App gameApplication
    {
        get
        {
            return fc as Project1App;
        }
    }

    public UTDownLoadState( string name, string sceneName, GameApplication gameApplication) :  base( name, sceneName, gameApplication)
	{
	}
		
	public override void begin()
	{
		base.begin();
	}

    public override void update()
    {
        Update_Effect();
    }

    /// <summary>
    /// Routes to the third player path, which reads equipment item IDs from the debug setting.
    /// </summary>
    void Update_PlayerAvatar()
    {
        Update_PlayerAvatar_UnitTest3();
    }

    /// <summary>
    /// Calls Generate every frame until it returns a model. On each null result a model from
    /// GenerateFake is stored instead, and the attempt repeats on the next frame.
    /// </summary>
    void Update_PlayerAvatar_Unit1()
    {
        if ( !m_CreateSuccess )
        {
            if( m_PlayerGenerator == null)
            {
                m_PlayerGenerator = new PlayerGenerator();
                S_PlayerGraph playerAvatar = new S_PlayerGraph();
                m_PlayerGenerator.PrepareData(0, playerAvatar.sAvatar);
            }

            m_PlayerModel = m_PlayerGenerator.Generate();

            if (m_PlayerModel == null)
            {
                m_PlayerModel = m_PlayerGenerator.GenerateFake();
                m_CreateSuccess = false;
            }
            else
            {
                m_CreateSuccess = true;
            }
        }
    }

    /// <summary>
    /// Same steps as the third player path, but with weapon item 1 fixed and no debug overrides.
    /// </summary>
    void Update_PlayerAvatar_UnitTest2()
    {
        if( m_PlayerSprite == null && !m_CreateFaile )
        {
            S_PlayerGraph playerAvatar = new S_PlayerGraph();
            playerAvatar.emGameObjType = ENUM_ObjectType.Player;
            playerAvatar.iRoleTemplateID = 0;
            playerAvatar.iRoleDBID = 0;
            playerAvatar.strRoleName = "AvatarTest";
            playerAvatar.iHP = 100;
            playerAvatar.iMP = 100;
            playerAvatar.dMoveSpeed = 5.0f;
            playerAvatar.sAvatar.iHeroID = 1;
            playerAvatar.sAvatar.iFaceType = 0;
            playerAvatar.sAvatar.iHeadItemDBID = 0;
            playerAvatar.sAvatar.iBodyItemDBID = 0;
            playerAvatar.sAvatar.iWeaponItemDBID = 1;

            Project1App.instance.GameObjSystem.SetMainPlayerGameObjID(0);
            m_PlayerSprite = Project1App.instance.GameObjSystem.AddNewGameObjectData(0, playerAvatar, Vector3.zero, Vector3.forward, 0.0f);

            if ( m_PlayerSprite == null)
            {
                m_CreateFaile = true;
            }
        }

        if( m_PlayerSprite != null)
        {
            Project1App.instance.GameObjSystem.Update();
        }
    }

    void Update_PlayerAvatar_UnitTest3()
    {
        if (m_PlayerSprite == null && !m_CreateFaile)
        {
            S_PlayerGraph playerAvatar = new S_PlayerGraph();
            playerAvatar.emGameObjType = ENUM_ObjectType.Player;
            playerAvatar.iRoleTemplateID = 0;
            playerAvatar.iRoleDBID = 0;
            playerAvatar.strRoleName = "AvatarTest";
            playerAvatar.iHP = 100;
            playerAvatar.iMP = 100;
            playerAvatar.dMoveSpeed = 5.0f;
            playerAvatar.sAvatar.iHeroID = 1;
            playerAvatar.sAvatar.iFaceType = 0;
            playerAvatar.sAvatar.iHeadItemDBID = 0;
            playerAvatar.sAvatar.iBodyItemDBID = 0;
            playerAvatar.sAvatar.iWeaponItemDBID = 0;

            Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();

            // Without a debug setting the head, body and weapon item IDs all stay 0.
            if( debugSetting != null)
            {
                playerAvatar.sAvatar.iHeadItemDBID = debugSetting.DownLoadSetting.PlayerHeadItemDBID;
                playerAvatar.sAvatar.iBodyItemDBID = debugSetting.DownLoadSetting.PlayerBodyItemDBID;
                playerAvatar.sAvatar.iWeaponItemDBID = debugSetting.DownLoadSetting.PlayerWeaponItemDBID;
            }

            // ID 0 is both the main player ID and the new object's ID.
            Project1App.instance.GameObjSystem.SetMainPlayerGameObjID(0);
            m_PlayerSprite = Project1App.instance.GameObjSystem.AddNewGameObjectData(0, playerAvatar, Vector3.zero, Vector3.forward, 0.0f);

            if (m_PlayerSprite == null)
            {
                m_CreateFaile = true;
            }
        }

        if (m_PlayerSprite != null)
        {
            Project1App.instance.GameObjSystem.Update();
        }
    }

    void Update_MonsterAvatar()
    {
        if ( m_MobSprite == null && !m_MobCreateFaild)
        {
            // Template 102 is the default; a MobDBID of 0 in the debug setting counts as unset.
            int uMobDBID = 102;

            Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
            if( debugSetting != null && debugSetting.DownLoadSetting.MobDBID != 0)
            {
                uMobDBID = debugSetting.DownLoadSetting.MobDBID;
            }

            S_Mob_Tmp mobData = GameDataDB.MobDB.GetData(uMobDBID);

            // The template is checked first so a bad ID never reaches AddNewGameObjectData, and
            // the flag keeps the warning from repeating.
            if (mobData == null)
            {
                UnityEngine.Debug.LogWarning("無法取得測試用怪物樣版");
                m_MobCreateFaild = true;
                return;
            }
            
            S_PlayerGraph playerAvatar = new S_PlayerGraph();
            playerAvatar.emGameObjType = ENUM_ObjectType.Mob;
            playerAvatar.iRoleTemplateID = uMobDBID;
            playerAvatar.iRoleDBID = 0;
            playerAvatar.strRoleName = "TestMob";
            playerAvatar.iLv = 1;
            playerAvatar.iMaxHP = 100;
            playerAvatar.dMoveSpeed = 5.0f;

            Project1App.instance.GameObjSystem.SetMainPlayerGameObjID(0);
            // The mob uses game object ID 1 while ID 0 stays the main player. A null result sets
            // no flag, so creation is tried again on the next frame.
            m_MobSprite = Project1App.instance.GameObjSystem.AddNewGameObjectData(1, playerAvatar, Vector3.zero, Vector3.forward, 0.0f);         
        }

        if( m_MobSprite != null)
        {
            Project1App.instance.GameObjSystem.Update();
        }
    }

    void Update_PetAvatar()
    {
        if (m_PetSprite == null && !m_PetCreateFaild)
        {
            // Pet template 3 is the default; a PetDBFID of 0 in the debug setting counts as unset.
            int PetDBFID = 3;

            Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
            if (debugSetting != null && debugSetting.DownLoadSetting.PetDBFID != 0)
            {
                PetDBFID = debugSetting.DownLoadSetting.PetDBFID;
            }

            S_Pet_Tmp petData = GameDataDB.PetDB.GetData(PetDBFID);

            if (petData == null)
            {
                UnityEngine.Debug.LogWarning("無法取得Pet樣版");
                m_PetCreateFaild = true;
                return;
            }

            S_PlayerGraph playerAvatar = new S_PlayerGraph();
            playerAvatar.emGameObjType = ENUM_ObjectType.Pet;
            playerAvatar.iRoleTemplateID = PetDBFID;
            playerAvatar.strRoleName = "TestPet";
            playerAvatar.iLv = 1;
            playerAvatar.iMaxHP = 100;
            playerAvatar.dMoveSpeed = 5.0f;

            Project1App.instance.GameObjSystem.SetMainPlayerGameObjID(0);
            // ID 3 keeps the pet apart from the player at 0 and the mob at 1.
            m_PetSprite = Project1App.instance.GameObjSystem.AddNewGameObjectData(3, playerAvatar, Vector3.zero, Vector3.forward, 0.0f);
        }

        if (m_PetSprite != null)
        {
            Project1App.instance.GameObjSystem.Update();
        }
    }

    void Update_Effect()
    {
        // Button 0 is the left mouse button, and GetMouseButtonUp is true only on the frame it is
        // released.
        if (Input.GetMouseButtonUp(0))
        {
            int EffectID = 1010;

            Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();
            // An EffectID of 0 in the debug setting means the default 1010 is used.
            if (debugSetting != null && debugSetting.DownLoadSetting.EffectID != 0)
            {
                EffectID = debugSetting.DownLoadSetting.EffectID;
            }

            S_MagicSkillEffect_Tmp skillEffectData = GameDataDB.MagicSkillEffectDB.GetData(EffectID);

            // Only the missing case is acted on: a warning is logged and the method returns.
            if( skillEffectData == null)
            {
                UnityEngine.Debug.LogWarning("無法取得特效樣版");
                return;
            }
        }
    }
}
