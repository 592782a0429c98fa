/*
 * Sets up a bullet-type magic sprite from its graphic data: it spawns the shot and bullet effects
 * and, when debugging is enabled, a debug shape. For fan-shaped bullets it keeps widening the
 * object as it travels. SetGraphic must run before SetPosition, because SetPosition reads the
 * graphic data that SetGraphic stores. A direct attack on a target and an animation event both end
 * in CreateAllHitEffect.
 */
using UnityEngine;

public class C_MagicObjSprite_Bullet : C_MagicObjSprite
{
	const string SKILL_PREFAB_PATH	= "Characters/magic/MultiBullet";

	S_MagicObjGraphic_Bullet	m_Graphic_Bullet;
	M_Moon2D					m_DebugMoon2;
	float						m_MoveDist;

	public C_MagicObjSprite_Bullet(int MagicObjID)
		:base(MagicObjID)
	{

	}
	
	public override void SetGraphic(S_MagicObjGraphic MagicObjGraphic)
	{
		Initial(MagicObjGraphic,"MagicObjBullet");
		
		m_Graphic_Bullet	= MagicObjGraphic as S_MagicObjGraphic_Bullet;

		if(m_Graphic_Bullet == null)
		{
			return;
		}	


		// The cut-in is shown only for the first bullet of a volley. For example, BulletIndex 0
		// shows it and BulletIndex 2 does not.
		bool ShowCutIn = true;
		if ( m_Graphic_Bullet.BulletIndex != 0 ) {
			ShowCutIn = false;
		}
		CreateShutEffect(ShowCutIn);
		CreateBulletEffect(true);
		CreateDebugObj();

		// This calls the base SetPosition directly, so the fan-widening override does not run
		// during setup and m_MoveDist stays 0.
		base.SetPosition(MagicObjGraphic.Position);
		SetDirection(MagicObjGraphic.Direction );
		// Uniform scale by the collision radius gives a child shape of unit size a world size
		// equal to that radius.
		m_MagicGameObject.transform.localScale = new Vector3(m_Graphic_Bullet.CollisionRadius,
		                                                   m_Graphic_Bullet.CollisionRadius,
		                                                   m_Graphic_Bullet.CollisionRadius);
	}

	void  CreateDebugObj()
	{
		// When the static flag is true the debug object is always built. Otherwise the app's debug
		// setting must exist and have MagicDebugObj enabled.
		if(C_MagicObjSprite.ShowDebugObj == false)
		{
			Project1App_DebugSetting DebugSetting = Project1App.instance.GetDebugSetting();
			
			if(DebugSetting == null || !DebugSetting.MagicSetting.MagicDebugObj)
				return;
		}
		
		switch (m_Graphic_Bullet.emMagicShape )
		{
		// The moon gizmo starts with radius 0. SetPosition later updates that radius as the
		// bullet's travel distance grows.
		case ENUM_MagicShape.Fan:
		{
			GameObject SkillPrefab	= Resources.Load("Characters/Magic/Debug_Moon2D") as GameObject;
			if( SkillPrefab == null )
			{
				return;
			}			

			GameObject ObjSkill	= Object.Instantiate( SkillPrefab ) as GameObject ;
			ObjSkill.name		= "Debug_Moon";
			ObjSkill.transform.parent  = m_MagicGameObject.transform;
			
			ObjSkill.transform.localPosition	= new Vector3(0,0,0);
			
			m_DebugMoon2 = ObjSkill.gameObject.GetComponent<M_Moon2D>();
			if(m_DebugMoon2 == null)
			{
				Debug.LogWarning("C_MagicObjSprite_Bullet.CreateDebugObj時無法取得.M_Moon2D");
				return;
			}
			m_DebugMoon2.Degree	= m_Graphic_Bullet.Shape_Angle;
			m_DebugMoon2.Radius	= 0;
			m_DebugMoon2.MoonWidth = m_Graphic_Bullet.CollisionRadius;
		}
			break;
		// The circle radius is 1 because the parent's scale, set from CollisionRadius, supplies
		// the actual size.
		case ENUM_MagicShape.Circle:
		{
			GameObject SkillPrefab	= Resources.Load(DEBUG_PREFAB_COLLISION_RANGE) as GameObject;
			if( SkillPrefab == null )
			{
				return;
			}
			

			
			GameObject ObjSkill	= Object.Instantiate( SkillPrefab ) as GameObject ;
			ObjSkill.name	= "DebugRange_Circle2D";
			ObjSkill.transform.parent  = m_MagicGameObject.transform;
			
			M_Circle2D Circle2D = ObjSkill.gameObject.GetComponent<M_Circle2D>();
			if(Circle2D == null)
			{
				Debug.LogWarning("CreateDebugObj時無法取得M_Circle2D");
			}
			else
				Circle2D.Radius = 1.0f;
		}
		break;
		}
		
		
	}

	public override void SetPosition(Vector3 Position) 
	{
		// The old position is captured before the base call moves the object, so that the distance
		// of this step can be measured.
		Vector3 OldPos		= m_MagicGameObject.transform.position;
		base.SetPosition(Position);	

		if(m_Graphic_Bullet.emMagicShape != ENUM_MagicShape.Fan)
			return;

		float		Dist	= Vector3.Distance(OldPos,m_MagicGameObject.transform.position);

		// Distance accumulates over every call. For example, steps of 1 and then 0.5 give
		// m_MoveDist 1.5.
		m_MoveDist			= m_MoveDist + Dist;

		// Half the fan angle, converted to radians. For example, a Shape_Angle of 90 gives 45°,
		// about 0.785 rad.
		float		Angle	= m_Graphic_Bullet.Shape_Angle/2.0f * Mathf.Deg2Rad;
		
		
		float		x1,y1, x2,y2;
		VectorTool.GetXY_InCycleWithAngle(-Angle,m_MoveDist,out x1,out y1);
		VectorTool.GetXY_InCycleWithAngle( Angle,m_MoveDist,out x2,out y2);

		
		
		Vector2	LeftPos		= new Vector2(x1,y1);
		Vector2	RightPos	= new Vector2(x2,y2);
		
		// Len is half the gap between the points at minus and plus half the angle at the travelled
		// distance. It sets the object's uniform scale, so the fan widens as the bullet moves out.
		float			Len	= Vector2.Distance(LeftPos,RightPos)/2.0f;

		m_MagicGameObject.transform.localScale = new Vector3(Len,Len,Len);

		if(m_DebugMoon2 != null)
		{
			m_DebugMoon2.Degree = m_Graphic_Bullet.Shape_Angle;
			m_DebugMoon2.Radius = m_MoveDist;
			m_DebugMoon2.MoonWidth =m_Graphic_Bullet.CollisionRadius;
		}
	}

	public override void AttackMagicObject(C_MagicObjSprite_Role TargetSprite)
	{
		if(TargetSprite == null)
			return;

		// The target is reduced to its creator's object ID, and the same path an animation event
		// would take is reused.
		AnimEventParam	Param	= new AnimEventParam(TargetSprite.GetCreatorGameObjID() );

		AnimEventTrigger_AttackMagicObject( Param );
	}
	
	public override void AnimEventTrigger_AttackMagicObject(AnimEventParam Param)
	{
		if(Param == null)
			return;

		CreateAllHitEffect(Param.TargetGameObjectSpriteID);
	}
	
	/// <summary>
	/// Bullets take no action when killing a target.
	/// </summary>
	public override void KillMagicObject(C_MagicObjSprite_Role TargetSprite)
	{
	}
}
