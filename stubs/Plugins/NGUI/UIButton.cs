// Stand-in for NGUI's UIButton: keeps its enabled state and sprites; a click (UICamera.Click) runs onClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white;
	public string normalSprite;
	public string disabledSprite;

	bool mEnabled = true;

	// A disabled button takes no clicks and shows its disabled sprite, if any, on its own UISprite.
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			UISprite sp = GetComponent<UISprite>();
			string name = value ? normalSprite : disabledSprite;
			if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
		}
	}

	void OnClick() { if (mEnabled) EventDelegate.Execute(onClick); }
}
