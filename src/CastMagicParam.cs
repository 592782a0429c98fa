/*
 * Bundles the caster, skill template, extra damage, positions and ignored object ID for one cast.
 */
using UnityEngine;

public class CastMagicParam
{
	public bool						bFirst;
	
	public int 						GameObjID;
	public S_WeaponSkill_Tmp 		pWeaponSkillTmp;
	public float 					AddDmg;
	public Vector3					AttackerPos;
	public Vector3					TargetPos;
	public int						IgnoreMagicObjID;
}
