// Stand-in for HUD Text's HUDText: each Add shows a child UILabel for the given time, then removes it.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	class Entry { public UILabel label; public float time; }

	[System.NonSerialized] List<Entry> mEntries = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration)
	{
		GameObject child = new GameObject("HUDText");
		child.transform.parent = transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		child.layer = gameObject.layer;
		UILabel label = child.AddComponent<UILabel>();
		label.text = obj != null ? obj.ToString() : string.Empty;
		label.color = c;
		// Labels here neither move nor fade, unlike HUD Text, which animates them along curves.
		mEntries.Add(new Entry { label = label, time = stayDuration });
	}

	void Update()
	{
		for (int i = mEntries.Count - 1; i >= 0; i--)
		{
			mEntries[i].time -= Time.deltaTime;
			if (mEntries[i].time > 0f) continue;
			NGUITools.Destroy(mEntries[i].label.gameObject);
			mEntries.RemoveAt(i);
		}
	}
}
