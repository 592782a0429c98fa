/*
 * Drives the locally controlled hero. On creation it builds the scene object, camera rig, audio
 * source and a hidden skill-pose model, then exposes camera, auto-attack and skill-casting
 * controls. Only a sprite flagged as the main player builds anything; for others CreateInstance
 * returns false. Skill casting goes through an M_PlayerController fetched lazily from the sprite
 * controller and cached. PlaySkillEffect starts a two-phase timer that Update advances each frame.
 * The timer swaps the character model for the skill model, plays the skill animation, spawns an
 * effect near the end and then swaps the models back.
 */
using UnityEngine;
// 替被控物件場景建立角色，控制角色運作，對應到ClientSystem及ClientModel

public class PlayerSprite : GameObjectSprite
{
    protected const float DEAD_REMAIN_SEC = 1.0f;   // 屍體保留的時間
    protected const float BASE_PLAYER_SPEED = 3.0f;
    protected const string PLAYER_RESOURCE_PATH = "Characters/PlayerPrefab";
    protected const string FLOOR_DETECTOR_RESOURCE_PATH = "Characters/FloorDetector";
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    protected int m_MagicObjID;                // 被施放的魔法ID
    private Vector3 m_LastPos = new Vector3();
    private Vector3 m_LastDir = new Vector3();
    bool m_OnAutoCastSkill = false;             // 是否正在經由點擊地板施放技能中
    bool m_OnManualCastSkill = false;
    M_PlayerController m_PlayerController = null;
    M_ZoomCamera m_CameraScript = null;
    M_ShakeCamera m_ShakeCameraScript = null;
    M_ShowFPS m_ShowFPS = null;
    Camera m_PlayerCamera = null;

    GameObject m_SkillAvatarObject = null; //技能施放成像
    float m_PlaySkillTimer = 0;
    float m_PlaySkillEndTimer = 0;
    bool m_bPlayEndEffect = false;


    #region 建構函式

    public PlayerSprite(GameObjectSprite_CreateParam CreateParam)
        : base(CreateParam)
    {
    }

    public override bool CreateInstance()
    {
        bool Init_Result = false;

        //只有客戶端主角才要創遊戲內物件
        if (m_ClientGameObjData.isMainPlayer == true)
        {
            // A failed camera setup turns the result false, but the steps after it still run.
            Init_Result = CreateGameSprite(PLAYER_RESOURCE_PATH);

            if (CreateProc_SetupCamera() == false)
                Init_Result = false;

            // Called even when camera setup failed, so the HUD is reset in every main-player
            // creation.
            m_Hud.ResetCamera();

            AudioSource pAudioSource = m_Model.GetGameObject().AddComponent<AudioSource>();
            if(pAudioSource == null)
            {
                Debug.LogWarning("在主玩家身上加入AudioSource失敗");
            }
            else
            {
                // The same AudioSource is handed both to the sound-effect player and to the MP
                // charge sound in the dungeon UI.
                SoundEffect.SetSoundEffectAudioSource(pAudioSource);
                UI_DungeonState.Instance.SetMPChargeAudioSource(pAudioSource);
            }

            CreateSkillAvatar();
        }
        return Init_Result;
    }

    public override void Update()
    {
        base.Update();

        // Nothing below runs while the sprite is in the NONE state.
        if (CurrentGameObjectState == GameObjectState.NONE)
            return;

        // The floor height follows the player's current y position every frame.
        m_FloorPosY = GetPosition().y;
        Update_PlaySkillEffect();
    }

    public Camera GetPlayerCamera()
    {
        return m_PlayerCamera;
    }

    public void DisableCamera_ForCreateRoleUI()
    {
        m_PlayerCamera.active = false;
        m_PlayerCamera.enabled = false;
    }

    private bool CreateProc_SetupCamera()
    {
        GameObject PlayerObject = m_Model.GetGameObject();
        if (m_Model == null)
            return false;

        // Takes the first Camera found on the prefab or its children; without one, the whole
        // camera setup fails.
        m_PlayerCamera = PlayerObject.GetComponentInChildren<Camera>();
        if (m_PlayerCamera == null)
        {
            Debug.LogError("C_PlayerViewModel:CreateInstance: 無法取得掛在Characters/PlayerPrefab中的Camera元件");
            return false;
        }

        //加入Camera跟隨主角Script
        #region Camera設定

        m_CameraScript = m_PlayerCamera.gameObject.AddComponent<M_ZoomCamera>();
        if (m_CameraScript == null)
        {
            Debug.LogError("C_PlayerViewModel:CreateInstance: 無法掛入M_ZoomCamera到角色攝影機上");
            return false;
        }

        m_CameraScript.Target = PlayerObject.transform;
        m_CameraScript.AxisYRelationAngle = 0.0f;
        //不能隨便修改的值如下，如果你賦值後照相機會很晃動
        m_CameraScript.MaxDistance = 12;
        m_CameraScript.MinDistance = 6;
        m_CameraScript.MaxDistanceAngle = 45;
        m_CameraScript.MinDistanceAngle = 40;

        m_CameraScript.ZoomRate = 100;
        m_CameraScript.ZoomDampening = 5.0f;

        m_ShowFPS = m_PlayerCamera.gameObject.AddComponent<M_ShowFPS>();
        if (m_ShowFPS == null)
        {
            Debug.LogError("C_PlayerViewModel:CreateInstance: 無法掛入M_ShowFPS到角色攝影機上");
            return false;
        }
#endregion
 
        // The shake script is not checked for null, so BeginShakeCamera and StopShakeCamera guard
        // against it themselves.
        m_ShakeCameraScript = m_PlayerCamera.gameObject.AddComponent<M_ShakeCamera>();
        
        // The touch trigger receives the camera only when both the app instance and its
        // TouchTrigger exist.
        if (Project1App.instance != null && Project1App.instance.TouchTrigger != null)
        {
            Project1App.instance.TouchTrigger.SetMainCamera(m_PlayerCamera);
        }

        SetPlayerCameraForHud(m_PlayerCamera);

        return true;
    }

    public void SetPlayerCameraActive(bool bValue)
    {
        m_CameraScript.gameObject.SetActive(bValue);
    }

    public override void SetDead()
    {
        base.SetDead();
        if (m_SkillAvatarObject != null)
        {
            // Hiding the skill model and showing the main model here keeps a death during the
            // skill effect from leaving the player invisible.
            m_SkillAvatarObject.SetActive(false); //角色死亡,因動把大招模型隱藏
        }

        m_Model.SetCharacter3dModelVisibl(true);
        // MP charge is reset on death, alongside the model reset above.
        UI_DungeonState.Instance.ResetMPCharge();
    }
    #endregion

    public void PlayerRevive(ENUM_ReviveType emType)
    {
        this.PlayAnim(ENUM_Anim.Fight, string.Empty, false);
        this.ChangeState(GameObjectState.NORMAL);
        // Movement speed is restored from the stored player graph's dMoveSpeed; the revive type
        // argument is not used.
        this.SetGameObjectMoveSpeed(m_ClientGameObjData.PlayerGraph.dMoveSpeed);
    }

    public bool CheckPlayerController()
    {
        if (m_PlayerController != null)
            return true;

        if(m_PlayerController == null)
        {
            // The controller is fetched once and cached; while it stays null, each skill call
            // retries and then does nothing.
            m_PlayerController = m_SpriteController.GetController() as M_PlayerController;
        }
        if (m_PlayerController == null)
            return false;

        return true;
    }

    public void CancelCastSkill()
    {
        if (!CheckPlayerController())
            return;

        m_PlayerController.CancelCastSkill();
    }

    #region 滑桿攻擊設定

    public bool GetAutoAttack()
    {
        M_PlayerAutoAttack pPlayerAutoAttack = m_Model.GetGameObject().GetComponent<M_PlayerAutoAttack>();
        if (pPlayerAutoAttack == null)
        {
            Debug.LogWarning("無法取得 M_PlayerAutoAttack");
            return false;
        }

        return pPlayerAutoAttack.GetEnable();
    }

    public void SetAutoAttack(bool bValue)
    {
        M_PlayerAutoAttack pPlayerAutoAttack = m_Model.GetGameObject().GetComponent<M_PlayerAutoAttack>();
        if (pPlayerAutoAttack == null)
        {
            Debug.LogWarning("無法取得 M_PlayerAutoAttack");
            return;
        }

        pPlayerAutoAttack.SetEnable(bValue);
    }
    #endregion

    #region 玩家按鈕設定input數值前綴動作設定

    public bool GetOnManualCastSkill()
    {
        return  m_OnManualCastSkill;
    }

    public void SetOnManualCastSkill(bool bValue)
    {
         m_OnManualCastSkill = bValue;
    }
    #endregion

    #region 自動攻擊
    public bool GetOnAutoCastSkill()
    {
        return m_OnAutoCastSkill;
    }

    public void SetOnAutoCastSkill(bool bValue)
    {
        m_OnAutoCastSkill = bValue;
    }

    public void AutoCastSkill(Vector3 Target)
    {
        if (!CheckPlayerController())
            return;

        if(IsDead() == true)
        {
            AutoCancelCastSkill();
            return;
        }
        // While MP is charging, no skill is cast, but the auto-cast flag is still set to true.
        if (UI_DungeonState.Instance.OnMPCharge() == false)
        {
            m_PlayerController.CastSkill(Target);
        }

        SetOnAutoCastSkill(true);
    }

    public void AutoUpdateCastSkill(Vector3 Target)
    {
        if (!CheckPlayerController())
            return;
        // A dead player cancels the cast and clears the auto-cast flag instead of updating the
        // target.
        if (IsDead() == true)
        {
            AutoCancelCastSkill();
            return;
        }
        m_PlayerController.UpdateCastSkill(Target);
    }

    public void AutoCancelCastSkill()
    {
        if (!CheckPlayerController())
            return;

        m_PlayerController.CancelCastSkill();
        m_OnAutoCastSkill = false;
    }

    #endregion

    #region 技能施放成像

    private void CreateSkillAvatar()
    {
        string PlayerSkillAvatarPath = "Characters/PlayerSkill/";
        // Hero ID 1 selects the m1_skill prefab; every other hero ID selects w1_skill.
        if (m_ClientGameObjData.PlayerGraph.sAvatar.iHeroID == 1)
        {
            PlayerSkillAvatarPath = PlayerSkillAvatarPath + "m1_skill";
        }
        else
        {
            PlayerSkillAvatarPath = PlayerSkillAvatarPath + "w1_skill";
        }

        GameObject PlayerSkillPrefab = Resources.Load(PlayerSkillAvatarPath) as GameObject;
        if (PlayerSkillPrefab == null)
        {
            Debug.LogWarning("角色成像時無法載入技能施展模型[" + PlayerSkillAvatarPath + "]");
            return;
        }

        m_SkillAvatarObject = GameObject.Instantiate(PlayerSkillPrefab) as GameObject;
        if (m_SkillAvatarObject == null)
        {
            Debug.LogWarning("角色成像時無法建立技能施展模型[" + PlayerSkillAvatarPath + "]");
            return;
        }
        // Parented to the player model at local zero so it follows the player, and kept inactive
        // until PlaySkillEffect.
        m_SkillAvatarObject.transform.parent = m_Model.GetGameObject().transform;
        m_SkillAvatarObject.transform.localPosition = Vector3.zero;
        m_SkillAvatarObject.SetActive(false);

        M_PlayerSkillAnimation pPlayerSkillAnimation = m_SkillAvatarObject.AddComponent<M_PlayerSkillAnimation>();
        if (pPlayerSkillAnimation != null)
            pPlayerSkillAnimation.Init();
    }

    public void PlaySkillEffect()
    {
        if (m_SkillAvatarObject == null)
        {
            Debug.LogWarning("角色沒有產生大技使用的成像模型");
            return;
        }

        m_Model.SetCharacter3dModelVisibl(false); //把角色主模型隱藏掉
        m_SkillAvatarObject.SetActive(true); //啟動施展大技動作模型

        // Phase one waits 0.2 seconds before the skill animation starts; the end timer and the
        // effect flag are reset so a repeated call starts over.
        m_PlaySkillTimer = 0.2f;
        m_PlaySkillEndTimer = 0f;
        m_bPlayEndEffect = false;
    }

    private void Update_PlaySkillEffect()
    {
        // The timeline runs like this: after 0.2 seconds the skill animation plays and a
        // 1.333-second end timer starts. The effect spawns once the remaining time drops below
        // 0.5, about 0.833 seconds into the animation. The models swap back when the end timer
        // runs out, about 1.533 seconds after PlaySkillEffect.
        if (m_PlaySkillTimer > 0f)
        {
            m_PlaySkillTimer -= Time.deltaTime;
            if (m_PlaySkillTimer < 0f)
            {
                M_PlayerSkillAnimation pPlayerSkillAnimation = m_SkillAvatarObject.GetComponent<M_PlayerSkillAnimation>();
                if (pPlayerSkillAnimation != null)
                {
                    pPlayerSkillAnimation.PlayAnim(ENUM_Anim.Skill, string.Empty);
                }

                m_PlaySkillEndTimer = 1.333f;
            }
        }

        if (m_PlaySkillEndTimer > 0f)
        {
            m_PlaySkillEndTimer -= Time.deltaTime;
            // m_bPlayEndEffect makes the effect spawn only once per cast, though this check runs
            // every frame.
            if(m_bPlayEndEffect == false && m_PlaySkillEndTimer < 0.5f)
            {
                C_EffectCreator.CreateEffect_GameObjectSprite(56, this, true);
                m_bPlayEndEffect = true;
            }
            if (m_PlaySkillEndTimer < 0f)
            {
                m_Model.SetCharacter3dModelVisibl(true); //把角色主模型顯示出來
                m_SkillAvatarObject.SetActive(false); //關閉施展大技動作模型
            }

        }
    }

    public bool IsPlaySkillEffect()
    {
        // True from the PlaySkillEffect call until the end timer runs out, covering both phases.
        if (m_PlaySkillEndTimer > 0f || m_PlaySkillTimer > 0f)
            return true;
        return false;
    }
    #endregion
    //-----------------------------------------------------------------
    #region shakescreen
    public void BeginShakeCamera()
    {
        if (m_ShakeCameraScript == null)
            return;

        m_ShakeCameraScript.BeginShakeCamera();
    }

    public void StopShakeCamera()
    {
        if (m_ShakeCameraScript == null)
            return;

        m_ShakeCameraScript.StopShakeCamera();
    }

    #endregion
    //-----------------------------------------------------------------
    #region zoomin out camera
    public void BeginCamerZoomInOut(float fTime)
    {
        if (m_CameraScript == null)
            return;

        // The zoom uses the caller's time together with a fixed 0.30 second argument.
        m_CameraScript.BeginCameraZoomInOut(fTime, 0.30f);
    }

    public void StopCamerZoomInOut()
    {
        if (m_CameraScript == null)
            return;

        m_CameraScript.StopCameraZoomInOut();
    }
    #endregion
    //-----------------------------------------------------------------
}
