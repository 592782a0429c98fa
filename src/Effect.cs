using UnityEngine;

/// <summary>
/// One effect spawned by an animation event: prefab name under Resources/Effects, tint and life time.
/// </summary>
[System.Serializable]
public class Effect
{
	public string effectName = string.Empty;
	public Color effectColor = Color.white;
	public float lifeTime;
}
