// Stand-in for NGUI's UIScrollBar: keeps its value between 0 (start) and 1 (end); draws nothing.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	float mValue;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
