// Stand-in for NGUI's UISlider: keeps its value between 0 and 1; draws nothing.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
