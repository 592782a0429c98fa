using UnityEngine;

/// <summary>
/// Base of the character animation components that M_Controller drives.
/// </summary>
public class M_Animation : MonoBehaviour
{
	public virtual void PlayAnim(ENUM_Anim emAnim, string AnimName)
	{
	}

	public virtual bool IsPlayAnim(ENUM_Anim emAnim)
	{
		return false;
	}

	/// <summary>
	/// Whether the clip of that name is playing on this model's Animation component.
	/// </summary>
	public bool IsPlayAnim(string AnimName)
	{
		if (string.IsNullOrEmpty(AnimName))
			return false;

		Animation pAnimation = GetComponent<Animation>();
		if (pAnimation == null)
			return false;

		return pAnimation.IsPlaying(AnimName);
	}
}
