// Stand-in for NGUI's NGUITools: the helpers src calls (child creation, activation, destruction, clipboard).
using UnityEngine;

public static class NGUITools
{
	// The stand-in's clipboard; nothing outside the process reads or writes it.
	public static string clipboard = string.Empty;

	// Copies the prefab under the parent with a zeroed local position and rotation and unit scale.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	// The object leaves its parent at once, so a layout run before it is gone no longer counts it.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	// Rectangle (min, max) in relativeTo's space covering the active widgets under content; false when there are none.
	internal static bool WidgetBounds(Transform relativeTo, Transform content, out Vector2 min, out Vector2 max)
	{
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget w in widgets)
		{
			Vector3 a = relativeTo.InverseTransformPoint(w.transform.TransformPoint(new Vector3(-w.width * 0.5f, -w.height * 0.5f, 0f)));
			Vector3 b = relativeTo.InverseTransformPoint(w.transform.TransformPoint(new Vector3(w.width * 0.5f, w.height * 0.5f, 0f)));
			min = Vector3.Min(min, Vector3.Min(a, b));
			max = Vector3.Max(max, Vector3.Max(a, b));
		}
		return widgets.Length > 0;
	}
}
