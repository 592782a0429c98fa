// Stand-in for NGUI's UICamera: no touch input; Click, Press and Drag deliver a person's click, held touch and drag the way a touch does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// Press, release, then OnClick to every component of the object; an inactive object or a disabled UIButton takes no click.
	public static void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return;
		UIButton btn = go.GetComponent<UIButton>();
		if (btn != null && !btn.isEnabled) return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// A touch held down on the object (true) or lifted from it (false); lifted over the same object, the touch clicks it, as in NGUI.
	// A disabled UIButton takes no new touch and no click, but a held touch is still lifted from it.
	public static void Press(GameObject go, bool pressed)
	{
		if (go == null || !go.activeInHierarchy) return;
		UIButton btn = go.GetComponent<UIButton>();
		bool enabled = btn == null || btn.isEnabled;
		if (pressed && !enabled) return;
		go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		if (!pressed && enabled) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// Press, one drag by delta, release: a touch that moves over the object (no click follows a drag).
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}
}
