// Stand-in for NGUI's UILabel: keeps the text, colour and effect settings; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = string.Empty;
	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = Vector2.one;
}
