using UnityEngine;

/// <summary>
/// The clips M_PlayerAnimation finds on a hero model by name (prefix + "front", "attack1", "dead"...).
/// </summary>
public class AnimClipSet
{
	public AnimationClip MoveFrontClip;
	public AnimationClip MoveBackClip;
	public AnimationClip MoveRightClip;
	public AnimationClip MoveLeftClip;
	public AnimationClip AttackClip1;
	public AnimationClip SkillClip;
	public AnimationClip ArrivalClip;
	public AnimationClip ArrivalClip2;
	public AnimationClip FearClip;
	public AnimationClip DeadClip;
	public AnimationClip StunClip;
	public AnimationClip ItemEnchanceSuccess;
	public AnimationClip ItemEnchanceFail;
}
