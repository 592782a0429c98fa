using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug outline of a fan magic range: apex at the object, opening Degree around its forward
/// (local +Z), reaching Radius.
/// </summary>
public class M_Fan2D : MonoBehaviour
{
	public float Degree = 90.0f;
	public float Radius = 1.0f;

	const int SEGMENTS = 16;

	void Update()
	{
		List<Vector3> Vectors = new List<Vector3>();
		Vectors.Add(transform.position);
		AddArc(transform, Vectors, Degree, Radius, false);
		C_MagicDrawTools.DrawVectors(Vectors, true);
	}

	/// <summary>
	/// Adds the world points of an arc of Degree around local +Z, from left to right (or back).
	/// </summary>
	public static void AddArc(Transform Tr, List<Vector3> Vectors, float Degree, float Radius, bool bReverse)
	{
		float HalfRad = Degree * 0.5f * Mathf.Deg2Rad;
		for (int i = 0; i <= SEGMENTS; ++i)
		{
			int n = bReverse ? SEGMENTS - i : i;
			float Rad = -HalfRad + (2.0f * HalfRad) * n / SEGMENTS;
			Vectors.Add(Tr.TransformPoint(new Vector3(Mathf.Sin(Rad) * Radius, 0, Mathf.Cos(Rad) * Radius)));
		}
	}
}
