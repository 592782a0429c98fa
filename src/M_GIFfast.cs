/*
 * Plays a sprite-sheet animation by shifting the main texture's offset across an X by Y grid of
 * frames, advancing one frame each time m_DelaySecond has built up. It stops on the last frame,
 * wraps when m_Loop is set, or reverses at each end when m_Pingpong is set. Setting both flags
 * logs an error and freezes it. Tile size and frame count are cached at Start.
 */
using UnityEngine;

public class M_GIFfast : MonoBehaviour {
	public bool m_Loop;
	public bool m_Pingpong;
	public bool m_Stop;
	public float m_DelaySecond; // 每幀間格時間
	public int m_UVAnimationTileX = 4;//U 橫向數量 , 比如U坐標內一共貼了8張圖 , 那麼這個量 = 8 . 
	public int m_UVAnimationTileY = 4;//V 豎向數量 , 比如V坐標內一共貼了8張圖 , 那麼這個量 = 8. 
	
	private int m_TextureCount;
	private int m_Increase = 1; // 用于pingpong 標誌循環正反順序
	private int m_TexureIndex; // 用于計數當前貼圖是第幾張
	private float m_DeltaTime;
	private Vector2 m_TextureSize;
	
	private void Start()
	{
		m_TextureSize = new Vector2(1f/m_UVAnimationTileX, 1f/m_UVAnimationTileY);
		m_TextureCount = m_UVAnimationTileX * m_UVAnimationTileY;
		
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
		
		if(m_DeltaTime < m_DelaySecond)
			return;
		
		if(m_Pingpong)
		{
			PingpongProgress();
		}
		else
		{
			// Reaching the last frame without looping sets m_Stop, which also halts every later
			// Update.
			if(m_TexureIndex == m_TextureCount - 1 && !m_Loop)
			{
				m_Stop = true;
				return;
			}
		}
		
		// The accumulator is reset to zero rather than reduced by the delay, so time beyond the
		// delay is dropped.
		LoopProgress();
		
		m_TexureIndex = m_TexureIndex % (m_TextureCount);
		
		setTextureUV();
	}
	
	/// <summary>
	/// With 16 frames the index runs 0 to 15, then back down to 0, then up again.
	/// </summary>
	private void PingpongProgress()
	{
		if(m_TexureIndex == m_TextureCount - 1)
			m_Increase = -1;
		else if(m_TexureIndex == 0)
			m_Increase = 1;
	}
	
	private void LoopProgress()
	{
		m_TexureIndex += m_Increase;
		m_DeltaTime = 0;
	}
	
	private void setTextureUV()
	{
		// currentTexureIndex % return remainder is a column
		int column = m_TexureIndex % m_UVAnimationTileX;
		// currentTexureIndex / onerow return int is a row
		int row = m_TexureIndex / m_UVAnimationTileX;
		
		// Rows count from the top of the texture: y is 1 minus the tile height minus row times the
		// tile height.
		Vector2 textureOffset = new Vector2(column * m_TextureSize.x, 1-m_TextureSize.y - row * m_TextureSize.y );
		renderer.material.SetTextureOffset("_MainTex", textureOffset);
	}
	
	private void OnBecameVisible()
	{
		enabled = true;
	}
	private void OnBecameInvisible()
	{
		enabled = false;
	}
}
