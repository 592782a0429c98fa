using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{
	/// <summary>
	/// Helpers for finding and setting up the widgets of a screen. Children are found by name at
	/// any depth below the given object, the first match in depth-first order.
	/// </summary>
	public static class NGUICustomTools
	{
		/// <summary>
		/// The widget wrapper T on the named child (or on parent itself when no name is given),
		/// added if missing and initialised once.
		/// </summary>
		public static T GetChild<T>(this GameObject parent, string name = null) where T : NGUIElement
		{
			GameObject target = (name == null) ? parent : GetGameObject(parent, name, true);
			if (target == null) return null;

			T element = target.GetComponent<T>();
			if (element == null)
			{
				element = target.AddComponent<T>();
			}
			if (element.GetGameObject() == null)
			{
				element.Init(target);
			}
			return element;
		}

		public static GameObject GetChild(this GameObject parent, string name)
		{
			return GetGameObject(parent, name, true);
		}

		public static GameObject GetGameObject(this GameObject parent, string name, bool bShowWarning = true)
		{
			if (parent == null) return null;

			Transform found = FindChild(parent.transform, name);
			if (found == null)
			{
				if (bShowWarning)
				{
					Debug.LogWarning("GetGameObject:[" + parent.name + "] has no child [" + name + "]");
				}
				return null;
			}
			return found.gameObject;
		}

		static Transform FindChild(Transform parent, string name)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if (child.name == name) return child;

				Transform found = FindChild(child, name);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// Sets up the named button: click callback, user data, text id (0 keeps the prefab's
		/// text) and click sound.
		/// </summary>
		public static NGUIButton SetButton(this GameObject parent, string name, NGUIEventCallBack onClick = null, object userData = null, int textID = 0, string SoundKey = "")
		{
			return SetButton(parent, name, onClick, userData, (textID == 0) ? null : GameDataDB.StrID(textID), SoundKey);
		}

		public static NGUIButton SetButton(this GameObject parent, string name, NGUIEventCallBack onClick, object userData, string text, string SoundKey = "")
		{
			NGUIButton button = GetChild<NGUIButton>(parent, name);
			if (button == null) return null;

			button.OnClickCallBack = onClick;
			button.SetUserData(userData);
			if (text != null)
			{
				button.Text = text;
			}
			if (SoundKey != null && SoundKey.Length > 0)
			{
				button.SetClickSound(SoundKey);
			}
			return button;
		}

		/// <summary>
		/// As SetButton, for a button that still works while the buttons are locked.
		/// </summary>
		/// <summary>
		/// SOUND_TYPE.Button is the click sound every other button names: sound002.
		/// </summary>
		public static NGUIButton SetButton(this GameObject parent, string name, NGUIEventCallBack onClick, object userData, SOUND_TYPE sound)
		{
			return SetButton(parent, name, onClick, userData, 0, "sound002");
		}

		public static NGUIButton SetButton_withIgnoreLock(GameObject parent, string name, NGUIEventCallBack onClick = null, object userData = null, int textID = 0, string SoundKey = "")
		{
			NGUIButton button = SetButton(parent, name, onClick, userData, textID, SoundKey);
			if (button != null)
			{
				button.SetIgnoreLock(true);
			}
			return button;
		}

		public static NGUIButton SetButton_DoubleClick(GameObject parent, string name, NGUIEventCallBack onDoubleClick, object userData = null)
		{
			NGUIButton button = GetChild<NGUIButton>(parent, name);
			if (button == null) return null;

			button.OnDoubleClickCallBack = onDoubleClick;
			button.SetUserData(userData);
			return button;
		}

		public static NGUILabel SetLabel(this GameObject parent, string name, int textID)
		{
			return SetLabel(parent, name, GameDataDB.StrID(textID));
		}

		public static NGUILabel SetLabel(this GameObject parent, string name, string text)
		{
			NGUILabel label = GetChild<NGUILabel>(parent, name);
			if (label != null)
			{
				label.Text = text;
			}
			return label;
		}

		/// <summary>
		/// Puts child under parent at the given local position, keeping its scale and rotation.
		/// </summary>
		public static void AddGameObject(GameObject parent, GameObject child, Vector3 localPosition)
		{
			Vector3 scale = child.transform.localScale;
			Quaternion rotation = child.transform.localRotation;

			child.transform.parent = parent.transform;
			child.transform.localPosition = localPosition;
			child.transform.localScale = scale;
			child.transform.localRotation = rotation;
		}

		public static void SetActiveAll(GameObject target, bool bActive)
		{
			target.SetActive(bActive);
			for (int i = 0; i < target.transform.childCount; i++)
			{
				SetActiveAll(target.transform.GetChild(i).gameObject, bActive);
			}
		}

		public static GameObject FindGameObject(string name)
		{
			return GameObject.Find(name);
		}

		public static Camera FindCamera(string name)
		{
			GameObject target = GameObject.Find(name);
			return (target == null) ? null : target.GetComponent<Camera>();
		}

		public static ParticleSystem FindParticle(string name)
		{
			GameObject target = GameObject.Find(name);
			return (target == null) ? null : target.GetComponent<ParticleSystem>();
		}

		/// <summary>
		/// Replays every T tween on the object from its start.
		/// </summary>
		public static void PlayTween<T>(this GameObject target) where T : UITweener
		{
			foreach (T tween in target.GetComponents<T>())
			{
				tween.ResetToBeginning();
				tween.Play(true);
			}
		}

		/// <summary>
		/// Stable sort: items that compare equal keep their order, so sorting by the least
		/// important key first gives a sort on several keys.
		/// </summary>
		public static void InsertionSort<T>(List<T> list, Comparison<T> comparison)
		{
			for (int i = 1; i < list.Count; i++)
			{
				T item = list[i];
				int j = i - 1;
				while (j >= 0 && comparison(list[j], item) > 0)
				{
					list[j + 1] = list[j];
					j--;
				}
				list[j + 1] = item;
			}
		}

		public static Color ConvertRGBToColor(int r, int g, int b)
		{
			return new Color(r / 255f, g / 255f, b / 255f, 1f);
		}

		/// <summary>
		/// Scrolls a vertical list so the slot at SlotPos is the top row of the page, or as near as
		/// the list length allows.
		/// </summary>
		public static void SetDraggablePlane_OnHeight(NGUIScrollView scrollView, int PageSize, int CellHeight, int SlotSize, int SlotPos)
		{
			int topSlot = Mathf.Clamp(SlotPos, 0, Mathf.Max(0, SlotSize - PageSize));
			scrollView.ResetPosition();
			scrollView.MoveRelative(new Vector3(0, topSlot * CellHeight, 0));
		}

		/// <summary>
		/// Scrolls so the given local position (of a slot in the list) comes to the view's origin.
		/// </summary>
		public static void SpringDraggablePlaneToPosition(NGUIScrollView scrollView, Vector3 position)
		{
			scrollView.ResetPosition();
			scrollView.MoveRelative(new Vector3(-position.x, -position.y, 0));
		}
	}
}
