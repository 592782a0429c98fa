/*
 * Turns player input into movement, facing and skill casting for the main character, and keeps a
 * camera at a fixed offset from it. Each frame DoUpdate first drops left clicks that land on UI.
 * It then takes movement from the move joystick, else the left mouse button, else the keyboard
 * axes, writes it into m_Motor and moves the camera. Once SetupPlugInSys succeeds, it also casts
 * skills from the attack joystick or right mouse button and reports position to ClientMagicSys.
 * Vector3.zero marks "no target" for both mouse targets.
 */
using UnityEngine;
using GameFramework;

/// <summary>
/// 主角的移動控制器
/// </summary>
public class M_PlayerController : M_Controller
{
	private Camera m_MainCamera;		// 預設取得畫面上Tag為MainCamera的Camera物件
	private Transform m_MainCameraTransform;
	
	/// <summary>
	/// Camera minus character position, captured once in Start and reapplied every frame, so the
	/// camera follows by translation only.
	/// </summary>
	private Vector3 m_CameraOffset = Vector3.zero;
	private float m_PlayerHeight = 1.7f;
	private float m_LastCameraEulerAngleY;

	private Plane m_PlayerMovementPlane;		// 角色移動用的平面
	/// <summary>
	/// Camera yaw only, taken in ResetCamera; the forward and right vectors below come from it, so
	/// stick and arrow input move relative to the screen.
	/// </summary>
	private Quaternion m_ScreenMovementSpace;
	private Vector3 m_ScreenMovementForward;
	private Vector3 m_ScreenMovementRight;

	private bool m_NeedReportPos = false;
	private Vector3 m_LastReportPos = Vector3.zero;
	private Vector3 m_LastReportDir = Vector3.zero;
	private float m_LastReportTimer = 0f;
	
	
	private bool m_LMouseDown = false;
	/// <summary>
	/// Seconds the left button has been held; 0 means not timing. A press held over 0.5 s counts as
	/// hold-to-move rather than click-to-move.
	/// </summary>
	private float m_LMouseDownTimer = 0f;
	private Vector3 m_LMouseTarget = Vector3.zero;
	private Vector3 m_LMouseTargetDirect = Vector3.zero;
	private bool m_NeedShowMoveEffect = false;
	private Vector3 m_LMouseTarget_Old = Vector3.zero;

	private EasyJoystick m_Joystick_Move;
	private EasyJoystick m_Joystick_Attack;
	private bool m_bUseJoystickMove = false;
	private bool m_bUseJoystickAttack = false;

	private bool m_RMouseDown = false;
	private Vector3 m_RMouseTarget = Vector3.zero;
	/// <summary>
	/// Seconds since the last manual cast; it starts above 1 so facing follows movement from the
	/// first frame.
	/// </summary>
	private float m_CastSkillTimer = 1.1f;
	private bool m_PlugInSysReady = false;
	private PlayerSprite m_PlayerSprite = null;

    private GUIManager m_GuiManager;
	private bool m_MagicUTMode = false;
	
	// 游標
	private float cursorPlaneHeight = 0.7f; // Do raycast against this height
	private float cursorFacingCamera = 0f; // How much should the cursor face the camera
	private float cursorSmallerWhenClose = 1f; // How much should the cursor get smaller when close to terrain
	private float cursorSmallerWithDistance;
    public GameObject cursorPrefab; // Drop a prefab here. Should be someition of a circle...
	private Transform cursorObject; // The instantiated cursor
	
	// 雙搖桿用的
	private GameObject joystickRightGO = null;
	
	/// <summary>
	/// 初始化
	/// </summary>
	void Start()
	{
        // Reset the control system
		m_Motor.movementDirection = Vector3.zero;
		m_Motor.facingDirection = Vector3.zero;
		
		// Setup the player to be the target of the camera
		ResetCamera();
		
		// The offset and plane setup below read the character and m_MainCameraTransform, so
		// ResetCamera has to run first.
		if (!m_Character) // 未指定人物
		{
			print("C_PlayerMoveController未指定GameObject");
		}
		
		// Setup the cursor for use
		if (cursorPrefab) {
			cursorObject = ((GameObject) Instantiate(cursorPrefab)).transform;
		}
		
		// Preserve the camera offset
		m_CameraOffset = m_MainCameraTransform.position - m_Character.transform.position;
		
		// Set the movement plane for the player
		m_PlayerMovementPlane = new Plane(m_Character.transform.up, m_Character.transform.position + m_Character.transform.up * cursorPlaneHeight);
		
		// 設定Joystick
        SetupJoystick();
		
		// 設定PlugInSys
		if (!SetupPlugInSys())
		{
			// Left false so DoUpdate retries SetupPlugInSys every frame until the app reports
			// InitializeOK.
			m_PlugInSysReady = false;
		}
		
		// 抓Sprite
		m_PlayerSprite = m_GameObjectSprite as PlayerSprite;
	}
	
	private void SetupJoystick()
	{
		GameObject trans_Joystick = null;
		
        // Found by scene name; without a move joystick, movement comes from the mouse and keyboard
        // only.
        trans_Joystick = GameObject.Find("joystick_move"); // 抓搖桿
		if (trans_Joystick == null)
		{
            Debug.LogWarning("無法取得 joystick_move");
		}
		else
		{
			m_Joystick_Move = trans_Joystick.GetComponent<EasyJoystick>(); // (動態)Joystick的元件腳本
			if (m_Joystick_Move == null)
			{
				Debug.LogWarning("無法取得 joystick_move中的Joystick元件");
			}
			else
			{
				m_Joystick_Move.speed = new Vector2(10.0f, 10.0f); // 設定速度
			}
		}
		
		trans_Joystick = GameObject.Find("joystick_attack"); // 抓搖桿
		if (trans_Joystick != null)
		{
			m_Joystick_Attack = trans_Joystick.GetComponent<EasyJoystick>(); // (動態)Joystick的元件腳本
			if (m_Joystick_Attack == null)
			{
				Debug.LogWarning("無法取得 joystick_move中的Joystick元件");
			}
		}
	}
	
	private bool SetupPlugInSys()
	{
		Project1App app = Project1App.instance;
		if (app == null)
		{
			return false;
		}
		
		// While this fails, DoUpdate skips casting and position reporting for the frame.
		if (!app.InitializeOK)
		{
			return false;
		}
		
		// 若設定過的話就不用進行下面設定
		if (m_PlugInSysReady)
		{
			// After the first success the result is cached and the state checks below are not
			// repeated.
			return true;
		}
		
		GameState nowGameState = Project1App.instance.GetCurrentGameState();
		// Only DungeonState and LobbyState turn on reporting and the move marker; other states
		// leave both false.
		if (nowGameState != null)
		{
			// 這兩個場景才回報座標
			if (nowGameState.name == "DungeonState" || nowGameState.name == "LobbyState")
			{
				m_NeedReportPos = true;
			}
			
			// 這兩個場景才需要有移動記號
			if (nowGameState.name == "DungeonState" || nowGameState.name == "LobbyState")
			{
				m_NeedShowMoveEffect = true;
			}
		}
	
		m_GuiManager = app.guiManager;
		m_PlugInSysReady = true;
		
		return true;
	}

    /// <summary>
    /// 重設攝影機跟隨的對象
    /// </summary>
	private void ResetCamera()
	{
        Camera cam = gameObject.GetComponentInChildren<Camera>();
        if (cam != null)
        {
            // Detached so the camera no longer inherits the character's rotation; DoUpdate
            // repositions it by offset instead.
            cam.gameObject.transform.parent = null; // 攝影機掛在父物件底下造成無法跟隨旋轉----
            cam.gameObject.tag = "MainCamera";
            cam.gameObject.active = true;

            // 產生可以縮放視角的元件
            M_ZoomCamera mZoomCamera = cam.gameObject.GetComponent<M_ZoomCamera>();
            if (mZoomCamera)
            {
                mZoomCamera.Init();
            }
            else
            {
                Debug.LogWarning("C_PlayerMoveController 無法即用角色身上的Camera");
            }

            // Set the target of the camera to follow.....................
            if (Camera.main != null && Camera.main != cam)
            {
                Camera.main.gameObject.active = false;
            }

            m_MainCamera = (Camera)cam;
            m_MainCamera.enabled = true;
            m_MainCameraTransform = m_MainCamera.transform;

            if (Project1App.instance != null && Project1App.instance.TouchTrigger != null)
            {
                Project1App.instance.TouchTrigger.SetMainCamera(cam) ;
            }
        }
        else
        {
            m_MainCamera = Camera.main;
            m_MainCameraTransform = m_MainCamera.transform;
		}

        // 設定相機旋轉程度
		// Set up the movement variables.......................
		m_ScreenMovementSpace = Quaternion.Euler(0f, m_MainCameraTransform.eulerAngles.y, 0f);
		// Example: camera yaw 90 gives forward (1,0,0) and right (0,0,-1), so pushing up moves
		// along world +X.
		m_ScreenMovementForward = m_ScreenMovementSpace * Vector3.forward;
		m_ScreenMovementRight = m_ScreenMovementSpace * Vector3.right;
		
		m_LastCameraEulerAngleY = m_MainCameraTransform.eulerAngles.y;
	}

	void Update()
	{
        DoUpdate();
	}
	
	public void DoUpdate()
	{
		// DungeonState是全螢幕穿透，會導致點到UI的時候也會觸發的問題
		if (Update_MouseUIEvent())
		{
			// Only the frame of a left press over UI is skipped, so clicking a UI element does not
			// also set a move target.
			if (Input.GetMouseButtonDown(0))//檢查滑鼠按鈕0(左鍵)是否被按下
			{
				return;
			}
		}

		// Movement runs before the PlugInSys gate, so the player can move while the app is still
		// initializing.
		Update_PlayerMove();

		// Set camera position
		m_MainCameraTransform.position = m_Character.transform.position + m_CameraOffset;
		
		// 若沒有準備PlugInSys相關元件的話就不用進行下面設定
		if (!SetupPlugInSys())
		{
			return ;
		}
		
		Update_PlayerCastSkill();

		Update_ReportPosition();
	}

	/// <summary>
	/// 給Joystick或Touch用的
	/// </summary>
	/// <param name="TargetPos"></param>
	public void SetMoveTo(Vector3 TargetPos)
	{
		// Feeds the click-to-move target, so Update_PlayerMove_ByMouse steers toward it until it
		// is reached or cancelled.
		m_LMouseTarget = TargetPos;
	}
	
	/// <summary>
	/// 偵測滑鼠有無點到UI元件
	/// </summary>
	/// <returns></returns>
	private bool Update_MouseUIEvent()
	{
		if (m_GuiManager == null)
		{
			// 表示沒有UI存在
			return false;
		}

        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)
        || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			// The UI is queried only on frames where either button is pressed or released.
			return m_GuiManager.DetecteMouseOnUI(true);
		}
		
		return false;
	}
	
	/// <summary>
	/// 用來做一些固定處理的測試碼
	/// </summary>
	private void Func_Test()
	{
	}
	
	/// <summary>
	/// 角色移動
	/// </summary>
	private void Update_PlayerMove()
	{
        // 當角色死亡時 滑鼠無法控制方向鍵
        bool needBreak = false;
        // The checks run in order and stop at the first blocker: death, GUI move lock, buffs, the
        // Arrival animation, the boss camera, a visible dialogue, then a playing skill effect.
        if (m_GameObjectSprite != null && m_GameObjectSprite.IsDead())
        {
            needBreak = true;
        }

        if (!needBreak)
        {
            if (Project1App.instance != null
            && Project1App.instance.guiManager != null
            && Project1App.instance.guiManager.IsLockMoveGUI())
            {
                needBreak = true;
            }
        }
		
		if (!needBreak)
		{
			// 可否移動
			if (m_GameObjectSprite != null && !m_GameObjectSprite.CheckCanMove_ByBuffState())
			{
				needBreak = true;
			}
		}
		
		if (!needBreak)
		{
			if (m_Animation.IsPlayAnim(ENUM_Anim.Arrival))
			{
				needBreak = true;
			}
		}
		
		if (!needBreak)
		{
			if (Project1App.instance != null && Project1App.instance.DungeonSystem.IsBossCameraEnable())
			{
				needBreak = true;
			}
		}
		
		if (!needBreak)
		{
			if (UI_Dialogue.Instance.IsVisible())
			{
				needBreak = true;
			}
		}
		
		if (!needBreak)
		{
			if (m_PlayerSprite.IsPlaySkillEffect())
			{
				needBreak = true;
			}
		}
			
		if (needBreak)
		{
			// Clearing the click target and hold state stops the character and keeps it from
			// resuming toward an old click once unblocked.
			m_LMouseTarget = Vector3.zero;
            m_LMouseDown = false;
            m_LMouseDownTimer = 0f;
			m_Motor.movementDirection = Vector3.zero;
			return;
		}
		
		// Get the input vector from keyboard or analog stick ..............

		// 若是有Joystick的移動操作就不作這行
		if (!Update_PlayerMove_ByJoystick() && !Update_PlayerMove_ByMouse())
		{
			 // Keyboard axes apply only when neither helper returned true; each helper writes
			 // movementDirection itself.
			 m_Motor.movementDirection = Input.GetAxis("Horizontal") * m_ScreenMovementRight + Input.GetAxis("Vertical") * m_ScreenMovementForward;
		}

		// 攝影機的跟隨物件改為角色
		if (Project1App.instance != null && Project1App.instance.TouchTrigger != null)
		{
			// A direction shorter than 1 makes TouchTrigger stop following the player; a
			// full-length one makes it follow.
			if (m_Motor.movementDirection.sqrMagnitude < 1.0f)
			{
				Project1App.instance.TouchTrigger.DelFollowObj();
			}
			else
			{
				Project1App.instance.TouchTrigger.FollowObj(this);
			}
		}
		
		// Make sure the direction vector doesn't exceed a length of 1.....
		// so the character can't move faster diagonally than horizontally or vertically
		if (m_Motor.movementDirection.sqrMagnitude > 1.0f)
		{
			// Example: keys giving (1,0,1) have squared length 2 and become about (0.71,0,0.71); a
			// mouse offset 5 units long becomes unit length.
			m_Motor.movementDirection.Normalize();
		}
		
		// If not casting, update the facing direction based on the movement direction
		if (!m_RMouseDown && m_Motor.movementDirection != Vector3.zero && m_CastSkillTimer > 1f)
		{
			// While the right button is held, or for about 1 s after the last cast, facing stays
			// on the skill target.
			m_Motor.facingDirection = m_Motor.movementDirection;
		}
	}
	
	/// <summary>
	/// 滑鼠左鍵移動
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	private bool Update_PlayerMove_ByMouse()
	{
		// 若有攻擊用的搖桿在動，不移動
		if (m_Joystick_Attack != null && m_Joystick_Attack.JoystickAxis != Vector2.zero)
		{
			// While the attack joystick is deflected, the mouse does not drive movement, and
			// returning false lets keyboard input through.
			return false;
		}
		
		// 滑鼠左鍵的來源，使用處理
		if (Input.GetMouseButtonUp(0))
		{
			ShowMoveTargeEffect(m_LMouseTarget);
            // Releasing after more than 0.5 s ends hold-to-move and stops the character; a quicker
            // click keeps the target, so the character walks there.
            if (m_LMouseDownTimer > 0.5f)
            {
                m_LMouseTarget = Vector3.zero;
                m_Motor.movementDirection = Vector3.zero;
            }
			m_LMouseDown = false;
			m_LMouseDownTimer = 0f;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			// 第一次按下，計時
			m_LMouseDownTimer = Time.deltaTime;
			// The timer starts at one frame's time and is increased again just below, so it is
			// nonzero from the press frame.
			m_LMouseDown = true;
		}
		
		if (m_LMouseDownTimer > 0)
		{
			m_LMouseDownTimer += Time.deltaTime;
		}
		
		// 若左鍵在動的話則依移動位置為主
		if (m_LMouseDown)
		{
			// Calculate where the user is pointing on the plane
			SetupPlayerMovePlane(true);
			
			Vector3 mousePos = Input.mousePosition;
			// The target is where the cursor ray meets the plane at the character's feet,
			// refreshed every frame while the button is held.
			m_LMouseTarget = VectorTool.ScreenPointToWorldPointOnPlane(mousePos, m_PlayerMovementPlane,  m_MainCamera);
			
			if (Project1App.instance != null && Project1App.instance.TouchTrigger != null)
			{
				// 滑鼠左鍵動時，要去除攝影機物件跟諱
				Project1App.instance.TouchTrigger.DelFollowObj();
			}
		}
		
		// 若有移動值的話---------------------------------
		if (m_LMouseTarget != Vector3.zero)
		{
			// Left unnormalized; Update_PlayerMove clamps only lengths over 1, so the character
			// slows once within 1 unit of the target.
			m_LMouseTargetDirect = m_LMouseTarget - m_Character.transform.position;
			
			// 若左右方向鍵按下 或 滑鼠點太近 則取消滑鼠移動
			bool bCancelMouseMove = false;
			if (!m_LMouseDown)
			{
				if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
				{
					bCancelMouseMove = true;
				}
			}
			
			// A squared distance under 0.1 (about 0.32 units) counts as arrived, and keyboard
			// input after release cancels the target. True is still returned, so keyboard movement
			// waits a frame.
			if (m_LMouseTargetDirect.sqrMagnitude < 0.1 || bCancelMouseMove)
			{
				m_LMouseTarget = Vector3.zero;
			}
			else
			{
				m_Motor.movementDirection = m_LMouseTargetDirect;
			}

			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Joystick移動
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	private bool Update_PlayerMove_ByJoystick()
	{
		if (m_Joystick_Move == null)
		{
			return false;
		}

		Vector2 dirJoystick = m_Joystick_Move.JoystickValue;
		if (dirJoystick.x == 0f && dirJoystick.y == 0f)
		{
			// 從有到無時要做一次清除動作
			if (m_bUseJoystickMove)
			{
				// On the first centered frame after use, a leftover mouse target is dropped so the
				// character does not drift back to an old click.
				m_LMouseDown = false;
				m_LMouseTarget = Vector3.zero;
			}
			
			// Movement is zeroed on every centered frame, but returning false lets the mouse or
			// keyboard path overwrite it.
			m_Motor.movementDirection = Vector3.zero;

            m_bUseJoystickMove = false;
			return false;
		}
		
		m_bUseJoystickMove = true;
		
		// 角色依照攝影機方向來移動
		m_Motor.movementDirection = dirJoystick.x * m_ScreenMovementRight + dirJoystick.y * m_ScreenMovementForward;
		return true;
	}
		
	/// <summary>
	/// Records a quick click's position as the last marked target, ignoring zero, repeats,
	/// hold-to-move releases and states without a move marker.
	/// </summary>
	private void ShowMoveTargeEffect(Vector3 Pos)
	{
		// 沒移動記號的場景，不秀移動記號
		if (!m_NeedShowMoveEffect)
		{
			return;
		}
		
		// 直接移動到定點，不秀移動記號
		if (m_LMouseDownTimer > 0.5f)
		{
			return;
		}
		
		if (Pos == Vector3.zero)
		{
			return;
		}
		
		if (Pos == m_LMouseTarget_Old)
		{
			return;
		}
		
		m_LMouseTarget_Old = Pos;
	}
	
	/// <summary>
	/// 角色施放技能
	/// </summary>
	private void Update_PlayerCastSkill()
	{
		// 當角色死亡時 無法施放技能
		if (m_GameObjectSprite.IsDead())
		{
			// Each blocking condition cancels any cast in progress; a disabled ClientMagicSys
			// below only skips casting without cancelling.
			CancelCastSkill();
			return;
		}
		
		if (!m_GameObjectSprite.CheckCanCastMagic_ByBuffState())
		{
			CancelCastSkill();
			return;
		}
		
		if (Project1App.instance != null && Project1App.instance.DungeonSystem.IsBossCameraEnable())
		{
			CancelCastSkill();
			return;
		}
		
		if (m_PlayerSprite.IsPlaySkillEffect())
		{
			CancelCastSkill();
			return;
		}
	
		if (UI_DungeonState.Instance.OnMPCharge())
		{
			CancelCastSkill();
			return;
		}
		
		if (UI_DungeonEffect.Instance.IsShowEffect(ENUM_DungeonUIEffect.Warning))
		{
			CancelCastSkill();
			return;
		}
		
		if (!Project1App.instance.ClientMagicSys.GetEnable())
		{
			return;
		}
		
		// Counts up from the 0.001 set on each cast; Update_PlayerMove reads it to keep facing on
		// the target for about 1 s.
		if (m_CastSkillTimer > 0)
		{
			m_CastSkillTimer += Time.deltaTime;
		}
		
		// The attack joystick takes priority; the mouse is checked only when that joystick is
		// centered or absent.
		if (!Update_PlayerCastSkill_ByJoystick())
		{
			Update_PlayerCastSkill_ByMouse();
		}
		
		// 連發招式要解除用
		bool bContinueMagicUp = false;
		
		// 一般招式要解除用
		bool bNormalMagicUp = false;
		
		// 右按鍵控制
		if (Input.GetMouseButtonUp(1))
		{
			bContinueMagicUp = true;
		}
			
		// 自動發招中，不放招
		bool bOtherEffect = false;
		
		if (m_PlayerSprite != null)
		{
			bOtherEffect = m_PlayerSprite.GetOnAutoCastSkill();
		}
		
		// A continuous skill is released by a right-button release, a centered attack joystick, or
		// the right button not being held, and this also cancels the cast. The same conditions for
		// a normal skill only cancel the pet weapon skill.
		if (C_MagicRoleSkill.IsReady() && !bOtherEffect)
		{
			if (C_MagicRoleSkill.IsNowContinueMagic())
			{
				if (m_bUseJoystickAttack && m_Joystick_Attack != null)
				{
					Vector2 dirJoystick = m_Joystick_Attack.JoystickAxis;
					if (dirJoystick.x == 0f && dirJoystick.y == 0f)
					{
						bContinueMagicUp = true;
					}
				}
				else if (!m_RMouseDown)
				{
					bContinueMagicUp = true;
				}
			}

			if (m_bUseJoystickAttack && m_Joystick_Attack != null)
			{
				Vector2 dirJoystick = m_Joystick_Attack.JoystickAxis;
				if (dirJoystick.x == 0f && dirJoystick.y == 0f)
				{
					bNormalMagicUp = true;
				}
			}
			else if (!m_RMouseDown)
			{
				bNormalMagicUp = true;
			}
		}
		
		if (bContinueMagicUp)
		{
			CancelCastSkill();
		}
		
		if (bContinueMagicUp || bNormalMagicUp)
		{
			Project1App.instance.PetWeaponSys.PetWeapon_CancelSkill();
		}
	}

	/// <summary>
	/// 滑鼠右鍵發招判斷
	/// </summary>
	/// <returns></returns>
	private bool Update_PlayerCastSkill_ByMouse()
	{
		if (Input.GetMouseButtonDown(1))
		{
			// Set on press; cleared by CancelCastSkill and by a centered attack joystick, so
			// holding the button recasts every frame only when there is no attack joystick.
			m_RMouseDown = true;
			m_CastSkillTimer = 0.001f;
		}
		
		// 滑鼠右鍵壓按一直重複放招
		if (m_RMouseDown)
		{
			DoPlayerCastSkill(Vector3.zero);

			return true;
		}
		else
		{
			ManualCastSkill_Off();
		}
		
		return false;
	}
	
	/// <summary>
	/// Joystick發招判斷
	/// </summary>
	/// <returns></returns>
	private bool Update_PlayerCastSkill_ByJoystick()
	{
		// 若沒有控制玩家施放技能的Joystick則離開
		if (m_Joystick_Attack == null)
		{
			return false;
		}

		Vector2 dirJoystick = m_Joystick_Attack.JoystickAxis;
		if (dirJoystick.x == 0f && dirJoystick.y == 0f)
		{
			m_RMouseDown = false;
			m_RMouseTarget = Vector3.zero;

			m_bUseJoystickAttack = false;
			
			ManualCastSkill_Off();
			
			return false;
		}
		
		// Example: stick (0,1) at camera yaw 0 aims one unit in front of the character along world
		// +Z; the offset scales with stick deflection.
		Vector3 movementDirection = dirJoystick.x * m_ScreenMovementRight + dirJoystick.y * m_ScreenMovementForward;
		
		// 要加上世界座標
		movementDirection += m_Character.transform.position;

		m_RMouseDown = true;
		// Same bookkeeping as a right-button press, so facing and release handling treat both
		// inputs alike.
		m_CastSkillTimer = 0.001f;

		DoPlayerCastSkill(movementDirection);

		return true;
	}
	
	/// <summary>
	/// 進行發招
	/// </summary>
	private void DoPlayerCastSkill(Vector3 Target)
	{
		CastSkill(Target);
		UpdateCastSkill(Target);
		
		ManualCastSkill_On();
	}
	
	/// <summary>
	/// 進行手動發招的設定(會打斷自動發招的判定)
	/// </summary>
	private void ManualCastSkill_On()
	{
		if (m_PlayerSprite != null)
		{
			m_PlayerSprite.SetOnAutoCastSkill(false);
			m_PlayerSprite.SetOnManualCastSkill(true);
		}
	}
	
	/// <summary>
	/// 解除手動發招的設定
	/// </summary>
	private void ManualCastSkill_Off()
	{
		if (m_PlayerSprite != null)
		{
			m_PlayerSprite.SetOnManualCastSkill(false);

		}
	}
	
	private void Update_ReportPosition()
	{
		if (Project1App.instance.ClientMagicSys.GetEnable())
		{
			Vector3 pos = m_Character.transform.position;
			Vector3 dir = Vector3.zero;
			// Direction is the character's forward when no skill target is set; otherwise it
			// points from the character toward that target.
			if (m_RMouseTarget == Vector3.zero)
			{
				dir = m_Character.transform.forward;
			}
			else
			{
				dir = m_RMouseTarget - pos;
			}
			
			// 判斷是否有移動
			if (pos != m_LastReportPos || dir != m_LastReportDir)
			{
				m_LastReportPos = pos;
				// A report is sent only when position or direction differs from the stored values,
				// and the direction is stored normalized.
				m_LastReportDir = dir.normalized;
				
				Project1App.instance.ClientMagicSys.UpdatePosition_ForRoleData(ClientMagicSystem.MainPlayerGameObjID, m_LastReportPos, m_LastReportDir);
			}
		}
	}
	
	/// <summary>
	/// 使用技能
	/// </summary>
	/// <param name="Target">
	/// A <see cref="Vector3"/>
	/// </param>
	public void CastSkill(Vector3 Target)
	{
		// 確認系統準備OK
		if (!C_MagicRoleSkill.IsReady())
		{
			Debug.LogWarning ("Skill System Not Exist!!");
			return;
		}
		
		// 記錄目前滑鼠的相對座標，轉換成palyer中心座標系統的
		if (Target == Vector3.zero)
		{
			// Zero means aim at the cursor, projected onto a plane at half the character's height
			// rather than at its feet.
			m_RMouseTarget = GetMousePositionForCastSkill();
		}
		else
		{
			m_RMouseTarget = Target;
		}

		// 設定角色扭轉方向
		m_Motor.facingDirection = m_RMouseTarget - m_Character.transform.position;
		// Y is zeroed so a target above or below only turns the character horizontally.
		m_Motor.facingDirection.y = 0;
		
		// 玩家施放技能
		if (C_MagicRoleSkill.PlayerCastMagic(m_RMouseTarget, ENUM_PlayerCastType.WeaponSkill, true, 0))
		{
			PlayAnim(ENUM_Anim.Attack, string.Empty);
		}
	}
	
	/// <summary>
	/// 取消技能施放
	/// </summary>
	public void CancelCastSkill()
	{
		// 設定攻擊按鈕已放開
		m_RMouseDown = false;
		// Input state is reset even when the skill system is not ready; with no aim point,
		// Update_ReportPosition falls back to the character's forward.
		m_RMouseTarget = Vector3.zero;
		
		// 確認系統準備OK
		if (!C_MagicRoleSkill.IsReady())
		{
			Debug.LogWarning ("Skill System Not Exist!!");
			return;
		}

		C_MagicRoleSkill.PlayerCancelCastMagic();
	}
	
	public void UpdateCastSkill(Vector3 Target)
	{
		// 確認系統準備OK
		if (!C_MagicRoleSkill.IsReady())
		{
			Debug.LogWarning ("Skill System Not Exist!!");
			return;
		}
		
		// 記錄目前滑鼠的相對座標，轉換成palyer中心座標系統的
		if (Target == Vector3.zero)
		{
			m_RMouseTarget = GetMousePositionForCastSkill();
		}
		else
		{
			m_RMouseTarget = Target;
		}
		
		C_MagicRoleSkill.PlayerUpdateCastMagic(m_RMouseTarget);
	}
	
	/// <summary>
	/// 記錄游標的地板位置
	/// </summary>
	/// <returns>
	/// A <see cref="Vector3"/>
	/// </returns>
	private Vector3 GetMousePositionOnFloor()
	{
		Vector3 mousePos = Input.mousePosition;
		SetupPlayerMovePlane(true);
		
		return VectorTool.ScreenPointToWorldPointOnPlane(mousePos, m_PlayerMovementPlane, m_MainCamera);
	}
	
	/// <summary>
	/// 記錄游標的施放技能位置，用角色高度來做
	/// </summary>
	/// <returns>
	/// A <see cref="Vector3"/>
	/// </returns>
	private Vector3 GetMousePositionForCastSkill()
	{
		Vector3 mousePos = Input.mousePosition;
		SetupPlayerMovePlane(false);
		
		return VectorTool.ScreenPointToWorldPointOnPlane(mousePos, m_PlayerMovementPlane, m_MainCamera);
	}

	/// <summary>
	/// 設定平面移動
	/// </summary>
	private void SetupPlayerMovePlane(bool bOnGround)
	{
		m_PlayerMovementPlane.normal = m_Character.transform.up;
		
		// Unity planes satisfy dot(normal, p) + distance = 0, so with an up normal, distance -y
		// puts the plane at height y. Example: feet at y 2 give -2 on the ground, and -2.85 for
		// the skill plane at half of 1.7.
		if (bOnGround)
		{
			m_PlayerMovementPlane.distance = - m_Character.transform.position.y;
		}
		else // 角色高度地板上
		{
			m_PlayerMovementPlane.distance = - (m_Character.transform.position.y + m_PlayerHeight/2);
		}
	}
	
	/// <summary>
	/// 游標設定
	/// </summary>
	void HandleCursorAlignment(Vector3 cursorWorldPosition)
	{
	}
	
        // 為了PC遊戲又做了這函式
        public override void SetPosition(Vector3 Target, Vector3 Direction)
        {
            // Only the position is applied; rotation is left as it is.
            m_Character.transform.position = Target;
        }
}
