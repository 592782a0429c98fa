// Stand-in for NGUI's UIRoot: the root of a UI tree, keeping its manual height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 640;
}
