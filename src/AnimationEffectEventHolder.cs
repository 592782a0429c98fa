using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset loaded from Resources/CharacterAnimationEventHolder/&lt;object name&gt;_Effect.
/// </summary>
public class AnimationEffectEventHolder : ScriptableObject
{
	public List<AnimationEffectEvent> content = new List<AnimationEffectEvent>();
}
