/*
 * Sets up a ground-anchored combat magic sprite: it spawns the shot and bullet effects, an
 * optional debug fan, and positions and orients the object. SetPosition is not overridden here, so
 * positioning is the base behaviour. Hits from a target sprite or an animation event both end in
 * CreateAllHitEffect.
 */
using UnityEngine;

public class C_MagicObjSprite_Combat : C_MagicObjSprite
{
	const string SKILL_PREFAB_PATH	= "Characters/Magic/Debug_Fan2D";
	
	S_MagicObjGraphic_Combat	m_Graphic_Combat;
	
	public C_MagicObjSprite_Combat(int MagicObjID)
		:base(MagicObjID)
	{
		
	}
	
	public override void SetGraphic(S_MagicObjGraphic MagicObjGraphic)
	{
		Initial(MagicObjGraphic,"MagicObjGround");
		
		m_Graphic_Combat	= MagicObjGraphic as S_MagicObjGraphic_Combat;

		if(m_Graphic_Combat == null)
		{
			return;
		}				
		
		CreateShutEffect(true);
		CreateBulletEffect(true);
		CreateDebugObj();

		SetPosition(MagicObjGraphic.Position);
		SetDirection(MagicObjGraphic.Direction );
	}
	
	void  CreateDebugObj()
	{
		// The static flag forces the debug fan on. Otherwise the app's debug setting must exist
		// with MagicDebugObj enabled.
		if(C_MagicObjSprite.ShowDebugObj == false)
		{
			Project1App_DebugSetting DebugSetting = Project1App.instance.GetDebugSetting();
			
			if(DebugSetting == null || !DebugSetting.MagicSetting.MagicDebugObj)
				return;
		}

		GameObject SkillPrefab	= Resources.Load(SKILL_PREFAB_PATH) as GameObject;
		if( SkillPrefab == null )
		{
			Debug.LogWarning("資源[Characters/Magic/Debug_Fan2D]不存在");
			return;
		}			
		
		GameObject ObjSkill	= Object.Instantiate( SkillPrefab ) as GameObject ;
		ObjSkill.transform.parent  = m_MagicGameObject.transform;
		
		// The fan is raised 0.5 on Y inside the parent.
		ObjSkill.transform.localPosition	= new Vector3(0,0.5f,0);
		
		M_Fan2D Fan2D = ObjSkill.gameObject.GetComponent<M_Fan2D>();
		if(Fan2D == null)
		{
			Debug.LogWarning("無法取得M_Fan2D元件");
			return;
		}
		// The fan shows the combat area directly: its angle comes from ViewAngle and its radius
		// from Length.
		Fan2D.Degree	= m_Graphic_Combat.ViewAngle;
		Fan2D.Radius	= m_Graphic_Combat.Length;

	}

	public override void AttackMagicObject(C_MagicObjSprite_Role TargetSprite)
	{
		if(TargetSprite == null)
			return;

		// The target sprite is turned into an event parameter holding its creator ID.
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
	/// Combat objects take no action when killing a target.
	/// </summary>
	public override void KillMagicObject(C_MagicObjSprite_Role TargetSprite)
	{
	}
}
