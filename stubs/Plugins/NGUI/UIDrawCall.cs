// Stand-in for NGUI's UIDrawCall: the batch a widget is drawn in; nothing is drawn here, so widgets have none.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public int renderQueue;
}
