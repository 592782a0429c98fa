using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset loaded from Resources/CharacterAnimationEventHolder/&lt;object name&gt;_Music.
/// </summary>
public class AnimationMusicEventHolder : ScriptableObject
{
	public List<AnimationMusicEvent> content = new List<AnimationMusicEvent>();
}
