using System.Collections.Generic;

/// <summary>
/// Effect events of one animation clip, indexed by the int passed to M_AnimationEventSetting.playEffect.
/// </summary>
[System.Serializable]
public class AnimationEffectEvent
{
	public string clipName = string.Empty;
	public List<EffectEvent> effectEvents = new List<EffectEvent>();
}
