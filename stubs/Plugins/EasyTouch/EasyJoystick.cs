// Stand-in for EasyTouch's EasyJoystick: no touch input here, so the axis is what the player (test driver) sets, zero otherwise; a disabled joystick reads zero.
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

	// The axis scaled by speed.
	public Vector2 JoystickValue { get { Vector2 a = JoystickAxis; return new Vector2(a.x * speed.x, a.y * speed.y); } }
}
