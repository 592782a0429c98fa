/*
 * Wraps a sprite's M_Controller so the sprite can reach its animation, animation event and motor
 * parts. SetController must run first, and SetAnim and SetMotor then attach parts to it.
 * IsPlayAnim(ENUM_Anim), PlayAnim and SetMoveSpeed are the only methods that check for a missing
 * controller; the rest use m_Controller directly.
 */
using UnityEngine;

public class GameObjectSprite_Controller : I_GameObjectSprite_FunctionBase {
	//-------------------------------------------------------
	//成員
	//-------------------------------------------------------
	protected M_Controller m_Controller;	//Controller元件
	/// <summary>
	/// Stored apart from the motor so callers can read it back through GetControllerEnalbe.
	/// SetMotorEnable changes only the motor and leaves this flag as it is.
	/// </summary>
	protected bool m_bEnablecontroller = true;//控制項是否有效，用於限制玩家旋轉和衝撞

	//-------------------------------------------------------
	//函式
	//-------------------------------------------------------

	//建構式
	public GameObjectSprite_Controller() {
	}

	public override void Init(GameObjectSprite pSprite) {
		base.Init(pSprite);
	}

	public void SetController(M_Controller Controller) {
		m_Controller = Controller;
	}

	public M_Controller GetController() {
		return m_Controller;
	}

	public void SetAnim(M_Animation pAnimation, M_AnimationEvent pAnimationEvent) {
		m_Controller.m_Animation = pAnimation;
		m_Controller.m_AnimationEvent = pAnimationEvent;
	}

	public void SetMotor(M_MovementMotor pMotor) {
		m_Controller.m_Motor = pMotor;
	}

	public void InitPlayerAnim(int Sex) {
		// Only a player animation component takes the sex value. Any other M_Animation, or none,
		// logs a warning and is left untouched.
		M_PlayerAnimation pPlayerAnimation = m_Controller.m_Animation as M_PlayerAnimation;
		if (pPlayerAnimation == null) {
			Debug.LogWarning("CreateProc_InitAnimation 無法取得M_PlayerAnimation");
			return;
		}
		pPlayerAnimation.Init(Sex);
	}

	public void SetControllerEnable(bool bValue) {
		// Sets the flag and the motor's enable together, so disabling the controller also disables
		// the motor.
		m_bEnablecontroller = bValue;
		m_Controller.m_Motor.SetEnable(bValue);
	}

	public bool GetControllerEnalbe() {
		return m_bEnablecontroller;
	}

	public void SetMotorEnable(bool bValue) {
		m_Controller.m_Motor.SetEnable(bValue);
	}

	public bool IsPlayAnim(string strAnim) {
		return m_Controller.m_Animation.IsPlayAnim(strAnim);
	}

	public bool IsPlayAnim(ENUM_Anim emAnim) {
		if (m_Controller != null) {
			return m_Controller.IsPlayAnim(emAnim);
		}

		return false;
	}

	public void PlayAnim(ENUM_Anim emAnim, string SkillAnimName) {
		if (m_Controller == null) {
			return;
		}

		m_Controller.PlayAnim(emAnim, SkillAnimName);
	}

	public void SetMoveSpeed(float dMoveSpeed) {
		//檢查
		if (m_Controller != null && m_Controller.m_Motor != null) {
			m_Controller.m_Motor.m_WalkingSpeed = dMoveSpeed;
		}
	}

	public void MoveTo(Vector3 Position, Vector3 Direction) {
		m_Controller.MoveTo(Position, Direction);
	}

	public void SetPositionAndDir(Vector3 Position, Vector3 Direction) {
		m_Controller.SetPosition(Position, Direction);
	}
}
