// Stand-in for EasyTouch's gesture events: there is no touch screen here, so no pinch is ever raised.
using UnityEngine;

public class Gesture
{
	public float deltaPinch;
}

public class EasyTouch : MonoBehaviour
{
	public delegate void PinchHandler(Gesture gesture);
	public static event PinchHandler On_Pinch;
}
