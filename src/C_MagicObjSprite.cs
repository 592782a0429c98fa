/*
 * Gives a magic object its on-screen form: the game object, its height, and the shoot, bullet and
 * hit effects built from its effect IDs. The two static systems must be set first, because setup
 * uses them to find the creator sprite by ID. Initial then fixes the height from the creator,
 * parses the effect IDs and creates the empty game object. The effect methods and SetPosition all
 * rely on the stored height and the creator sprite. On destruction the object is either removed at
 * once or handed to a delayed-destroy component, depending on the bullet lifetime measured when
 * the bullet effect was made.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

public abstract class C_MagicObjSprite
{
    //=========================================
    public C_MagicObjSprite(int MagicObjID)
    {
        m_MagicObjID = MagicObjID;
    }

    protected const string DEBUG_PREFAB_COLLISION_RANGE = "Characters/Magic/Debug_Circle2D";
    /// <summary>
    /// Shared by all instances; used to resolve a non-Role creator through its parent magic object,
    /// so it must be set before any Initial call.
    /// </summary>
    protected static MagicObjectSystem m_MagicObjectSystem = null;

    public static bool ShowDebugObj = false;
    //=========================================
    protected static GameObjectSystem m_GameObjectSystem = null;
    public static void SetGameObjectSystem(GameObjectSystem System)
    {
        m_GameObjectSystem = System;
    }
    public static void SetMagicObjectSystem(MagicObjectSystem System)
    {
        m_MagicObjectSystem = System;
    }

    protected GameObjectSprite m_CreatorGameObject = null;

    protected GameObject m_MagicGameObject = null;

    /// <summary>
    /// Real time in seconds when Initial finished; CheckBulletEffectIsFinish measures elapsed time
    /// from it. It stays 0 if Initial returns early.
    /// </summary>
    protected float m_CreateTimer = 0.0f;

    // Main Information
    protected S_MagicObjGraphic m_MagicObjGraphic = null;
	/// <summary>
	/// The base version only logs an error. A subtype has to override it to supply the graphic
	/// data, and Initial is the protected setup routine such an override can use.
	/// </summary>
	public virtual void SetGraphic(S_MagicObjGraphic MagicObjGraphic)
	{
		Debug.LogError("有法術元件沒有實作 SetGraphic 函式");
	}
	
    /// <summary>
    /// The order matters: SetPositionY needs the creator found by GetCreatorGameObjectSprite, and
    /// the timer starts only once everything else succeeds. Any early return leaves
    /// m_MagicGameObject null.
    /// </summary>
    protected void Initial( S_MagicObjGraphic MagicObjGraphic, string SpriteName ) 
	{ 
		m_MagicObjGraphic = MagicObjGraphic;
        if (m_MagicObjGraphic == null)
        {
            Debug.LogWarning("C_MagicObjSprite.SetGraphic 設定的MagicObjGraphic是null");
            return;
        }

		if (false == GetCreatorGameObjectSprite())
		{
			return ;
		}

		SetPositionY();

        ParseEffectID();

        // If the name is empty, no Unity object is created, and later calls that reach
        // m_MagicGameObject have nothing to work on.
        if (SpriteName.Length > 0)
        {
            CreateUnityGameObject(SpriteName);
        }
        m_CreateTimer = Time.realtimeSinceStartup;
	}

    public virtual void DestroyMagicObjSprite() 
    {
        // A true result means a delayed-destroy component was just attached, so the object is left
        // for that component to remove instead of being destroyed now.
        if (!CheckBulletEffectIsFinish() )
        {
            UnityEngine.Object.Destroy(m_MagicGameObject);
        }
    }

    protected int m_MagicObjID = -1;
    /// <summary>
    /// The height applied to the Unity object in SetPosition and to ground-forced shoot effects;
    /// any Y passed in elsewhere is replaced by it.
    /// </summary>
    protected float m_PositonY = 0;
    // Effect 
    protected List<int> m_EffectID = new List<int>();

    protected GameObject m_BulletEffectGameObject = null;
    protected GameObject m_BulletNoHitEffectGameObject = null;
    /// <summary>
    /// The longest positive effect time found in CreateBulletEffect, in milliseconds; 0 means the
    /// bullet has no timed effect.
    /// </summary>
    protected float m_BulletLifeTime = 0.0f;

    /// <summary>
    /// Despite its name, this also schedules destruction. Example: a lifetime of 2000 ms with 0.5 s
    /// elapsed gives a delay of 2.0 − 0.5 = 1.5 s before the component removes the object.
    /// </summary>
    protected bool CheckBulletEffectIsFinish()
    {
        if (m_BulletLifeTime <= 0.0f) {
            return false;
        }

        float Time2 = Time.realtimeSinceStartup;
        float PassTime = Time2 - m_CreateTimer;

        if (PassTime > 0.0f) {
            float DelayDestoryTime = (m_BulletLifeTime / 1000.0f) - PassTime;

            M_MagicObjSprite_DelayDestory Component = m_MagicGameObject.AddComponent<M_MagicObjSprite_DelayDestory>();
            Component.Setup(m_MagicGameObject, DelayDestoryTime);
            return true;
        }
        return false;
    }

    /// <summary>
    /// -1 means no hit has been recorded; SetLastHitMagicObjID sets a real ID once the object hits
    /// something.
    /// </summary>
    protected int m_LastHitTargetMagicObjID = -1;
    protected bool ShowBulletNotHitEffect()
    {
        // The no-hit effect plays only when it exists and nothing was hit.
        if (m_BulletNoHitEffectGameObject == null || m_LastHitTargetMagicObjID != -1)
        {
            return false;
        }

        if (m_BulletEffectGameObject != null) 
        {
            // Hides the bullet effect by disabling its renderers rather than destroying it, so it
            // stays under the same parent and is destroyed along with the whole object.
            Renderer[] objRender = m_BulletEffectGameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer render in objRender) {
                render.renderer.enabled = false;
            }
        }

        {
            m_BulletNoHitEffectGameObject.SetActiveRecursively(true);
            // The 1.5 s delay is fixed here and does not depend on the bullet lifetime.
            M_MagicObjSprite_DelayDestory Component = m_MagicGameObject.AddComponent<M_MagicObjSprite_DelayDestory>();
            Component.Setup(m_MagicGameObject, 1.5f);
        }

        return true;
    }

    //=========================================
    private bool GetCreatorGameObjectSprite()
    {
        int CreatorGameObjID = -1;
        
        // A Role object carries its creator's game object ID directly. Any other type has to go
        // through the magic object that created it, and that object must itself be a Role.
        if ( m_MagicObjGraphic.emType == ENUM_MagicObjType.Role )
        {
            S_MagicObjGraphic_Role Config = m_MagicObjGraphic as S_MagicObjGraphic_Role;
            CreatorGameObjID = Config.GameObjID;
        }
        else
        {
            C_MagicObjSprite UprMagicObjSprite = m_MagicObjectSystem.GetMagicObjSprite( m_MagicObjGraphic.CreatorMagicObjID );
            if (UprMagicObjSprite == null)
            {
                Debug.LogWarning("法術物件[" + m_MagicObjGraphic.MagicObjID+"]無法取得Creator MagicObj["+ m_MagicObjGraphic.CreatorMagicObjID+"] Step1");
                return false;
            }

            C_MagicObjSprite_Role RoleMagicObjSprite = UprMagicObjSprite as C_MagicObjSprite_Role;
            if (RoleMagicObjSprite == null)
            {
                Debug.LogWarning("法術物件[" + m_MagicObjGraphic.MagicObjID + "]無法取得Creator MagicObj[" + m_MagicObjGraphic.CreatorMagicObjID + "] Step2");
                return false;
            }
            CreatorGameObjID = RoleMagicObjSprite.GetCreatorGameObjID();
        }

        m_CreatorGameObject = m_GameObjectSystem.GetGameObjectSpriteByID(CreatorGameObjID);
        if (m_CreatorGameObject == null)
		{
            Debug.LogWarning("法術物件[" + m_MagicObjGraphic.MagicObjID + "]無法取得創建者GameObjID["+ CreatorGameObjID +"]");
			return false;
		}

        // A creator that is found but not yet in the NORMAL state counts as a failure, so Initial
        // stops before creating anything.
        if (m_CreatorGameObject.CurrentGameObjectState != GameObjectState.NORMAL)
        {
            Debug.LogWarning("法術物件[" + m_MagicObjGraphic.MagicObjID + "]所代表的GameObjectSprite[" + CreatorGameObjID + "]還未建立成功.");
            return false;
        }

		return true;
	}
	
    private void ParseEffectID()
    {
        // A missing effect string is expected for Role objects, so the warning is logged only for
        // other types.
        if (m_MagicObjGraphic.EffectID == null) 
		{
            if (m_MagicObjGraphic.emType != ENUM_MagicObjType.Role)
            {
                Debug.LogWarning("法術類別[" + m_MagicObjGraphic.emType + "]沒有指定法術特效編號:");
            }

			return;
		}

        char[] Delimiters = new char[] { ',' };
        // Entries that are not numbers are skipped without error; for example "12,abc,7" gives
        // [12, 7].
        string[] EffectsID = m_MagicObjGraphic.EffectID.Split(Delimiters);
        foreach (string strEffectID in EffectsID)
        {
            int iEffectID = 0;
            if (int.TryParse(strEffectID, out iEffectID))
            {
                m_EffectID.Add(iEffectID);
            }
        }

        if ( m_EffectID.Count == 0 )
        {
            Debug.LogWarning("法術[" + m_MagicObjGraphic.DBFID + "]類別[" + m_MagicObjGraphic.emType + "]沒有產生任何特效編號:");
        }
    }

    protected void CreateUnityGameObject(string name)
    {
        m_MagicGameObject = new GameObject();
        m_MagicGameObject.name = name;
    }

    protected void CreateDefaultDebugObj() 
    {
        // The static flag forces the debug circle on. Without it, the app's debug setting has to
        // enable it.
        if (ShowDebugObj == false)
        {
            Project1App_DebugSetting AppDebug = Project1App.instance.GetDebugSetting();
            if (AppDebug == null || AppDebug.MagicSetting.MagicDebugObj == false)
            {
                return;
            }
        }

        GameObject hintObj = Resources.Load(DEBUG_PREFAB_COLLISION_RANGE) as GameObject;
        if (hintObj == null) 
        {
            return;
        }

        GameObject DebugObj = UnityEngine.Object.Instantiate( hintObj ) as GameObject;
        DebugObj.name = "DebugRange_Circle2D";

        // The debug circle is parented to the magic object so that it follows it, and its radius
        // matches the collision radius in the graphic data.
        DebugObj.transform.parent = m_MagicGameObject.transform;
        M_Circle2D Circle2D = DebugObj.gameObject.GetComponent<M_Circle2D>();
        if (Circle2D == null)
        {
            Debug.LogWarning("CreateDebugObj時無法取得M_Circle2D");
            return;
        }
        Circle2D.Radius = m_MagicObjGraphic.CollisionRadius;
    }

    private void SetPositionY() 
    {
        if (m_CreatorGameObject == null)
        {
            return ;
        }

        // Bullet and Combat objects fly at the creator's height position, while the listed
        // ground-level types use its low position. Any other type keeps the current m_PositonY,
        // which is 0 unless it was set before.
        if (m_MagicObjGraphic.emType == ENUM_MagicObjType.Bullet ||
            m_MagicObjGraphic.emType == ENUM_MagicObjType.Combat) 
        {
            m_PositonY = m_CreatorGameObject.GetMagicObjSprite_HeightPos();
        }
        else if (  m_MagicObjGraphic.emType == ENUM_MagicObjType.Laser ||
            m_MagicObjGraphic.emType == ENUM_MagicObjType.Explode ||
            m_MagicObjGraphic.emType == ENUM_MagicObjType.Ground ||
            m_MagicObjGraphic.emType == ENUM_MagicObjType.Shell || 
            m_MagicObjGraphic.emType == ENUM_MagicObjType.Role)
        {
            m_PositonY = m_CreatorGameObject.GetMagicObjSprite_LowPos();
        }
    }

    public void SetVisible(bool bValue)
    {
        Renderer[] objRender = m_MagicGameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in objRender)
        {
            render.renderer.enabled = bValue;
        }
    }

    /// <summary>
    /// A delay of zero or less means the object is shown at once; otherwise the attached component
    /// receives this sprite and the delay.
    /// </summary>
    public void SetDealyShow(int DelayTime)
    {
        if (DelayTime <= 0)
        {
            return ;
        }

        M_MagicObjSprite_DelayShowUp Component = m_MagicGameObject.AddComponent<M_MagicObjSprite_DelayShowUp>();
        if (Component == null)
        {
            Debug.LogWarning("延遲顯示時間失敗");
            return;
        }
        Component.Setup(this, DelayTime);
    }

    public void SetPositionY( float PositonY ) { m_PositonY = PositonY; }
    public void SetLastHitMagicObjID(int MagicObjID) { m_LastHitTargetMagicObjID = MagicObjID; }


    public GameObject CreateShutEffect(bool bSound)
    {
        // With exactly one effect ID whose template has a positive BulletTime, no separate shoot
        // effect is made and null is returned. With several IDs this check is skipped.
        if (m_EffectID.Count == 1)
        {
            S_MagicSkillEffect_Tmp EffectTmp = GameDataDB.MagicSkillEffectDB.GetData(m_EffectID[0]);
            if (EffectTmp != null)
            {
                if (EffectTmp.BulletTime > 0)
                {
                    return null;
                }
            }
        }

        string RefName = string.Empty;
        GameObject EffectGameObject = C_EffectCreator.CreateShutEffect(m_EffectID, ref RefName, bSound);
        if (EffectGameObject == null)
        {
            return null;
        }

        bool bForceOnGround = false;
        // Either the effect's reference name "OnGround" or a first-stage weapon skill that links
        // its cast position to the hit target places the effect at the magic object's own position
        // instead of on the creator.
        if (RefName != null)
        {
            if (RefName == "OnGround")
                bForceOnGround = true;
        }

        if ( m_MagicObjGraphic.FirstCast == 0)
        {
            S_WeaponSkill_Tmp SkillTmp = GameDataDB.WeaponSkillDB.GetData(m_MagicObjGraphic.DBFID);
            if (SkillTmp != null)
            {
                if (SkillTmp.LinkCastPos == ENUM_TargetType.MagicHitTarget)
                {
                    bForceOnGround = true;
                }
            }
        }


        if (bForceOnGround)
        {
            Vector3 OffsetPos = m_MagicObjGraphic.Position;
            // The magic object's X and Z are kept, but Y comes from the stored height, just as
            // SetPosition does.
            OffsetPos.y = m_PositonY;
            EffectGameObject.transform.localPosition = OffsetPos;
            return EffectGameObject;
        }

        m_CreatorGameObject.AddEffectGameObjce_UsingRefPosition(EffectGameObject, RefName);
        return EffectGameObject;
    }

    /// <summary>
    /// Same bullet-time check as CreateShutEffect, but sound is always requested and the effect is
    /// always attached to the creator's reference point, with no ground placement.
    /// </summary>
    public GameObject CreateShutEffect_ContinueMagic()
    {
        if (m_EffectID.Count == 1)
        {
            S_MagicSkillEffect_Tmp EffectTmp = GameDataDB.MagicSkillEffectDB.GetData(m_EffectID[0]);
            if (EffectTmp != null)
            {
                if (EffectTmp.BulletTime > 0)
                {
                    return null;
                }
            }
        }

        string RefName = string.Empty;
        GameObject EffectGameObject = C_EffectCreator.CreateShutEffect_ContinueMagic(m_EffectID, ref RefName, true);
        if (EffectGameObject == null)
        {
            return null;
        }

        m_CreatorGameObject.AddEffectGameObjce_UsingRefPosition(EffectGameObject, RefName);
        return EffectGameObject;
    }

    /// <summary>
    /// Also sets the bullet lifetime used by CheckBulletEffectIsFinish, so it has to run before
    /// destruction for a delayed destroy to happen.
    /// </summary>
    protected void CreateBulletEffect(bool bNewPosResetMagicSys)
    {
        string RefName = string.Empty;
        m_BulletEffectGameObject = C_EffectCreator.CreateBulletEffect(m_EffectID, ref RefName, true);
        if (m_BulletEffectGameObject != null)
            m_BulletEffectGameObject.transform.parent = m_MagicGameObject.transform;

        bool bIgnoreRefUpdate = false;
        // When the skill's cast position is linked to the hit target, the creator's reference
        // point is ignored and the height set by SetPositionY stays in place.
        if (m_MagicObjGraphic.FirstCast == 0) { 
            S_WeaponSkill_Tmp SkillTmp = GameDataDB.WeaponSkillDB.GetData(m_MagicObjGraphic.DBFID);
            if (SkillTmp != null )
            {
                if (SkillTmp.LinkCastPos == ENUM_TargetType.MagicHitTarget)
                {
                    bIgnoreRefUpdate = true;
                }
            }
        }

        Vector3 RefPosition = Vector3.zero;
        // If the creator has the named reference point, its Y becomes the flight height. The
        // client magic system is told the new position only when the caller asks for it.
        if (!bIgnoreRefUpdate && m_CreatorGameObject.GetRefPoint_Position(RefName, ref RefPosition))
        {
            Vector3 OldPos = m_CreatorGameObject.GetPosition();
            
            SetPositionY(RefPosition.y);
            if (bNewPosResetMagicSys ) { 
                Project1App.instance.ClientMagicSys.UpdateMagicObjPos_ForMagicEffectSys(m_MagicObjID, RefPosition);
            }
        }

        // Reset first, so that effects without a positive time leave the lifetime at 0. For child
        // times 800, 0 and 1200 the result is 1200 ms.
        m_BulletLifeTime = 0.0f;
        if (m_BulletEffectGameObject != null) 
        {
            M_MagicEffect[] MagicEffect = m_BulletEffectGameObject.GetComponentsInChildren<M_MagicEffect>();
            foreach (M_MagicEffect Effect in MagicEffect) {
                int BulletTime = Effect.GetEffectMaxtime();
                if(BulletTime <= 0)
                    continue;

                if( BulletTime > m_BulletLifeTime)
                    m_BulletLifeTime = BulletTime;
            }
        }
    }

    /// <summary>
    /// Attaches the effect-based hit visual first, then runs the target's own hit effect; each step
    /// looks up the target separately and stops with a warning if it cannot be found.
    /// </summary>
    protected void CreateAllHitEffect(int TargetGameObjSpriteID)
    {
        CreateHitEffect_Target(TargetGameObjSpriteID);

        GameObjectSprite NormalGameObjectSprite = m_GameObjectSystem.GetGameObjectSpriteByID(TargetGameObjSpriteID);
        if (NormalGameObjectSprite == null)
        {
            Debug.LogWarning("無法取得C_MagicObjSprite_Role法術物件所代表的GameObjecSprite[" + TargetGameObjSpriteID + "]");
            return;
        }

        NormalGameObjectSprite.PlayHitEffect();
    }

    protected void CreateHitEffect_Target(int TargetGameObjectSpriteID)
    {
        GameObjectSprite NormalGameObjectSprite = m_GameObjectSystem.GetGameObjectSpriteByID(TargetGameObjectSpriteID);
        if (NormalGameObjectSprite == null)
        {
            Debug.LogWarning("無法取得C_MagicObjSprite_Role法術物件所代表的GameObjecSprite[" + TargetGameObjectSpriteID + "]");
            return;
        }

        string RefName = string.Empty;
        // The effect is attached at the target's reference point, not at the magic object.
        GameObject EffectGameObject = C_EffectCreator.CreateHitEffect_Target(m_EffectID, ref RefName, true);
        if (EffectGameObject == null) 
        { 
            return ;
        }

        NormalGameObjectSprite.AddEffectGameObjce_UsingRefPosition(EffectGameObject, RefName);
    }
    //=========================================
    // Get
    //=========================================
    public GameObject GetGameObject() { return m_MagicGameObject; }
    public GameObjectSprite CreatorGameObjectSprite() { return m_CreatorGameObject; }

    public ENUM_MagicObjType GetMagicObjType()
    {
        // Null is returned until Initial has stored graphic data.
        if (m_MagicObjGraphic == null)
        {
            return ENUM_MagicObjType.Null;
        }
        return m_MagicObjGraphic.emType;
    }

    //=========================================
    // Set
    //=========================================
    public void SetMagicObjID(int Value) { m_MagicObjID = Value; }
    public int GetMagicObjID() { return m_MagicObjID; }

    /// <summary>
    /// The graphic keeps the full position, while the Unity object uses the stored height; for
    /// example (3, 0, 5) with height 1.2 puts the transform at (3, 1.2, 5).
    /// </summary>
    public virtual void SetPosition(Vector3 Position)
    {
        m_MagicObjGraphic.Position = Position;

        Position.y = m_PositonY;
        m_MagicGameObject.transform.position = Position;
    }
    public Vector3 GetPosition() { return m_MagicGameObject.transform.position; }

    public void SetDirection(Vector3 Direction)
    {
		// The direction is flattened onto the ground plane before it is stored and applied; for
		// example (1, 1, 0) becomes (1, 0, 0).
		Direction.y = 0;
	
        // Make it backup
        m_MagicObjGraphic.Direction = Direction;

        m_MagicGameObject.transform.forward = Direction;
    }
    public Vector3 GetDirection() { return m_MagicGameObject.transform.forward; }

    public List<int> GetEffectID() { return m_EffectID; }
  
    /// <summary>
    /// This and the following hooks only log a warning here; each subtype overrides the ones it
    /// handles.
    /// </summary>
    public virtual void PreAttackMagicObject(C_MagicObjSprite_Role TargetSprite)
    {
        Debug.LogWarning("有法術元件沒有實作 PreAttackMagicObject 函式");
    }
    public virtual void AttackMagicObject(C_MagicObjSprite_Role TargetSprite)
    {
        Debug.LogWarning("有法術元件沒有實作 AttackMagicObject 函式");
    }
    public virtual void AttackMiss()
    {
        Debug.LogWarning("有法術元件沒有實作 AttackMiss 函式");
    }
    public virtual void KillMagicObject(C_MagicObjSprite_Role TargetSprite)
    {
        Debug.LogWarning("有法術元件沒有實作 KillMagicObject 函式");
    }

    // for Multi Target

    public virtual void PreAttackMagicObject_Set(List<C_MagicObjSprite_Role> Targets)
    {
        // These multi-target versions read m_MagicObjGraphic for the message, so they expect
        // Initial to have stored graphic data.
        Debug.LogWarning("法術元件[" + m_MagicObjGraphic.emType + "]沒有實作 PreAttackMagicObject_Set 函式");
    }
    public virtual void AttackMagicObject_Set(List<C_MagicObjSprite_Role> Targets)
    {
        Debug.LogWarning("法術元件[" + m_MagicObjGraphic.emType + "]沒有實作 AttackMagicObject_Set 函式");
    }

    public virtual void AnimEventTrigger_AttackMagicObject(AnimEventParam Param)
    {
        Debug.LogWarning("法術元件[" + m_MagicObjGraphic.emType + "]沒有實作 AnimEventTrigger_AttackMagicObject 函式");
    }


}
