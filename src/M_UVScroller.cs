/*
 * Scrolls the _DecalTex texture of this renderer's material by elapsed time times the horizontal
 * and vertical speeds.
 */
using UnityEngine;

public class M_UVScroller : MonoBehaviour

{	
	public float verticalSpeed = 0.1F;
	public float horizontalSpeed = 0.1F;

	void Update()
	{
		float vertical = Time.time * verticalSpeed;
		float horizontal = Time.time * horizontalSpeed;
		renderer.material.SetTextureOffset("_DecalTex", new Vector2(horizontal, vertical));
	}
}
