// Stand-in for NGUI's UIWidget: keeps colour, alpha and size; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	// Stays null: the stand-in draws nothing.
	public UIDrawCall drawCall;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }

	// Snaps the position to whole units and the scale to one; subclasses with a source image also take its size.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
		transform.localScale = Vector3.one;
	}
}
