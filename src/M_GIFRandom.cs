/*
 * Plays a sprite-sheet animation by stepping the main texture's offset across an X by Y grid of
 * frames. Before each step it waits a random delay between the min and max. Frames run forward and
 * either stop on the last one, wrap back to the first when looping, or bounce back and forth in
 * pingpong mode. Update is switched off while the renderer is off-screen, which pauses the
 * animation.
 */
using UnityEngine;

public class M_GIFRandom : MonoBehaviour {
	public bool m_Loop;
	public bool m_Pingpong;
	public bool m_Stop;
	public float m_DelaySecondMin; // 每幀間格時間
	public float m_DelaySecondMax; // 每幀間格時間
	public int m_UVAnimationTileX = 4;//U 橫向數量 , 比如U坐標內一共貼了8張圖 , 那麼這個量 = 8 . 
	public int m_UVAnimationTileY = 4;//V 豎向數量 , 比如V坐標內一共貼了8張圖 , 那麼這個量 = 8. 
	
	private float m_DelaySecond;
	private int m_Increase = 1; // 用于pingpong 標誌循環正反順序
	private int m_TexureIndex; // 用于計數當前貼圖是第幾張
	private float m_DeltaTime;
	private Vector2 m_TextureSize;
	
	private void Start()
	{
		// Each tile covers 1/X by 1/Y of the texture; with the 4x4 default that is 0.25 by 0.25.
		m_TextureSize = new Vector2(1f/m_UVAnimationTileX, 1f/m_UVAnimationTileY);
		
		renderer.material.SetTextureScale("_MainTex", m_TextureSize);
		setTextureUV();
	}
	
	private void Update()
	{
		if(m_Stop)
			return;
		
		// Pingpong 和 Loop 不能同時選中
		if(m_Pingpong && m_Loop)
		{
			Debug.LogError("Pingpong & Loop can't be True at the same time");
			return;
		}
		
		m_DeltaTime += Time.deltaTime;
		
		// m_DelaySecond starts at zero, so the first step happens on the first update.
		if(m_DeltaTime < m_DelaySecond)
			return;
		
		// Pingpong only flips direction at either end; the step itself happens in LoopProgress.
		if(m_Pingpong)
			PingpongProgress();
		else
		{
			if(m_TexureIndex == m_UVAnimationTileX * m_UVAnimationTileY - 1 && !m_Loop)
			{
				m_Stop = true;
				return;
			}
		}
		
		LoopProgress();
		RandomProgress();
		
		// Wraps the index into the frame range; for a 4x4 sheet that is looping, 16 becomes 0.
		m_TexureIndex = m_TexureIndex % (m_UVAnimationTileX * m_UVAnimationTileY);
		
		setTextureUV();
	}
	
	private void PingpongProgress()
	{
		if(m_TexureIndex == m_UVAnimationTileX * m_UVAnimationTileY -1)
			m_Increase = -1;
		else if(m_TexureIndex == 0)
			m_Increase = 1;
	}
	
	private void LoopProgress()
	{
		m_TexureIndex += m_Increase;
		m_DeltaTime = 0;
	}
	
	private void RandomProgress()
	{
		m_DelaySecond = Random.Range(m_DelaySecondMin,m_DelaySecondMax);
	}
	
	private void setTextureUV()
	{
		// currentTexureIndex % return remainder is a column
		int column = m_TexureIndex % m_UVAnimationTileX;
		// currentTexureIndex / onerow return int is a row
		int row = m_TexureIndex / m_UVAnimationTileX;
		
		// Row 0 is placed at the top, since UV y grows upward. For 4x4, index 5 is column 1, row
		// 1, giving offset (0.25, 0.5).
		Vector2 textureOffset = new Vector2(column * m_TextureSize.x, 1-m_TextureSize.y - row * m_TextureSize.y );
		renderer.material.SetTextureOffset("_MainTex", textureOffset);
	}
	/// <summary>
	/// Unity calls these as the renderer enters or leaves every camera's view, toggling Update.
	/// </summary>
	private void OnBecameVisible()
	{
		enabled = true;
	}
	private void OnBecameInvisible()
	{
		enabled = false;
	}
	
}
