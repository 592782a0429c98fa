/*
 * Produces monster GameObjects from avatar data. PrepareData resolves a monster template to an
 * avatar element and a scale. Generate takes the template from a static cache shared by every
 * generator, clones and scales it, and destroys any placeholder made by GenerateFake. The preload
 * helpers fill the cache ahead of time, and ClearCreatedMobData empties it and drops the cached
 * creator so it is fetched again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




public class MonsterGenerator : IResourceCenerator
{
	private IMobAvatar	m_MobAvatar;
	private GameObject	m_FakeGameObject;
	private float		m_ScaleSize = 1.0f;

	private static TObjectCache<UnityEngine.GameObject>	m_ObjectCache =
		new TObjectCache<UnityEngine.GameObject> ("MonsterCache");

	private static M_GameObjectCreator					m_GameObjectCreator = null;

	// 釋放掉已經產生好的Prefab
	public static void ClearCreatedMobData ()
	{
		m_ObjectCache.Clear ();

		// 同時要換掉產生器
		m_GameObjectCreator = null;
	}

	/// <summary>
	/// Passes MobIDs to the dungeon template to collect its monster and breakable object IDs, then
	/// caches each one; a missing dungeon template stops it early.
	/// </summary>
	public static void PreparePreLoad (int DungeonDBFID, List<int> MobIDs)
	{
		// 取得副本的樣版
		S_Dungeon_Tmp Data = GameDataDB.DungeonDB.GetData (DungeonDBFID);

		if (Data == null)
		{
			Debug.LogWarning ("無法取得開啟副本[" + DungeonDBFID + "]的樣版");
			return;
		}

		// 某甲副本包含怪物清單取出來
		// 援引出來的 MobIDs是 DBFID
		Data.GetDungeonMobList (MobIDs);
		
		// 某甲副本包含可破壞器物取出來
		Data.GetDungeonObjList (MobIDs);
		
		// 來檢查一下是不是真的裁完之後可以馬上生出來
		CheckPreLoadSuccess (MobIDs);
	}

	// 將剛剛裁好的獨立出來 AssetBundle 來生出實體
	// 並確認所有的s_PlayerAvatar裡面的 AvatarType都被用到了
	public static bool CheckPreLoadSuccess (List<int> MobDBFIDs)
	{
		// bSuccess is raised on any failure, so the result is true only if every ID resolved to an
		// avatar and was cached; an empty list gives true.
		S_PlayerAvatar xPlayerAvatar;
		xPlayerAvatar = new S_PlayerAvatar ();

		// 檢查結果有沒有錯誤?
		bool bSuccess = false;

		foreach (int MobDBFID in MobDBFIDs)
		{
			MonsterGenerator xMonsterGenerator = new MonsterGenerator ();
			xMonsterGenerator.PrepareData (MobDBFID, xPlayerAvatar);
			if (xMonsterGenerator.m_MobAvatar == null)
			{
				bSuccess = true;
				continue;
			}
			// 把GameObject來產生出來
			if (m_ObjectCache.AddObjectToCache (xMonsterGenerator.m_MobAvatar.GetName (), xMonsterGenerator.m_MobAvatar) == false)
			{
				bSuccess = true;
			}
		}

		// 回傳結果
		return !bSuccess;
	}



	/// <summary>
	/// Returns null until PrepareData has found an avatar and that avatar has finished loading.
	/// </summary>
	public GameObject Generate ()
	{
		if (m_MobAvatar == null || m_MobAvatar.IsLoaded () == false)
		{
			return null;
		}

		// 因為Project內插入GameObject 之後才可以來尋找EZObject
		// 根據此時的情況, 如果需要更進一步的生成動作
		// 則把這段動作放到 Project1App裡面去
		if (Project1App.instance != null && m_GameObjectCreator == null)
		{
			// Fetched once and reused until ClearCreatedMobData resets it; with no app instance
			// the plain Instantiate path below is used.
			m_GameObjectCreator = Project1App.instance.GetGameObjectCreator ();
		}

		// 拿到資源, 此時, 檔案已經保存在Cache裡面了, 只是忘記他是從哪裡拿到的
		// 加入是從Resource裡面拿到的, 那AvatarMgr是無法從裡面摧毀掉這個資源的, 頂多用UnLoadUnuseAsset
		// 再被強制拔除, 只是在GC週期內的記憶體會爆增而已, 自己不會清除掉
		// 但是如果是從Assetbundle裡面拿到的, 那是可以透過 AvatarMgr來控制 Assetbundle.Unload

		GameObject Obj = m_ObjectCache.GetObjectFromCache (
			m_MobAvatar.GetName (), m_MobAvatar, true);
		if (Obj == null)
		{
			Debug.LogWarning ("MonsterGenerator:無法從暫存器中取得[" + m_MobAvatar.GetName () + "]");
			return null;
		}

		// 先把怪物啟動起來
		Obj.SetActive (true);

		// The cached template was switched on before cloning so the clone starts active. It is
		// switched off afterwards so the template stays hidden.
		GameObject xProduct = null;



		// 而GameObjectCreator裡面有把seed的實體拿到實體化的工作
		if (m_GameObjectCreator != null)
		{
			xProduct = m_GameObjectCreator.CreateGameObject (Obj);
		}
		else
		{
			xProduct = GameObject.Instantiate (Obj) as GameObject;
		}



		if (xProduct == null)
		{
			Debug.LogWarning ("無法產生怪物角色主體[" + m_MobAvatar.GetName () + "]");
			return null;
		}

		// 產生完怪物主體之後, 默認是 Active, 關掉他
		Obj.SetActive (false);
		// The scale is absolute: 1.5 gives (1.5, 1.5, 1.5) whatever the prefab's own scale.
		xProduct.transform.localScale = new Vector3 (m_ScaleSize, m_ScaleSize, m_ScaleSize);

		// 真正的怪物產生後, 把假的角色移除
		if (xProduct != null && m_FakeGameObject != null)
		{
			UnityEngine.Object.Destroy (m_FakeGameObject);
			m_FakeGameObject = null;
		}

		return xProduct;
	}

	// 產生假的角色
	public GameObject GenerateFake ()
	{
		// Creates the placeholder once per generator; later calls return the same object until
		// Generate destroys it.
		if (m_FakeGameObject == null)
		{
			GameObject FakeObjAsset = Resources.Load ("Characters/FakeGameObject/FakeRole") as GameObject;
			if (FakeObjAsset == null)
			{
				Debug.LogWarning ("載入FakePet元件失敗");
				return null;
			}

			m_FakeGameObject = GameObject.Instantiate (FakeObjAsset) as GameObject;
			return m_FakeGameObject;
		}

		return m_FakeGameObject;
	}
	
	public bool IsFinishLoading ()
	{
		if (m_MobAvatar == null)
		{
			return false;
		}

		return m_MobAvatar.IsLoaded ();
	}

	public void PrepareData (int RoleObjDBFID, S_PlayerAvatar PlayerAvatar)
	{
		// Fallback avatar, used when the template is missing or has no avatar ID.
		string AvataridString = "mon_dvergar_a01";

		S_Mob_Tmp Data = GameDataDB.MobDB.GetData (RoleObjDBFID);
		if (Data == null)
		{
			Debug.LogWarning ("怪物樣版不存在[" + RoleObjDBFID + "]");
		} else if (Data.AvatarID != null && Data.AvatarID.Length > 0) {
			AvataridString = Data.AvatarID;
		}

		// 準備好相關的成像資料
		m_MobAvatar = ResourceMgr.GetResource<IMobAvatar> (ENUM_GameResourceType.Monster, new ResourceQuery (AvataridString));
		// With no avatar found, m_MobAvatar stays null and the scale is left unchanged.
		if (m_MobAvatar == null)
		{
			Debug.LogWarning ("成像資料庫中沒有[" + AvataridString + "]料件");
			return;
		}


		// 準備好怪物大小
		if (Data != null && Data.iModelScale >= 0.1f)
		{
			// Scales below 0.1 are ignored and the default 1.0 remains: 0.05 leaves 1.0, while 2.0
			// gives 2.0.
			m_ScaleSize = Data.iModelScale;
		}
	}
}
