using UnityEngine;

/// <summary>
/// Animation of destroyable objects (crates, barrels): they stand still and only play their
/// destroy clip when they die.
/// </summary>
public class M_DestoryObjAnimation : M_MobAnimation
{
	public override void PlayAnim(ENUM_Anim emAnim, string AnimName)
	{
		if (emAnim != ENUM_Anim.Dead)
			return;

		base.PlayAnim(emAnim, AnimName);
	}

	protected override void Update()
	{
		// No idle or move clip to return to
	}
}
