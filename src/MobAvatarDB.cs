/*
 * Builds the monster avatar registry. It walks the monster table in order and creates one
 * Resources or AssetBundle element per distinct avatar ID, chosen from the current packing info.
 * Keys are lowercased, so IDs that differ only in case share one entry and only the first is kept.
 * ReleaseAssetBundle frees the loaded data of AssetBundle entries but leaves every entry in the
 * dictionary.
 */
using System;
using UnityEngine;



//======================================================================
// 怪物成像資料庫
//======================================================================
public class MobAvatarDB : TResourceDB<IMobAvatar>
{
	public MobAvatarDB ()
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

		bool bInResource = false;
		int  ResourcePackTime = 0;

		// 檢查目前是從哪裡裁入
		PackingInfoMgr.GetNowPackingInfo (ENUM_GameResourceType.Monster, ref bInResource, ref ResourcePackTime);

		// 從 GameData中按照順序把怪物資料都讀進來
		GameDataDB.MobDB.ResetByOrder ();

		// The loop ends when GetDataByOrder returns null; rows with an empty avatar ID are
		// skipped.
		while (true)
		{
			S_Mob_Tmp Data = GameDataDB.MobDB.GetDataByOrder ();
			if (Data == null)
			{
				break;
			}

			// 檢查格式
			if (Data.AvatarID == null || Data.AvatarID.Length == 0)
			{
				continue;
			}
			
			string strName = (Data.AvatarID).ToLower ();
			
			// 檢查重複
			if (m_DB.ContainsKey (strName))
			{
				continue;
			}
						
			IMobAvatar xItem = null;
			// A null result is logged and that row is skipped, so initialisation still returns
			// true.
			xItem = CreateResource<IMobAvatar, MobAvatar_Resource, MobAvatar_AssetBundle>
					(RType, bInResource, ResourcePackTime, strName);
			if (xItem != null)
			{
				// 加入DB
				m_DB.Add (strName, xItem);
			}
			else
			{
				Debug.LogWarning ("MobAvatarDB:無法將[" + strName + "]加入資源庫");
			}
		}
		
		return true;
	}



	//----------------------------------------
	// 釋放掉AssetBundle所裁入的資源, 保留 Asset 檔名字
	//----------------------------------------
	public override void ReleaseAssetBundle ()
	{
		foreach (IAssetElement item in m_DB.Values)
		{
			if (item.GetAssetLocation () == ENUM_AssetLocation.AssetBundle)
			{
				item.Release ();
			}
		}
	}
}
