using UnityEngine;

/// <summary>
/// 移動控制器
/// </summary>
public class M_MovementMotor : MonoBehaviour
{
	// 移動方向
	[HideInInspector]
	public Vector3 movementDirection;
	
	// 面向方向
	[HideInInspector]
	public Vector3 facingDirection;
	
	// 移動速度
	[HideInInspector]
	public float m_WalkingSpeed;
	
	// 旋轉時間
	private float m_TurningTime;

	// 反應速度/加速度
	[HideInInspector]
	public float m_WalkingSnappyness = 50f;

	private void Start()
	{
		// 一開始面向往角色前方
		facingDirection = transform.forward;
		
		// 對外的無移動速度時給一個設定值
		if (m_WalkingSpeed == 0f)
		{
			m_WalkingSpeed = 3f;
		}
	}

    private bool m_bEnable = true;
    public void SetEnable(bool bValue)
    {
        m_bEnable = bValue;
    }

	private void FixedUpdate()
	{
        if (!m_bEnable)
        {
            return;
        }

		// Update the velocity of the character.....................
		// Move the character by giving it a velocity
		UpdatePosition();
		
		// Rotate the character.....................................
		UpdateRotate();
	}

    /// <summary>
    /// 移動
    /// </summary>
	private void UpdatePosition()
	{
		// 移動方向*移動速度 --> 目標速度
		Vector3 TargetVelocity = movementDirection * m_WalkingSpeed;
		
		// Apply a force that attempts to reach our target velocity
		Vector3 Acc = TargetVelocity - rigidbody.velocity;
		
		// 有使用重力設定的話就不用管本身座標系統的上方Y軸
		if (rigidbody.useGravity)
		{
			// With gravity on, vertical velocity is left to physics so falling is not cancelled.
			Acc.y = 0;
		}
		
		if (Acc == Vector3.zero)
		{
			return;
		}
		
		rigidbody.AddForce(Acc * m_WalkingSnappyness, ForceMode.Acceleration);
	}

    /// <summary>
    /// 旋轉
    /// </summary>
	private void UpdateRotate()
	{
		// Rotate the character..................
		
		// do not use EulerAngles since it gives a weird interpolation (always starts at 0 first)
		if (facingDirection == Vector3.zero)
		{
			return;
		}
		
		// 取得角色的面向朝向
		float angle = 0.0f;
		angle = VectorTool.AngleAroundAxis(transform.forward, facingDirection, Vector3.up);
	
		
		// 若角度差距低於2度時則不做轉值--------------------------
		if (Mathf.Abs(angle) < 2.0f)
		{
			m_TurningTime = 0;
			return;
		}
		
		// rotate the character horizontally
		// 由現在角度開始轉，旋轉到目標角度
		m_TurningTime += Time.deltaTime;
		// The turn ramps up over 0.2 s. Each step rotates by a fraction of the remaining angle,
		// clamped to the full angle after 0.2 s.
		if (m_TurningTime >= 0.2f)
		{
			m_TurningTime = 0.2f;
		}
		
		// 依時間內插旋轉 = 0°~現在角度
		float inter = Mathf.LerpAngle(0, angle, m_TurningTime / 0.2f);
		
		// 角度轉成旋轉量
		Quaternion rot = Quaternion.Euler(0, inter,0);
		
		// 角色主物件的旋轉 * 角色旋轉量
		rigidbody.MoveRotation(rigidbody.rotation * rot);
	}
}
