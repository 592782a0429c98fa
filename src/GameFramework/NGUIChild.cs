using UnityEngine;

namespace GameFramework
{
	/// <summary>
	/// Base of the NGUI screens. Initialize loads the screen's prefab (UIPrefabName) into
	/// m_BaseGUI, puts it under the UI root and leaves it shown, as loaded, so the screen can set
	/// up its widgets and then hide. A name with a '/' is a path under Resources; a plain name is
	/// an NGUI resource element (Assetbundles/NGUI/name).
	/// </summary>
	public class NGUIChild : IChildGUI
	{
		const float FADE_TIME = 0.25f;

		protected GameObject m_BaseGUI = null;
		protected bool m_bActive = false;

		string m_UIPrefabName;
		string m_UIName = string.Empty;
		bool m_bInitialize = false;
		bool m_bLockGUI = false;
		bool m_bFadeEffect = false;
		ENUM_UIFadeType m_emFadeInType = ENUM_UIFadeType.Null;
		ENUM_Function m_emFunction = ENUM_Function.Null;
		UIPerformance m_UpdatePerformance = new UIPerformance();
		UIPerformance m_ForceUpdatePerformance = new UIPerformance();

		public NGUIChild(string UIPrefabName)
		{
			m_UIPrefabName = UIPrefabName;
		}

		public static GameObject LoadUIFromPrefab(string path)
		{
			if (path == null || path.Length == 0) return null;

			if (path.IndexOf('/') < 0)
			{
				return NGUIGenerator.GetUIGameObject(path);
			}

			GameObject prefab = Resources.Load(path) as GameObject;
			if (prefab == null)
			{
				Debug.LogWarning("LoadUIFromPrefab:cannot load [" + path + "]");
				return null;
			}
			return Object.Instantiate(prefab) as GameObject;
		}

		public string UIPrefabName()
		{
			return m_UIPrefabName;
		}

		public virtual string UIName()
		{
			return m_UIName;
		}

		public void SetUIName(string name)
		{
			m_UIName = name;
		}

		public virtual void Initialize()
		{
			if (m_BaseGUI == null)
			{
				m_BaseGUI = LoadUIFromPrefab(m_UIPrefabName);
				if (m_BaseGUI != null)
				{
					JoinUIRoot();
				}
			}
			m_bActive = m_BaseGUI != null && m_BaseGUI.activeSelf;
			m_bInitialize = true;
		}

		public virtual bool IsInitialize()
		{
			return m_bInitialize;
		}

		public void JoinUIRoot()
		{
			NGUIRoot.AddUI(m_BaseGUI);
		}

		public virtual GameObject GetGameObject()
		{
			return m_BaseGUI;
		}

		/// <summary>
		/// A copy of the screen under the same parent, for effects that play over the screen.
		/// </summary>
		public GameObject CloneUI()
		{
			if (m_BaseGUI == null) return null;

			GameObject clone = Object.Instantiate(m_BaseGUI) as GameObject;
			clone.transform.parent = m_BaseGUI.transform.parent;
			clone.transform.localPosition = m_BaseGUI.transform.localPosition;
			clone.transform.localScale = m_BaseGUI.transform.localScale;
			clone.transform.localRotation = m_BaseGUI.transform.localRotation;
			return clone;
		}

		public virtual void Show()
		{
			if (!IsInitialize())
			{
				Initialize();
			}

			m_bActive = true;
			if (m_BaseGUI == null) return;

			m_BaseGUI.SetActive(true);
			PlayFadeIn();
		}

		public virtual void Hide()
		{
			m_bActive = false;
			if (m_BaseGUI != null)
			{
				// The title bar that a fade left beside the screen goes back under it, so it hides with it.
				ChangePackageTitleParentOnUI();
				m_BaseGUI.SetActive(false);
			}
		}

		public bool IsVisible()
		{
			return m_bActive;
		}

		public virtual void Update()
		{
		}

		public virtual void ForceUpdate()
		{
		}

		/// <summary>
		/// Destroys the screen's objects; the next Show or Initialize loads it again.
		/// </summary>
		public virtual void ReleaseUI()
		{
			if (m_BaseGUI != null)
			{
				Object.Destroy(m_BaseGUI);
				m_BaseGUI = null;
			}
			m_bActive = false;
			m_bInitialize = false;
		}

		// A screen never set up has nothing to release (its ReleaseUI may reach parts only Initialize makes).
		public void Destroy()
		{
			if (IsInitialize()) ReleaseUI();
		}

		// Every screen is released when the scene changes.
		public bool IsReleaseOnChangeScene()
		{
			return true;
		}

		/// <summary>
		/// Returns true when this screen handled the device's back button.
		/// </summary>
		public virtual bool OnDeviceReturnBtnPress()
		{
			return false;
		}

		public ENUM_Function GetFunction()
		{
			return m_emFunction;
		}

		public void SetFunction(ENUM_Function emFunction)
		{
			m_emFunction = emFunction;
		}

		#region Fade in

		public void EnalbeFadeEffect(bool bValue)
		{
			m_bFadeEffect = bValue;
		}

		/// <summary>
		/// How the screen enters on the following Shows, when the fade effect is enabled.
		/// </summary>
		public virtual void SetFadeInType(ENUM_UIFadeType emFadeInType)
		{
			m_emFadeInType = emFadeInType;
		}

		public virtual void SetFadeInType_NextPage()
		{
			SetFadeInType(ENUM_UIFadeType.RightToLeft);
		}

		public virtual void SetFadeInType_PrevPage()
		{
			SetFadeInType(ENUM_UIFadeType.LeftToRight);
		}

		void PlayFadeIn()
		{
			if (!m_bFadeEffect) return;

			switch (m_emFadeInType)
			{
			case ENUM_UIFadeType.Null:
				return;
			case ENUM_UIFadeType.ScaleIn:
				NGUIFade.ScaleIn(this, FADE_TIME, false);
				return;
			case ENUM_UIFadeType.ScaleOut:
				NGUIFade.ScaleOut(this, FADE_TIME, false);
				return;
			}

			// The title bar slides in with the screen and goes back out when the slide ends.
			ChangePackageTitleParentOnUI();
			NGUIFade.FadeIn(this, m_emFadeInType, FADE_TIME, false, new EventDelegate(ChangePackageTitleParentOutUI));
		}

		protected virtual void ChangePackageTitleParentOnUI()
		{
		}

		protected virtual void ChangePackageTitleParentOutUI()
		{
		}

		#endregion

		#region GUIManager

		public bool MouseOnUI()
		{
			if (!m_bActive || m_BaseGUI == null) return false;

			Camera camera = NGUIRoot.GetUICamera();
			if (camera == null) return false;

			RaycastHit hit;
			if (!Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit)) return false;

			return hit.collider.transform.IsChildOf(m_BaseGUI.transform);
		}

		public void LockGUI(bool isLock)
		{
			m_bLockGUI = isLock;
		}

		public void SetPerformanceInfo_Update(float time)
		{
			AddPerformance(m_UpdatePerformance, time);
		}

		public void SetPerformanceInfo_ForceUpdate(float time)
		{
			AddPerformance(m_ForceUpdatePerformance, time);
		}

		public void ShowPerformanceInfo()
		{
			Debug.Log(UIName() + " Update count:" + m_UpdatePerformance.UpdateCount + " max:" + m_UpdatePerformance.MaxTime + " min:" + m_UpdatePerformance.MinTime
				+ " ForceUpdate count:" + m_ForceUpdatePerformance.UpdateCount + " max:" + m_ForceUpdatePerformance.MaxTime + " min:" + m_ForceUpdatePerformance.MinTime);
		}

		static void AddPerformance(UIPerformance info, float time)
		{
			info.UpdateCount++;
			if (time > info.MaxTime) info.MaxTime = time;
			if (time < info.MinTime) info.MinTime = time;
		}

		#endregion
	}
}
