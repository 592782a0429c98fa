// Stand-in for NGUI's UIToggle: keeps its checked state; a click flips it and each change sends OnActivate to eventReceiver.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public GameObject eventReceiver;

	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (eventReceiver != null) eventReceiver.SendMessage("OnActivate", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }
}
