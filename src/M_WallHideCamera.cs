/*
 * Fades out walls that stand between the camera and its Target. Each Update clears every tracked
 * wall's hit flag and casts a ray along the camera's forward. Hit walls get their shaders swapped
 * for transparent ones and are tracked in m_WallHides. Walls still hit then lose alpha, while the
 * rest get their shader and alpha restored and are dropped from the table. Found shader pairs are
 * cached in m_ShaderDB by original shader name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 牆壁與半透明Shader對應表
/// </summary>
public class WallHide_Material
{
	public Material theMaterial ;
	public Shader   OldShader;
	public Shader	NewShader;
	/// <summary>
	/// Alpha of the material's color before fading, written back on restore.
	/// </summary>
	public float    OldAlpha = 1f;
}

/// <summary>
/// 被隱藏的牆壁狀態
/// </summary>
public class WallHideState
{
	public GameObject WallGameObject;

	public Renderer ObjRenderer;
	
	public bool RayHit;
	
	/// <summary>
	/// Seconds the wall has been hit across consecutive frames; this drives the fade.
	/// </summary>
	public float UpdateTime;
	
	public List<WallHide_Material> Materials = new List<WallHide_Material>();

	public float NowAplha = 1f;
}

/// <summary>
/// 最後結果:
/// 1.人到攝影機中線
/// 2.有隔到牆壁
/// 3.如果不是 只需要偵測到人就好
/// </summary>
public class M_WallHideCamera : MonoBehaviour
{		
	public Transform Target ;

	//宣告牆壁列表
	private Dictionary<GameObject, WallHideState > m_WallHides =
		new Dictionary<GameObject, WallHideState>();
	private Dictionary<string, Shader> m_ShaderDB = 
		new Dictionary<string, Shader>();

	void Update()
	{
		foreach(WallHideState Wall in m_WallHides.Values)
		{
			// Flags are cleared first so that any wall the ray misses this frame counts as not hit
			// in ProcessHideWall.
			Wall.RayHit = false;
		}

		GetNeedHideWall();
		ProcessHideWall();
	}

	private void GetNeedHideWall()
	{
		// The ray has no length limit and follows the camera's forward, not the direction to
		// Target. Hits farther away than Target are dropped below.
		float distance = Vector3.Distance(Target.position, transform.position);
		Vector3 direction = transform.forward;


		// find occluders 只要有碰到的都會被爆出來

		RaycastHit[] hitinfos = Physics.RaycastAll(transform.position, direction);
		foreach( RaycastHit info in hitinfos)
		{
			GameObject obj = info.transform.transform.gameObject;
			
			bool isTransparentable = false;	
		
			// Only objects whose names contain _w_ or _lo_ past the first character can be faded.
			if(obj.name.IndexOf("_w_") > 0 || obj.name.IndexOf("_lo_") > 0)
			{
				isTransparentable = true;
			}

			//不是被歸類為半透明物件的話
			if(!isTransparentable) 
			{
				continue;
			}

			float DisToCamera = Vector3.Distance(transform.position, info.point);
			if(DisToCamera >= distance)
			{
				continue;
			}

			//名單內有找到此Wall
			if( m_WallHides.ContainsKey( obj ) )
			{						
				m_WallHides[obj].RayHit = true;
				// A newly added wall starts at 0 and only gains time from the next frame it is
				// hit.
				m_WallHides[obj].UpdateTime += Time.deltaTime;
				continue;
			}

			//找出該物件的renderer
			Renderer ObjRenderer = obj.GetComponent<Renderer>();
			if(ObjRenderer == null)
			{
				continue;
			}
						
			//補進名單
			WallHideState WallState = new WallHideState();
			WallState.WallGameObject = obj;
			WallState.ObjRenderer = ObjRenderer;
			WallState.RayHit = true;
			WallState.NowAplha = 1.0f;
			WallState.UpdateTime = 0;						
			
			//並將該牆壁內的材質取出
			foreach(Material mat in ObjRenderer.materials)
			{
				if(mat.shader == null)
				{
					continue;
				}
				
				//並取得對應的透明shader
				Shader tShader = GetTransparentShader(mat.shader.name);			
				if(tShader == null)
				{
					continue;
				}
				
				//建立shader對應
				WallHide_Material WallMat = new WallHide_Material();
				WallMat.theMaterial = mat;
				WallMat.OldShader = mat.shader;
				WallMat.NewShader = tShader;
				WallMat.OldAlpha = mat.color.a;
				
				//將牆壁Shader替換成對應的半透明
				mat.shader = tShader;
				
				//紀錄
				WallState.Materials.Add(WallMat);
			}
			
			//塞進名單內
			m_WallHides.Add( obj , WallState );
		}			
		
	}

	private void ProcessHideWall()
	{		
		List<GameObject> NeedRemoveKey = new List<GameObject>();

		int UseCount = 0;
		
		foreach(WallHideState Wall in m_WallHides.Values)
		{
			if(Wall.RayHit)
			{								
				// Alpha goes from 1 to 0.3 over the first second of being hit. After 0.5 s it is
				// 0.65, and Lerp clamps its input, so alpha holds at 0.3 after 1 s.
				float WallAlpha = Wall.UpdateTime / 1f;
				
				UseCount ++;
					
				foreach(WallHide_Material WallMat in Wall.Materials)
				{
					Color EndColor = WallMat.theMaterial.color;						

					float MatAlpha = Mathf.Lerp( 1.0f  ,
					                             0.3f ,
					                             WallAlpha );
					
					EndColor.a = MatAlpha;
					
					WallMat.theMaterial.color = EndColor;
				}				
			}			
			else
			{
				//還原shader						
				foreach(WallHide_Material mat in Wall.Materials) 
				{
					mat.theMaterial.shader = mat.OldShader;
					Color OldColor = mat.theMaterial.color;
					OldColor.a = mat.OldAlpha;
					mat.theMaterial.color = OldColor;
					// Removal waits until after the loop because a dictionary cannot change while
					// its values are being enumerated.
					NeedRemoveKey.Add( Wall.WallGameObject );
				}
			}
		}						

		//移除名單
		foreach( GameObject key in NeedRemoveKey)
		{			
			m_WallHides.Remove( key );
		}		
	}	
	
	/// <summary>
	/// 取得半透明Shader
	/// </summary>
	private Shader GetTransparentShader(string OrgShader)
	{
		//兩個字典比對
		if(m_ShaderDB.ContainsKey(OrgShader) )
		{
			return m_ShaderDB[OrgShader];
		}		
		
		Shader tShader = null;
		
		//手動對應shader
		if( OrgShader ==  "Bumped Specular"  )
		{
			tShader = Shader.Find("Transparent/Bumped Specular");
		}
		else if(OrgShader == "Telsalia/Misc/Mesh Terrain 4 Splats Bump Spec")
		{
			tShader = Shader.Find("Telsalia/Misc/Transparent/Mesh Terrain 4 Splats Bump Spec");					
		}
		else if(OrgShader == "Telsalia/Bump Specular")
		{				
			tShader = Shader.Find("Transparent/Bumped Specular");
		}
		else if(OrgShader == "Transparent/Cutout/Diffuse")
		{				
			tShader = Shader.Find("Transparent/Cutout/Diffuse");
		}
		
		// Unmatched shaders log a warning and are not cached, so the lookup and the warning repeat
		// for each new wall that uses them.
		if(tShader == null)
		{
			Debug.LogWarning("找不到原Shader["+OrgShader+"]可以對應的透明Shader");
			return null;
		}
		
		//塞進字典裡
		m_ShaderDB.Add(OrgShader , tShader);

									
		return tShader;
	}
}
