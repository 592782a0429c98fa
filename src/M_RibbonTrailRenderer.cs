/*
 * Draws a camera-facing ribbon behind this object by recording its position every frame. The
 * ribbon is a strip mesh on a separate, unparented "Trail" GameObject. Each frame, all recorded
 * points also sink by m_DownSpeed. The mesh is rebuilt when the trail's ends move far enough on
 * screen or a maximum interval passes. A rebuild drops points older than m_LifeTime and derives
 * each point's width, colour and UVs from its age.
 */
using UnityEngine;
using System.Collections;

public class M_RibbonTrailRenderer : MonoBehaviour
{
	public Material m_Material;
	
	/// <summary>
	/// 是否要拖尾逐漸消退並帶有漸層效果
	/// 否則為像瞬間幻影的分身
	/// </summary>
	public bool m_IsFade;
	public float m_LifeTime = 1f;
	public float m_StartWidth = 1f;
	public float m_EndWidth = 1f;
	/// <summary>
	/// 拖尾下拉分身
	/// </summary>
	public float m_DownSpeed = 0.2f;
	
	private GameObject m_Ribbon;
	private ArrayList m_Points = new ArrayList();
	
	
	private Vector3 m_LastCameraPosition1;
	private Vector3 m_LastCameraPosition2;
	/// <summary>
	/// When the screen-pixel movements of the trail's two ends add up to more than this, the mesh
	/// is rebuilt early.
	/// </summary>
	private int m_MovePixelsForRebuild = 6;
	private float m_MaxRebuildTime = .1f;
	private float m_LastRebuildTime = 0.0f;
	
	void Start()
	{
		// Kept unparented at identity so vertices can be written in world coordinates.
		m_Ribbon = new GameObject("Trail");
		m_Ribbon.transform.parent = null;
		m_Ribbon.transform.position = Vector3.zero;
		m_Ribbon.transform.rotation = Quaternion.identity;
		m_Ribbon.transform.localScale = Vector3.one;
		m_Ribbon.AddComponent(typeof(MeshFilter));
		m_Ribbon.AddComponent(typeof(MeshRenderer));
		m_Ribbon.renderer.material = m_Material;
	}
	
	void OnDisable()
	{
		// The ribbon is hidden on disable and shown again on enable; it is destroyed with this object.
		if (m_Ribbon != null)
		{
			m_Ribbon.SetActive(false);
		}
	}
	
	void OnEnable()
	{
		if (m_Ribbon != null)
		{
			m_Ribbon.SetActive(true);
		}
	}
	
	void OnDestroy()
	{
		if (m_Ribbon != null)
		{
			Destroy(m_Ribbon);
		}
	}
	
	void Update()
	{
		bool rebuildMesh = false;
		
		Point newPoint = new Point();
		
		newPoint.position = transform.position;
		newPoint.timeCreated = Time.time;
		
		m_Points.Add(newPoint);
		
		
		foreach (Point point in m_Points)
		{
			// The sink is per frame rather than per second, so at 60 fps a value of 0.2 drops
			// points 12 units a second.
			point.position = new Vector3(point.position.x, point.position.y - m_DownSpeed , point.position.z);
		}	
		
		if (m_Points.Count > 1)
        {
            // Screen positions of the oldest and newest points are compared with those saved at
            // the last rebuild.
            Vector3 x = Camera.main.WorldToScreenPoint(((Point)m_Points[0]).position);
            m_LastCameraPosition1.z = 0;
            Vector3 y = Camera.main.WorldToScreenPoint(((Point)m_Points[m_Points.Count - 1]).position);
            m_LastCameraPosition2.z = 0;

            float distance = (m_LastCameraPosition1 - x).magnitude;
            distance += (m_LastCameraPosition2 - y).magnitude;

            // If the ends move 4 and 3 pixels, the sum of 7 exceeds 6 and forces a rebuild before
            // the 0.1 s interval.
            if(distance > m_MovePixelsForRebuild || Time.time - m_LastRebuildTime > m_MaxRebuildTime)
            
			{
				rebuildMesh = true;
				m_LastCameraPosition1 = x;
				m_LastCameraPosition2 = y;
            }			
        }
        else 
		{
			rebuildMesh = true;
		}
		
		if (rebuildMesh)
		{
            m_LastRebuildTime = Time.time;
			
			ArrayList junk = new ArrayList();
			
			int index = 0;
			foreach (Point point in m_Points)
			{
				if (Time.time - point.timeCreated > m_LifeTime)
				{
					junk.Add(point);
				}
				index++;
			}
			
			foreach (Point point in junk)
			{
				m_Points.Remove(point);
			}
			
			junk.Clear();
			
			// With fewer than two points there is no quad to build, and the previous mesh is left
			// as it was.
			if (m_Points.Count > 1)
			{
				Vector3[] final_vertices = new Vector3[m_Points.Count * 2];
				Vector2[] final_uv = new Vector2[m_Points.Count * 2];
				int[] final_triangles = new int[(m_Points.Count - 1) * 6];
				Color[] final_colors = new Color[m_Points.Count * 2];
				
				index = 0;
				// Walks from newest to oldest, so vertex pair 0 belongs to the newest point and u
				// runs from 0 at the head to 1 at the tail.
				for (int i = m_Points.Count - 1; i >= 0; i--)
				{
					Point newPoint2 = (Point)m_Points[i];
					
					// Age as a fraction of the lifetime: 0 when new, near 1 just before removal.
					// It drives both the fade and the width.
					float normalizedTime = (Time.time - newPoint2.timeCreated) / m_LifeTime;
					
					Color color = Color.white;
					if(m_IsFade)
					{
						color = Color.Lerp(Color.white, Color.clear, normalizedTime);
					}
					
					float w = 1f;
					float n = normalizedTime;
					float v = Mathf.InverseLerp(0, 1, n);
					w = Mathf.Lerp(m_StartWidth, m_EndWidth, v);
					
					Vector3 tangent = Vector3.zero;
					// The newest point has no newer neighbour, so its tangent comes from the next
					// older point; all other points use the next newer one.
					if (index == 0)
					{
						tangent = newPoint2.position - ((Point)m_Points[i - 1]).position;
					}
					else
					{
						tangent = ((Point)m_Points[i + 1]).position - newPoint2.position;
					}
					
					Vector3 dir = Camera.main.transform.position - newPoint2.position;
					// Crossing the trail direction with the view direction gives a sideways
					// vector, so the ribbon's flat side faces the camera.
					Vector3 dw = Vector3.Cross(tangent, dir);
					Vector3 biNormal = dw.normalized;
					
					final_vertices[index * 2] = newPoint2.position + (biNormal * (w * 0.5f));
					final_vertices[index * 2 + 1] = newPoint2.position + (-biNormal * (w * 0.5f));
					
					final_colors[index * 2] = final_colors[index * 2 + 1] = color;
					
					float u = (index / ((float)m_Points.Count - 1));
					final_uv[index * 2] = new Vector2(u, 1);
					final_uv[index * 2 + 1] = new Vector2(u, 0);
					
					if (index > 0)
					{
						// Each step adds two triangles joining the previous vertex pair to the
						// current one; index 1 gives 0,1,2 and 3,2,1.
						final_triangles[(index - 1) * 6] = (index * 2) - 2;
						final_triangles[(index - 1) * 6 + 1] = (index * 2) - 1;
						final_triangles[(index - 1) * 6 + 2] = index * 2;
						final_triangles[(index - 1) * 6 + 3] = (index * 2) + 1;
						final_triangles[(index - 1) * 6 + 4] = index * 2;
						final_triangles[(index - 1) * 6 + 5] = (index * 2) - 1;
					}
					
					index++;
				}
				
				// Clearing before assigning stops the old triangles from referring to vertices the
				// new arrays no longer have.
				Mesh mesh = (m_Ribbon.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
				mesh.Clear();
				mesh.vertices = final_vertices;
				mesh.colors = final_colors;
				mesh.uv = final_uv;
				mesh.triangles = final_triangles;
			}
		}
	}
	
    /// <summary>
    /// One sample of the trail: its position and its creation time in Time.time seconds.
    /// </summary>
    public class Point
	{
		public float timeCreated;
		public Vector3 position;
	}
}
