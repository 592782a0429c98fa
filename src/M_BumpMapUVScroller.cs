/*
 * Scrolls the bump map of this renderer's material every frame, offsetting it by elapsed game time
 * times the per-axis speeds.
 */
using UnityEngine;

public class M_BumpMapUVScroller : MonoBehaviour
{
	// Scrolling speed
	public float m_VerticalSpeed		= 0.1F;
	public float m_HorizontalSpeed		= 0.1F;

	void Update()
	{
		// Set offset to alter uvs
		float vertical			= Time.time * m_VerticalSpeed;
		float horizontal		= Time.time * m_HorizontalSpeed;
		renderer.material.SetTextureOffset("_BumpMap", new Vector2(horizontal, vertical));
	}
}
