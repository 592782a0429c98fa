/*
 * Builds the visual for a laser magic object in one of three shapes. A fan uses the base bullet
 * effect, a line gets a mesh-based line effect, and a chain gets a component that links the caster
 * to its targets. SetGraphic creates the continuing cast effect, the shape effect and an optional
 * debug outline before placing the object. Group pre-attack and attack calls rebuild the chain's
 * target list from the caster plus the given roles, and a miss resets it to the caster alone.
 * Non-chain shapes refuse group calls with a warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_MagicObjSprite_Laser : C_MagicObjSprite
{
    const string SKILL_PREFAB_PATH = "Characters/Magic/Debug_Fan2D";

    S_MagicObjGraphic_Laser m_Graphic_Laser = null;
    /// <summary>
    /// Kept so DestroyMagicObjSprite can destroy the cast effect explicitly after base teardown.
    /// </summary>
    GameObject m_ContinueMagicCastingEffect = null;

    //Effect
    M_MagicEffect               m_MagciEffctScript = null;
    /// <summary>
    /// Chain component added to the effect object. It is null for fan and line shapes. When the
    /// effect reports IsFake, it stays null until the recreate callback fires.
    /// </summary>
    M_ChainEffectWithTarget     m_ChainEffectSetting = null;


    //DebugInfo
    M_Chain2D                   m_DebugChainSetting = null;

    //其餘
    List<GameObjectSprite> m_TargetGameObjects = new List<GameObjectSprite>();


    public C_MagicObjSprite_Laser(int MagicObjID)
        : base(MagicObjID)
    {

    }

    /// <summary>
    /// Base teardown runs first. Then the cast effect owned here is destroyed and nulled, and the
    /// chain component is asked to remove its hit effects.
    /// </summary>
    public override void DestroyMagicObjSprite()
    {
        base.DestroyMagicObjSprite();

        if (m_ContinueMagicCastingEffect != null)
        {
            GameObject.Destroy(m_ContinueMagicCastingEffect);
            m_ContinueMagicCastingEffect = null;
        }

        if (m_ChainEffectSetting != null)
        {
            m_ChainEffectSetting.DestoryHitEffect();
        }
    }


    public override void SetGraphic(S_MagicObjGraphic MagicObjGraphic)
    {
        Initial(MagicObjGraphic, "MagicObjLaser");

        m_Graphic_Laser = MagicObjGraphic as S_MagicObjGraphic_Laser;
        if (m_Graphic_Laser == null)
            return;

        m_ContinueMagicCastingEffect = CreateShutEffect_ContinueMagic();
        CreateLaserEffect();
        
        // The debug range is created before SetPosition. Because it is parented to the magic
        // object, it follows all later placement.
        CreateDebugRange();

        SetPosition(MagicObjGraphic.Position);
        SetDirection(MagicObjGraphic.Direction);
    }

    /// <summary>
    /// Chooses the shape effect. Shape values outside the three cases create no effect.
    /// </summary>
    void CreateLaserEffect()
    {
        //依照形體給予不同的特效
        switch (m_Graphic_Laser.LaserShape)
        {
            case ENUM_LaserShape.Fan:
                {
                    CreateBulletEffect(true);
                    break;
                }
            case ENUM_LaserShape.Line:
                {
                    CreateLaserEffect_Line();
                    break;
                }
            case ENUM_LaserShape.Chain:
                {
                    CreateLaserEffect_Chain();
                    break;
                }
        }
    }

    /// <summary>
    /// When the effect object is real, the line mesh is attached now. When it reports IsFake,
    /// attachment is deferred to a callback registered on the effect script.
    /// </summary>
    void CreateLaserEffect_Line()
    {
        GameObject EffectGameObject = CreateLaserEffect_Base();
        if (EffectGameObject == null)
            return; 

        m_MagciEffctScript = EffectGameObject.GetComponent<M_MagicEffect>();
        if (!m_MagciEffctScript.IsFake())
        {
            CreateLaserEffect_Line_AddLineEffect();
        }
        else
        {
            m_MagciEffctScript.SetFakeRecreateCB(CB_LineObjectExist);
        }
    }

    /// <summary>
    /// Matches the SetFakeRecreateCB signature. Both arguments are ignored, and the line effect is
    /// rebuilt from m_MagciEffctScript.
    /// </summary>
    void CB_LineObjectExist(string Name, GameObject pGameObject)
    {
        CreateLaserEffect_Line_AddLineEffect();
    }

    void CreateLaserEffect_Line_AddLineEffect()
    {
        if (m_MagciEffctScript == null)
            return;

        // Reads the effect object from the script at call time rather than at creation, so the
        // same code also serves the deferred callback path.
        GameObject EffectGameObject = m_MagciEffctScript.GetEffectGameObject();
        if (EffectGameObject == null)
            return;

        //掛載顯示所需的元件
        //mesh
        EffectGameObject.GetComponent<MeshFilter>().mesh = new Mesh();

        //line effect script
        M_LineEffect LineEffect = EffectGameObject.AddComponent<M_LineEffect>();
        if (LineEffect == null)
        {
            Debug.LogWarning("特效GameObject上無法加入M_LineEffect元件");
            return;
        }
        // Width comes from the graphic; the length of 20 and the 0.2 update time are fixed here.
        LineEffect.X_Size = m_Graphic_Laser.LineWidth;
        LineEffect.Z_Size = 20;
        LineEffect.UpdateTime = 0.2f;
    }

    /// <summary>
    /// Same real-or-deferred split as the line shape, but it adds the chain component instead.
    /// </summary>
    void CreateLaserEffect_Chain()
    {
        GameObject EffectGameObject = CreateLaserEffect_Base();
        if (EffectGameObject == null)
            return; 

        m_MagciEffctScript = EffectGameObject.GetComponent<M_MagicEffect>();
        if (!m_MagciEffctScript.IsFake())
        {
            CreateLaserEffect_Chain_AddChainEffectSetting();
        }
        else
        {
            m_MagciEffctScript.SetFakeRecreateCB(CB_ChainObjectExist);
        }
    }

    void CB_ChainObjectExist(string Name, GameObject pGameObject)
    {
        CreateLaserEffect_Chain_AddChainEffectSetting();
    }

    void CreateLaserEffect_Chain_AddChainEffectSetting()
    {
        if (m_MagciEffctScript == null)
            return;

        GameObject EffectGameObject = m_MagciEffctScript.GetEffectGameObject();
        if (EffectGameObject == null)
            return;

        m_ChainEffectSetting = EffectGameObject.AddComponent<M_ChainEffectWithTarget>();
        m_ChainEffectSetting.Width = m_Graphic_Laser.ChainWidth;
        // Only the first effect ID reaches the chain; an empty list leaves the chain's EffectID
        // untouched.
        if (m_EffectID.Count > 0)
            m_ChainEffectSetting.EffectID = m_EffectID[0];

        // The chain starts with the caster as its only entry. SetChanEffect later replaces the
        // list with the caster plus its targets.
        m_TargetGameObjects.Clear();
        m_TargetGameObjects.Add(m_CreatorGameObject);
        m_ChainEffectSetting.Init(m_TargetGameObjects);
    }

    /// <summary>
    /// Creates the continuing-magic bullet effect, parents it to the magic object and sets its
    /// local offset. Returns null after a warning if creation fails.
    /// </summary>
    GameObject CreateLaserEffect_Base()
    {
        string EffectRefPoint = string.Empty;
        GameObject EffectGameObject = C_EffectCreator.CreateBulletEffect_ContinueMagic(m_EffectID, ref EffectRefPoint, true);
        if (EffectGameObject == null)
        {
            Debug.LogWarning("無法建立法術[" + m_MagicObjID + "]的特效,特效編號:" + m_EffectID);
            return null;
        }

        EffectGameObject.transform.parent = m_MagicGameObject.transform;

        // The default offset is (0, 0.5, 0). A non-empty reference point name filled in by the
        // creator replaces it with the caster's reference point position.
        Vector3     EffectLocalPos = new Vector3(0.0f, 0.5f, 0.0f);
        if (EffectRefPoint.Length > 0)
        {
            m_CreatorGameObject.GetRefPoint_LocialPosition(EffectRefPoint, ref EffectLocalPos);
        }

        EffectGameObject.transform.localPosition = EffectLocalPos;

        return EffectGameObject;
    }

    /// <summary>
    /// Uses the same gating as the ground sprite: the static flag first, then the app debug
    /// setting.
    /// </summary>
    void CreateDebugRange()
    {
        //是否設定顯示

        if (!C_MagicObjSprite.ShowDebugObj)
        {
            Project1App_DebugSetting Setting = Project1App.instance.GetDebugSetting();
            if (Setting == null || !Setting.MagicSetting.MagicDebugObj)
                return;
        }

        //依照形體給予不同的特效
        switch (m_Graphic_Laser.LaserShape)
        {
            case ENUM_LaserShape.Fan:
                {
                    CreateDebugRange_Fan();
                    break;
                }
            case ENUM_LaserShape.Line:
                {
                    CreateDebugRange_Line();
                    break;
                }
            case ENUM_LaserShape.Chain:
                {
                    CreateDebugRange_Chain();
                    break;
                }
        }
    }

    void CreateDebugRange_Fan()
    {
        GameObject Resource_2DFanRange = Resources.Load(SKILL_PREFAB_PATH) as GameObject;
        if (Resource_2DFanRange == null)
        {
            Debug.LogWarning("資源[Characters/Magic/Debug_Fan2D]不存在");
            return;
        }

        GameObject CreateFanRange = Object.Instantiate(Resource_2DFanRange) as GameObject;
        CreateFanRange.transform.parent = m_MagicGameObject.transform;
        CreateFanRange.transform.localPosition = new Vector3(0.0f, 0.5f, 0.0f);

        M_Fan2D FanRange = CreateFanRange.GetComponent<M_Fan2D>();
        if (FanRange == null)
        {
            Debug.LogWarning("無法取得M_Fan2D元件");
            return;
        }

        // The fan outline mirrors the laser's view angle and far distance.
        FanRange.Degree = m_Graphic_Laser.ViewAngle;
        FanRange.Radius = m_Graphic_Laser.FarDistance;
    }

    void CreateDebugRange_Line()
    {
        GameObject Resource_2DLineRange = Resources.Load("Characters/Magic/Debug_Box2D") as GameObject;
        if (Resource_2DLineRange == null)
        {
            Debug.LogWarning("資源[Characters/Magic/Debug_Box2D]不存在");
            return;
        }

        GameObject CreateLineRange = Object.Instantiate(Resource_2DLineRange) as GameObject;
        CreateLineRange.transform.parent = m_MagicGameObject.transform;
        CreateLineRange.transform.localPosition = new Vector3(0.0f, 0.5f, 0.0f);

        M_Box2D BoxRange = CreateLineRange.GetComponent<M_Box2D>();
        if (BoxRange == null)
        {
            Debug.LogWarning("無法取得M_Box2D元件");
            return;
        }

        // Fixed anchor and a length of 100; only the width follows the graphic's LineWidth.
        BoxRange.AnchorPos = 1;
        BoxRange.X_Size = m_Graphic_Laser.LineWidth;
        BoxRange.Z_Size = 100;
    }

    void CreateDebugRange_Chain()
    {
        GameObject Resource_Chain2D = Resources.Load("Characters/Magic/Debug_Chain2D") as GameObject;
        if (Resource_Chain2D == null)
        {
            Debug.LogWarning("資源[Characters/Magic/Debug_Chain2D]不存在");
            return;
        }

        GameObject DebugChainObject = Object.Instantiate(Resource_Chain2D) as GameObject;
        DebugChainObject.transform.parent = m_MagicGameObject.transform;
        DebugChainObject.transform.localPosition = new Vector3(0.0f, 0.5f, 0.0f);

        m_DebugChainSetting = DebugChainObject.GetComponent<M_Chain2D>();
        if (m_DebugChainSetting == null)
        {
            Debug.LogWarning("無法取得M_Chain2D元件");
            return;
        }
        m_DebugChainSetting.Width = m_Graphic_Laser.ChainWidth;

        // The default outline is one straight segment from (0, 0) to (0, 100) in local 2D space,
        // the same shape AttackMiss restores.
        List<Vector2> InitVectors = new List<Vector2>();
        InitVectors.Add(new Vector2(0.0f, 0.0f));
        InitVectors.Add(new Vector2(0.0f, 100));
        m_DebugChainSetting.Init(InitVectors);
    }

    public override void AttackMagicObject(C_MagicObjSprite_Role TargetSprite)
    {
        if (TargetSprite == null)
            return;

        //直接執行下面那個
        AnimEventParam AnimParam = new AnimEventParam(TargetSprite.GetCreatorGameObjID());
        AnimEventTrigger_AttackMagicObject(AnimParam);
    }

    public override void AnimEventTrigger_AttackMagicObject(AnimEventParam Param)
    {
        if (Param == null)
            return;

        //掛載命中特效
        CreateAllHitEffect(Param.TargetGameObjectSpriteID);
    }


    /// <summary>
    /// Sets chain targets without creating hit effects; only chain lasers accept this call.
    /// </summary>
    public override void PreAttackMagicObject_Set(List<C_MagicObjSprite_Role> Targets)
    {
        if (m_Graphic_Laser.LaserShape != ENUM_LaserShape.Chain)
        {
            Debug.LogWarning("此法術型別[" + m_Graphic_Laser.LaserShape + "]不支援集群攻擊成像");
            return;
        }

        SetChanEffect(Targets);
    }

    public override void AttackMagicObject_Set(List<C_MagicObjSprite_Role> Targets)
    {
        if (m_Graphic_Laser.LaserShape != ENUM_LaserShape.Chain)
        {
            Debug.LogWarning("此法術型別[" + m_Graphic_Laser.LaserShape + "]不支援集群攻擊成像");
            return;
        }

        // Hit effects are created for every target first, then the chain is relinked to the same
        // targets.
        foreach(C_MagicObjSprite_Role pSprite_Role in Targets)
        {
            CreateAllHitEffect(pSprite_Role.GetCreatorGameObjID());
        }
        SetChanEffect(Targets);
    }

    /// <summary>
    /// Rebuilds the shared target list as the caster followed by each role's creator sprite, in the
    /// given order, and re-initialises the chain component with it. The debug outline is updated
    /// too when it exists.
    /// </summary>
    void SetChanEffect(List<C_MagicObjSprite_Role> Targets)
    {
        m_TargetGameObjects.Clear();
        m_TargetGameObjects.Add(m_CreatorGameObject);
        foreach (C_MagicObjSprite_Role pSprite_Role in Targets)
        {
            m_TargetGameObjects.Add(pSprite_Role.CreatorGameObjectSprite());
        }

        if (m_ChainEffectSetting != null)
        {
            m_ChainEffectSetting.Init(m_TargetGameObjects);
        }

        if (m_DebugChainSetting != null)
        {
            List<Vector2> InitVectors = new List<Vector2>();

            // Debug points are in the laser's local frame. Each target's offset from the laser is
            // rotated by the negative of the heading angle around the up axis and reduced to (x,
            // z). With angle 0 the rotation is identity, so a target 3 units ahead along +z maps
            // to (0, 3).
            Vector3 TopPosition = GetPosition();
            InitVectors.Add(new Vector2(0.0f, 0.0f));

            float Degree = VectorTool.AngleAroundAxis(Vector3.forward, GetDirection(), Vector3.up);
            Quaternion AngleQuaternion = Quaternion.Euler(0.0f, -Degree, 0.0f);


            foreach (C_MagicObjSprite_Role pSprite_Role in Targets)
            {
                Vector3 TargetPosition = pSprite_Role.GetPosition() - TopPosition;
                TargetPosition = AngleQuaternion * TargetPosition;

                InitVectors.Add(new Vector2(TargetPosition.x, TargetPosition.z));
            }

            if (InitVectors.Count == 0)
                return;

            m_DebugChainSetting.Init(InitVectors);
        }
    }

    //單體攻擊未命中
    public override void AttackMiss()
    {
        // Restores the idle state: the effect chain goes back to the caster alone and the debug
        // outline back to the straight (0, 0)–(0, 100) segment.
        if (m_ChainEffectSetting != null)
        {
            m_TargetGameObjects.Clear();
            m_TargetGameObjects.Add(m_CreatorGameObject);
            m_ChainEffectSetting.Init(m_TargetGameObjects);
        }

        if (m_DebugChainSetting != null)
        {
            List<Vector2> InitVectors = new List<Vector2>();
            InitVectors.Add(new Vector2(0.0f, 0.0f));
            InitVectors.Add(new Vector2(0.0f, 100));

             m_DebugChainSetting.Init(InitVectors);
        }
    }

    /// <summary>
    /// Kill notifications produce no visual for lasers.
    /// </summary>
    public override void KillMagicObject(C_MagicObjSprite_Role TargetSprite)
    {


    }

}
