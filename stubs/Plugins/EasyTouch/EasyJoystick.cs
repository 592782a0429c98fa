// Stand-in for EasyTouch's EasyJoystick: no touch input here, so the axis is what the player (test driver) sets, zero otherwise; a disabled joystick reads zero.
// A drag on the stick's object deflects it by the drag's delta over zoneRadius (at most 1) and the stick stays there, as a held thumb would,
// until a drag of 0 0 lets it go back to the middle.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	Vector2 axis;

	public bool enable = true;
	public Vector2 speed = Vector2.one;
	public Vector2 joystickPosition;
	public bool DynamicJoystick;
	public Texture touchTexture;
	public float TouchSize;
	public float zoneRadius;

	// Stick deflection, each component in -1..1.
	public Vector2 JoystickAxis
	{
		get { return enable ? axis : Vector2.zero; }
		set { axis = value; }
	}

	// NGUI's drag message (UICamera.Drag).
	void OnDrag(Vector2 delta)
	{
		Vector2 a = zoneRadius > 0 ? delta / zoneRadius : delta;
		axis = a.sqrMagnitude > 1 ? a.normalized : a;
	}

	// The axis scaled by speed.
	public Vector2 JoystickValue { get { Vector2 a = JoystickAxis; return new Vector2(a.x * speed.x, a.y * speed.y); } }
}
