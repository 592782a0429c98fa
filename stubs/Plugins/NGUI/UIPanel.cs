// Stand-in for NGUI's UIPanel: keeps its alpha and clip rectangle (centre x, y, size z, w); draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange;

	public Transform cachedTransform { get { return transform; } }

	// The clip size when the panel clips, else the screen size.
	public Vector2 GetViewSize()
	{
		if (clipRange.z > 0f && clipRange.w > 0f) return new Vector2(clipRange.z, clipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}
}
