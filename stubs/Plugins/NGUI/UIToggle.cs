// Stand-in for NGUI's UIToggle: keeps its checked state; a click flips it and each change sends OnActivate to eventReceiver.
// Toggles of one group (not 0) are radio buttons: checking one unchecks the others, and a click does not uncheck the checked one.
// Until it is first set it is in startsActive, as a prefab sets it (UIToggle(startsActive=true)).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> s_List = new List<UIToggle>();

	public GameObject eventReceiver;
	public int group;
	public bool startsActive;

	bool? mChecked;

	public bool isChecked
	{
		get { return mChecked ?? startsActive; }
		set
		{
			if (isChecked == value) return;
			mChecked = value;
			if (value && group != 0)
				foreach (UIToggle other in s_List.ToArray())
					if (other != this && other.group == group) other.isChecked = false;
			if (eventReceiver != null) eventReceiver.SendMessage("OnActivate", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnEnable() { s_List.Add(this); }
	void OnDisable() { s_List.Remove(this); }

	void OnClick() { if (enabled && !(group != 0 && isChecked)) isChecked = !isChecked; }
}
