using UnityEngine;

/// <summary>
/// Holds effect and sound lists only; Start does nothing with them.
/// </summary>
public class FallDownEffect : MonoBehaviour {
	
	public GameObject[] effects;
	public AudioClip[] sounds;
	
	// Use this for initialization
	void Start () {
		
	}
}
