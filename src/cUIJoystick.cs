/*
 * Keeps two EasyJoystick controls, one for moving and one for attacking, lined up with marker
 * objects in the dungeon UI. Each UpdateJoystickPosition call looks up any joystick or marker not
 * yet cached, converts the marker's position into main-camera screen pixels, and moves the
 * joystick there if it differs. The attack joystick starts disabled and hidden, and only follows
 * its marker after the F key has made it visible. A double-click on the attack marker flips the
 * player's auto-attack flag and swaps the attack joystick's texture and sizes to match.
 */
using UnityEngine;
using GameFramework;

/// <summary>
/// 控制搖桿放置的UI位置
/// </summary>
public class cUIJoystick
{
	#region MEMBER
	private GameObject m_BaseGUI = null;

	private GameObject m_pUIMoveAxisObj = null; //位置在UI的MoveJoystickArea那個物件上 控制移動的
	private EasyJoystick m_pMoveJoystick = null; //UI_DungeonState的MoveAxisPosition
	private GameObject m_pUIAttackAxisObj = null;//位置在UI的AttackAxisPosition那個物件上 控制攻擊的
	private EasyJoystick m_pAttackJoystick = null;//UI_DungeonState的AttackAxisPosition
	private Texture m_AutoAttackText = null;
	/// <summary>
	/// Overwritten with the attack joystick's TouchSize the first time that joystick is found.
	/// </summary>
	private float m_AutoAttackRadius = 65f; //預設值

	private bool m_bAttackVisible = false; //目前是否為顯示的
	#endregion

	#region Init
	public cUIJoystick()
	{
	}

	public void Init(GameObject RootGameObj)
	{
		m_BaseGUI = RootGameObj;

		// Double-clicks on the attack marker go to OnAutoAttackBtn_DoubleClick, which does nothing
		// while the attack joystick is hidden.
		NGUICustomTools.SetButton_DoubleClick(m_BaseGUI, "AttackAxisPosition", OnAutoAttackBtn_DoubleClick, null);
		SetupMoveAxis();
	}
	#endregion

	public void UpdateJoystickPosition()
	{
		// Lookups retry on each call until the joysticks and the dungeon UI exist, so the caller
		// must keep calling this method.
		SetupMoveAxis();
		SetupAttackAxis();

		if (Input.GetKeyUp(KeyCode.F))
		{
			// F flips the attack joystick's enable flag, its marker's active state and whether its
			// position is synced.
			SetAttackVisible(!m_bAttackVisible);
		}
	}
		
	/// <summary>
	/// 設置控制移動搖桿位置
	/// </summary>
	private void SetupMoveAxis() 
	{
		//取得UI_DungeonState切出來的 位置
		if (m_pUIMoveAxisObj == null && UI_DungeonState.Instance.IsVisible() == true)
		{
			// Looked up only while UI_DungeonState is visible; until then the move joystick is not
			// repositioned.
			m_pUIMoveAxisObj = NGUICustomTools.GetGameObject(m_BaseGUI, "MoveAxisPosition", true);
		}

		//取得該搖桿
		if (m_pMoveJoystick == null)
		{
			m_pMoveJoystick = GetJoystick("joystick_move");
			if (m_pMoveJoystick == null)
			{
				Debug.LogWarning("UpdateAxisPosition:無法取得joystick_move物件");
			}
		}

		//設置斑搖桿的位置
		SetJoysticPosByUI(m_pMoveJoystick, m_pUIMoveAxisObj);
	}
		
	/// <summary>
	/// 設置控制攻擊搖桿位置
	/// </summary>
	private void SetupAttackAxis(){
		//取得該搖桿
		if (m_pAttackJoystick == null){
			// The joystick's first touchTexture and TouchSize are cached as the auto-attack look,
			// and it starts disabled until SetAttackVisible enables it.
			m_pAttackJoystick = GetJoystick("joystick_attack");
			if (m_pAttackJoystick == null){
				return;
			}

			m_AutoAttackText = m_pAttackJoystick.touchTexture;
			m_AutoAttackRadius = m_pAttackJoystick.TouchSize;
			m_pAttackJoystick.enable = false;
		}

		//取得UI_DungeonState切出來的 位置
		if (m_pUIAttackAxisObj == null && UI_DungeonState.Instance.IsVisible() == true){
			m_pUIAttackAxisObj = NGUICustomTools.GetGameObject(m_BaseGUI, "AttackAxisPosition", true);
			// The marker is hidden as soon as it is found, matching m_bAttackVisible starting
			// false.
			m_pUIAttackAxisObj.SetActive(false);
		}

		if (m_bAttackVisible) {
			//設置斑搖桿的位置
			SetJoysticPosByUI(m_pAttackJoystick, m_pUIAttackAxisObj);
		}
	}

	private void SetAttackVisible(bool bValue)
	{
		m_bAttackVisible = bValue;
		m_pAttackJoystick.enable = bValue;
		m_pUIAttackAxisObj.SetActive (bValue);
	}
		
	/// <summary>
	/// 設置控制  搖桿位置
	/// </summary>
	private void SetJoysticPosByUI(EasyJoystick pJoystick, GameObject pUIObject)
	{
		if (pJoystick == null || pUIObject == null){
			return;
		}

		//取得 場景的這個UI位置
		Vector2 Pos = GetAxisPosition(pUIObject.transform.position);
		//記錄的位置 如果不同 改變玩搖桿位置
		if (Pos != pJoystick.joystickPosition) {
			pJoystick.joystickPosition = Pos;
			// Set to true and straight back to false in the same call, so after each move the
			// joystick is left non-dynamic.
			pJoystick.DynamicJoystick = true;
			pJoystick.DynamicJoystick = false;
		}
	}
	
	/// <summary>
	/// 取得座標
	/// </summary>
	private Vector2 GetAxisPosition(Vector3 Pos)
	{
		Camera MainCam = Camera.main;
		Camera UICam = NGUIRoot.GetUICamera();
		Pos = UICam.WorldToViewportPoint(Pos);
		// Converts via the viewport: a marker at UI viewport (0.5, 0.5) on a 1920x1080 main camera
		// gives (960, 540). The z coordinate is dropped on return.
		Pos = MainCam.ViewportToScreenPoint(Pos);
		
		return new Vector2(Pos.x, Pos.y);
	}
	
	
	/// <summary>
	/// 取得搖桿
	/// </summary>
	private EasyJoystick GetJoystick(string JoystickName)
	{
		// Searches the scene by name on each call; callers cache the result.
		GameObject JoystickObj = GameObject.Find(JoystickName);
		if (JoystickObj == null){
			return null;
		}

		return JoystickObj.GetComponent<EasyJoystick>();	
	}

	/// <summary>
	/// 自動攻擊狀態
	/// </summary>
	public void SetAutoAttack(bool bValue)
	{
		if (m_pUIAttackAxisObj == null || m_pAttackJoystick == null){
			return;
		}

		//切換攻擊搖桿的外觀
		if (bValue) {
			//設置成自動攻擊的外觀
			m_pAttackJoystick.touchTexture = m_AutoAttackText;
			m_pAttackJoystick.TouchSize = m_AutoAttackRadius;
			// The cached TouchSize also becomes the zone radius, so touch and zone share one size
			// in auto-attack mode.
			m_pAttackJoystick.zoneRadius = m_AutoAttackRadius;
		} else {
			//設置成初始時的外觀
			m_pAttackJoystick.touchTexture = m_pMoveJoystick.touchTexture;
			// Turning auto-attack off copies the move joystick's look, so both joysticks then look
			// the same.
			m_pAttackJoystick.TouchSize = m_pMoveJoystick.TouchSize;
			m_pAttackJoystick.zoneRadius = m_pMoveJoystick.zoneRadius;
		}
	}

	/// <summary>
	/// 搖桿設置是否可視
	/// </summary>
	public void SetVisible(bool bValue)
	{
		if (m_pMoveJoystick != null)
			m_pMoveJoystick.enable = bValue;

		// This method can only disable the attack joystick; enabling it again goes through
		// SetAttackVisible.
		if (m_pAttackJoystick != null && bValue == false)
			m_pAttackJoystick.enable = bValue;
	}

	#region CallBack
	/// <summary>
	/// 自動打開關閉
	/// </summary>
	private void OnAutoAttackBtn_DoubleClick(NGUIElement Element, object UserData)
	{
		if (!m_bAttackVisible)
			return;

		PlayerSprite pSprite = Project1App.RoleSys ().GetMainPlayerGameObjectSprite ();
		if (pSprite == null)
			return;

		// The player's own flag is the source of truth; the joystick look is then brought in line
		// with it.
		bool bValue = !pSprite.GetAutoAttack ();
		pSprite.SetAutoAttack (bValue);

		SetAutoAttack (bValue);
	}
	#endregion
}
