/*
 * Sets up an explosion magic sprite whose ring size is driven from outside through SetRingDist.
 * SetGraphic resets the ring distance, spawns the shot and bullet effects, and positions and
 * orients the object. It then adds an optional debug circle of unit radius, which follows the
 * parent's scale. Hits from a target sprite or an animation event both end in CreateAllHitEffect.
 */
using UnityEngine;

public class C_MagicObjSprite_Explode : C_MagicObjSprite
{
	const string SKILL_PREFAB_PATH	= "Characters/Magic/Explode";

	S_MagicObjGraphic_Explode	m_Graphic_Explode;
	float						m_NowRingDist;

	M_Circle2D					m_DebugCircle2D;
	

	
	
	public C_MagicObjSprite_Explode(int MagicObjID)
		:base(MagicObjID)
	{

	}
	
	public override void SetGraphic(S_MagicObjGraphic MagicObjGraphic)
	{
		Initial(MagicObjGraphic,"MagicObjExplode");
		
		m_Graphic_Explode	= MagicObjGraphic as S_MagicObjGraphic_Explode;

		if(m_Graphic_Explode == null)
		{
			return;
		}	

		// The ring distance is reset before any positioning, so a reused setup starts from a
		// collapsed ring.
		m_NowRingDist				= 0;
		
		CreateShutEffect(true);
		CreateBulletEffect(true);


		SetPosition(MagicObjGraphic.Position);
		SetDirection(MagicObjGraphic.Direction );
		
		// The debug circle is created after positioning, and it is parented so that it inherits
		// later ring scaling.
		CreateDebugObj();

	}

	void  CreateDebugObj()
	{
		if(C_MagicObjSprite.ShowDebugObj == false)
		{
			Project1App_DebugSetting DebugSetting = Project1App.instance.GetDebugSetting();
			
			if(DebugSetting == null || !DebugSetting.MagicSetting.MagicDebugObj)
				return;
		}

		GameObject SkillPrefab	= Resources.Load(DEBUG_PREFAB_COLLISION_RANGE) as GameObject;
		if( SkillPrefab == null )
		{
			return;
		}			
		
		GameObject ObjSkill	= Object.Instantiate( SkillPrefab ) as GameObject ;
		ObjSkill.name		= "Debug_Explode";
		ObjSkill.transform.parent  = m_MagicGameObject.transform;

		ObjSkill.transform.localPosition	= new Vector3(0,0.5f,0);

		m_DebugCircle2D = ObjSkill.gameObject.GetComponent<M_Circle2D>();
		if(m_DebugCircle2D == null)
		{
			Debug.LogWarning("C_MagicObjSprite_Explode.CreateDebugObj時無法取得M_Circle2D");
		}
		else
			m_DebugCircle2D.Radius	= 1.0f;
	}

	public void SetRingDist(float RingDist)
	{
		m_NowRingDist = RingDist;
		// X and Z scale by the ring distance while Y is set to 0, flattening the object onto the
		// ground. For example, a RingDist of 3 gives a scale of (3, 0, 3).
		m_MagicGameObject.transform.localScale = new Vector3(m_NowRingDist,0,m_NowRingDist);
	} 
	
	public override void AttackMagicObject(C_MagicObjSprite_Role TargetSprite)
	{
		if(TargetSprite == null)
			return;
		
		AnimEventParam	Param	= new AnimEventParam(TargetSprite.GetCreatorGameObjID() );
		
		AnimEventTrigger_AttackMagicObject( Param );
	}

	public override void AnimEventTrigger_AttackMagicObject(AnimEventParam Param)
	{
		if(Param == null)
			return;
		
		CreateAllHitEffect(Param.TargetGameObjectSpriteID);
	}
	
	public override void KillMagicObject(C_MagicObjSprite_Role TargetSprite)
	{
	}
}
