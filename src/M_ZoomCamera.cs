/*
 * Keeps the camera at an offset above Target at a set yaw. The mouse wheel scales that offset
 * between a near and a far vector, and a timed effect holds the near view and then eases back out.
 * Init builds both vectors and places the camera. Each Update applies the wheel zoom and then the
 * effect, which overwrites the position while it runs. Both paths aim at the target's pivot plus
 * half its capsule height.
 */
using UnityEngine;

/// <summary>
/// 滑鼠縮放的Camera
/// </summary>
public class M_ZoomCamera : MonoBehaviour
{

	/// <summary>
	/// 注視的Sprite
	/// </summary>
	public Transform Target;

	/// <summary>
	/// Y軸及Camera所在位置的角度
	/// </summary>	
	public float AxisYRelationAngle = 45;

	/// <summary>
	/// 最遠可以放大到多遠
	/// </summary>
	public float MaxDistance = 12;

	/// <summary>
	/// 最進可以放到多近 不可超友最近
	/// </summary>
	public float MinDistance = 6;

	/// <summary>
	/// 最遠的俯視角
	/// </summary>
	public float MaxDistanceAngle = 45;
	
	/// <summary>
	/// 最近的俯視角
	/// </summary>
	public float MinDistanceAngle = 40;

	/// <summary>
	/// 縮放速率
	/// </summary>
	public int ZoomRate = 100;

	/// <summary>
	/// 縮放阻絕
	/// </summary>
	public float ZoomDampening = 5f;


	private Vector3 m_MaxDistanceVector3;
	private Vector3 m_MinDistanceVector3;
	private Vector3 m_DistanceV;
	private Vector3 m_CurrentV;

	private Vector3 m_OfferLookAt;

	private float m_MaxZoomInOutTime;
	private float m_MaxZoomInOutTime_half;

	private float m_NowZoomeInOutTime;

	void Start()
	{		
		Init();	
	}
	
	void OnEnable()
	{
		
	}

	public void Init()
	{						
		//練習要看目標
		if(Target == null)
		{
			Debug.LogWarning("M_ZoomCamera 沒有設定Target");
			return;
		}


		// For a capsule collider of height 2, the aim point sits 1 unit above the pivot; other
		// colliders keep a zero offset.
		if(Target.collider is CapsuleCollider)
		{
			m_OfferLookAt = new Vector3( 0f ,
			                             (Target.collider as CapsuleCollider).height /2f ,
			                              0f);
		}

		m_MaxDistanceVector3 = ComputeDistance( MaxDistanceAngle , MaxDistance  );		
		m_MinDistanceVector3 = ComputeDistance( MinDistanceAngle , MinDistance );

		m_DistanceV   = m_MaxDistanceVector3;
		m_CurrentV    = m_MaxDistanceVector3;	
		
		Vector3 DesCamera = Target.position + m_OfferLookAt + m_CurrentV;			
		
		transform.position = DesCamera;
				
		// The wheel zoom runs once here from Init, then every frame from Update before the timed zoom effect.
		ComputeCameraDistance_ForMouseScrollWheel();
	}

	/// <summary>
	/// 計算向量
	/// </summary>
	private Vector3 ComputeDistance( float angle , float distance )
	{
		// Negative pitch lifts the vector. With 45 degrees and 12 units, it rises about 8.49 and
		// reaches 8.49 horizontally toward yaw AxisYRelationAngle.
		Quaternion rotation = Quaternion.Euler( -angle , AxisYRelationAngle , 0);
		return rotation * Vector3.forward * distance;

	}

	void Update()
	{
		ComputeCameraDistance_ForMouseScrollWheel();
		ComputeCameraDistance_ForZoomEffect();
	}

	#region 滑鼠滾輪縮放
	/// <summary>
	/// Scales the offset by 1 - y*dt*ZoomRate. A wheel value of 0.1 at 0.02 s with rate 100 gives
	/// 0.8, which brings the camera 20% closer.
	/// </summary>
	private void ComputeCameraDistance_ForMouseScrollWheel()
	{
		//滑鼠移動值
		float y = Input.GetAxis("Mouse ScrollWheel");				
		
		//計算距離		
		m_DistanceV -= ( y * Time.deltaTime * ZoomRate * m_DistanceV );
				
		// Clamping by length swaps in the whole limit vector, so the pitch also jumps to that
		// limit's angle.
		if(m_DistanceV.sqrMagnitude < m_MinDistanceVector3.sqrMagnitude)
		{
			m_DistanceV = m_MinDistanceVector3;			
		}		
		else if(m_DistanceV.sqrMagnitude > m_MaxDistanceVector3.sqrMagnitude)
		{
			m_DistanceV = m_MaxDistanceVector3;
		}		
		
		// With the default dampening of 5, each frame moves 5*dt of the remaining way, so the zoom
		// eases in over several frames.
		m_CurrentV = Vector3.Slerp(m_CurrentV, m_DistanceV, Time.deltaTime * ZoomDampening);
		
		
		if(Target == null)	return;
		
		Vector3 DesCamera = Target.position + m_OfferLookAt + m_CurrentV;
				
		transform.position = DesCamera;							
		transform.LookAt( Target.position + m_OfferLookAt );  
	}
	
	#endregion

	#region 攝影機特效
	/// <summary>
	/// 開啟攝影機縮放效果
	/// </summary>
	/// <param name="fMaxTime">
	/// 最大時間
	/// </param>
	/// <param name="SlowMotion">
	/// 慢動作的時間倍率
	/// </param>
	public void BeginCameraZoomInOut( float fMaxTime ,float SlowMotion)
	{		
		m_MaxZoomInOutTime = fMaxTime;
		
		m_MaxZoomInOutTime_half = fMaxTime /2f;
		
		// Time.deltaTime is scaled as well, so a SlowMotion of 0.5 makes the near hold last twice
		// as long in real time.
		m_NowZoomeInOutTime = 0;
		
		//慢動作
		Time.timeScale = SlowMotion;		
	}
	
	/// <summary>
	/// 提前停止攝影機縮放效果
	/// </summary>
	public void StopCameraZoomInOut()
	{				
		// Pushing the elapsed time past the end makes the immediate call below take the finish
		// branch, which restores the far view and the time scale.
		m_NowZoomeInOutTime = m_MaxZoomInOutTime + 1f;
		
		ComputeCameraDistance_ForZoomEffect();				
	}
	
	/// <summary>
	/// 根據攝影機特效的狀態 計算攝影機特效的偏移距離
	/// </summary>
	private void ComputeCameraDistance_ForZoomEffect()
	{				
		if(m_MaxZoomInOutTime <= 0)
		{
			return;
		}
		
		//紀錄已經過的攝影機特效時間
		m_NowZoomeInOutTime += Time.deltaTime;
		
		//Time時間到
		if( m_NowZoomeInOutTime > m_MaxZoomInOutTime)
		{
			m_MaxZoomInOutTime = 0;
			m_CurrentV = m_MaxDistanceVector3;
			
			m_NowZoomeInOutTime = 0;
			
			//關閉慢動作
			Time.timeScale = 1;
						
		}
		else if( m_NowZoomeInOutTime < m_MaxZoomInOutTime_half)
		{						
			m_CurrentV = m_MinDistanceVector3;
		}
		else
		{
			// With fMaxTime 2, the first second holds the near vector; at 1.5 s Rate is 0.5,
			// halfway back to the far vector.
			float Rate = ( m_NowZoomeInOutTime - m_MaxZoomInOutTime_half) / m_MaxZoomInOutTime_half;				
			
			m_CurrentV = Vector3.Lerp( m_MinDistanceVector3 , m_MaxDistanceVector3 , Rate);			
			
			//關閉慢動作
			Time.timeScale = 1;						
		}
		
		//開始轉鏡頭
		if(Target == null) return;
		
		Vector3 DesCamera = Target.position + m_OfferLookAt + m_CurrentV;
		
		transform.position = DesCamera;			
		transform.LookAt( Target.position + m_OfferLookAt );  
		

	}
	
	
	#endregion
}
