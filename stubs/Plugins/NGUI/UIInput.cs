// Stand-in for NGUI's UIInput: keeps the typed text (shown on its label, by default the first one under it); onChange runs on each change, onSubmit on Submit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int characterLimit;
	public bool selected;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mText = string.Empty;

	// Text past characterLimit (when above zero) is cut off.
	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = string.Empty;
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mText == value) return;
			mText = value;
			if (label != null) label.text = value;
			EventDelegate.Execute(onChange);
		}
	}

	// As NGUI's input does when it starts: without a label set, the first label under it shows the text.
	void Awake() { if (label == null) { label = GetComponentInChildren<UILabel>(); if (label != null) label.text = mText; } }

	// What pressing Enter in the field does.
	public void Submit() { EventDelegate.Execute(onSubmit); }
}
