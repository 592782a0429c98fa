/*
 * Points a camera at a tracked transform or a fixed point, can orbit it, and uses iTween for
 * scripted moves. Update first re-aims when look-at is on, then orbits if the camera type is
 * RotateAround. DoRotateAround turns both on, while the DoMove methods set the type to None so any
 * orbit stops before the tween runs. m_TargetPos holds the last seen target position and is the
 * aim and orbit point whenever m_Target is null.
 */
using UnityEngine;
using System.Collections;

public class M_PVPCamera : MonoBehaviour
{	
	public enum ENUM_CameraType
	{
		None = 0,
		RotateAround,
	}

	public ENUM_CameraType m_CameraType ;
	
	/// <summary>
	/// 是否為看向sprite的狀態
	/// </summary>
	public bool m_bLookAt;
	
	/// <summary>
	/// 相機
	/// </summary>
	public Camera m_Camera;

	/// <summary>
	/// 看向的sprite
	/// </summary>
	public Transform m_Target;

	/// <summary>
	/// 看向的座標
	/// </summary>
	public Vector3 m_TargetPos;

	/// <summary>
	/// Y軸及Camera所在位置的角度
	/// </summary>	
	public float m_AxisYRelationAngle = 45;

	/// <summary>
	/// 最遠可以放大到多遠
	/// </summary>
	public float m_MaxDistance = 12;

	/// <summary>
	/// 最進可以放到多近 不可超友最近
	/// </summary>
	public float m_MinDistance = 6;

	/// <summary>
	/// 最遠的俯視角
	/// </summary>
	public float m_MaxDistanceAngle = 45;
	
	/// <summary>
	/// 最近的俯視角
	/// </summary>
	public float m_MinDistanceAngle = 40;

	/// <summary>
	/// 縮放速率
	/// </summary>
	public int m_ZoomRate = 100;

	/// <summary>
	/// 縮放阻絕
	/// </summary>
	public float m_ZoomDampening = 5f;

	public Vector3 m_RotateAroundAxis = Vector3.up;
	public float m_RotateAroundSpeed = 1.0f;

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
	
	public void Init()
	{		
		// Replaces any Camera assigned in the inspector with the one on this object; SetFOV writes
		// through this field.
		m_Camera = gameObject.GetComponent<Camera>();
	}

	void Update()
	{
		if(m_bLookAt)
		{
			if(m_Target != null)
			{
				transform.LookAt(m_Target);
				// Caching the position each frame keeps a point to aim at once m_Target becomes
				// null.
				m_TargetPos = m_Target.position;
			}
			else
			{
				transform.LookAt(m_TargetPos);
			}
		}

		switch(m_CameraType)
		{
		case ENUM_CameraType.RotateAround:
			{
				if(m_Target != null)
				{
					// Turns Time.deltaTime times m_RotateAroundSpeed degrees per frame about the
					// world up axis through the target, so DoRotateAround's default speed of 15
					// gives 15 degrees per second.
					transform.RotateAround(  m_Target.position ,
					                         Vector3.up ,
					                         Time.deltaTime * m_RotateAroundSpeed );
				}
				else
				{
					transform.RotateAround(  m_TargetPos ,
					                         Vector3.up ,
					                         Time.deltaTime * m_RotateAroundSpeed );
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// 設定要看的目標
	/// </summary>
	public void SetLookAtTarget(Transform Target)
	{
		// A null target switches look-at off but leaves m_TargetPos as it was.
		if(Target == null)
		{
			m_bLookAt = false;
			m_Target = null;
			return;
		}
		
		m_Target = Target;
		m_TargetPos = m_Target.position;
		
		transform.LookAt(m_TargetPos);
		
		m_bLookAt = true;
	}

	/// <summary>
	/// 位移Camera
	/// </summary>	
	public void SetPos(Vector3 Pos)
	{
		gameObject.transform.position = Pos;			
	}

	/// <summary>
	/// 設定攝影機Y值的位置
	/// </summary>	
	public void SetPosY(float PosY)
	{
		gameObject.transform.position = new Vector3( gameObject.transform.position.x , PosY ,gameObject.transform.position.z);
	}

	public void SetFOV(int value)
	{			
		m_Camera.fieldOfView = value;
	}

	#region iTween
	/// <summary>
	/// 移動攝影機到指定位置
	/// </summary>	
	public void DoMoveTo(Vector3 EndPos, float Duration)
	{
		//暫停其他移動模式
		m_CameraType = ENUM_CameraType.None ;

		iTween.MoveTo( this.gameObject ,
		              	  iTween.Hash( "position",EndPos,
		            			  	  "time",		  Duration));
	}

	/// <summary>
	/// 沿路徑移動攝影機
	/// </summary>	
	public void DoMoveToPath(Vector3[] PathPos, float Speed)
	{
		//暫停其他移動模式
		m_CameraType = ENUM_CameraType.None ;

		// Speed is given instead of time, so the total duration depends on the path length, and
		// linear easing keeps the rate even.
		Hashtable obj = new Hashtable ();
		obj.Add ("path" , PathPos);
		obj.Add ("easeType" , iTween.EaseType.linear);
		obj.Add ("speed" , Speed);
		obj.Add ("movetopath" , true);
		obj.Add ("orienttopath" , false);
		iTween.MoveTo(gameObject, obj);
	}

	#endregion

	/// <summary>
	/// 扣住某個人左右旋轉
	/// </summary>
	/// <param name="speed">環繞速度</param>
	public void	DoRotateAround( Transform target , Vector3 axis ,float speed = 15f)
	{							
		// SetLookAtTarget runs first, so a null target turns look-at off while the orbit still
		// circles the cached m_TargetPos.
		SetLookAtTarget(target);
		m_RotateAroundAxis = axis;
		m_RotateAroundSpeed = speed;
		m_CameraType = ENUM_CameraType.RotateAround;
	}
	
}
