/*
 * Scrolls the main and mask textures of this renderer's material every frame, each by elapsed time
 * times its own horizontal and vertical speeds.
 */
using UnityEngine;

/// <summary>
/// M UVS croller_ main_ mask.
/// </summary>
public class M_UVScroller_Main_Mask : MonoBehaviour
{
	public float mainTextureVerticalSpeed = 0.1f;
	public float mainTextureHorizontalSpeed = 0.1f;
	
	public float maskTextureVerticalSpeed = 0.1f;
	public float maskTextureHorizontalSpeed = 0.1f;
	
	void Update()
	{
		float vertical = Time.time * mainTextureVerticalSpeed;
		float horizontal = Time.time * mainTextureHorizontalSpeed;
		renderer.material.SetTextureOffset("_MainTex", new Vector2(horizontal, vertical));
		
		// The mask offset is separate from the main one; equal speeds keep the two textures
		// aligned.
		vertical = Time.time * maskTextureVerticalSpeed;
		horizontal = Time.time * maskTextureHorizontalSpeed;
		renderer.material.SetTextureOffset("_Mask", new Vector2(horizontal, vertical));
	}
}
