// Stand-in for Unity's standard-assets MeshCombineUtility: merges mesh instances (one submesh each, moved by their matrix) into one new Mesh of plain triangles.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	// A struct, as callers reuse one instance and store copies per submesh.
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	// generateStrips asked for triangle strips; the result here is always a plain triangle list.
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>(), normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance c in combines)
		{
			if (c.mesh == null) continue;
			int offset = vertices.Count;
			Vector3[] v = c.mesh.vertices, n = c.mesh.normals;
			Vector2[] u = c.mesh.uv;
			for (int i = 0; i < v.Length; i++)
			{
				vertices.Add(c.transform.MultiplyPoint(v[i]));
				normals.Add(i < n.Length ? c.transform.MultiplyVector(n[i]).normalized : Vector3.zero);
				uv.Add(i < u.Length ? u[i] : Vector2.zero);
			}
			foreach (int t in c.mesh.GetTriangles(c.subMeshIndex)) triangles.Add(t + offset);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
