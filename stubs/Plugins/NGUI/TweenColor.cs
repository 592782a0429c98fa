// Stand-in for NGUI's TweenColor: tweens the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		// Only UIWidgets are tinted; NGUI's also tints lights and materials.
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		comp.from = w != null ? w.color : Color.white;
		comp.to = color;
		comp.FinishIfInstant();
		return comp;
	}
}
