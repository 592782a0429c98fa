/*
 * Delegate type for handlers that receive a single float drag delta.
 */
using UnityEngine;

public delegate void RotateRoleCB(float DragDelta);
