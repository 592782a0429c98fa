using UnityEngine;

/// <summary>
/// A clip that can be mixed onto part of the skeleton; bAddMixingTransformed records whether a
/// mixing transform is currently added, so it can be removed again.
/// </summary>
public class C_MixingAnimation
{
	public AnimationClip clip;
	public bool bAddMixingTransformed = false;
}
