// Stand-in for NGUI's UITexture: keeps its texture; draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture == null) return;
		width = mainTexture.width;
		height = mainTexture.height;
	}
}
