// Stand-in for HUD Text's HUDRoot: the object it sits on is the shared parent (go) of the HUD widgets.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake() { go = gameObject; }

	void OnDestroy() { if (go == gameObject) go = null; }
}
