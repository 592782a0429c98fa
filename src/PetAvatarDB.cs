/*
 * Builds the pet avatar registry. It walks the pet table in order and creates one Resources or
 * AssetBundle element per distinct avatar ID, as the current packing info selects. Pets flagged to
 * borrow a monster avatar are left out, because their avatars come from the monster database. Keys
 * keep their original case, unlike the monster registry.
 */
using UnityEngine;




public class PetAvatarDB : TResourceDB<IPetAvatar>
{
	public PetAvatarDB ()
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
		PackingInfoMgr.GetNowPackingInfo (ENUM_GameResourceType.Pet, ref bInResource, ref ResourcePackTime);

		// 讀取記錄寵物Avatar ID的檔名
		GameDataDB.PetDB.ResetByOrder ();

		// The loop ends when GetDataByOrder returns null; a failed creation is logged and does not
		// stop initialisation.
		while (true)
		{
			S_Pet_Tmp PetData = GameDataDB.PetDB.GetDataByOrder ();
			if (PetData == null)
			{
				break;
			}
			
			if (PetData.AvatarID == null || PetData.AvatarID.Length == 0)
			{
				continue;
			}

			// 借用怪物成像的寵物不在這裡加入
			if (PetData.UseMobAvatar == 1)
			{
				continue;
			}
			
			// 檢查重複, 因為有GameData資料庫
			// 確認資料表
			if (m_DB.ContainsKey (PetData.AvatarID))
			{
				continue;
			}
			
			// 新增料件
			IPetAvatar xItem = null;
			xItem = CreateResource<IPetAvatar, PetAvatar_Resource, PetAvatar_AssetBundle>
					(RType, bInResource, ResourcePackTime, PetData.AvatarID);
			if (xItem != null)
			{
				// 加入DB
				m_DB.Add (PetData.AvatarID, xItem);
			}
			else
			{
				Debug.LogWarning ("PetAvatarDB:無法將[" + PetData.AvatarID + "]加入資源庫");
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
