// Stand-in for NGUI's UITextList: keeps the added lines and shows them on the UILabel of its object, if any.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	List<string> mLines = new List<string>();

	public void Add(string text) { mLines.Add(text); Show(); }

	public void Clear() { mLines.Clear(); Show(); }

	void Show()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = string.Join("\n", mLines);
	}
}
