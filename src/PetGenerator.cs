/*
 * Produces pet GameObjects. Each pet takes its model from the pet avatar database or, when its
 * template says so, from the monster avatar database. PrepareData picks the source, the avatar and
 * an optional UI scale. Generate takes the matching template from a static cache shared by all pet
 * generators, clones and scales it, and removes any placeholder from GenerateFake.
 * ClearCreatedPetData empties the cache and drops the cached creator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;







public class PetGenerator : IResourceCenerator
{
	/// <summary>
	/// Selects which of the two avatar fields the other methods read; it stays false until
	/// PrepareData finds a template that borrows a monster avatar.
	/// </summary>
	private bool		m_bUseMobAvatar;
	private IPetAvatar	m_PetAvatar;
	private IMobAvatar	m_MobAvatar;
	/// <summary>
	/// Zero keeps the clone's own scale; only PrepareData sets any other value.
	/// </summary>
	private float		m_ScaleSize = 0.0f;

	private GameObject	m_FakeGameObject = null;

	/// <summary>
	/// Keyed by avatar name from either database, so pets that borrow the same monster avatar share
	/// one cached template.
	/// </summary>
	private static TObjectCache<GameObject>				m_ObjectCache =
		new TObjectCache<GameObject> ("PetCache");

	private static M_GameObjectCreator					m_GameObjectCreator = null;

	// 釋放掉已經產生好的Prefab
	public static void ClearCreatedPetData ()
	{
		m_ObjectCache.Clear ();
		
		// 同時要換掉產生器
		m_GameObjectCreator = null;
	}



	public static void PreparePreLoad (List<int> PetIDs)
	{
		CheckPreLoadSuccess (PetIDs);
	}

	// 將剛剛裁好的獨立出來 AssetBundle 來生出實體
	// 並確認所有的s_PlayerAvatar裡面的 AvatarType都被用到了
	public static bool CheckPreLoadSuccess (List<int> PetDBFIDs)
	{
		// Any pet whose avatar is missing or fails to cache raises bSuccess, so the result is true
		// only when all of them succeed; an empty list gives true.
		S_PlayerAvatar xPlayerAvatar;
		xPlayerAvatar = new S_PlayerAvatar ();

		// 檢查結果有沒有錯誤?
		bool bSuccess = false;
		
		foreach (int PetDBFID in PetDBFIDs)
		{
			PetGenerator xGenerator = new PetGenerator ();
			// 分別找出需要用來生出Object的料件
			xGenerator.PrepareData (PetDBFID, xPlayerAvatar);
			// 把GameObject來產生出來
			if (xGenerator.m_bUseMobAvatar)
			{
				if (xGenerator.m_MobAvatar == null || m_ObjectCache.AddObjectToCache (xGenerator.m_MobAvatar.GetName (), xGenerator.m_MobAvatar) == false)
				{
					bSuccess = true;
				}
			}
			else if (xGenerator.m_PetAvatar == null || m_ObjectCache.AddObjectToCache (xGenerator.m_PetAvatar.GetName (), xGenerator.m_PetAvatar) == false)
			{
				bSuccess = true;
			}
		}
		
		// 回傳結果
		return !bSuccess;
	}

	/// <summary>
	/// Returns null until the selected avatar exists and has finished loading.
	/// </summary>
	public GameObject Generate ()
	{
		if (m_bUseMobAvatar == false)
		{
			if (m_PetAvatar == null || m_PetAvatar.IsLoaded () == false)
			{
				return null;
			}
		}
		else
		{
			if (m_MobAvatar == null || m_MobAvatar.IsLoaded () == false)
			{
				return null;
			}
		}
		
		
		// 因為Project內插入GameObject 之後才可以來尋找EZObject
		// 根據此時的情況, 如果需要更進一步的生成動作
		// 則把這段動作放到 Project1App裡面去
		if (m_GameObjectCreator == null)
		{
			// Fetched once and reused until ClearCreatedPetData resets it; Project1App.instance
			// must exist here.
			m_GameObjectCreator = Project1App.instance.GetGameObjectCreator ();
		}
		
		
		// 拿到資源, 此時, 檔案已經保存在Cache裡面了, 只是忘記他是從哪裡拿到的
		// 加入是從Resource裡面拿到的, 那AvatarMgr是無法從裡面摧毀掉這個資源的, 頂多用UnLoadUnuseAsset
		// 再被強制拔除, 只是在GC週期內的記憶體會爆增而已, 自己不會清除掉
		// 但是如果是從Assetbundle裡面拿到的, 那是可以透過 AvatarMgr來控制 Assetbundle.Unload
		GameObject Obj = null;
		if (m_bUseMobAvatar == false)
		{
			Obj = m_ObjectCache.GetObjectFromCache (
				m_PetAvatar.GetName (), m_PetAvatar, true);
		}
		else
		{
			Obj = m_ObjectCache.GetObjectFromCache (
				m_MobAvatar.GetName (), m_MobAvatar, true);
		}
		
		if (Obj == null)
		{
			if (m_bUseMobAvatar == false)
			{
				Debug.LogWarning ("PetGenerator:無法從暫存器中取得[" + m_PetAvatar.GetName () + "]");
			}
			else
			{
				Debug.LogWarning ("PetGenerator:無法從暫存器中取得[" + m_MobAvatar.GetName () + "]");
			}
			return null;
		}
		
		
		// 先把寵物啟動起來
		Obj.SetActive (true);
		
		
		
		// 產生寵物實體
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
			if (m_bUseMobAvatar == false)
			{
				Debug.LogWarning ("無法產生寵物主體[" + m_PetAvatar.GetName () + "]");
			}
			else
			{
				Debug.LogWarning ("無法產生寵物主體[" + m_MobAvatar.GetName () + "]");
			}
			return null;
		}
		
		// The template was switched on before cloning so the clone starts active; switching it off
		// keeps the cached template hidden.
		Obj.SetActive (false);
		if (m_ScaleSize != 0)
		{
			// Multiplies the clone's x scale and applies the result to all three axes: x = 2 with
			// a UI scale of 0.5 gives (1, 1, 1).
			float fScale = xProduct.transform.localScale.x * m_ScaleSize;
			xProduct.transform.localScale = new Vector3 (fScale, fScale, fScale);
		}
		
		if (xProduct != null && m_FakeGameObject != null)
		{
			UnityEngine.Object.Destroy (m_FakeGameObject);
		}
		
		return xProduct;
	}

	// 產生假的寵物
	public GameObject GenerateFake ()
	{
		// 跟所有的 Generator不一樣, 這個Generateor在不用Load的時候
		// Generate就不回給 FakeObj但是如果有 load要 Clone實體的時候
		// 因為不知道什麼時候要把 PetAvatar得 FakeObj產生出來, 就在 Generate的時候
		// 這裡提供 Generate假的 Instance
		
		if (m_FakeGameObject == null)
		{
			// 產生假的角色
			GameObject FakeObjAsset = Resources.Load ("Characters/FakeGameObject/FakePet") as GameObject;
			if (FakeObjAsset == null)
			{
				Debug.LogWarning ("載入FakePet元件失敗");
				return null;
			}
			
			// Made once per generator; later calls return the same placeholder.
			m_FakeGameObject = GameObject.Instantiate (FakeObjAsset) as GameObject;
			return m_FakeGameObject;
		}
		else
		{
			return m_FakeGameObject;
		}
	}

	public bool IsFinishLoading ()
	{
		if (m_bUseMobAvatar == false)
		{
			if (m_PetAvatar == null)
			{
				return false;
			}
			
			return m_PetAvatar.IsLoaded ();
		}
		else
		{
			if (m_MobAvatar == null)
			{
				return false;
			}
			
			return m_MobAvatar.IsLoaded ();
		}
	}

	public void PrepareData (int PetID, S_PlayerAvatar PlayerAvatar)
	{
		// 取得成像用的檔名
		S_Pet_Tmp Data = GameDataDB.PetDB.GetData (PetID);
		// On a missing template or an empty avatar ID the method returns before any field changes,
		// so the earlier state is kept.
		if (Data == null)
		{
			Debug.LogWarning ("寵物樣版不存在[" + PetID + "]");
			return;
		}
		
		if (Data.AvatarID == null || Data.AvatarID.Length == 0)
		{
			Debug.LogWarning ("寵物[" + PetID + "]沒有指定成像AvatarID");
			return;
		}
		
		string AvataridString = Data.AvatarID;
		
		// 先清掉之前的成像資料
		m_PetAvatar = null;
		m_MobAvatar = null;
		// Zero uses the pet database; any other value borrows from the monster database.
		if (Data.UseMobAvatar == 0)
		{
			m_bUseMobAvatar = false;
			
			// 準備好相關的成像資料
			m_PetAvatar = ResourceMgr.GetResource<IPetAvatar> (ENUM_GameResourceType.Pet, new ResourceQuery (AvataridString));
			if (m_PetAvatar == null)
			{
				Debug.LogWarning ("成像資料庫中沒有[" + AvataridString + "]料件");
				return;
			}
		}
		else
		{
			m_bUseMobAvatar = true;
			
			// 借用怪物成像資料
			m_MobAvatar = ResourceMgr.GetResource<IMobAvatar> (ENUM_GameResourceType.Monster, new ResourceQuery (AvataridString));
			if (m_MobAvatar == null)
			{
				Debug.LogWarning ("成像資料庫中沒有[" + AvataridString + "]料件");
				return;
			}
		}
		
		// 是不是UI使用的, UI使用的模型要換成UI的大小
		if (PlayerAvatar.bUIObj && Data.UIScale > 0f)
		{
			// Reached only when an avatar was found. The UI scale applies only to UI objects with
			// a positive value; otherwise m_ScaleSize keeps its earlier value.
			m_ScaleSize = Data.UIScale;
		}
	}
}
