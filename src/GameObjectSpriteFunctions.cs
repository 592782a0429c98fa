/*
 * Builds and drives screen-space HUD widgets attached to a game object sprite: a combo counter,
 * critical/dodge pop-ups, an off-screen pointer arrow and floating text. Each helper's Init loads
 * or clones a prefab under HUDRoot.go and binds it to the sprite's transform through follow or
 * arrow components that use the player HUD camera and the NGUI UI camera. The pop-up widgets
 * restart their position, scale and alpha tweens on demand, and small MonoBehaviours receive the
 * tween-finished message and deactivate the whole widget. Destory removes the instantiated GUI
 * object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GameFramework;
using UnityEngine;

#region Combo Rate
/// <summary>
/// Combo counter widget; Init must succeed before Show, Hide or ShowComboRate are called, since
/// those use m_BaseGUI and m_TweenObj directly.
/// </summary>
public class GameObjectSprite_Hud_ComboRate : I_GameObjectSprite_FunctionBase
{
    private const string GUI_PREFAB_PATH = "Characters/HUDText/ComboRateGUI";

    private GameObject m_BaseGUI = null;
    /// <summary>
    /// Child named "ComboRate" that carries the tweens and receives their finish message.
    /// </summary>
    private GameObject m_TweenObj = null;

    int m_GameObjID = -1;
    bool m_bActive = false;

    /// <summary>
    /// Number sprites found under the "Number" child by UITools.InitNumberSprite in Init and reused
    /// by each ShowComboRate.
    /// </summary>
    List<NGUISprite> m_Numbers = new List<NGUISprite>();

    /// <summary>
    /// Destroys only the instantiated HUD object; the sprite itself is left alone.
    /// </summary>
    public void Destory()
    {
        if (m_BaseGUI != null)
        {
            UnityEngine.Object.Destroy(m_BaseGUI);
        }
    }

    /// <summary>
    /// If the prefab fails to load or instantiate, Init logs a warning and returns with m_BaseGUI
    /// null, and ResetCamera is skipped.
    /// </summary>
    public override void Init(GameObjectSprite pSprite)
    {
        base.Init(pSprite);

        UnityEngine.Object preb = Resources.Load(GUI_PREFAB_PATH);
        if (preb == null)
        {
            Debug.LogWarning("載入NGUI Prefab[" + GUI_PREFAB_PATH + "]錯誤");
            return;
        }

        m_BaseGUI = NGUITools.AddChild(HUDRoot.go, preb as GameObject);
        if (m_BaseGUI == null)
        {
            Debug.LogWarning("NGUI[" + GUI_PREFAB_PATH + "]生成失敗");
            return;
        }

        m_GameObjID = m_pSprite.GetGameObjID();
        // Appends the game object ID so each instance under HUDRoot has its own name.
        m_BaseGUI.name += m_GameObjID.ToString();
        UITools.InitNumberSprite(m_BaseGUI, "Number", string.Empty, m_Numbers, 2);

        m_TweenObj = NGUICustomTools.GetGameObject(m_BaseGUI, "ComboRate", true);

        m_bActive = true;

        // The follow binding is set up first, then the widget starts hidden until ShowComboRate is
        // called.
        ResetCamera();
        Hide();
    }

    /// <summary>
    /// Reuses an existing UIFollowTarget or adds one, so calling it again only rebinds cameras and
    /// target instead of stacking components.
    /// </summary>
    public void ResetCamera()
    {
        if (m_BaseGUI == null)
        {
            return;
        }

        UIFollowTarget cmpt = m_BaseGUI.GetComponent<UIFollowTarget>();
        if (cmpt == null)
        {
            cmpt = m_BaseGUI.AddComponent<UIFollowTarget>();
        }

        // Falls back to Camera.mainCamera when no player HUD camera is available.
        cmpt.gameCamera = GameObjectSprite.GetPlayerCameraForHud();
        if (cmpt.gameCamera == null)
        {
            cmpt.gameCamera = Camera.mainCamera;
        }
        cmpt.uiCamera = NGUIRoot.GetUICamera();
        cmpt.target = m_pSprite.GetGameObject().transform;
    }

    /// <summary>
    /// Shows the widget, writes the number into the sprites and restarts the pop-up animation from
    /// its starting pose.
    /// </summary>
    public void ShowComboRate(int ComboRate)
    {
        Show();
        UITools.ShowNumberSprite(ComboRate, m_Numbers, UINumberType.No5, UINumberSide.Left);

        m_TweenObj.SetActive(true);
        // Puts the tween object back at the widget origin before the tweens start.
        m_TweenObj.transform.localPosition = Vector3.zero;

        // Loops over the three tween kinds; a kind missing on the object is skipped.
        for (int i = 0; i < 3; i++)
        {
            UITweener cmpt = null;
            switch (i)
            {
                case 0:
                    cmpt = m_TweenObj.GetComponent<TweenPosition>();
                    break;
                case 1:
                    cmpt = m_TweenObj.GetComponent<TweenScale>();
                    break;
                case 2:
                    cmpt = m_TweenObj.GetComponent<TweenAlpha>();
                    break;
            }
            if (cmpt == null)
            {
                continue;
            }
            // NGUI sends the "OnEffectFinish" message to m_TweenObj when a tween ends, which
            // reaches the M_ComboRateFinish component added below; since each found tween reports,
            // the widget hides as soon as any one of them finishes.
            cmpt.eventReceiver = m_TweenObj;
            cmpt.callWhenFinished = "OnEffectFinish";
            // Rewinding before Play(true) makes a repeated combo restart the animation instead of
            // continuing it.
            cmpt.ResetToBeginning();
            cmpt.Play(true);
        }

        // Added only once and then reused; its target is the whole base GUI, not just the tween
        // object.
        M_ComboRateFinish pFinishCB = m_TweenObj.GetComponent<M_ComboRateFinish>();
        if (pFinishCB == null)
        {
            pFinishCB = m_TweenObj.AddComponent<M_ComboRateFinish>();
        }
        pFinishCB.TargetObject = m_BaseGUI;
    }

    private void DoPlayeEffect(GameObject pObj, NGUISprite pSprite)
    {
        return;
    }

    public GameObject GetGameObject()
    {
        return m_BaseGUI;
    }

    public void Show()
    {
        m_BaseGUI.SetActive(true);
        m_bActive = true;
    }

    public void Hide()
    {
        m_BaseGUI.SetActive(false);
        m_bActive = false;
    }
}

/// <summary>
/// Receiver of the tween-finished message; deactivates TargetObject if one was set.
/// </summary>
public class M_ComboRateFinish : MonoBehaviour
{
    public GameObject TargetObject = null;

    public void OnEffectFinish()
    {
        if (TargetObject != null)
        {
            TargetObject.SetActive(false);
        }
    }
}
#endregion

#region LvUp MagicEffect
/// <summary>
/// Critical/dodge pop-up widget; both effects live in one prefab and only one is shown at a time.
/// </summary>
public class GameObjectSprite_Hud_MagicEffect : I_GameObjectSprite_FunctionBase
{
    private const string GUI_PREFAB_PATH = "Characters/HUDText/MagicEffect2DGUI";

    private GameObject m_BaseGUI = null;

    private GameObject m_Critical = null;
    private NGUISprite m_CriticalSprite = null;

    private GameObject m_Dodge = null;
    private NGUISprite m_DodgeSprite = null;

    int m_GameObjID = -1;
    bool m_bActive = false;

    public void Destory()
    {
        if (m_BaseGUI != null)
        {
            UnityEngine.Object.Destroy(m_BaseGUI);
        }
    }

    public override void Init(GameObjectSprite pSprite)
    {
        base.Init(pSprite);

        UnityEngine.Object preb = Resources.Load(GUI_PREFAB_PATH);
        if (preb == null)
        {
            Debug.LogWarning("載入NGUI Prefab[" + GUI_PREFAB_PATH + "]錯誤");
            return;
        }

        m_BaseGUI = NGUITools.AddChild(HUDRoot.go, preb as GameObject);
        if (m_BaseGUI == null)
        {
            Debug.LogWarning("NGUI[" + GUI_PREFAB_PATH + "]生成失敗");
            return;
        }

        m_GameObjID = m_pSprite.GetGameObjID();
        m_BaseGUI.name += m_GameObjID.ToString();

        // Each effect is a child object plus a sprite child named with the "Sprite" suffix, e.g.
        // "Critical" and "CriticalSprite".
        SetupObject("Critical", ref m_Critical, ref m_CriticalSprite);
        SetupObject("Dodge", ref m_Dodge, ref m_DodgeSprite);

        m_bActive = true;

        ResetCamera();
        Hide();
    }

    public void ResetCamera()
    {
        if (m_BaseGUI == null)
        {
            return;
        }

        UIFollowTarget cmpt = m_BaseGUI.GetComponent<UIFollowTarget>();
        if (cmpt == null)
        {
            cmpt = m_BaseGUI.AddComponent<UIFollowTarget>();
        }

        cmpt.gameCamera = GameObjectSprite.GetPlayerCameraForHud();
        if (cmpt.gameCamera == null)
        {
            cmpt.gameCamera = Camera.mainCamera;
        }
        cmpt.uiCamera = NGUIRoot.GetUICamera();
        cmpt.target = m_pSprite.GetGameObject().transform;
    }
    /// <summary>
    /// Finds the effect object and its sprite, disables its tweens and hides it, so nothing plays
    /// until DoPlayeEffect restarts them.
    /// </summary>
    void SetupObject(string ObjectName, ref GameObject pObj, ref NGUISprite pSprite)
    {
        pObj = NGUICustomTools.GetGameObject(m_BaseGUI, ObjectName, true);
        pSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, ObjectName+"Sprite");

        TweenPosition tweenPos = pObj.GetComponent<TweenPosition>();
        if (tweenPos != null) { tweenPos.enabled = false; }

        TweenScale tweenScale = pObj.GetComponent<TweenScale>();
        if (tweenScale != null) { tweenScale.enabled = false; }

        TweenAlpha tweenAlpha = pObj.GetComponent<TweenAlpha>();
        if (tweenAlpha != null) { tweenAlpha.enabled = false; }

        // Deactivates every child under the effect object, not just the object itself.
        KGFUtility.SetChildrenActiveRecursively(pObj, false);
        pSprite.SetVisible(false);
    }

    /// <summary>
    /// Hides both effects first, then plays the requested one; any other enum value leaves the
    /// widget shown with both effects hidden.
    /// </summary>
    public void PlayeEffect(ENUM_MagicEffect2D emType)
    {
        Show();

        m_Critical.SetActive(false);
        m_CriticalSprite.SetVisible(false);
        // Besides hiding the sprite, moves it to local (1000, 1000); DoPlayeEffect moves it back
        // to zero when played.
        m_CriticalSprite.GetGameObject().transform.localPosition = new Vector3(1000, 1000, 0);

        m_Dodge.SetActive(false);
        m_DodgeSprite.SetVisible(false);
        m_DodgeSprite.GetGameObject().transform.localPosition = new Vector3(1000, 1000, 0);

        switch (emType)
        {
            case ENUM_MagicEffect2D.Critical:
                {
                    DoPlayeEffect(m_Critical, m_CriticalSprite);
                    break;
                }
            case ENUM_MagicEffect2D.Dodge:
                {
                    DoPlayeEffect(m_Dodge, m_DodgeSprite);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Activates the effect, shows its sprite at the local origin and restarts its tweens like the
    /// combo widget does.
    /// </summary>
    private void DoPlayeEffect(GameObject pObj, NGUISprite pSprite)
    {
        if (pObj == null)
        {
            return;
        }

        pObj.SetActive(true);
        pSprite.SetVisible(true);
        pSprite.GetGameObject().transform.localPosition = Vector3.zero;

        for (int i = 0; i < 3; i++)
        {
            UITweener cmpt = null;
            switch (i)
            {
                case 0:
                    cmpt = pObj.GetComponent<TweenPosition>();
                    break;
                case 1:
                    cmpt = pObj.GetComponent<TweenScale>();
                    break;
                case 2:
                    cmpt = pObj.GetComponent<TweenAlpha>();
                    break;
            }
            if (cmpt == null)
            {
                continue;
            }
            cmpt.eventReceiver = pObj;
            cmpt.callWhenFinished = "OnEffectFinish";
            cmpt.ResetToBeginning();
            cmpt.Play(true);
        }

        // The finish component sits on the effect object but deactivates the whole base GUI when a
        // tween ends.
        M_MagicEffect2DFinish pFinishCB = pObj.GetComponent<M_MagicEffect2DFinish>();
        if (pFinishCB == null)
        {
            pFinishCB = pObj.AddComponent<M_MagicEffect2DFinish>();
        }
        pFinishCB.TargetObject = m_BaseGUI;
    }

    public GameObject GetGameObject()
    {
        return m_BaseGUI;
    }

    public void Show()
    {
        m_BaseGUI.SetActive(true);
        m_bActive = true;
    }

    public void Hide()
    {
        m_BaseGUI.SetActive(false);
        m_bActive = false;
    }
}

/// <summary>
/// Tween-finished receiver for the magic effects; deactivates TargetObject if set.
/// </summary>
public class M_MagicEffect2DFinish : MonoBehaviour
{
    public GameObject TargetObject = null;

    public void OnEffectFinish()
    {
        if (TargetObject != null)
        {
            TargetObject.SetActive(false);
        }
    }
}
#endregion

#region Mob Arrow
/// <summary>
/// Creates an arrow widget whose M_MobArrowHud component points toward the sprite while it is off
/// screen.
/// </summary>
public class GameObjectSprite_Hud_MobArrow : I_GameObjectSprite_FunctionBase
{
    private const string GUI_PREFAB_PATH = "Characters/HUDText/MobArrow";
    private GameObject m_BaseGUI = null;
    private NGUISprite m_ArrowSprite = null;

    int m_GameObjID = -1;
    bool m_bActive = false;

    public override void Init(GameObjectSprite pSprite)
    {
        base.Init(pSprite);

        UnityEngine.Object preb = Resources.Load(GUI_PREFAB_PATH);
        if (preb == null)
        {
            Debug.LogWarning("載入NGUI Prefab[" + GUI_PREFAB_PATH + "]錯誤");
            return;
        }

        m_BaseGUI = NGUITools.AddChild(HUDRoot.go, preb as GameObject);
        if (m_BaseGUI == null)
        {
            Debug.LogWarning("NGUI[" + GUI_PREFAB_PATH + "]生成失敗");
            return;
        }

        m_GameObjID = m_pSprite.GetGameObjID();
        m_BaseGUI.name += m_GameObjID.ToString();

        // Chooses which of three arrow sprites to keep: 0 is MobArrowSprite, 1 BossArrowSprite, 2
        // ObjectArrowSprite; -1 means no arrow.
        int ArrowType = -1;
        S_PlayerGraph SvrOBJ = m_pSprite.GetPlayerGraph();
        switch (SvrOBJ.emGameObjType)
        {
            case ENUM_ObjectType.Mob:
                // The destroyable check comes first, so a mob flagged both destroyable and boss
                // gets arrow 2.
                if (SvrOBJ.bDestoryObj)
                { ArrowType = 2; } //不被繼承破壞物Mob(AI)
                else if (SvrOBJ.bBossObj)
                { ArrowType = 1; } //BOSS
                else
                { ArrowType = 0; } //一般Mob
                break;
            case ENUM_ObjectType.PVPTargetHero:
                ArrowType = 1;      //PVP敵方玩家
                break;
            case ENUM_ObjectType.PVPTargetPet:
                ArrowType = 0;      //PVP敵方寵物
                break;
            case ENUM_ObjectType.Player:
            case ENUM_ObjectType.NPC:
            case ENUM_ObjectType.Pet:
            case ENUM_ObjectType.PetPVP:
            case ENUM_ObjectType.FriendPet:
            default:
                break;
        }
        // Types outside the handled cases only log a warning; the loop below then destroys all
        // three sprites and m_ArrowSprite stays null.
        if (ArrowType < 0)
        {
            Debug.LogWarning("InitMobArrowHud:沒有針對類型[" + SvrOBJ.emGameObjType + "]指定要對應的指標");
        }
        // Keeps the sprite whose index matches ArrowType and destroys the other two at once.
        for (int i = 0; i < 3; i++)
        {
            NGUISprite pSprite2 = null;
            switch (i)
            {
                case 0:
                    pSprite2 = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "MobArrowSprite");
                    break;
                case 1:
                    pSprite2 = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "BossArrowSprite");
                    break;
                case 2:
                    pSprite2 = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "ObjectArrowSprite");
                    break;
            }
            if (i == ArrowType) { m_ArrowSprite = pSprite2; }
            else
            {
                UnityEngine.Object.DestroyImmediate(pSprite2.GetGameObject());
            }
        }

        //取得Sprite的位置，對齊網格
        if (m_ArrowSprite)
        {
            m_ArrowSprite.MakePixelPerfect();
        }
        else
        {
            Debug.LogWarning("無法取得合適的指向元件 ,m_ArrowSprite是空的");
        }
        m_bActive = true;
        // Cameras and target are copied once here; unlike the other widgets there is no
        // ResetCamera to rebind them later.
        M_MobArrowHud pHud = m_BaseGUI.AddComponent<M_MobArrowHud>();
        if (pHud != null)
        {
            pHud.m_ArrowHud_GameCamera = GameObjectSprite.GetPlayerCameraForHud();
            pHud.m_ArrowHud_UICamera = NGUIRoot.GetUICamera();
            pHud.m_Target = m_pSprite.GetGameObject().transform;
            pHud.m_NGUISprite = m_ArrowSprite;
            pHud.m_MobSprite = m_pSprite;
            // Without a game camera the arrow is hidden, and M_MobArrowHud.Update returns early
            // every frame.
            if (pHud.m_ArrowHud_GameCamera == null)
            {
                pHud.m_NGUISprite.SetVisible(false);
            }
        }

        m_bActive = true;
    }
    public void Destory()
    {
        if (m_BaseGUI != null)
        {
            UnityEngine.Object.Destroy(m_BaseGUI);
        }
    }
}

/// <summary>
/// Each frame, hides the arrow while its target is visible or dead, otherwise pins it to the screen
/// edge and rotates it toward the target.
/// </summary>
public class M_MobArrowHud : MonoBehaviour
{
    public Transform m_Target;
    public Camera m_ArrowHud_GameCamera;
    public Camera m_ArrowHud_UICamera;

    public NGUISprite m_NGUISprite = null;
    public GameObjectSprite m_MobSprite = null;

    Transform m_Trans = null;
    /// <summary>
    /// Cached visibility, starting true, so the sprite's SetVisible runs only when the state
    /// changes.
    /// </summary>
    bool m_IsVisible = true;

    void Awake()
    {
        m_Trans = transform;
    }

    void Start()
    {
    }

    private void SetVisible(bool val)
    {
        if (m_NGUISprite == null)
        {
            return;
        }

        if (val != m_IsVisible)
        {
            m_NGUISprite.SetVisible(val);
        }
        m_IsVisible = val;
    }

    /// <summary>
    /// Viewport coordinates are 0 to 1 across the screen, with z the depth in front of the game
    /// camera.
    /// </summary>
    void Update()
    {
        if (m_Target == null) { return; }
        if (m_ArrowHud_GameCamera == null) { return; }

        // A dead target hides the arrow and skips all positioning.
        if (m_MobSprite != null && m_MobSprite.IsDead())
        {
            SetVisible(false);
            return;
        }

        Vector3 targetPos = m_ArrowHud_GameCamera.WorldToViewportPoint(m_Target.position);
        // Bounds are strict, so a target exactly on a screen edge or behind the camera (z <= 0)
        // counts as out of view.
        bool inView = (targetPos.z > 0.0f && targetPos.x > 0.0f && targetPos.x < 1.0f && targetPos.y > 0.0f && targetPos.y < 1.0f);
        if (inView)
        {
            SetVisible(false);
            return;
        }

        SetVisible(true);

        // For a point behind the camera the projection is mirrored, so both x and y are flipped;
        // e.g. (0.3, 0.6, -5) becomes (0.7, 0.4).
        if (targetPos.z < 0.0f)
        {
            targetPos.x = 1.0f - targetPos.x;
        }

        if (targetPos.z < 0.0f)
        {
            targetPos.y = 1.0f - targetPos.y;
        }

        // Clamps to the screen edges; e.g. (1.4, 0.5, 10) becomes (1.0, 0.5).
        if (targetPos.y < 0.0f)
        {
            targetPos.y = 0.0f;
        }

        if (targetPos.y > 1.0f)
        {
            targetPos.y = 1.0f;
        }

        if (targetPos.x < 0.0f)
        {
            targetPos.x = 0.0f;
        }

        if (targetPos.x > 1.0f)
        {
            targetPos.x = 1.0f;
        }

        // Direction from the screen centre; for (1.0, 0.5) it is (0.5, 0) and normalizes to (1,
        // 0).
        Vector3 targetDir = new Vector3(targetPos.x, targetPos.y, 0.0f);
        targetDir -= new Vector3(0.5f, 0.5f, 0.0f);
        targetDir.Normalize();

        // The angle from VectorTool.XYAngle is applied negated as the sprite's Z rotation.
        float angle = VectorTool.XYAngle(targetDir);
        m_NGUISprite.GetGameObject().transform.localRotation = Quaternion.Euler(0, 0, -angle);

        // Maps the clamped viewport point into UI world space; z still holds the original depth
        // here and is zeroed afterwards.
        m_Trans.position = m_ArrowHud_UICamera.ViewportToWorldPoint(targetPos);

        // Works in local space so the floor step below snaps to whole local units.
        targetPos = m_Trans.localPosition;
        //對齊網格
        targetPos.x = Mathf.FloorToInt(targetPos.x);
        targetPos.y = Mathf.FloorToInt(targetPos.y);
        targetPos.z = 0;
        m_Trans.localPosition = targetPos;

    }
}

#endregion

#region Mob GUI
/// <summary>
/// Moves the HUDText found under the sprite's object onto HUDRoot and forwards text requests to it.
/// </summary>
public class GameObjectSprite_Hud_Text : I_GameObjectSprite_FunctionBase
{
    
    private HUDText m_HudText = null;
    private UIFollowTarget m_HudFollowTarget = null;

    public GameObjectSprite_Hud_Text()
    {
    }

    public override void Init(GameObjectSprite pSprite)
    {
        base.Init(pSprite);

        // Without a HUDText under the sprite, Init returns and ShowHud does nothing.
        m_HudText = m_pSprite.GetGameObject().GetComponentInChildren<HUDText>();
        if (m_HudText == null)
        {
            return;
        }

        // HUDRoot 产生HUDText
        GameObject guiObj = NGUITools.AddChild(HUDRoot.go, m_HudText.gameObject);
        // If cloning fails, Init returns before the original HUDText object is destroyed.
        if (guiObj == null)
        {
            return;
        }

        // 清除 PreLoad 时 OHGameFunction.SetMobGUI 所产生的
        UnityEngine.Object.DestroyImmediate(m_HudText.gameObject);

        guiObj.name += m_pSprite.GetGameObjID().ToString();
        
        // The original was destroyed above, so the HUDText is looked up again in the clone.
        m_HudText = guiObj.GetComponentInChildren<HUDText>();
        if (m_HudText == null)
        {
            return;
        }

        // May be null if the clone has no UIFollowTarget; ResetCamera then does nothing.
        m_HudFollowTarget = guiObj.gameObject.GetComponentInChildren<UIFollowTarget>();

        ResetCamera();
    }

    /// <summary>
    /// Destroys the GameObject holding the HUDText and clears the reference, so later ShowHud calls
    /// are ignored.
    /// </summary>
    public void Destory()
    {
        if (m_HudText != null)
        {
            UnityEngine.Object.Destroy(m_HudText.gameObject);
        }
        m_HudText = null;
    }

    /// <summary>
    /// Only rebinds the cameras; the follow target's target is not set here.
    /// </summary>
    public void ResetCamera()
    {
        if (m_HudFollowTarget != null)
        {
            m_HudFollowTarget.gameCamera = GameObjectSprite.GetPlayerCameraForHud();
            if (m_HudFollowTarget.gameCamera == null)
            {
                m_HudFollowTarget.gameCamera = Camera.mainCamera;
            }
            m_HudFollowTarget.uiCamera = NGUIRoot.GetUICamera();

        }
    }

    /// <summary>
    /// Hands the value, colour and stay duration to HUDText.Add; ignored when Init did not finish.
    /// </summary>
    public void ShowHud(System.Object obj, Color c, float stayDuration)
    {
        if (m_HudText == null)
        {
            return;
        }

        m_HudText.Add(obj, c, stayDuration);
    }
}
#endregion
