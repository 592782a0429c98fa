using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug outline of a chain laser: a strip Width wide along the nodes given to Init (x, z on the
/// ground, local to the object).
/// </summary>
public class M_Chain2D : MonoBehaviour
{
	public float Width = 1.0f;

	private List<Vector2> m_Nodes = new List<Vector2>();

	public void Init(List<Vector2> Nodes)
	{
		m_Nodes = new List<Vector2>(Nodes);
	}

	void Update()
	{
		for (int i = 1; i < m_Nodes.Count; ++i)
		{
			Vector2 From = m_Nodes[i - 1];
			Vector2 To = m_Nodes[i];
			Vector2 Dir = To - From;
			if (Dir.magnitude <= 0.0f)
				continue;

			// Side offset, half the width, perpendicular to the segment
			Vector2 Side = new Vector2(Dir.y, -Dir.x).normalized * (Width * 0.5f);

			List<Vector3> Vectors = new List<Vector3>();
			Vectors.Add(transform.TransformPoint(new Vector3(From.x - Side.x, 0, From.y - Side.y)));
			Vectors.Add(transform.TransformPoint(new Vector3(To.x - Side.x, 0, To.y - Side.y)));
			Vectors.Add(transform.TransformPoint(new Vector3(To.x + Side.x, 0, To.y + Side.y)));
			Vectors.Add(transform.TransformPoint(new Vector3(From.x + Side.x, 0, From.y + Side.y)));
			C_MagicDrawTools.DrawVectors(Vectors, true);
		}
	}
}
