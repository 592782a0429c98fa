/*
 * Static helpers that clone NGUI prefabs registered in the NGUI resource database, and set item
 * icons from one of two atlases that load from Resources on first use.
 */
using GameFramework;
using System;
using UnityEngine;





public class NGUIGenerator
{
	// NGUI 的介圖檔來自從兩個來源, 在 ItemIcon裡面先建立好兩個 UIInfo
	// 來當作 ItemIcon的來源分類
	private static UIAtlas m_ItemIconAtlas1 = null;
	private static UIAtlas m_ItemIconAtlas2;

	// 取得 UI 用的 GameObject
	public static UnityEngine.GameObject GetUIGameObject (string UIName)
	{
		if (UIName == null || UIName.Length == 0)
		{
			return null;
		}
		
		INGUIElemt xElement = ResourceMgr.GetResource<INGUIElemt> (ENUM_GameResourceType.NGUI, new ResourceQuery (UIName));
		if (xElement == null)
		{
			UnityEngine.Debug.LogWarning ("資料庫中沒有[" + UIName + "]料件");
			return null;
		}
		
		// A prefab that is not yet loaded gives null with no warning, so callers can ask again
		// later.
		if (xElement.IsLoaded () == false)
		{
			return null;
		}

		UnityEngine.GameObject xProduct = xElement.CreateGameObjectFromAssetAndRelease () as UnityEngine.GameObject;
		if (xProduct == null)
		{
			UnityEngine.Debug.LogWarning ("資料庫中[" + UIName + "]料件,無法產生GameObject");
			return null;
		}
		
		return xProduct;
	}


	public static void SetItemIcon (NGUISprite pIconSprite, string IconName)
	{
		if (pIconSprite == null)
		{
			Debug.LogWarning ("SetItemIcon:傳入的NGUISprite是null");
			return;
		}

		if (IconName == null || IconName.Length == 0)
		{
			Debug.LogWarning ("SetItemIcon:傳入的IconName是空的");
			return;
		}

		// Both atlases load together on first use; if the first fails to load, both are loaded
		// again on the next call.
		if (m_ItemIconAtlas1 == null)
		{
			m_ItemIconAtlas1 = LoadUIAtlas ("ItemIcon/ItemIcon1");
			m_ItemIconAtlas2 = LoadUIAtlas ("ItemIcon/ItemIcon2");
		}

		UIAtlas xAtlas = null;
		// A name holding "ItemIcon2_" anywhere selects the second atlas, as "ItemIcon2_Sword"
		// does; "Sword" uses the first.
		if (IconName.IndexOf ("ItemIcon2_") >= 0)
		{
			xAtlas = m_ItemIconAtlas2;
		}
		else
		{
			xAtlas = m_ItemIconAtlas1;
		}
		
		pIconSprite.SetImage (xAtlas, IconName);
	}

	/// <summary>
	/// Loads a prefab from Resources and returns its UIAtlas component, or null when the name is
	/// empty or the prefab is missing.
	/// </summary>
	private static UIAtlas LoadUIAtlas (string AtlasName)
	{
		if (AtlasName == null || AtlasName.Length == 0)
		{
			Debug.LogWarning ("LoadUIAtlas:要初始的參數錯誤");
			return null;
		}

		GameObject Prefab = Resources.Load (AtlasName) as GameObject;
		if (Prefab == null)
		{
			Debug.LogWarning ("無法載入資源[" + AtlasName + "]");
			return null;
		}

		return Prefab.GetComponent<UIAtlas> ();
	}

}
