using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug outline of a box magic range: X_Size wide, Z_Size long. AnchorPos 0 centres the box on
/// the object, 1 starts it at the object and stretches it forward (local +Z).
/// </summary>
public class M_Box2D : MonoBehaviour
{
	public float X_Size = 1.0f;
	public float Z_Size = 1.0f;
	public int AnchorPos = 0;

	void Update()
	{
		float HalfX = X_Size * 0.5f;
		float MinZ = (AnchorPos == 1) ? 0.0f : -Z_Size * 0.5f;
		float MaxZ = MinZ + Z_Size;

		List<Vector3> Vectors = new List<Vector3>();
		Vectors.Add(transform.TransformPoint(new Vector3(-HalfX, 0, MinZ)));
		Vectors.Add(transform.TransformPoint(new Vector3(-HalfX, 0, MaxZ)));
		Vectors.Add(transform.TransformPoint(new Vector3( HalfX, 0, MaxZ)));
		Vectors.Add(transform.TransformPoint(new Vector3( HalfX, 0, MinZ)));
		C_MagicDrawTools.DrawVectors(Vectors, true);
	}
}
