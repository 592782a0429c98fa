/*
 * Keeps a follower in a formation slot around a leading sprite. InitPetWeaponcontroller picks the
 * leader by ID and a slot index. Each Update turns the leader's heading into a Y rotation, rotates
 * that slot's offset from a shared table by it, adds the leader's position, and steers the motor
 * toward the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class M_PetWeaponController : M_Controller
{
		
	private Vector3 m_Target;

	private Vector3 m_Direction;


	/// <summary>
	/// 寵物專用 LazyFollow的目標
	/// </summary>
	private GameObjectSprite m_FollowGameObj;
	
	/// <summary>
	/// 寵物專用 LazyFollow的位置Index
	/// </summary>
	private int m_FollowPosIndex;

	
	/// <summary>
	/// 由外部初始化
	/// </summary>
	public void InitPetWeaponcontroller( int FollowGameObjID , int FollowPosIndex )
	{
		m_FollowGameObj =  Project1App.instance.GameObjSystem.GetGameObjectSpriteByID( FollowGameObjID ) ;
		
		// An ID of -1 leaves no leader and logs no warning; Update then returns at once.
		if(m_FollowGameObj == null && FollowGameObjID != -1)
		{
			Debug.LogWarning
				("M_PetWeaponController.InitPetWeaponcontroller:無法取得要跟隨的目標["+FollowGameObjID+"]");
		}
		
		m_FollowPosIndex = FollowPosIndex;
	}

	/// <summary>
	/// Static, so the first Start fills one slot table that every instance shares.
	/// </summary>
	static List<Vector3> m_FollowPos = null ;

	void Start()
	{		
		if(m_FollowPos == null)
		{
			m_FollowPos = new List<Vector3>();

			ClientGameObjSystem.GetFollowPos_ForHero(m_FollowPos);
			
			if(m_FollowPos.Count < 3)
			{
				Debug.LogWarning("取得的站位的數量不足3個目前取得["+m_FollowPos.Count+"]");
			}
		}
		
		m_Motor.movementDirection    = Vector3.zero;
		m_Motor.facingDirection      = Vector3.zero;

		m_Target    =  m_Character.transform.position;
		m_Direction =  m_Character.transform.forward;
	} 
		

	
	void Update()
	{			
		//+++ 找尋要跟隨的目標
		if(m_FollowGameObj == null)	return ;
		
		// An out-of-range slot, including any index when the table is empty, returns before the
		// motor is touched, so it keeps its last directions.
		if(m_FollowPosIndex < 0 || m_FollowPosIndex >= m_FollowPos.Count) return ;
		
		//要跟隨的人群在那
		Vector3 FollowPos = m_FollowGameObj.GetPosition();
		
		//要跟隨的人群的方向
		Vector3 FollowDirection = m_FollowGameObj.GetDirection();
		
		//建立模版 來轉換方向
		Vector3 Template = m_FollowPos[m_FollowPosIndex];

		//轉換站位座標
		TransferPos( ref Template , FollowPos , FollowDirection );

		//移動該物件	
		m_Target =  Template;
		m_Direction = FollowDirection;
		//--- 找尋要跟隨的目標		

		//***** 移動物件
		Vector3 offset = m_Target - m_Character.transform.position;
		
		if(offset.sqrMagnitude > 1f)
		{
			offset.Normalize();
		}
		
		if(offset.sqrMagnitude < 0.1)
		{
			m_Motor.movementDirection = Vector3.zero;
		}
		else
		{
			m_Motor.movementDirection = offset;
		}
		
		m_Motor.facingDirection =  m_Direction;
		//------
	}


	private void TransferPos(ref Vector3 ReturnPos ,  Vector3 TargetPos , Vector3 TargetDir)
	{
		
		//取得目標方向的角度	
		float Angle = VectorTool.HorizontalAngle(TargetDir);
		
		//转换常量为四元数;
		Quaternion Rorate = Quaternion.Euler(0, Angle, 0);
				
		// Example: if the angle is 90, slot offset (1,0,-2) becomes (-2,0,-1) before the leader's
		// position is added.
		ReturnPos = Rorate * ReturnPos ;
												
		ReturnPos = ReturnPos + TargetPos;
	}

	/// <summary>
	/// Empty because Update recomputes the target from the leader every frame.
	/// </summary>
	public override void MoveTo(Vector3 Target , Vector3 Direction)
	{
	
	}
	
	public override void SetPosition(Vector3 Target , Vector3 Direction)
	{
		m_Character.transform.position = Target;
		
		m_Target    = Target;
		m_Direction = Direction;		
	}
}
