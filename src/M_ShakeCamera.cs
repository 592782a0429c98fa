/*
 * Jitters the object's position for a short time. BeginShakeCamera arms a 0.15-second timer, and
 * LateUpdate adds a new random offset each frame until the timer runs out or StopShakeCamera
 * zeroes it.
 */
using UnityEngine;

public class M_ShakeCamera : MonoBehaviour
{
	/// <summary>
	/// 抖動時間
	/// </summary>
	private float m_ShakeTime;
		
	/// <summary>
	/// 抖動位移
	/// </summary>
	private Vector3 m_ShakeOffset = Vector3.zero;	
		
	/// <summary>
	/// 抖動量
	/// </summary>
	private Vector3 m_ShakeAmount = Vector3.zero;		
				
	void Start()
	{		

	}		
	
	void OnEnable()
	{

		
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the offset lands on top of positions that other
	/// scripts set this frame.
	/// </summary>
	void LateUpdate()
	{
		Update_ShakeCamer();
	}	

	/// <summary>
	/// 抖動畫面
	/// </summary>
	public void Update_ShakeCamer()
	{
		if (m_ShakeTime <= 0.0f) 
		{
			return;
		}
		
		//減去單位時間
		m_ShakeTime -= Time.deltaTime;

		//Time到了
		if(m_ShakeTime <= 0f)
		{
			m_ShakeTime = 0f;
			m_ShakeOffset = Vector3.zero;	
			return;
		}
		
		// The offset lies within a sphere of radius m_ShakeAmount.x, which BeginShakeCamera sets
		// to 0.1.
		m_ShakeOffset = Random.insideUnitSphere * m_ShakeAmount.x;

		transform.position += m_ShakeOffset;
	}	
	
	#region ShakeCamera

	/// <summary>
	/// 開始抖動畫面
	/// </summary>
	public void BeginShakeCamera()
	{
		
		m_ShakeTime = 0.15f;	
		
		m_ShakeOffset = Vector3.zero;		
		
		m_ShakeAmount = new Vector3( 0.1f ,
		                             0.1f ,
		                             0.1f );
						
	}
	
	/// <summary>
	/// 取消抖動
	/// </summary>
	public void StopShakeCamera()
	{
		m_ShakeTime = 0;
	}
	
	#endregion
	
	
}
