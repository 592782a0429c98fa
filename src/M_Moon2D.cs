using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug outline of a fan bullet's hit band: the part of a Degree fan between Radius and
/// Radius + MoonWidth, which moves outward as the bullet flies.
/// </summary>
public class M_Moon2D : MonoBehaviour
{
	public float Degree = 90.0f;
	public float Radius = 0.0f;
	public float MoonWidth = 1.0f;

	void Update()
	{
		List<Vector3> Vectors = new List<Vector3>();
		M_Fan2D.AddArc(transform, Vectors, Degree, Radius, false);
		M_Fan2D.AddArc(transform, Vectors, Degree, Radius + MoonWidth, true);
		C_MagicDrawTools.DrawVectors(Vectors, true);
	}
}
