using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug outline of a circular magic range on the ground (local XZ plane), drawn every frame.
/// </summary>
public class M_Circle2D : MonoBehaviour
{
	public float Radius = 1.0f;

	const int SEGMENTS = 24;

	void Update()
	{
		List<Vector3> Vectors = new List<Vector3>();
		for (int i = 0; i < SEGMENTS; ++i)
		{
			float Rad = i * Mathf.PI * 2.0f / SEGMENTS;
			Vectors.Add(transform.TransformPoint(new Vector3(Mathf.Sin(Rad) * Radius, 0, Mathf.Cos(Rad) * Radius)));
		}
		C_MagicDrawTools.DrawVectors(Vectors, true);
	}
}
