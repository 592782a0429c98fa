/*
 * Drives a player character's legacy Animation component. It finds the character's clips by a
 * sex-dependent prefix plus a fixed suffix and puts them on layers: directional moves on 1, idle
 * on 2, attack on 3 and other one-shots on 4. FixedUpdate measures horizontal velocity in local
 * space from the position change. Update turns that into an idle weight and picks the directional
 * clip whose speed and angle match best. PlayAnim maps ENUM_Anim requests onto clip plays and
 * limits an attack to the upper body while moving. AutoSetup runs at most once, so Init must come
 * before Start for its sex value to take effect.
 */
using System.Collections.Generic;
using UnityEngine;


public class M_PlayerAnimation : M_Animation
{
    /// <summary>
    /// Found by AutoSetup_GetBone when not assigned; the upper-body bone is the mixing transform
    /// that confines an attack to the torso while the character moves.
    /// </summary>
    public Transform m_RootBone;
    public Transform m_UpperBodyBone;

    #region 角色動態系統
    /// <summary>
    /// 性別 0表示女生、1表示男生
    /// </summary>
    public int m_Sex = 1;

    /// <summary>
    /// 站立模式的動態
    /// </summary>
    public AnimationClip m_StandAnimClip;

    /// <summary>
    /// 戰鬥模式的動態
    /// </summary>
    public AnimationClip m_FightAnimClip;

    /// <summary>
    /// 所有角色動態的設置
    /// </summary>
    public AnimClipSet m_AnimClipSet;

    /// <summary>
    /// 動態播放元件
    /// </summary>
    public Animation m_AnimationComponent;

    /// <summary>
    /// 是否完成自動化設定動態名稱的步驟
    /// </summary>
    public bool m_bAutoSetupOK = false;

    /// <summary>
    /// 玩家原地站立的動態
    /// </summary>
    public AnimationClip m_IdleAnimClip;

    /// <summary>
    /// 移動攻擊的動態
    /// </summary>
    public C_MixingAnimation m_AttackAnimClip = new C_MixingAnimation();
    #endregion

    #region 玩家演出動態
    /// <summary>
    /// 移動演出動態的設置
    /// </summary>
    public List<C_MoveAnimation> m_MoveAnimClips;

    /// <summary>
    /// Cached in Start; FixedUpdate reads it, so position tracking begins only after Start.
    /// </summary>
    private Transform m_Tr;

    /// <summary>
    /// World-space velocity in units per second over the last physics step.
    /// </summary>
    private Vector3 m_Velocity = Vector3.zero;

    private Vector3 m_LocalVelocity = Vector3.zero;

    /// <summary>
    /// Horizontal speed in local space; at 0, Update picks no move clip.
    /// </summary>
    private float m_Speed = 0;

    /// <summary>
    /// Heading of the local velocity from VectorTool.HorizontalAngle, compared with each move
    /// clip's angle.
    /// </summary>
    private float m_Angle = 0;

    private Vector3 m_LastPosition = Vector3.zero;

    /// <summary>
    /// With these two bounds, Update's InverseLerp gives an idle target of 1 at speed 0.5 or less,
    /// 0 at speed 2 or more, and 0.5 at 1.25.
    /// </summary>
    private float m_MaxIdleSpeed = 0.5f;

    private float m_MinWalkSpeed = 2.0f;

    private float m_LowerBodyDeltaAngle = 0;

    private Vector3 m_LowerBodyForwardTarget = Vector3.forward;

    private Vector3 m_LowerBodyForward = Vector3.forward;

    /// <summary>
    /// Smoothed each frame toward that target and written as the idle clip's weight.
    /// </summary>
    private float m_IdleWeight = 0;

    /// <summary>
    /// The move clip chosen last frame; it gets a 10% score discount so the choice does not
    /// flicker.
    /// </summary>
    private C_MoveAnimation m_BestAnimation;
    #endregion

    private float m_LastFootstepTime;

    private float m_LastAnimTime;

    /// <summary>
    /// Name of the clip started through PlayerOtherAnim, empty when none; StopAnim stops it, and
    /// Update stops blending once it is the dead clip.
    /// </summary>
    private string m_NowNormalClipName = string.Empty;

    private bool m_MouseDown = false;

    /// <summary>
    /// 角色動態模式
    /// </summary>
    public static ENUM_AnimStandbyMode emStandByMode = ENUM_AnimStandbyMode.ENUM_AnimStandbyMode_Fight;

    #region 初始化自動設置
    /// <summary>
    /// Called between Awake and Start, this sets up clips for the given sex; once AutoSetup has
    /// run, a later call only updates m_Sex.
    /// </summary>
    public void Init(int Sex)
    {
        m_Sex = Sex;
        AutoSetup();
    }

    /// <summary>
    /// Drops inspector-assigned setup so that AutoSetup and Start rebuild it from the object's own
    /// hierarchy and Animation component.
    /// </summary>
    void Awake()
    {
        m_bAutoSetupOK            = false;
        m_AnimationComponent      = null;
        if (m_MoveAnimClips != null)
        {
            m_MoveAnimClips.Clear();
        }
        if (m_AttackAnimClip != null)
        {
            m_AttackAnimClip.clip = null;
        }
    }

    /// <summary>
    /// The Setup_* steps read m_AnimationComponent and m_AnimClipSet, so AutoSetup must come first;
    /// SetStandbyMode needs m_IdleAnimClip.
    /// </summary>
    void Start ()
    {
        m_Tr = transform;
        m_LastPosition = m_Tr.position;
        AutoSetup();

        Setup_MoveAnimClips();        //設置跑步系統動態
        Setup_AttackAnimClip();       //設置攻擊動態
        Setup_OtherAnimClip();        //其他動態
        SetStandbyMode();             //站立待命模式
    }

    private void AutoSetup()
    {
        if (m_bAutoSetupOK)
            return;

        AutoSetup_GetBone();         //取得相關骨頭
        AutoSetup_AnimClips();       //確認角色設計動態名稱是否正確
        m_bAutoSetupOK = true;
    }

    /// <summary>
    /// 確認角色設計動態名稱是否正確
    /// </summary>
    private void AutoSetup_AnimClips()
    {
        // An assigned component means clip setup already ran; Awake nulls it, so a fresh object
        // always searches.
        if (m_AnimationComponent != null)
            return;

        m_AnimationComponent = GetComponent("Animation") as Animation;
        if (m_AnimationComponent == null)
            return;

        string AnimSetName = transform.name;
        // A name without "motion" stops here and leaves m_AnimClipSet as it was, and the Setup_*
        // steps later log when it is null.
        if (AnimSetName.IndexOf("motion") < 0)
        {
            Debug.LogError("設定角色動態時,無法取得指定的模式名稱,如 xxx_motion");
            return;
        }

        string AnimPrefix = string.Empty;
        // Only 0 selects the female prefix; every other value gets the male one.
        if (m_Sex == 0)
        {
            AnimPrefix = "wa1_";    //女性角色的動態前綴
        }
        else
        {
            AnimPrefix = "ma1_";    //男性角色的動態前綴
        }

        //站立
        // Stand is looked up before fight, so a missing stand clip takes the fight clip by name.
        m_StandAnimClip = GetAnimClip(AnimPrefix + "stand") ?? GetAnimClip(AnimPrefix + "fight");
        m_AnimationComponent[m_StandAnimClip.name].layer = 2;

        //戰鬥
        m_FightAnimClip = GetAnimClip(AnimPrefix + "fight");
        // GetAnimClip returns the current m_FightAnimClip for a missing name, so a missing fight
        // clip leaves this field as it was.
        m_AnimationComponent[m_FightAnimClip.name].layer = 2;

        // The mode is static and shared by every instance, so it picks the idle clip for all
        // players set up afterwards.
        if (emStandByMode == ENUM_AnimStandbyMode.ENUM_AnimStandbyMode_Fight)
        {
            m_IdleAnimClip = m_FightAnimClip;
        }
        else
        {
            m_IdleAnimClip = m_StandAnimClip;
        }

        // A zero-length cross-fade switches to the idle clip at once, and only when it is not
        // already the default clip.
        if (m_AnimationComponent.clip.name != m_IdleAnimClip.name)
        {
            m_AnimationComponent.clip = m_IdleAnimClip;
            m_AnimationComponent.CrossFade(m_AnimationComponent.clip.name, 0.0f);
        }

        // Any suffix not found falls back to the fight clip through GetAnimClip, so these entries
        // are null only when m_FightAnimClip is.
        AnimClipSet animClipSet = new AnimClipSet();
        animClipSet.MoveFrontClip       = GetAnimClip(AnimPrefix + "front");
        animClipSet.MoveBackClip        = GetAnimClip(AnimPrefix + "back");
        animClipSet.MoveRightClip       = GetAnimClip(AnimPrefix + "right");
        animClipSet.MoveLeftClip        = GetAnimClip(AnimPrefix + "left");
        animClipSet.AttackClip1         = GetAnimClip(AnimPrefix + "attack1");
        animClipSet.SkillClip           = GetAnimClip(AnimPrefix + "skill");
        animClipSet.ArrivalClip         = GetAnimClip(AnimPrefix + "arrival");
        animClipSet.ArrivalClip2        = GetAnimClip(AnimPrefix + "arrival2");
        animClipSet.FearClip            = GetAnimClip(AnimPrefix + "fear");
        animClipSet.DeadClip            = GetAnimClip(AnimPrefix + "dead");
        animClipSet.StunClip            = GetAnimClip(AnimPrefix + "stun");
        animClipSet.ItemEnchanceSuccess = GetAnimClip(AnimPrefix + "success");
        animClipSet.ItemEnchanceFail    = GetAnimClip(AnimPrefix + "fail");
        m_AnimClipSet                   = animClipSet;
    }

    /// <summary>
    /// 由動態名稱取得真實的動態
    /// </summary>
    /// <param name="AnimClipName">動態名稱</param>
    /// <returns></returns>
    private AnimationClip GetAnimClip(string AnimClipName)
    {
        // The Animation indexer returns null for a name that has no state.
        AnimationState animState = m_AnimationComponent[AnimClipName];
        if (animState == null)
        {
            Debug.LogWarning("玩家角色動態中無法找到[" + AnimClipName + "]動作");
            // The fight clip stands in for any missing clip; before m_FightAnimClip is set, this
            // is whatever it held, possibly null.
            return m_FightAnimClip;
        }

        return animState.clip;
    }

    /// <summary>
    /// 自動設置骨骼
    /// </summary>
    private void AutoSetup_GetBone()
    {
        // A bone set in the inspector is kept; otherwise the Bip001 rig path is tried before the
        // Bip01 one.
        if (m_RootBone == null)
        {
            m_RootBone = transform.Find("Bip001/Bip001 Pelvis");
            if (m_RootBone == null)
            {
                m_RootBone = transform.Find("Bip01/Bip01 Pelvis"); //相容舊資料
            }
        }
        if (m_RootBone == null)
        {
            Debug.LogWarning("玩家角色RootBone無法取得");
        }

        if (m_UpperBodyBone == null)
        {
            m_UpperBodyBone = transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1");
            if (m_UpperBodyBone == null)
            {
                m_UpperBodyBone = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/1012");  //相容舊角色
            }
        }
        if (m_UpperBodyBone == null)
        {
            Debug.LogWarning("玩家角色UpperBodyBone無法取得");
        }
    }
    #endregion

    /// <summary>
    /// 站立待命模式
    /// </summary>
    public void SetStandbyMode()
    {
        // Idle stays enabled on layer 2; Update then controls how much of it shows through its
        // weight.
        m_AnimationComponent[m_IdleAnimClip.name].layer = 2;
        m_AnimationComponent[m_IdleAnimClip.name].enabled = true;
    }

    #region 初始化動態
    /// <summary>
    /// 設置移動時的演出動態
    /// </summary>
    private void Setup_MoveAnimClips()
    {
        // Each directional clip gets a local velocity of this magnitude: +Z forward, -Z back, -X
        // left, +X right.
        int DefMoveSpeed = 6;
        // Nulled first so that, without a clip set, Update finds no list and logs a warning each
        // frame.
        m_MoveAnimClips = null;

        AnimClipSet animClipSet = m_AnimClipSet;
        if (animClipSet == null)
        {
            Debug.Log("Setup_MoveAnimClips 角色動態設定檔不存在");
            return;
        }
        m_MoveAnimClips = new List<C_MoveAnimation>();
        C_MoveAnimation MoveAnim = null;

        //向前
        MoveAnim = new C_MoveAnimation();
        MoveAnim.clip = animClipSet.MoveFrontClip;
        MoveAnim.velocity = new Vector3(0, 0, DefMoveSpeed);
        m_MoveAnimClips.Add(MoveAnim);

        //向後
        MoveAnim = new C_MoveAnimation();
        MoveAnim.clip = animClipSet.MoveBackClip;
        MoveAnim.velocity = new Vector3(0, 0, -DefMoveSpeed);
        m_MoveAnimClips.Add(MoveAnim);

        //向左
        MoveAnim = new C_MoveAnimation();
        MoveAnim.clip = animClipSet.MoveLeftClip;
        MoveAnim.velocity = new Vector3(-DefMoveSpeed, 0, 0);
        m_MoveAnimClips.Add(MoveAnim);

        //向右
        MoveAnim = new C_MoveAnimation();
        MoveAnim.clip = animClipSet.MoveRightClip;
        MoveAnim.velocity = new Vector3(DefMoveSpeed, 0, 0);
        m_MoveAnimClips.Add(MoveAnim);

        // All directional clips stay enabled together on layer 1, and Update's cross-fades shift
        // their weights.
        for (int i = 0; i < m_MoveAnimClips.Count; ++i)
        {
            C_MoveAnimation moveAnimClip = m_MoveAnimClips[i];
            moveAnimClip.Init();
            m_AnimationComponent[moveAnimClip.clip.name].layer = 1;
            m_AnimationComponent[moveAnimClip.clip.name].enabled = true;
        }
        // SyncLayer(1) keeps the directional clips in step, so cross-fading between them does not
        // jump.
        m_AnimationComponent.SyncLayer(1);
    }

    /// <summary>
    /// 設置攻擊時的動態
    /// </summary>
    private void Setup_AttackAnimClip()
    {
        // Cleared first so a missing clip set leaves no stale attack clip.
        m_AttackAnimClip.clip = null;

        AnimClipSet animClipSet = m_AnimClipSet;
        if (animClipSet == null)
        {
            Debug.Log("Setup_AttackAnimClips 角色動態設定檔不存在");
            return;
        }

        if( animClipSet.AttackClip1 == null )
        {
            Debug.Log("Setup_AttackAnimClips 角色沒有攻擊動態 AttackClip1");
        }
        m_AttackAnimClip.clip = animClipSet.AttackClip1;

        m_AttackAnimClip.bAddMixingTransformed = false;
        // Layer 3 takes precedence over the idle and move layers, and Once plays it a single time;
        // it stays disabled until PlayAttackAnim enables it.
        m_AnimationComponent[m_AttackAnimClip.clip.name].layer = 3;
        m_AnimationComponent[m_AttackAnimClip.clip.name].weight = 1.0f;
        m_AnimationComponent[m_AttackAnimClip.clip.name].wrapMode = WrapMode.Once;
        m_AnimationComponent[m_AttackAnimClip.clip.name].enabled = false;
    }

    private void Setup_OtherAnimClip()
    {
        AnimClipSet animClipSet = m_AnimClipSet;
        if (animClipSet == null)
        {
            Debug.Log("Setup_OtherAnimClip 角色動態設定檔不存在");
            return;
        }

        // Only clips that are present are configured, each placed on layer 4 through
        // SetupAnimClip.
        if (animClipSet.FearClip != null)
        {
            SetupAnimClip(animClipSet.FearClip);
        }
        if (animClipSet.ArrivalClip != null)
        {
            SetupAnimClip(animClipSet.ArrivalClip);
        }
        if (animClipSet.ArrivalClip2 != null)
        {
            SetupAnimClip(animClipSet.ArrivalClip2);
        }
        if (animClipSet.SkillClip != null)
        {
            SetupAnimClip(animClipSet.SkillClip);
        }
        if (animClipSet.DeadClip != null)
        {
            SetupAnimClip(animClipSet.DeadClip);
        }
        if (animClipSet.StunClip != null)
        {
            SetupAnimClip(animClipSet.StunClip);
        }
        if (animClipSet.ItemEnchanceSuccess != null)
        {
            SetupAnimClip(animClipSet.ItemEnchanceSuccess);
        }
        if (animClipSet.ItemEnchanceFail != null)
        {
            SetupAnimClip(animClipSet.ItemEnchanceFail);
        }
    }

    private void SetupAnimClip(AnimationClip clip)
    {
        // Layer 4 is the highest used here, so a one-shot takes precedence over attack, idle and
        // moves while it plays; it stays disabled until PlayerOtherAnim enables it.
        m_AnimationComponent[clip.name].layer = 4;
        m_AnimationComponent[clip.name].weight = 1.0f;
        m_AnimationComponent[clip.name].enabled = false;
    }
    #endregion

    #region 角色動態動作
    public override void PlayAnim(ENUM_Anim emAnim, string AnimName)
    {
        switch (emAnim)
        {
            case ENUM_Anim.Null:
                // Stops the current one-shot and fades back to idle over 0.05 seconds.
                StopAnim();
                m_AnimationComponent.CrossFade(m_IdleAnimClip.name, 0.05f);
                break;
            case ENUM_Anim.Stand:
                break;
            case ENUM_Anim.Fight:
                break;
            case ENUM_Anim.Attack:
                PlayAttackAnim();
                break;
            case ENUM_Anim.Arrival:
                // Arrival stops every clip first; fight standby plays ArrivalClip, and any other
                // mode plays ArrivalClip2.
                m_AnimationComponent.Stop();
                if (emStandByMode == ENUM_AnimStandbyMode.ENUM_AnimStandbyMode_Fight)
                {
                    PlayerOtherAnim(m_AnimClipSet.ArrivalClip);
                }
                else
                {
                    PlayerOtherAnim(m_AnimClipSet.ArrivalClip2);
                }
                break;
            case ENUM_Anim.Skill:
                PlayerOtherAnim(m_AnimClipSet.SkillClip);
                break;
            case ENUM_Anim.Dead:
                PlayerOtherAnim(m_AnimClipSet.DeadClip);
                break;
            case ENUM_Anim.Stun:
                PlayerOtherAnim(m_AnimClipSet.StunClip);
                break;
            case ENUM_Anim.Fear:
                PlayerOtherAnim(m_AnimClipSet.FearClip);
                break;

            case ENUM_Anim.EnchanceSuccess:
                PlayerOtherAnim(m_AnimClipSet.ItemEnchanceSuccess);
                break;
            case ENUM_Anim.EnchanceFail:
                PlayerOtherAnim(m_AnimClipSet.ItemEnchanceFail);
                break;
        }
    }

    /// <summary>
    /// Reports whether the clip mapped to the request is playing; Null, Skill and any unlisted
    /// request give false, and Arrival checks ArrivalClip whatever the standby mode.
    /// </summary>
    public override bool IsPlayAnim(ENUM_Anim emAnim)
    {
        AnimationClip theClip = null;
        switch (emAnim)
        {
            case ENUM_Anim.Null:
                break;
            case ENUM_Anim.Attack:
                theClip = m_AnimClipSet.AttackClip1;
                break;
            case ENUM_Anim.Arrival:
                theClip = m_AnimClipSet.ArrivalClip;
                break;
            case ENUM_Anim.Skill:
                break;
            case ENUM_Anim.Dead:
                theClip = m_AnimClipSet.DeadClip;
                break;
            case ENUM_Anim.Stun:
                theClip = m_AnimClipSet.StunClip;
                break;
            case ENUM_Anim.Fear:
                theClip = m_AnimClipSet.FearClip;
                break;

            case ENUM_Anim.EnchanceSuccess:
                theClip = m_AnimClipSet.ItemEnchanceSuccess;
                break;
            case ENUM_Anim.EnchanceFail:
                theClip = m_AnimClipSet.ItemEnchanceFail;
                break;
        }

        if (theClip == null)
        {
            return false;
        }

        return m_AnimationComponent.IsPlaying(theClip.name);
    }

    /// <summary>
    /// 停止角色的某些動態
    /// </summary>
    public void StopAnim()
    {
        // Only the clip started by PlayerOtherAnim is stopped; attack, idle and move clips keep
        // running.
        if (m_NowNormalClipName.Length > 0)
        {
            m_AnimationComponent.Stop(m_NowNormalClipName);
        }
        m_NowNormalClipName = string.Empty;
    }

    /// <summary>
    /// 角色攻擊時的動態表現
    /// </summary>
    private void PlayAttackAnim()
    {
        // While time is paused, the attack is skipped entirely.
        if (Time.timeScale == 0)
            return;

        // The old upper-body mask is removed and the attack stopped before restarting, so every
        // attack begins from its first frame with a mask that fits the current speed.
        StopAnim();
        RemoveAttackMixingTransform();
        m_AnimationComponent.Stop(m_AttackAnimClip.clip.name);
        //角色在跑步時,執行攻擊動態
        if (m_Speed > 0.2)
        {
            // Above a speed of 0.2, the attack is confined to the upper-body bone and its children
            // so the legs keep the move blend; the flag lets RemoveAttackMixingTransform undo this
            // on the next attack.
            m_AnimationComponent[m_AttackAnimClip.clip.name].AddMixingTransform(m_UpperBodyBone);
            m_AttackAnimClip.bAddMixingTransformed = true;
        }
        m_AnimationComponent[m_AttackAnimClip.clip.name].enabled = true;
        // A zero-length cross-fade starts the attack at once.
        m_AnimationComponent.CrossFade(m_AttackAnimClip.clip.name, 0.0f);
    }
    
    /// <summary>
    /// 演出其他的動態
    /// </summary>
    /// <param name="clip"></param>
    private void PlayerOtherAnim(AnimationClip clip)
    {
        if (clip == null)
        {
            return;
        }

        StopAnim();
        // Recording the name lets StopAnim stop this clip later and lets Update detect the dead
        // clip.
        m_NowNormalClipName = clip.name;
        m_AnimationComponent[clip.name].enabled = true;
        m_AnimationComponent.CrossFade(clip.name, 0.1f);
    }

    /// <summary>
    /// 移除上半身的MixingTransform
    /// </summary>
    private void RemoveAttackMixingTransform()
    {
        // The flag ensures RemoveMixingTransform runs only after a matching AddMixingTransform.
        if (m_AttackAnimClip != null && m_AttackAnimClip.bAddMixingTransformed == true)
        {
            m_AnimationComponent[m_AttackAnimClip.clip.name].RemoveMixingTransform(m_UpperBodyBone);
            m_AttackAnimClip.bAddMixingTransformed = false;
        }
    }
    #endregion

    #region 演出系統計算
    void FixedUpdate()
    {
        float deltaTime = Time.deltaTime;
        // Guards the division when the step length is 0.
        if (deltaTime > 0.0f)
        {
            // Velocity comes from the position change, whatever moved the object; for example,
            // 0.12 units over a 0.02-second step gives 6, the speed given to the move clips.
            m_Velocity = (m_Tr.position - m_LastPosition) / Time.deltaTime;
        }
        else
        {
            m_Velocity = Vector3.zero;
        }

        //預測行走方向
        m_LocalVelocity = m_Tr.InverseTransformDirection(m_Velocity);
        // Vertical motion is dropped so climbing or falling does not count as walking speed.
        m_LocalVelocity.y = 0; //忽略Y軸高度

        //走幾步
        m_Speed = m_LocalVelocity.magnitude;
        //角色移動角度 和 鏡頭左右移動角度
        m_Angle = VectorTool.HorizontalAngle(m_LocalVelocity);

        m_LastPosition = m_Tr.position;
    }

    /// <summary>
    /// The early returns run in order: once the dead clip is the current one-shot nothing else
    /// blends, and while an arrival clip plays, locomotion waits.
    /// </summary>
    void Update()
    {
        //角色死掉後不能播動態
        if (m_AnimClipSet.DeadClip != null && m_AnimClipSet.DeadClip.name == m_NowNormalClipName)
        {
            return;
        }

        if (m_IdleAnimClip == null)
        {
            return;
        }

        if( m_AnimClipSet == null )
        {
            return;
        }
        if (m_AnimClipSet.ArrivalClip != null)
        {
            if (m_AnimationComponent.IsPlaying(m_AnimClipSet.ArrivalClip.name))
            {
                return;
            }

            // The Arrival request's Animation.Stop disables every state, so idle is re-enabled
            // once the arrival clip ends.
            if (m_AnimationComponent[m_IdleAnimClip.name].enabled == false)
            {
                m_AnimationComponent[m_IdleAnimClip.name].enabled = true;
            }
        }

        // The factor Time.deltaTime * 10 closes about a sixth of the gap each frame at 60 fps.
        m_IdleWeight = Mathf.Lerp(m_IdleWeight, Mathf.InverseLerp(m_MinWalkSpeed, m_MaxIdleSpeed, m_Speed), Time.deltaTime * 10.0f);
        m_AnimationComponent[m_IdleAnimClip.name].weight = m_IdleWeight;

        if (m_MoveAnimClips == null)
        {
            Debug.LogWarning("[" + gameObject.transform.gameObject.name + "]的角色動態設定m_MoveAnimClips不存在");
            return;
        }

        if (m_Speed > 0.0f && m_MoveAnimClips.Count > 0)
        {
            float BestScore = Mathf.Infinity; //無限大
            foreach (C_MoveAnimation anim in m_MoveAnimClips)
            {
                float speedDelta = Mathf.Abs(m_Speed - anim.speed);
                float angleDelta = Mathf.Abs(Mathf.DeltaAngle(m_Angle, anim.angle));
                // Speed difference and angle difference in degrees are summed unweighted, so a
                // one-degree mismatch counts as much as a one-unit speed mismatch.
                float score = speedDelta + angleDelta;
                if (anim == m_BestAnimation)
                { // 慣性 
                    // For example, a current clip scoring 20 counts as 18, so another clip must
                    // score below 18 to take over.
                    score *= 0.9f;
                }
                if (score < BestScore)
                {
                    m_BestAnimation = anim;
                    BestScore = score;
                }
            }
            // CrossFade with default arguments fades over 0.3 seconds and fades out the other
            // clips on the same layer.
            m_AnimationComponent.CrossFade(m_BestAnimation.clip.name);
        }
        //站立模式
        else
        {
            // At zero speed no move clip is chosen, and the rising idle weight takes over instead.
            m_BestAnimation = null;
        }

        if (m_LowerBodyForward != m_LowerBodyForwardTarget) // if the lower body is still turning
        {
            //旋轉下半身的動態
            if (m_IdleWeight >= 0.9)
            {
                m_AnimationComponent.CrossFade(m_IdleAnimClip.name, 0.05f);
            }
        }
    }
    #endregion
}
