/*
 * Scrolls up to three textures of this renderer's material: the main, mask and bump maps. Each is
 * switched on by its own flag and moved by its own speeds. Offsets come from total elapsed time
 * rather than being built up, so a speed of 0.5 gives an offset of 1.5 after three seconds.
 */
using UnityEngine;

/// <summary>
/// M UVS croller_ main_ bump_ mask.
/// </summary>
public class M_UVScroller_Main_Bump_Mask : MonoBehaviour
{
	private const string m_MainTextureName = "_MainTex";
	private const string m_MaskTextureName = "_Mask";
	private const string m_BumpTextureName = "_BumpMap";
	
	public bool m_ScrollMainTexture;
	public float m_MainTextureVerticalSpeed = 0;
	public float m_MainTextureHorizontalSpeed = 0;
	
	public bool m_ScrollMaskTexture;
	public float m_MaskTextureVerticalSpeed = 0;
	public float m_MaskTextureHorizontalSpeed = 0;
	
	public bool m_ScrollBumpTexture;
	public float m_BumpTextureVerticalSpeed = 0;
	public float m_BumpTextureHorizontalSpeed = 0;
	
	void Update()
	{
		if (m_ScrollMainTexture)
		{
			SetTextureOffset(m_MainTextureName, m_MainTextureHorizontalSpeed, m_MainTextureVerticalSpeed);	
		}
		
		if (m_ScrollMaskTexture)
		{
			SetTextureOffset(m_MaskTextureName, m_MaskTextureHorizontalSpeed, m_MaskTextureVerticalSpeed);	
		}		
		
		if (m_ScrollBumpTexture)
		{
			SetTextureOffset(m_BumpTextureName, m_BumpTextureHorizontalSpeed, m_BumpTextureVerticalSpeed);	
		}
	}
	
	/// <summary>
	/// The offset is absolute, from Time.time. A texture whose flag is turned off keeps its last
	/// offset, and turning the flag back on jumps straight to the time-based value.
	/// </summary>
	void SetTextureOffset(string textureName, float horizontalSpeed, float verticalSpeed)
	{
		float vertical = Time.time * verticalSpeed;
		float horizontal = Time.time * horizontalSpeed;
		renderer.material.SetTextureOffset(textureName, new Vector2(horizontal, vertical));
	}
}
