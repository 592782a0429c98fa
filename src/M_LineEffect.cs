/*
 * Builds a flat strip mesh on the object's XZ plane, X_Size wide and Z_Size long, cut into square
 * segments along +Z. It animates the strip by cycling the segment UVs through four layouts every
 * UpdateTime seconds. Start ensures a MeshFilter exists and draws once. Update rebuilds the mesh
 * whenever either size changes, and again on each UV step.
 */
using UnityEngine;
using System.Collections.Generic;

public class M_LineEffect : MonoBehaviour {
	/// <summary>
	/// These hold the sizes used for the last build; Update compares against them to notice an
	/// outside change.
	/// </summary>
	private float InitX_Size;
	private float InitZ_Size;
	public float X_Size = 1.0f;
	public float Z_Size = 1.0f;
	public float UpdateTime = 0.5f;
	private float m_NowTimer = 0.0f;
	/// <summary>
	/// Selects one of four UV layouts, cycling 0, 1, 2, 3 and back to 0.
	/// </summary>
	private int m_UVChangePos = 0;	//改變段落計數

	//紀錄片段
	private List<Vector2> m_Sections = new List<Vector2>();

	void Start() {
		if (GetComponent<MeshFilter>() == null) {
			gameObject.AddComponent<MeshFilter>();
		}

		//更新時間
		M_LineEffectSetting pSetting = gameObject.GetComponent<M_LineEffectSetting>();
		if (pSetting != null && pSetting.UpdateTime > 0.0f) {
			UpdateTime = pSetting.UpdateTime;
		}

		//剛開始就立刻畫一次
		m_NowTimer = UpdateTime;

		CreateLineEffect();
	}

	void CreateLineEffect() {
		// The sizes are recorded before validation, so a rejected size is not retried every frame
		// until it changes again.
		InitX_Size = X_Size;
		InitZ_Size = Z_Size;

		if (X_Size <= 0.0f || Z_Size <= 0.0f) {
			Debug.LogWarning("CreateLineEffect：指定的Size錯誤X[" + X_Size + "] Z[" + Z_Size + "]");
			return;
		}

		//清空點
		m_Sections.Clear();

		m_Sections.Add(new Vector2(0.0f, 0.0f));
		// For example, X 1 and Z 2.5 give points 0, 1, 2, 2.5 and three boxes, the last one
		// shorter. X 1 and Z 0.4 give a single box 0.4 long.
		if (Z_Size < X_Size) {
			m_Sections.Add(new Vector2(0.0f, Z_Size));
		} else {
			int Count = (int)Mathf.Floor(Z_Size / X_Size);
			for (int i=0; i<Count; i++) {
				m_Sections.Add(new Vector2(0.0f, (i+1) * X_Size));
			}

			float left = Z_Size - (Count * X_Size);
			if (left > 0.0f) {
				m_Sections.Add(new Vector2(0.0f, Z_Size));
			}
		}

		

		//產生Box數量
		int BoxSize = m_Sections.Count-1;
		if (BoxSize <= 0) {
			Debug.LogWarning("CreateLineEffect：要產生的Box數量錯誤BoxSize[" + BoxSize + "]");
			return;
		}

		//順、逆時鐘各一面
		Vector3[] vertices = new Vector3[BoxSize * 4];
		Color[] colors = new Color[BoxSize * 4];
		Vector2[] uv = new Vector2[BoxSize * 4];

		float SectionRadius = X_Size / 2.0f;
		//建立片段
		for (int i=0; i<BoxSize; i++) {
			Vector2 StartPos = m_Sections[i];
			Vector2 EndPos = m_Sections[i+1];

			vertices[(i*4)] = new Vector3(StartPos.x + SectionRadius, 0, StartPos.y);				//左上
			vertices[(i*4)+1] = new Vector3(StartPos.x - SectionRadius, 0, StartPos.y);			//右上
			vertices[(i*4)+2] = new Vector3(EndPos.x + SectionRadius, 0, EndPos.y);				//左下
			vertices[(i*4)+3] = new Vector3(EndPos.x - SectionRadius, 0, EndPos.y);				//右下

			//計算UV位置
			float csx = 0.0f;
			float csy = 0.0f;
			float cex = 0.0f;
			float cey = 0.0f;
			float lsx = 0.0f;
			float lsy = 0.0f;
			float lex = 0.0f;
			float ley = 0.0f;

			// Every box gets the same UV layout in a given build; only m_UVChangePos changes
			// between builds.
			switch (m_UVChangePos) {
			case 0:		//0~0.5
				csx = 0.5f;
				csy = 0.0f;
				cex = 0.5f;
				cey = 0.0f;
				lsx = 0.5f;
				lsy = 0.5f;
				lex = 0.0f;
				ley = 0.0f;
				break;
			case 1:		//0.5~1.0
				csx = 1.0f;
				csy = 0.5f;
				cex = 1.0f;
				cey = 0.5f;
				lsx = 0.5f;
				lsy = 0.5f;
				lex = 0.0f;
				ley = 0.0f;
				break;
			case 2:		//則方向，1.0~0.5
				csx = 0.5f;
				csy = 0.0f;
				cex = 0.5f;
				cey = 0.0f;
				lsx = 1.0f;
				lsy = 1.0f;
				lex = 0.5f;
				ley = 0.5f;
				break;
			case 3:		//則方向，0.5~0.0
				csx = 1.0f;
				csy = 0.5f;
				cex = 1.0f;
				cey = 0.5f;
				lsx = 1.0f;
				lsy = 1.0f;
				lex = 0.5f;
				ley = 0.5f;
				break;
			default:
				break;
			}

			//UV版型
			uv[(i*4)] = new Vector2(csx, lsx);
			uv[(i*4)+1] = new Vector2(csy, lsy);
			uv[(i*4)+2] = new Vector2(cex, lex);
			uv[(i*4)+3] = new Vector2(cey, ley);

			//UV色彩
			colors[(i*4)] = Color.white;
			colors[(i*4)+1] = Color.white;
			colors[(i*4)+2] = Color.white;
			colors[(i*4)+3] = Color.white;

			
		}

		

		//設定順逆時鐘法向量
		int[] triangles = new int[(BoxSize * 2)*3];
		// Two triangles per box, (0,1,2) and (2,1,3), cover the quad formed by its four vertices.
		for (int i=0; i<(triangles.Length/6); i++) {
			triangles[(i*6)] = (i*4)+0;
			triangles[(i*6)+1] = (i*4)+1;
			triangles[(i*6)+2] = (i*4)+2;

			triangles[(i*6)+3] = (i*4)+2;
			triangles[(i*6)+4] = (i*4)+1;
			triangles[(i*6)+5] = (i*4)+3;
		}

		//delete old mesh
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		// Clearing first lets the new vertex count differ from the old one without old triangle
		// indices pointing past the new vertex array during assignment.
		mesh.Clear();

		//set mesh new
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
	}
	
	// Update is called once per frame
	void Update () {
		//檢查變形
		if (X_Size != InitX_Size || Z_Size != InitZ_Size) {
			CreateLineEffect();
		}

		// The timer counts down; at zero it resets and the UV layout advances. With UpdateTime
		// 0.5, the pattern steps twice a second and repeats every 2 seconds.
		m_NowTimer -= Time.deltaTime;
		if (m_NowTimer > 0.0f) {
			return;
		}
		m_NowTimer = UpdateTime;

		//改變段落設置
		m_UVChangePos++;
		if (m_UVChangePos >= 4) {
			m_UVChangePos = 0;
		}

		CreateLineEffect();
		
	}
}
