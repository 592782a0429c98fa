/*
 * Moves a projectile magic object across the XZ plane, damages the enemies it touches and spreads
 * multi-bullet volleys. Initial checks and clamps the create parameters, falling back to a
 * built-in set when iDamage is -999999. It then picks the start point, builds a list of direction
 * vectors and sets the moving object along the first one. When BulletIndex is 0 it also casts one
 * delayed copy per remaining direction through the shared magic system. Each tick, Update advances
 * the bullet and adds up distance travelled. DoMagicRule then tests collisions, reports each
 * target once, applies piercing and, for tracking bullets, picks the point that the next Update
 * steers toward.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_MagicObj_Bullet : C_MagicObj
{
	//---------------------------------------------------------
	protected Vector3 			m_TrackTarget;
	//---------------------------------------------------------
	protected Vector3	 			m_StartPos;
	/// <summary>
	/// Distance moved since Initial; it drives the sliding fan window in Update, and fan collision
	/// in DoMagicRule waits until it passes 2.
	/// </summary>
	protected float		 			m_NowDistance;
	protected S_MagicObjCreateParam_Bullet	m_BulletCreateParam;
	/// <summary>
	/// Built only when Shape is Fan; otherwise it stays null and collision uses the circle test.
	/// </summary>
	protected C_MagicShape_Fan  		m_MagicShape_Moon;		
	/// <summary>
	/// Starts at 1 and drops by 0.1 on each pierced hit; when it falls to zero or below, the pierce
	/// is cancelled and the bullet is deleted.
	/// </summary>
	protected float		 			m_NowDmgRate;	
	//---------------------------------------------------------
	public  C_MagicObj_Bullet() // 建構式
	{
		m_emType = ENUM_MagicObjType.Bullet;
	}
	//---------------------------------------------------------
	public override bool Initial( C_MagicObj pCaster , float Target_X , float Target_Z , S_MagicObjCreateParam pCreateParam)
	{
		if (pCaster==null || pCreateParam==null)
			return false;

		if (pCreateParam.emType != ENUM_MagicObjType.Bullet)
			return false;

		S_MagicObjCreateParam_Bullet pReadCreateParam = pCreateParam as S_MagicObjCreateParam_Bullet;

		m_CreatorMagicObjID = pCaster.GetMagicObjID();
		// In this branch the caller's parameter object itself is kept, so the clamps below and
		// PunctureCount-- in DoMagicRule write into that same object.
		if(pReadCreateParam.iDamage!=-999999)
		{
			m_BulletCreateParam= pReadCreateParam;
		}
		else
		{
 
			Debug.LogWarning("C_MagicObj_Bullet初始時沒有指定正確的參數pReadCreateParam.iDamage["+ pReadCreateParam.iDamage+"],使用預設的法術參數");
			m_BulletCreateParam= new S_MagicObjCreateParam_Bullet();
			m_BulletCreateParam.iDamage = 100;
			m_BulletCreateParam.Start_X = 0;
			m_BulletCreateParam.Start_Z = 0;
			m_BulletCreateParam.BulletIndex = 0;
			m_BulletCreateParam.Speed = 5;
			m_BulletCreateParam.MaxDistance = 5;
			m_BulletCreateParam.TrackBullet = false;
			m_BulletCreateParam.BulletCounts= 1;
			m_BulletCreateParam.DiffAngle_Begin = 0;
			m_BulletCreateParam.DiffAngle_End = 0;
			m_BulletCreateParam.MaxTurnAngle =0;
			m_BulletCreateParam.Shape = ENUM_MagicShape.Circle;
			m_BulletCreateParam.Shape_CollisionSize = 0.5f;
			m_BulletCreateParam.Shape_Angle = 0;
			m_BulletCreateParam.PunctureRate = 0;
			m_BulletCreateParam.PunctureCount = 0;
		}

		m_NowDmgRate =1;


		m_StartPos= new Vector3(0,0,0);
		// A start of exactly (0,0) means "use the caster's position"; any other value is taken as
		// a world XZ point.
		if (m_BulletCreateParam.Start_X == 0 && m_BulletCreateParam.Start_Z == 0 )
		{
			m_StartPos = pCaster.GetPosition();
		}
		else
		{
			m_StartPos = new Vector3(m_BulletCreateParam.Start_X,0,m_BulletCreateParam.Start_Z);
		}

		// A tracking bullet with no turn limit gets 360 as its MaxTurnAngle.
		if(m_BulletCreateParam.TrackBullet && m_BulletCreateParam.MaxTurnAngle<=0)
		{
			Debug.LogWarning("追蹤彈沒有設定Track Angle");
			m_BulletCreateParam.MaxTurnAngle = 360;
		}

		SetCreateParam(m_BulletCreateParam);
	

	
		m_NowDistance = 0;



		if(m_BulletCreateParam.Shape_CollisionSize<=0)
		{
			Debug.LogWarning("C_MagicObj_Bullet初始錯誤,沒有指定正常的子彈大小["+ m_BulletCreateParam.Shape_CollisionSize + "] WeaponSkillID["+m_BulletCreateParam.pWeaponSkillTmp.GUID+"]");
			m_BulletCreateParam.Shape_CollisionSize = 1;
		}

		if(m_BulletCreateParam.BulletCounts<=0)
		{
			Debug.LogWarning("C_MagicObj_Bullet初始錯誤,沒有指定正常的子彈數量["+ m_BulletCreateParam.BulletCounts + "] WeaponSkillID["+m_BulletCreateParam.pWeaponSkillTmp.GUID+"]");
			m_BulletCreateParam.BulletCounts= 1;
		}
		// A volley of two or more needs a spread angle, so 15 is used when none is given.
		if(m_BulletCreateParam.BulletCounts>=2 && m_BulletCreateParam.DiffAngle_Begin<=0)
		{
			Debug.LogWarning("C_MagicObj_Bullet初始錯誤,沒有指定正常的子彈之間的夾角["+ m_BulletCreateParam.DiffAngle_Begin + "] WeaponSkillID["+m_BulletCreateParam.pWeaponSkillTmp.GUID+"]");
			m_BulletCreateParam.DiffAngle_Begin = 15;
		}



		// Y is dropped so the aim vector and every derived direction lie in the XZ plane.
		Vector3 pStartPos = new Vector3(m_StartPos.x,0,m_StartPos.z);
		Vector3 pTargetPos=new Vector3(Target_X,0,Target_Z);

		Vector3 vDirection=pTargetPos-pStartPos;

		List<Vector3> pDirList =new List<Vector3>();

		

		// Only bullet 0 builds the spread; copies arrive already aimed at their own direction
		// point, so they fly the straight vector.
		if(m_BulletCreateParam.BulletIndex==0)
		{
		
		  // A positive DiffAngle_End chooses random angles between Begin and End; otherwise
		  // directions are spaced by DiffAngle_Begin.
		  if(m_BulletCreateParam.DiffAngle_End>0)		//有設定範圍游亂數
			{


				// When End is not above Begin, End is raised to Begin, so the random range
				// collapses to one value.
				if(m_BulletCreateParam.DiffAngle_End<=m_BulletCreateParam.DiffAngle_Begin)
				{
						Debug.LogWarning("法術有設定亂數決定多顆子彈發射時的角度,但是開始的角度["+m_BulletCreateParam.DiffAngle_Begin+"]小於結束的角度["+m_BulletCreateParam.DiffAngle_End+"]");
						m_BulletCreateParam.DiffAngle_End = m_BulletCreateParam.DiffAngle_Begin;
				}
				C_MagicSysTools.GetRandDirectionVector_ForMultiBullet(vDirection,
							                                              m_BulletCreateParam.BulletCounts,
							                                              m_BulletCreateParam.DiffAngle_Begin,
							                                              m_BulletCreateParam.DiffAngle_End,
							                                              pDirList);
			}
			else
			{
						C_MagicSysTools.GetDirectionVector_ForMultiBullet(vDirection,
							                                              m_BulletCreateParam.BulletCounts,
							                                              m_BulletCreateParam.DiffAngle_Begin,
							                                              pDirList);
			}

			// A nonzero MultiBulletOrder reverses the list, which changes both the direction this
			// object takes and the order in which the delayed copies fire.
			if(m_BulletCreateParam.MultiBulletOrder!=0)
			{
				pDirList.Reverse();
			}
		
		}
		else
		{
			pDirList.Add(vDirection);
		}


		int iDirCounts=pDirList.Count;
		// With no direction, initialisation fails and nothing is moved or cast.
		if(iDirCounts==0)
		{
			Debug.LogWarning("MagicObj_Bullet.Initial:無法取得子彈發射出去所需的角色資訊");
			return false;
		}


		// This object flies the first direction; entries 1 and up go to the copies cast at the end
		// of Initial.
		vDirection = pDirList[0];

		// 設定運動狀況
		m_MovingObj.CreateObj(pStartPos, vDirection, m_BulletCreateParam.Speed);

		SetCollisionRadius(m_BulletCreateParam.Shape_CollisionSize);

		// 設定型狀,設定一些checkcollision相關物件
		if (m_BulletCreateParam.Shape == ENUM_MagicShape.Fan)
		{
			if(m_BulletCreateParam.TrackBullet)
			{
				Debug.LogWarning("C_MagicObj_Bullet初始錯誤,扇型子彈不能俱備追蹤功能  WeaponSkillID["+m_BulletCreateParam.pWeaponSkillTmp.GUID+"]" );
				return false;
			}

			if(m_BulletCreateParam.Shape_Angle<=0)
			{
				Debug.LogWarning("C_MagicObj_Bullet初始錯誤,沒有指定正常的角度["+ m_BulletCreateParam.Shape_Angle + "] WeaponSkillID["+m_BulletCreateParam.pWeaponSkillTmp.GUID+"]");
				m_BulletCreateParam.Shape_Angle = 45;
			}
			m_MagicShape_Moon = new C_MagicShape_Fan();

			float fInnerDistance = 0;
			// The fan starts as a band from 0 to the collision size; Update then slides both edges
			// forward with m_NowDistance.
			float fOuterDistance = fInnerDistance + (float)m_BulletCreateParam.Shape_CollisionSize;

			m_MagicShape_Moon.Initial((float)m_BulletCreateParam.Shape_Angle, 
										fOuterDistance, 
										fInnerDistance);
		}

		if(m_BulletCreateParam.BulletIndex==0)
		{
			int BulletIndex=1;
			// Copies get indexes 1 to iDirCounts-1; for example, 3 directions give copies 1 and 2,
			// fired 1 and 2 delay steps later.
			for (int i=1;i<iDirCounts;i++)
			{
				// The direction is a relative vector, so adding the start point turns it into a
				// target point the copy aims at.
				Vector3 vTarget = pDirList[i] + pStartPos;

				
				if (C_MagicObj.m_pMagicSys != null)
				{
					
					S_MagicObjCreateParam_Bullet Bulletparam=new S_MagicObjCreateParam_Bullet();
					Bulletparam.Clone(m_BulletCreateParam);
					// A nonzero index keeps the copy from building its own volley in Initial and
					// from adding a cast effect in GetMagicCastEffect.
					Bulletparam.BulletIndex=BulletIndex++;
					// Each copy waits index times BulletDealyTime longer (ms), e.g. a delay of 200
					// gives 200, 400, 600 for copies 1 to 3.
					Bulletparam.DelayCastTime+= Bulletparam.BulletIndex * m_BulletCreateParam.BulletDealyTime; //射出下一個子彈要延t時間


					// Copies are cast under the creator's ID from this bullet's start point, with
					// the clone holding the values already clamped above.
					C_MagicObj.m_pMagicSys.CastMagic(m_CreatorMagicObjID,
					m_StartPos.x,
					m_StartPos.z,
					vTarget.x,
					vTarget.z,
					Bulletparam	);
				}
			}
		}

		return true;
	}
	//----------------------------------------
	public override void Update(int time_elapsed)
	{
		// Non-tracking bullets just move along their set direction.
		if(!m_BulletCreateParam.TrackBullet)
		{

			float fMove = m_MovingObj.Update(time_elapsed); // 依經過時間,移動物體
			// A tick with no movement returns here, so distance, the position event and the fan
			// window are all left unchanged.
			if (fMove == 0f)
				return;

			m_NowDistance += fMove;

			if (C_MagicObj.m_pEventHandler != null)
				C_MagicObj.m_pEventHandler.OnEvent_UpdateMagicObj_Position(m_MagicObjID);

		}
		else
		{

			if(m_TrackTarget == Vector3.zero)
			{
				m_TrackTarget =  GetDirection()*10+GetPosition();
			}

			// Moves toward m_TrackTarget with turning capped by MaxTurnAngle.
			float fMove = m_MovingObj.Update_ForMagicObj_MultiBall(time_elapsed,m_TrackTarget,m_BulletCreateParam.MaxTurnAngle); // 依經過時間,移動物體
			if (fMove == 0f)
				return;

			m_NowDistance += fMove;

			if (C_MagicObj.m_pEventHandler != null)
				C_MagicObj.m_pEventHandler.OnEvent_UpdateMagicObj_Position(m_MagicObjID);
		}

		if (m_BulletCreateParam.Shape == ENUM_MagicShape.Fan)
		{
			if (m_MagicShape_Moon != null)
			{
				// Outer edge is distance plus size and inner edge is distance; for example,
				// distance 3 and size 1 give a band from 3 to 4.
				m_MagicShape_Moon.SetDistance(m_NowDistance + m_BulletCreateParam.Shape_CollisionSize, m_NowDistance);
			}
		}
		
	}
	//---------------------------------------
	public override void	AfterUpdate( ) // 在所有的魔法物件更新之後
	{

	}
	//---------------------------------------
	public override void DoMagicRule(List<C_MagicObj> pMagicObjs) // 碰撞判定/進行產生攻擊效果/產生新的魔法物件
	{
		// A bullet already marked for deletion neither hits nor retargets.
		if(GetCanDelete())
			return;
	
		Filter_CanAttackMagicObj(pMagicObjs);	// 將敵魔法物件的清單篩檢1篩選(要是可攻擊對像)

		List<C_MagicObj>	pCollisionTargets	= new List<C_MagicObj>();

		bool bDoFanCheck = false;
		if (m_BulletCreateParam.Shape == ENUM_MagicShape.Fan)
		{

			if (m_MagicShape_Moon != null)
			{
				// 子彈出生2公尺後才需要進行Fan型Shape的碰撞檢驗
				if (m_NowDistance > 2f)
					bDoFanCheck = true;
			}

		}

		// The fan test uses the fixed start point and current direction with the band distances
		// Update last set.
		if (bDoFanCheck)
		{
			m_MagicShape_Moon.CheckCollision(m_StartPos,m_MovingObj.GetDirection(),
						m_CanAttakMagicObj,
						pCollisionTargets);

		}
		else
		{
			foreach(C_MagicObj pTarget in m_CanAttakMagicObj)
			{
				if (CheckCollision(pTarget) == true)
				{
					
					pCollisionTargets.Add(pTarget);
				}
			}
		}


		List<S_MagicSys_AttackInfo>	pAttackTargets = new List<S_MagicSys_AttackInfo>();

		foreach(C_MagicObj pTarget  in pCollisionTargets)
		{
			// 目標已經被攻計過了就不會再被攻擊
			if (InAttackTarget(pTarget.GetMagicObjID()))
				continue;


			// The target is recorded before the attack is built, so later rule passes skip it.
			SetAttackTarge(pTarget.GetMagicObjID());


			S_MagicSys_AttackInfo pAttack = new S_MagicSys_AttackInfo();
			pAttack.Reset();
			pAttack.Target_MagicObjID = pTarget.GetMagicObjID();
			pAttack.DamageInfo = GetMagicDamage(m_BulletCreateParam);
			pAttack.DirectDmg = false;

			pAttackTargets.Add(pAttack);

			m_bHitTarget = true;

			//------------------------------------------------------------

			bool bDelteMoon  = true;

			// PunctureRate is read as a percent; for example, 30 gives a 30% chance per hit while
			// PunctureCount is above zero, and each success uses one count.
			if(m_BulletCreateParam.PunctureCount>0 && Random.value * 100 < m_BulletCreateParam.PunctureRate)
			{
				bDelteMoon  = false;
				m_BulletCreateParam.PunctureCount--;
			}


			if(bDelteMoon==false)
			{
				m_NowDmgRate -= 0.1f;
				if(m_NowDmgRate<=0f)
				{
					m_NowDmgRate =0;
					bDelteMoon  = true;
				}


			}
			

			// Break drops the remaining collisions of this pass, so a bullet that is not piercing
			// damages only the first target in the list.
			if(bDelteMoon==true)
			{
				SetCanDelete(true);
				break;
			}
			
		}



		// The attack event is sent even when the list is empty.
		if (C_MagicObj.m_pEventHandler != null)
			C_MagicObj.m_pEventHandler.OnEvent_AttackInfo(m_MagicObjID,pAttackTargets);
		
		// Only tracking bullets choose a new steering point.
		if(!m_BulletCreateParam.TrackBullet)
			return;
		//------------------------------------------------------------

		List<S_MagicObj_Distance> pSortMagicObjID	= new List<S_MagicObj_Distance>();


		// Sorts attackable objects by distance from the bullet's current position, nearest first.
		C_MagicSysTools.SortMagicObjByDistance(m_CanAttakMagicObj ,pSortMagicObjID, m_MovingObj.GetPosition());

	
		if(pSortMagicObjID.Count==0 || pSortMagicObjID[0].pMagicObj==null)
		{//目前沒有可攻擊的敵人
			// With no enemy the target is direction times MaxDistance, offset from the
			// bullet's position.
			m_TrackTarget =m_MovingObj.GetDirection()*m_BulletCreateParam.MaxDistance+m_MovingObj.GetPosition();
		}
		else
		{
			// The nearest enemy's current position becomes the steering point for the next Update.
			m_TrackTarget= pSortMagicObjID[0].pMagicObj.GetPosition();
		}

	
	}
	//------------------------------------------------------------
	public override void DoClearEmenyBullet(List<C_MagicObj> pMagicObjs)
	{
	
		
	}
	//---------------------------------------------------------
	public override bool CheckCollision(C_MagicObj pTarget)
	{
		// Circle test on the XZ plane with a strict less-than; for example, radii 0.5 and 0.5 hit
		// at 0.9 apart but not at 1.0.
		if (pTarget == null)
			return false;

		// 先只考慮彈道的長度以及有效寬度  無視飛行物體的在Y軸的高度

		Vector3 pObjPos = m_MovingObj.GetPosition(); // 化為2維平面XZ軸
		Vector3 pTargetPos = pTarget.GetPosition(); // 化為2維平面XZ軸

		pObjPos.y = 0;
		pTargetPos.y = 0;

		double distance = Vector3.Distance(pObjPos, pTargetPos);

		if (distance < m_CollisionRadius + pTarget.GetCollisionRadius())
		{
			return true; // 有碰撞!
		}
		
		return false;
	}
	//---------------------------------------------------------
	public  void GetGraphic(S_MagicObjGraphic_Bullet Graphic)
	{
		base.GetGraphic(Graphic);
		Graphic.BulletIndex = m_BulletCreateParam.BulletIndex;
		Graphic.emMagicShape = m_BulletCreateParam.Shape;
		Graphic.Shape_Angle = m_BulletCreateParam.Shape_Angle;
	}
	//---------------------------------------------------------
	public override void	GetMagicCastEffect(List<S_MagicSys_Effect> MagicEffect)
	{
		// Only the first bullet of a volley adds the cast effect, so a volley produces it once.
		if(m_BulletCreateParam.BulletIndex!=0)
			return;
		
		AddMagicEffect_CastMagic(MagicEffect,ENUM_CastNextType.Shut);
	}
	//---------------------------------------------------------
}
