// Part of the Unity engine stand-in: renderers, meshes, materials, shaders, textures, lights and quality levels. Nothing is drawn; the state is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Shared = new Material[0];
		bool m_Instanced;

		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
			set { if (m_Shared.Length == 0) m_Shared = new Material[1]; m_Shared[0] = value; m_Instanced = false; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Shared.Clone(); }
			set { m_Shared = value == null ? new Material[0] : (Material[])value.Clone(); m_Instanced = false; }
		}
		// As in Unity, reading material(s) copies the shared materials once, so later changes touch only this renderer.
		public Material material
		{
			get { Instance(); return m_Shared.Length > 0 ? m_Shared[0] : null; }
			set { sharedMaterial = value; m_Instanced = true; }
		}
		public Material[] materials
		{
			get { Instance(); return (Material[])m_Shared.Clone(); }
			set { sharedMaterials = value; m_Instanced = true; }
		}
		void Instance()
		{
			if (m_Instanced) return;
			for (int i = 0; i < m_Shared.Length; i++)
				if (m_Shared[i] != null) m_Shared[i] = new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" };
			m_Instanced = true;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }
		// Reading mesh copies the shared mesh once (a new empty mesh when there is none), as Unity does.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) { m_Mesh = new Mesh(); m_Instanced = true; }
				else if (!m_Instanced) { m_Mesh = new Mesh(m_Mesh); m_Instanced = true; }
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_UV = new Vector2[0];
		Color[] m_Colors = new Color[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Mesh() { }
		internal Mesh(Mesh source)
		{
			name = source.name;
			m_Vertices = (Vector3[])source.m_Vertices.Clone();
			m_Normals = (Vector3[])source.m_Normals.Clone();
			m_UV = (Vector2[])source.m_UV.Clone();
			m_Colors = (Color[])source.m_Colors.Clone();
			m_SubMeshes = source.m_SubMeshes.ConvertAll(t => (int[])t.Clone());
		}

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); } }
		// All submeshes' triangles together; setting it leaves one submesh.
		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] t in m_SubMeshes) all.AddRange(t); return all.ToArray(); }
			// Indices are not checked against the vertex count here. Unity rejects triangles that
			// point past the vertices and logs an error.
			set { m_SubMeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone() }; }
		}
		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set { while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); if (value >= 0 && value < m_SubMeshes.Count) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value); }
		}
		public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }

		public void Clear()
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_UV = new Vector2[0]; m_Colors = new Color[0];
			m_SubMeshes = new List<int[]> { new int[0] };
		}

		// Each vertex normal is the normalized sum of the normals of the triangles that use it.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			foreach (int[] t in m_SubMeshes)
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					Vector3 f = Vector3.Cross(m_Vertices[t[i + 1]] - m_Vertices[t[i]], m_Vertices[t[i + 2]] - m_Vertices[t[i]]);
					n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> v = new List<Vector3>(), nr = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<Color> cols = new List<Color>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				Mesh m = ci.mesh;
				int offset = v.Count;
				for (int i = 0; i < m.m_Vertices.Length; i++)
				{
					v.Add(useMatrices ? ci.transform.MultiplyPoint(m.m_Vertices[i]) : m.m_Vertices[i]);
					if (i < m.m_Normals.Length) nr.Add(useMatrices ? ci.transform.MultiplyVector(m.m_Normals[i]).normalized : m.m_Normals[i]);
					uvs.Add(i < m.m_UV.Length ? m.m_UV[i] : Vector2.zero);
					cols.Add(i < m.m_Colors.Length ? m.m_Colors[i] : Color.white);
				}
				int[] src = m.m_SubMeshes[Mathf.Clamp(ci.subMeshIndex, 0, m.m_SubMeshes.Count - 1)];
				int[] t = new int[src.Length];
				for (int i = 0; i < src.Length; i++) t[i] = src[i] + offset;
				if (mergeSubMeshes) merged.AddRange(t); else subs.Add(t);
			}
			m_Vertices = v.ToArray();
			m_Normals = nr.Count == v.Count ? nr.ToArray() : new Vector3[0];
			m_UV = uvs.ToArray();
			m_Colors = cols.ToArray();
			if (mergeSubMeshes) subs.Add(merged.ToArray());
			if (subs.Count == 0) subs.Add(new int[0]);
			m_SubMeshes = subs;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Shader shader;
		/// <summary>
		/// The value is fixed at 2000 whatever the shader. In Unity a new material takes its
		/// shader's queue.
		/// </summary>
		public int renderQueue = 2000;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}

		public Color color { get { return Get("_Color", Color.white); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string key, T def) { object o; return m_Props.TryGetValue(key, out o) && o is T ? (T)o : def; }
		public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
		public void SetTexture(string propertyName, Texture texture) { m_Props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Props[propertyName + "_Offset"] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Props[propertyName + "_Scale"] = scale; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		Shader(string name) { this.name = name; }

		// Shaders are named, not compiled: each name stands for one shader, made the first time it is asked for.
		public static Shader Find(string name)
		{
			// Any non-empty name gives a shader in this stub. Unity returns null for a name it
			// cannot find.
			if (string.IsNullOrEmpty(name)) return null;
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s)) s_Shaders[name] = s = new Shader(name);
			return s;
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public sealed class QualitySettings : Object
	{
		static int s_Level = 3;

		public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
	}
}
