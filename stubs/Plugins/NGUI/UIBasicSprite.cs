// Stand-in for NGUI's UIBasicSprite: the sprite type and fill amount.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public Type type = Type.Simple;

	float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
