/*
 * Draws a flat ribbon mesh along a 2D polyline laid in the XZ plane. Init subdivides the given
 * points into sections about 0.5 units apart and calls CreateTrail. CreateTrail computes a side
 * normal per section, jitters each point along its normal, and emits two vertices per section with
 * two triangles between neighbours. Update rebuilds the mesh every UpdateTime seconds, so the
 * random jitter changes and the ribbon flickers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 2D環繞效果
/// </summary>
public class M_ChainEffect : MonoBehaviour {

	/// <summary>
	/// 計時器
	/// </summary>
	protected float m_NowTimer;

	/// <summary>
	/// 寬度
	/// </summary>
	public float Width = 1f; //trail width, in local space

	/// <summary>
	/// 更新間隔
	/// </summary>
	public float UpdateTime = 0.1f;


	/// <summary>
	/// 環繞特效組成清單
	/// </summary>
	protected List<TrailSection> m_Sections = new List<TrailSection>();

	/// <summary>
	/// 環繞特效組成單點屬性
	/// </summary>
	public class TrailSection {
		public Vector2 Point;
		public Vector2 Normal;
		public TrailSection() { }
	}

	// Use this for initialization
	public void Start() {
		// CreateTrail writes into the MeshFilter's mesh, so one must exist; Init repeats this
		// check in case it runs before Start.
		if (this.GetComponent<MeshFilter>() == null) {
			this.transform.gameObject.AddComponent<MeshFilter>();
		}
	}

	/// <summary>
	/// 以指定的2D座標點清單生成環繞特效
	/// </summary>
	/// <param name="Points"></param>
	public void Init(List<Vector2> Points) {
		if ( GetComponent<MeshFilter>() == null ) {
			this.transform.gameObject.AddComponent<MeshFilter>();
		}
		m_Sections.Clear();

		int TargetCount = Points.Count;
		// With fewer than two points the section list stays empty, and CreateTrail then does
		// nothing.
		if (TargetCount <= 1) {
			Debug.LogWarning("M_ChainEffect.Init 給序的初始節點不足");
			return;
		}

		Vector2 OldPoint = Points[0];
		for (int i = 0; i < TargetCount; ++i) {
			
			Vector2 NewPoint = Points[i];
			if (i == 0) {
				TrailSection Point = new TrailSection();
				Point.Point = new Vector2(NewPoint.x, NewPoint.y);
				m_Sections.Add(Point);
			} else {
				//替這兩點建立輔掗點
				float Dist = Vector2.Distance(OldPoint, NewPoint);
				float Step = 0.5f;
				// Each segment is split into ceil(length / 0.5) pieces, and each piece's end point
				// is added, including the segment end; e.g. a length of 1.2 gives 3 points at 1/3,
				// 2/3 and 1. Coincident points give 0 pieces and add nothing.
				int IntermediatePointNum = (int)Mathf.Ceil(Dist / Step);
				for (int j = 1; j <= IntermediatePointNum; ++j) {
					Vector2 IntermediatePoint_OldToNew;
					IntermediatePoint_OldToNew = Vector2.Lerp(OldPoint, NewPoint, j / (float)IntermediatePointNum);

					TrailSection SectionPoint = new TrailSection();
					SectionPoint.Point = new Vector2(IntermediatePoint_OldToNew.x, IntermediatePoint_OldToNew.y);
					m_Sections.Add(SectionPoint);

				}
			}
			OldPoint = Points[i];
		}

		CreateTrail();
	}

	// Update is called once per frame
	public void Update() {
		m_NowTimer -= Time.deltaTime;
		if (m_NowTimer > 0.0f)
			return;
		m_NowTimer = UpdateTime;

		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		this.CreateTrail();
	}

	/// <summary>
	/// 產生特效
	/// </summary>
	private void CreateTrail()
	{
		int TargetCount = m_Sections.Count;
		if (TargetCount < 2)
			return;

		m_NowTimer = UpdateTime;

		for (int i = 0; i < TargetCount - 1; i++)
		{
			Vector2 Current = m_Sections[i].Point;
			Vector2 Next = m_Sections[i + 1].Point;
			Vector2 Vector2PointAt = Next - Current;
			// Mapping the direction (x, y) to (-y, x) turns it 90 degrees, which gives the
			// segment's side normal.
			Vector3 Vector3PointAt = new Vector2(-Vector2PointAt.y, Vector2PointAt.x);
			Vector3PointAt.Normalize();

			if (i == 0)//是第一段
			{
				this.m_Sections[i].Normal = Vector3PointAt;
			}
			else
			{
				// Interior sections blend the previous section's normal with this segment's to
				// smooth corners; the last section takes the final segment's normal.
				Vector2 AvgDir = Vector2.Lerp(
						this.m_Sections[i - 1].Normal, 
						(Vector2)Vector3PointAt, 
						0.5f);
				this.m_Sections[i].Normal = AvgDir;
			}

			if( i == TargetCount - 2)//是最後一段
			{
				this.m_Sections[TargetCount - 1].Normal = Vector3PointAt;
			}
		}
		
		Vector3[] Vector3s = new Vector3[this.m_Sections.Count * 2];
		Color[] Colors = new Color[this.m_Sections.Count * 2];
		Vector2[] uvs = new Vector2[this.m_Sections.Count * 2];
		float MaxUVY = 1f / (TargetCount - 1);
		float HalfWidth = Width / 2f;

		for (int i = 0; i < TargetCount; i++)
		{
			TrailSection BasePoint = this.m_Sections[i];
			
			//本次點與上次點的位移浮動
			float OffsetToPreLength = 0f;
			if (i != TargetCount - 1)
			{
				// Jitter grows toward the end of the ribbon. The value is Range(0, i*0.1), clamped
				// to 2 and then halved, so it is at most 1 unit; e.g. i=5 gives up to 0.25. The
				// final section gets no jitter.
				OffsetToPreLength = Random.Range(0f, i * 0.1f);
				OffsetToPreLength = Mathf.Clamp(OffsetToPreLength, 0f, 2f);
			}
			else
			{
				OffsetToPreLength = 0;
			}

			OffsetToPreLength -= OffsetToPreLength * 0.5f;
			Vector2 CenterPointOfSection = BasePoint.Point + BasePoint.Normal * OffsetToPreLength;


			//半徑加權值
			float HalfWidthFixValue = 0;
			// The last section has zero half width, so the ribbon tapers to a point at its end.
			if (i != TargetCount - 1)
			{
				HalfWidthFixValue = HalfWidth;
			}
			else
			{
				HalfWidthFixValue = 0;
			}

			Vector2 CenterMinus = CenterPointOfSection + BasePoint.Normal * -HalfWidthFixValue;
			// The 2D y coordinate maps to world z, at height 0.
			Vector3s[i * 2] = new Vector3(CenterMinus.x, 0, CenterMinus.y);

			Vector2 CenterPlus = CenterPointOfSection + BasePoint.Normal * HalfWidthFixValue;
			Vector3s[i * 2 + 1] = new Vector3(CenterPlus.x, 0, CenterPlus.y);

			// V runs from 0 at the first section to 1 at the last. U is 1 on the minus side and 0
			// on the plus side.
			float DaoY = i * MaxUVY;
			uvs[i * 2] = new Vector2(1, DaoY);
			uvs[i * 2 + 1] = new Vector2(0, DaoY);

			Colors[i * 2] = Color.white;
			Colors[i * 2 + 1] = Color.white;
		}

		//TargetCount - 1個間隔空間  * 2個三角形 * 每個三角形3個角
		int[] triangles = new int[(this.m_Sections.Count - 1) * 2 * 3];
		// Each quad between sections n and n+1 uses vertices 2n to 2n+3, split into two triangles.
		for (int Number = 0; Number < triangles.Length / 6; Number++)	//第幾個環
		{
			triangles[Number * 6 + 0] = Number * 2;
			triangles[Number * 6 + 1] = Number * 2 + 1;
			triangles[Number * 6 + 2] = Number * 2 + 2;

			triangles[Number * 6 + 3] = Number * 2 + 2;
			triangles[Number * 6 + 4] = Number * 2 + 1;
			triangles[Number * 6 + 5] = Number * 2 + 3;
		}

		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		mesh.vertices = Vector3s;
		mesh.colors = Colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
	}
}
