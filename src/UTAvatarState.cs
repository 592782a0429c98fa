/*
 * Builds a test player avatar and lets keys replay its animations. Each update creates the shared
 * static sprite through UnitTest4 while m_Test4GameObjectSprite is null, then PlayerAnimTest maps
 * number keys 1 to 9 and the right mouse button to PlayAnim calls on that sprite. Each creation
 * path fills an S_PlayerGraph, registers game object ID 0 as the main player, adds the object
 * under that same ID to GameObjSystem and then calls its Update. UnitTest1 to UnitTest3 are
 * alternative paths that keep their result in instance fields and use m_CreateFaile to stop
 * retrying after a failed build.
 */
using UnityEngine;
using GameFramework;
using DG.Tweening;

public class UTAvatarState : SceneState
{
    /// <summary>
    /// Casts the base fc to Project1App with as, so the result is null when fc is any other type.
    /// </summary>
    protected Project1App gameApplication
    {
        get
        {
            return fc as Project1App;
        }
    }

    public UTAvatarState( string name, string sceneName, GameApplication gameApplication) : base( name, sceneName, gameApplication)
	{
	}

	public override void begin()
	{
		base.begin();
	}

    GameObject m_PlayerModel = null;
    PlayerGenerator m_Generator = null;
    /// <summary>
    /// Set once a build attempt returns null, so UnitTest1 to UnitTest3 stop retrying on later
    /// frames.
    /// </summary>
    bool m_CreateFaile = false;

    string m_NowRoot = string.Empty;
    string m_NowWeapon = string.Empty;
    string m_NowHeadarmor = string.Empty;
    string m_NowBodyarmor = string.Empty;
    /// <summary>
    /// Sprite built by UnitTest2 or UnitTest3; while it is non-null those methods only tick
    /// GameObjSystem.
    /// </summary>
    GameObjectSprite m_GameObjectSprite = null;
    Project1App_DebugSetting m_DebugSetting = null;

    public override void update()
    {
        // A null static sprite means either no avatar exists yet or the last UnitTest4 call
        // failed, so creation is retried every frame until it succeeds.
        if( m_Test4GameObjectSprite == null)
        {
            UnitTest4();
        }

        // Runs every frame but returns at once until the sprite exists.
        PlayerAnimTest();
    }

    /// <summary>
    /// Loads a bare player model across frames: the generator is created and given default avatar
    /// data once, then each frame checks IsFinishLoading before calling Generate.
    /// </summary>
    void UnitTest1()
    {
        if ( m_PlayerModel == null && !m_CreateFaile)
        {
            if( m_Generator == null)
            {
                m_Generator = new PlayerGenerator();
                S_PlayerGraph playerAvatar = new S_PlayerGraph();
                m_Generator.PrepareData(0, playerAvatar.sAvatar);
            }

            // Generate is attempted only after loading completes; a null result is final because
            // m_CreateFaile blocks later attempts.
            if( m_Generator.IsFinishLoading())
            {
                m_PlayerModel = m_Generator.Generate();

                if( m_PlayerModel == null)
                {
                    m_CreateFaile = true;
                }
            }
        }   
    }

    /// <summary>
    /// Builds a fixed player sprite once (hero 1, all equipment item IDs 0), then ticks
    /// GameObjSystem on each frame the sprite exists.
    /// </summary>
    void UnitTest2()
    {
        if( m_GameObjectSprite == null && !m_CreateFaile )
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

            // Marks ID 0 as the main player before the object is added under that same ID.
            Project1App.instance.GameObjSystem.SetMainPlayerGameObjID(0);
            m_GameObjectSprite = Project1App.instance.GameObjSystem.AddNewGameObjectData(0, playerAvatar, Vector3.zero, Vector3.forward, 0.0f);

            if ( m_GameObjectSprite == null)
            {
                m_CreateFaile = true;
            }
        }

        if( m_GameObjectSprite != null)
        {
            Project1App.instance.GameObjSystem.Update();
        }
    }

    /// <summary>
    /// Follows the same steps as UnitTest2, but also caches the debug setting after the creation
    /// attempt, whether or not it succeeded.
    /// </summary>
    void UnitTest3()
    {
        if (m_GameObjectSprite == null && !m_CreateFaile)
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

            Project1App.instance.GameObjSystem.SetMainPlayerGameObjID(0);

            m_GameObjectSprite = Project1App.instance.GameObjSystem.AddNewGameObjectData(0, playerAvatar, Vector3.zero, Vector3.forward, 0.0f);

            if (m_GameObjectSprite == null)
            {
                m_CreateFaile = true;
            }

            m_DebugSetting = Project1App.instance.GetDebugSetting();
        }

        if ( m_GameObjectSprite != null)
        {
            Project1App.instance.GameObjSystem.Update();
        }
    }

    /// <summary>
    /// Static, so it outlives this state instance and is shared with any caller of the public
    /// UnitTest4.
    /// </summary>
    static GameObjectSprite m_Test4GameObjectSprite = null;
    /// <summary>
    /// Rebuilds the test avatar. Any existing sprite is destroyed and GameObjSystem is ticked
    /// before a new object is added under the same ID 0. The hero ID comes from the debug setting's
    /// AvatarSetting.
    /// </summary>
    public static void UnitTest4()
    {
        if( m_Test4GameObjectSprite != null)
        {
            m_Test4GameObjectSprite.DestroyGameObjectSprite();
            Project1App.instance.GameObjSystem.Update();
        }

        // debugSetting is dereferenced below without a null check, so a debug setting must be
        // available when this runs.
        Project1App_DebugSetting debugSetting = Project1App.instance.GetDebugSetting();

        // Resets the static standby mode to normal before the avatar is created.
        M_PlayerAnimation.emStandByMode = ENUM_AnimStandbyMode.ENUM_AnimStandbyMode_Normal;

        S_PlayerGraph playerAvatar = new S_PlayerGraph();
        playerAvatar.emGameObjType = ENUM_ObjectType.Player;
        playerAvatar.iRoleTemplateID = 0;
        playerAvatar.iRoleDBID = 0;
        playerAvatar.strRoleName = "AvatarTest";
        playerAvatar.iHP = 100;
        playerAvatar.iMP = 100;
        playerAvatar.dMoveSpeed = 5.0f;
        playerAvatar.sAvatar.iHeroID = debugSetting.AvatarSetting.HeroID;
        playerAvatar.sAvatar.iFaceType = 0;

        Project1App.instance.GameObjSystem.SetMainPlayerGameObjID(0);

        m_Test4GameObjectSprite = Project1App.instance.GameObjSystem.AddNewGameObjectData(0, playerAvatar, Vector3.zero, Vector3.forward, 0.0f);

        // On failure the field stays null, so update calls UnitTest4 again on the next frame and
        // logs the warning again.
        if (m_Test4GameObjectSprite == null)
        {
            UnityEngine.Debug.LogWarning("無法產生");
            return;
        }

        if (m_Test4GameObjectSprite != null)
        {
            Project1App.instance.GameObjSystem.Update();
        }
    }

    /// <summary>
    /// Uses GetKeyUp, so each animation starts once per key release, not on every frame the key is
    /// held. Every call passes an empty string and false.
    /// </summary>
    void PlayerAnimTest()
    {
        if( m_Test4GameObjectSprite == null )
        {
            return;
        }

        if ( Input.GetKeyUp( KeyCode.Alpha1))
        {
            m_Test4GameObjectSprite.PlayAnim( ENUM_Anim.Stand, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            m_Test4GameObjectSprite.PlayAnim(ENUM_Anim.Fight, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            m_Test4GameObjectSprite.PlayAnim(ENUM_Anim.Arrival, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            m_Test4GameObjectSprite.PlayAnim(ENUM_Anim.Skill, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Alpha5))
        {
            m_Test4GameObjectSprite.PlayAnim(ENUM_Anim.Dead, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Alpha6))
        {
            m_Test4GameObjectSprite.PlayAnim(ENUM_Anim.Stun, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Alpha7))
        {
            m_Test4GameObjectSprite.PlayAnim(ENUM_Anim.Fear, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Alpha8))
        {
            m_Test4GameObjectSprite.PlayAnim(ENUM_Anim.EnchanceSuccess, string.Empty, false);
        }

        if (Input.GetKeyUp(KeyCode.Alpha9))
        {
            m_Test4GameObjectSprite.PlayAnim(ENUM_Anim.EnchanceFail, string.Empty, false);
        }

        // Mouse button 1 is the right button in Unity.
        if (Input.GetMouseButtonUp(1))
        {
            m_Test4GameObjectSprite.PlayAnim(ENUM_Anim.Attack, string.Empty, false);
        }
    }
}
