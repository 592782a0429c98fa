/*
 * Builds the visual for a ground-area magic object. After base initialisation it scales the magic
 * GameObject to the graphic's box or circle size. It then either hands start and end points to an
 * added particle component or places the object at the graphic's position and direction. A debug
 * outline is attached when the static flag or the app's debug setting asks for one. Hits pass the
 * target role's creator ID to the shared hit-effect routine.
 */
using UnityEngine;

public class C_MagicObjSprite_Ground : C_MagicObjSprite
{
    const string SKILL_PREFAB_PATH1 = "Characters/Magic/Ground_Box";
    const string SKILL_PREFAB_PATH2 = "Characters/Magic/Ground_Cycle";

    /// <summary>
    /// Typed view of the graphic given to SetGraphic. It stays null when that graphic is not ground
    /// data, and SetGraphic then stops right after base initialisation.
    /// </summary>
    S_MagicObjGraphic_Ground m_Graphic_Ground = null;

    public C_MagicObjSprite_Ground(int MagicObjID)
        : base(MagicObjID)
    {

    }

    public override void SetGraphic(S_MagicObjGraphic MagicObjGraphic)
    {
        // Base initialisation runs before the type check, so even a graphic of the wrong type gets
        // it.
        Initial(MagicObjGraphic, "MagicObjGround");

        m_Graphic_Ground = MagicObjGraphic as S_MagicObjGraphic_Ground;
        if (m_Graphic_Ground == null)
            return;

        CreateShutEffect(true);
        CreateBulletEffect(false);

        //依照形狀設定特效
        switch (m_Graphic_Ground.emMagicShape)
        {
            case ENUM_MagicShape.Box:
                {
                    // Box: x and z take the lengths and y stays 1, so Length_x 4 and Length_z 2
                    // give a scale of (4, 1, 2). Other shapes leave the scale unchanged.
                    m_MagicGameObject.transform.localScale = new Vector3(m_Graphic_Ground.Length_x, 1.0f, m_Graphic_Ground.Length_z);
                    break;
                }
            case ENUM_MagicShape.Circle:
                {
                    // Circle: all three axes take the radius, so radius 3 gives (3, 3, 3). The
                    // debug circle added later as a child keeps radius 1 and is scaled with this
                    // parent.
                    m_MagicGameObject.transform.localScale = new Vector3(m_Graphic_Ground.Radius, m_Graphic_Ground.Radius, m_Graphic_Ground.Radius);
                    break;
                }
        }


        // A non-zero FromPosition selects the moving-particle path. A start point exactly at the
        // origin cannot be expressed, because it reads as unset.
        if (m_Graphic_Ground.FromPosition != Vector3.zero)
        {
            // This only logs; the particle path is still taken.
            if (m_Graphic_Ground.FollowMagicObj >= 0)
                Debug.LogWarning("跟隨型的地面法術不應該設定FromPositon,會使得跟隨效果失敗!");

            M_MagicEffect_Particle MagicEffectParticle = m_MagicGameObject.AddComponent<M_MagicEffect_Particle>();
            if (MagicEffectParticle)
            {
                // Both endpoints are flattened to m_PositonY before Init. The writes go into the
                // graphic object itself, so anything else holding it sees the change.
                m_Graphic_Ground.FromPosition.y = m_PositonY;
                m_Graphic_Ground.Position.y = m_PositonY;
                MagicEffectParticle.Init(m_Graphic_Ground.FromPosition, m_Graphic_Ground.Position);

                // This path returns before SetPosition and SetDirection, leaving placement to the
                // particle component. If AddComponent yields nothing, the code falls through to
                // normal placement.
                CreateDebugObj();
                return;
            }
        }

        SetPosition(MagicObjGraphic.Position);
        SetDirection(MagicObjGraphic.Direction);

        CreateDebugObj();
    }

    /// <summary>
    /// Attaches a shape outline as a child named Debug_Ground at the magic object's local origin.
    /// It runs when ShowDebugObj is set; otherwise it checks the app debug setting and does nothing
    /// if that setting is missing or disabled.
    /// </summary>
    void CreateDebugObj()
    {
        //是否設定顯示
        if (!C_MagicObjSprite.ShowDebugObj)
        {
            Project1App_DebugSetting Setting = Project1App.instance.GetDebugSetting();
            if (Setting == null || !Setting.MagicSetting.MagicDebugObj)
                return;
        }
        
        //依照形狀掛載範圍物件
        switch (m_Graphic_Ground.emMagicShape)
        {
            case ENUM_MagicShape.Box:
                {
                    GameObject Resource_2DBoxRange = Resources.Load("Characters/Magic/Debug_Box2D") as GameObject;
                    if (Resource_2DBoxRange == null)
                        break;

                    GameObject CreateBoxRange = Object.Instantiate(Resource_2DBoxRange) as GameObject;
                    CreateBoxRange.name = "Debug_Ground";
                    CreateBoxRange.transform.parent = m_MagicGameObject.transform;
                    CreateBoxRange.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                    M_Box2D BoxRange = CreateBoxRange.gameObject.GetComponent<M_Box2D>();
                    if (BoxRange == null)
                    {
                        Debug.LogWarning("C_MagicObjSprite_Ground.CreateDebugObj時無法取得M_Box2D");
                    }
                    // The box outline is sized from the same lengths used for the parent's box
                    // scale.
                    BoxRange.X_Size = m_Graphic_Ground.Length_x;
                    BoxRange.Z_Size = m_Graphic_Ground.Length_z;

                    break;
                }
            case ENUM_MagicShape.Circle:
                {
                    GameObject Resource_CircleRange = Resources.Load(DEBUG_PREFAB_COLLISION_RANGE) as GameObject;
                    if (Resource_CircleRange == null)
                        break;

                    GameObject CreateCircleRange = Object.Instantiate(Resource_CircleRange) as GameObject;
                    CreateCircleRange.name = "Debug_Ground";
                    CreateCircleRange.transform.parent = m_MagicGameObject.transform;
                    CreateCircleRange.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                    M_Circle2D CircleRange = CreateCircleRange.gameObject.GetComponent<M_Circle2D>();
                    if (CircleRange == null)
                    {
                        Debug.LogWarning("C_MagicObjSprite_Ground.CreateDebugObj時無法取得M_Circle2D");
                    }

                    // The circle outline stays at unit radius; its size comes from the parent's
                    // radius scale.
                    CircleRange.Radius = 1.0f;
                    break;
                }
        }
    }

    /// <summary>
    /// Wraps the target's creator ID in an AnimEventParam and calls the animation-event handler
    /// directly, so immediate and animation-driven hits share one path.
    /// </summary>
    public override void AttackMagicObject(C_MagicObjSprite_Role TargetSprite)
    {
        if (TargetSprite == null)
            return;

        //直接執行下面那個
        AnimEventParam AnimParam = new AnimEventParam(TargetSprite.GetCreatorGameObjID());
        AnimEventTrigger_AttackMagicObject(AnimParam);
    }

    /// <summary>
    /// Null parameters are ignored. Otherwise hit effects are created for the sprite ID carried by
    /// the parameter.
    /// </summary>
    public override void AnimEventTrigger_AttackMagicObject(AnimEventParam Param)
    {
        if (Param == null)
            return;

        //掛載命中特效
        CreateAllHitEffect(Param.TargetGameObjectSpriteID);
    }

    /// <summary>
    /// Kill notifications produce no visual for ground objects.
    /// </summary>
    public override void KillMagicObject(C_MagicObjSprite_Role TargetSprite)
    {


    }

}
