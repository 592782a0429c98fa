using System.Collections.Generic;

/// <summary>
/// The effects that one animation event index plays; isAttached parents them to the character.
/// </summary>
[System.Serializable]
public class EffectEvent
{
	public bool isAttached;
	public List<Effect> effects = new List<Effect>();
}
