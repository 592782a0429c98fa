// Stand-in for NGUI's UITable: lays its active children out in columns, each cell as large as its widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction { Down }

	public Direction direction = Direction.Down;
	public int columns;
	public Vector2 padding = Vector2.zero;

	// Rows go down from this object's origin; columns 0 puts every child in one row.
	public void Reposition()
	{
		List<Transform> items = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeSelf) items.Add(transform.GetChild(i));
		int cols = columns > 0 ? Mathf.Min(columns, items.Count) : items.Count;
		int rows = cols > 0 ? (items.Count + cols - 1) / cols : 0;
		Vector2[] mins = new Vector2[items.Count], maxs = new Vector2[items.Count];
		float[] colW = new float[cols], rowH = new float[rows];
		for (int i = 0; i < items.Count; i++)
		{
			if (!NGUITools.WidgetBounds(items[i], items[i], out mins[i], out maxs[i])) mins[i] = maxs[i] = Vector2.zero;
			Vector2 size = Vector2.Scale(maxs[i] - mins[i], items[i].localScale);
			colW[i % cols] = Mathf.Max(colW[i % cols], size.x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], size.y);
		}
		float yOff = 0f;
		for (int r = 0; r < rows; r++)
		{
			float xOff = 0f;
			for (int c = 0; c < cols && r * cols + c < items.Count; c++)
			{
				int i = r * cols + c;
				Vector3 s = items[i].localScale;
				float z = items[i].localPosition.z;
				items[i].localPosition = new Vector3(xOff + padding.x - mins[i].x * s.x, -yOff - padding.y - maxs[i].y * s.y, z);
				xOff += colW[c] + padding.x * 2f;
			}
			yOff += rowH[r] + padding.y * 2f;
		}
	}
}
