/*
 * Builds the NGUI prefab registry from two sources: first every GUI the app's GUI manager reports,
 * then every user guide row that has a GUI name. Each name becomes one Resources-backed element
 * keyed by its exact name. A name already present is skipped, so a user guide name that matches an
 * earlier GUI keeps the normal path. User guide entries are pointed at the UserGuideUI subfolder.
 */
using GameFramework;
using System.Collections.Generic;
using UnityEngine;



public class NGUIElemtDB : TResourceDB<INGUIElemt>
{
	// 是否從Resource裁入
	private bool m_bInResource = false;
	// 資源打包的次數
	private int m_ResourcePackTime = 0;



	public NGUIElemtDB ()
	{
	}

	//----------------------------------------
	// 初始化
	//----------------------------------------
	public override bool InitDB (ENUM_ResourceType RType)
	{
		if (!base.InitDB (RType))
		{
			return false;
		}
		
		// 檢查目前是從哪裡裁入
		PackingInfoMgr.GetNowPackingInfo (ENUM_GameResourceType.NGUI, ref m_bInResource, ref m_ResourcePackTime);


		// 先將UI GUI裡面的GUI設進來
		List<IChildGUI> xChildGUIs = Project1App.instance.guiManager.GetAllGUI ();
		// Needs Project1App.instance and its GUI manager to exist; GUIs that are not NGUIChild are
		// logged and skipped.
		foreach (IChildGUI item in xChildGUIs)
		{
			NGUIChild xChild = item as NGUIChild;
			if (xChild == null)
			{
				Debug.LogWarning ("NGUIElemtDB.InitDB:無法將UI[" + item.UIName () + "]轉換成NGUIChild");
				continue;
			}

			AddResource (RType, xChild.UIPrefabName (), false);
		}

		// 再將 UserGuide介面加進來
		int iCount = GameDataDB.UserGuideDB.GetDataSize ();
		GameDataDB.UserGuideDB.ResetByOrder ();
		// Runs exactly GetDataSize reads; null rows and rows with an empty GUI name are skipped.
		for (int i = 0; i < iCount; i++)
		{
			S_UserGuide_Tmp Data = GameDataDB.UserGuideDB.GetDataByOrder ();
			if (Data == null)
			{
				continue;
			}
			// 丟此時Name是UIName, 必須要加上UserGuide的目錄
			if (Data.GUIName == null || Data.GUIName.Length == 0)
			{
				continue;
			}
			
			AddResource (RType, Data.GUIName, true);
		}


		return true;
	}

	// 加入資源
	private void AddResource (ENUM_ResourceType RType, string UIResourceName, bool bUserGuideUI)
	{
		if (UIResourceName == null || UIResourceName.Length == 0)
		{
			return;
		}

		if (m_DB.ContainsKey (UIResourceName))
		{
			return;
		}

		INGUIElemt xItem = null;
		// Always a Resources element, so the location check below passes for every user guide
		// entry.
		xItem = new NGUIElemt_Resource ();
		xItem.SetName (UIResourceName);



		if (xItem != null)
		{
			// 加入DB
			m_DB.Add (UIResourceName, xItem);

			// 如果是UserGuide模式要換個路徑
			if (bUserGuideUI && xItem.GetAssetLocation () == ENUM_AssetLocation.Resource)
			{
				NGUIElemt_Resource xUserGuideControl = xItem as NGUIElemt_Resource;
				if (xUserGuideControl == null)
				{
					Debug.LogWarning ("NGUIElemtDB.AddResource:無法將界面[" + UIResourceName + "]轉換成NGUIElemt_Resource");
					return;
				}

				xUserGuideControl.SetUserGuideUI (UIResourceName);
			}
		}
		else
		{
			UnityEngine.Debug.LogWarning ("NGUIElemtDB:無法將[" + UIResourceName + "]加入資源庫");
		}
	}

	//----------------------------------------
	// 釋放掉AssetBundle所裁入的資源, 保留 Asset 檔名字
	//----------------------------------------
	public override void ReleaseAssetBundle ()
	{
		// Only AssetBundle entries are released, and every entry stays in the dictionary.
		foreach (IAssetElement item in m_DB.Values)
		{
			if (item.GetAssetLocation () == ENUM_AssetLocation.AssetBundle)
			{
				item.Release ();
			}
		}
	}
}
