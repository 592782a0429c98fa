/*
 * Builds magic-effect GameObjects from effect template IDs looked up in
 * GameDataDB.MagicSkillEffectDB. The public wrappers choose a setting kind (cast, bullet, no-hit,
 * hit) and a combine flag and a live-time flag, then hand off to the private CreateEffect. That
 * method gathers settings through GetEffectSetting and turns each one into an object through
 * CreateGameObjInEffectSetting. In combine mode every usable setting becomes a child of one
 * auto-deleting parent; otherwise only the last usable setting is built. The single-ID wrappers
 * share the static m_TmpEffectIDs list and refill it on each call, so that list only holds the ID
 * of the latest such call.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

/// <summary>
/// 特效產生器
/// </summary>
class C_EffectCreator
{
	/// <summary>
	/// 暫存用的特效清單
	/// </summary>
	static private List<int> m_TmpEffectIDs = new List<int>();

	/// <summary>
	/// 參考的實體的名字
	/// </summary>
	static private string m_RefPointName = string.Empty;

	/// <summary>
	/// 產生固定位置的持續性特效
	/// </summary>
	/// <param name="EffectID"></param>
	/// <param name="Pos"></param>
	/// <ret> 回傳產生的effect gameObject</ret>
	static public GameObject CreateEffect_Position(int EffectID, Vector3 Pos, bool bCheckLiveTime )
	{
		// The shared list is cleared before the ID is added, so the call sees only this ID.
		m_TmpEffectIDs.Clear();
		m_TmpEffectIDs.Add(EffectID);
		string RefPointName = string.Empty;
		// This call does not combine, so at most one object is built. The reference-point name is
		// collected but dropped, and the object is placed by Pos alone.
		GameObject EffectObj = C_EffectCreator.CreateEffect(ENUM_EffectName.ShutEffect, m_TmpEffectIDs, false, bCheckLiveTime, ref RefPointName, true);
		if(EffectObj != null)
			EffectObj.transform.position = Pos;
		return EffectObj;
	}

	/// <summary>
	/// 在GameObjectSprite上產生固定位置的持續性特效
	/// </summary>
	/// <param name="EffectID"> </param>
	/// <param name="Sprite"> </param>
	/// <param name="bCheckLiveTime"> </param>
	/// <returns>回傳產生的effect gameObject</returns>
	static public GameObject CreateEffect_GameObjectSprite( int EffectID , GameObjectSprite Sprite , bool bCheckLiveTime )
	{
		if (Sprite == null)
			return null;

		m_TmpEffectIDs.Clear();
		m_TmpEffectIDs.Add(EffectID);
		string RefPointName = string.Empty;
		GameObject EffectObj = C_EffectCreator.CreateEffect(ENUM_EffectName.ShutEffect, m_TmpEffectIDs, false, bCheckLiveTime, ref RefPointName, true);
		// RefPointName is only written when an object was created, so a non-empty name means
		// EffectObj is not null. With a name the sprite attaches the effect at that point;
		// otherwise a created object goes to the sprite's position.
		if (RefPointName != null && RefPointName .Length > 0)
			Sprite.AddEffectGameObjce_UsingRefPosition(EffectObj, RefPointName);
		else if (EffectObj != null)
			EffectObj.transform.position = Sprite.GetPosition();
		return EffectObj;

	}

	/// <summary>
	/// 產生施放特效
	/// 並回傳角色連結點名稱
	/// </summary>
	/// <param name="EffectID"></param>
	static public GameObject CreateShutEffect(int EffectID , ref string RefPointName , bool bSound )
	{
		m_TmpEffectIDs.Clear();
		m_TmpEffectIDs.Add(EffectID);
		// The result is combined under an auto-delete parent, with live time enforced.
		// RefPointName receives the reference point of the last child that has one.
		return C_EffectCreator.CreateEffect(ENUM_EffectName.ShutEffect, m_TmpEffectIDs, true, true, ref RefPointName, bSound);
	}

	/// <summary>
	/// 產生持續性施法的施法特效
	/// </summary>
	/// <param name="EffectID"></param>
	static public GameObject CreateContinueHitEffectForLaser(int EffectID, bool bSound)
	{
		m_TmpEffectIDs.Clear();
		m_TmpEffectIDs.Add(EffectID);
		// Live time is not checked, so MaxTime stays as configured. The reference-point name goes
		// into the static m_RefPointName and is not returned to the caller.
		return C_EffectCreator.CreateEffect(ENUM_EffectName.ShutEffect, m_TmpEffectIDs, true, false, ref m_RefPointName, bSound);
	}

	/// <summary>
	/// 依指定的特效清單產生施法特效
	/// 這是對的(一般的)
	/// </summary>
	/// <param name="EffectIDs"></param>
	/// <param name="RefPointName"></param>
	/// <param name="bSound"></param>
	/// <returns> </returns>
	static public GameObject CreateShutEffect(List<int> EffectIDs, ref string RefPointName, bool bSound)
	{
		return C_EffectCreator.CreateEffect(
			ENUM_EffectName.ShutEffect, 
			EffectIDs, 
			true, 
			true,	//續時間 
			ref RefPointName, 
			bSound);
	}
	/// <summary>
	/// This matches the list overload of CreateShutEffect, except that settings with MaxTime &lt;=
	/// 0 are left as they are instead of being set to 1000.
	/// </summary>
	static public GameObject CreateShutEffect_ContinueMagic(List<int> EffectIDs, ref string RefPointName, bool bSound)
	{
		return C_EffectCreator.CreateEffect(
			ENUM_EffectName.ShutEffect, 
			EffectIDs, 
			true, 
			false, //不檢查時間(持續性的特效在施法時就續創造
			ref RefPointName, 
			bSound);
	}
	
	/// <summary>
	/// 依指定的特效清單產生子彈特效
	/// 持續性施法
	/// </summary>
	static public GameObject CreateBulletEffect_ContinueMagic(List<int> EffectIDs, ref string  RefPointName, bool bSound)
	{
		// Only the bullet setting of the last usable ID is built, because settings are not
		// combined, and MaxTime is not checked.
		return C_EffectCreator.CreateEffect(ENUM_EffectName.BulletEffect, EffectIDs, false, false, ref RefPointName, bSound);
	}

	/// <summary>
	/// 依指定的特效清單產生子彈特效
	/// 一般的
	/// </summary>
	static public GameObject CreateBulletEffect(List<int> EffectIDs, ref string RefPointName, bool bSound)
	{
		// All usable bullet settings are combined under one parent, and no live-time default is
		// applied.
		return C_EffectCreator.CreateEffect(ENUM_EffectName.BulletEffect, EffectIDs, true, false, ref RefPointName, bSound);
	}
	/// <summary>
	/// 依指定的特效清單產生子彈特效
	/// 一般的(持速時間)
	/// </summary>
	static public GameObject CreateBulletEffect_WithTime(List<int> EffectIDs, ref string RefPointName, bool bSound)
	{
		return C_EffectCreator.CreateEffect(ENUM_EffectName.BulletEffect, EffectIDs, true, true, ref RefPointName, bSound);
	}

	/// <summary>
	/// 建立攻擊目標成功，但沒有擊中的子彈特效
	/// </summary>
	static public GameObject CreateNotHitBulletEffect(List<int> EffectIDs, ref string RefPointName, bool bSound)
	{
		// BulletNoHitEffect reads the same HitEffectSetting as HitEffect_Target in
		// GetEffectSetting, so this builds the same children as CreateHitEffect_Target; only the
		// parent's name differs.
		return C_EffectCreator.CreateEffect(ENUM_EffectName.BulletNoHitEffect, EffectIDs, true, true, ref RefPointName, bSound);
	}

	/// <summary>
	/// 依指定的資料建立受擊的特效
	/// </summary>
	/// <param name="EffectIDs"></param>
	/// <param name="bSound"></param>
	/// <returns></returns>
	static public GameObject CreateHitEffect_Target(List<int> EffectIDs, ref string RefPointName, bool bSound)
	{
		return C_EffectCreator.CreateEffect(ENUM_EffectName.HitEffect_Target, EffectIDs, true, true, ref RefPointName, bSound);
	}
	
	/// <summary>
	/// 依傳入的特效類型與特效列表建立一組特效
	/// </summary>
	/// <param name="EffectName"></param>
	/// <param name="EffectID"></param>
	/// <returns></returns>
	static public List<GameObject> CreateEffect(ENUM_EffectName EffectName, List<int> EffectIDs,  bool bSound)
	{
		// Unlike the private overload, this returns the objects loose in a list, with no parent
		// and no live-time default. Settings are gathered with combine false, so the list holds at
		// most one object. It returns null when no setting is found, but an empty list when
		// creation fails.
		List<S_EffectSetting> EffectSettings = new List<S_EffectSetting>();
		C_EffectCreator.GetEffectSetting(EffectIDs, EffectName, EffectSettings, false);
		if (EffectSettings.Count == 0)
		{
			Debug.LogWarning("CreateEffect:特效清單上都無法取得特效[" + EffectName + "]的設定");
			return null;
		}
		
		List<GameObject> EffectElements = new List<GameObject>();
		foreach( S_EffectSetting It in EffectSettings)
		{
			GameObject ret = C_EffectCreator.CreateGameObjInEffectSetting( It	, 
																		   bSound );
			if (ret != null)
			{
				EffectElements.Add(ret);
			}
		}
		return EffectElements;
	}

	/// <summary>
	/// 依傳入的特效類型與特效列表建立一組特效
	/// </summary>
	/// <param name="EffectName">EffectTypeName</param>
	/// <param name="EffectIDs">效果清單</param>
	/// <param name="Combine">是否合併</param>
	/// <param name="CheckLiveTime"> 時間控制(一般為true  ,持續施法時為false) </param>
	/// <param name="RefPointName"></param>
	/// <param name="EffectName"></param>
	/// <returns></returns>
	static private GameObject CreateEffect( ENUM_EffectName EffectName , 
											List<int> EffectIDs , 
											bool Combine , 
											bool CheckLiveTime ,
											ref string RefPointName ,
											bool bSound)
	{

		// Null or empty input returns null before any lookup.
		if (EffectIDs == null || EffectIDs .Count == 0)
			return null;

		List<S_EffectSetting> EffectSettings = new List<S_EffectSetting>();
		C_EffectCreator.GetEffectSetting(EffectIDs, EffectName, EffectSettings, Combine);
		if (EffectSettings.Count == 0)
			return null;

		if( Combine == false && EffectSettings .Count > 1)
			Debug.LogWarning("取得過多的特效");

		if (CheckLiveTime)
		{
			int Size = EffectSettings.Count;
			for (int i = 0; i < Size; ++i)
			{
				S_EffectSetting It = EffectSettings[i];
				// A non-positive MaxTime is replaced by 1000 so the effect still gets a lifetime.
				// The changed value is written back so the list entry itself is updated.
				if (It.MaxTime <= 0)
				{
					Debug.LogWarning("特效編號中[" + It.Debug_EffectGUID + "]的["+ It.Debug_EffectSection +"]區段中["+ It.EffectName +"]沒有設定生存時間");
					It.MaxTime = 1000;
					EffectSettings[i] = It;
				}
			}
		}
		if (Combine == false)
		{
			//直接產生這個特效
			GameObject GameObj = CreateGameObjInEffectSetting(EffectSettings[0], bSound);
			// RefPointName is only updated on success; if creation fails, the method falls through
			// to return null.
			if (GameObj != null)
			{
				RefPointName = EffectSettings[0].RefPointName;
				return GameObj;
			}
		}
		else
		{
			//產生的特效需要掛入一個收集的父節點
			GameObject EffectCollection = new GameObject();
			EffectCollection.name = "EffectParent:" + EffectName;
			// The parent carries M_MagicEffectAutoDel, initialised with the collection object
			// itself.
			M_MagicEffectAutoDel AutoDel = EffectCollection.AddComponent<M_MagicEffectAutoDel>();
			if (AutoDel != null)
				AutoDel.Init(EffectCollection);
			else
				Debug.LogWarning("CreateEffect時無法掛入M_MagicEffectAutoDel");
			
			foreach( S_EffectSetting It in EffectSettings )
			{
				// Children that fail to build are skipped, and the parent is returned even if it
				// ends up empty. When several children name a reference point, the last one wins.
				GameObject GameObj = C_EffectCreator.CreateGameObjInEffectSetting( It , bSound ) ;
				if (GameObj != null)
				{
					GameObj.transform.parent = EffectCollection.transform;

					if (It.RefPointName != null && It.RefPointName.Length > 0)
						RefPointName = It.RefPointName;
				}
			}
			return EffectCollection;
		}
		  
		return null;
	}

	/// <summary>
	/// 依傳入的資訊,收集特效設定
	/// </summary>
	/// <param name="EffectID"></param>
	/// <param name="emEffectName"></param>
	/// <param name="EffectSettings"></param>
	/// <param name="Combine"> 是否合併</param>
	static private void GetEffectSetting( List<int> EffectID , ENUM_EffectName emEffectName , List<S_EffectSetting> EffectSettings , bool Combine )
	{
		S_EffectSetting SetTing;
		SetTing = new S_EffectSetting();

		S_EffectSetting LastSetting ;
		LastSetting = new S_EffectSetting();
		// The name starts empty so the final Length check can tell whether any usable setting was
		// found.
		LastSetting.EffectName = string.Empty ;

		// IDs are walked in order. Missing templates are skipped, silently for ID 0 and with a
		// warning otherwise. Without combine, each usable setting overwrites LastSetting, so only
		// the last survives; e.g. IDs [5, 0, 7] with both templates usable yield only 7's setting.
		foreach( int It in EffectID  )
		{
			S_MagicSkillEffect_Tmp EffectData = GameDataDB.MagicSkillEffectDB.GetData(It);
			if (EffectData == null)
			{
				if (It != 0)
					Debug.LogWarning("法術特效樣版ID[" + It + "]不存在");
				continue;
			}

			// The name is reset so that an enum value the switch does not handle leaves it empty,
			// and that entry is skipped.
			SetTing.EffectName = string.Empty ;
			switch (emEffectName)
			{
				case ENUM_EffectName.ShutEffect :			
					SetTing = EffectData.ShutEffectSetting;
					break;
				case ENUM_EffectName.BulletEffect :		
					SetTing = EffectData.BulletEffectSetting;
					break;
				case ENUM_EffectName.BulletNoHitEffect :
				case ENUM_EffectName.HitEffect_Target :	
					SetTing = EffectData.HitEffectSetting;
					break;
			}

			if (SetTing.EffectName == null || SetTing.EffectName == string.Empty || SetTing.EffectName.Length == 0)
				continue;

			if (Combine == false)
				LastSetting = SetTing;
			else
				EffectSettings.Add(SetTing);
		}

		if (Combine == false && LastSetting.EffectName.Length > 0)
			EffectSettings.Add(LastSetting);
	}

	/// <summary>
	/// 產生指定的特效設定值
	/// </summary>
	/// <param name="EffectSetting"></param>
	/// <returns></returns>
	static private GameObject CreateGameObjInEffectSetting(S_EffectSetting EffectSetting, bool bSound )
	{
		// The visual comes from EffectElementGenerator and is wrapped in a new holder named after
		// the effect. The holder's M_MagicEffect receives the holder, the visual, the setting and
		// the sound flag. If the generator returns null, nothing is created.
		string EffectName = EffectSetting.EffectName;
		if (EffectName == null || EffectName.Length == 0)
		{
			Debug.LogWarning("特效資源不存在");
			return null;
		}

		GameObject EffectGameObject = EffectElementGenerator.CreateEffectGameObject(EffectName , false );
		if (EffectGameObject == null)
		{
			return null;
		}

		GameObject GameObj = new GameObject();
		GameObj.name = EffectSetting.EffectName ;
		M_MagicEffect MME = GameObj.AddComponent<M_MagicEffect>();
		if (MME == null)
		{
			Debug.LogWarning("無法加入 M_MagicEffect 元件");
		}
		else
		{
			MME.InitMagicEffect(GameObj, EffectGameObject, EffectSetting , bSound );
		}
		return GameObj;
	}

	/// <summary>
	/// 將單檔名轉換為完整的路徑檔名
	/// </summary>
	/// <param name="EffectName"></param>
	static private void TransferToResourceDir(ref string EffectName)
	{
		if (EffectName == null || EffectName.Length == 0)
			return ;

		// The part before the last underscore becomes the folder; e.g. "Fire_01" becomes
		// "Assetbundles/Effect/Fire/Fire_01".
		int Pos = EffectName.LastIndexOf("_");
		EffectName = string.Format("Assetbundles/Effect/{0}/{1}", EffectName.Substring(0, Pos), EffectName);
	}
	static public void PlayerOnHit()
	{
	}
	static public void BeginShakeCamera()
	{
		// Both camera helpers act only on the main player sprite and do nothing when there is
		// none.
		PlayerSprite MainPlayer = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
		if (MainPlayer != null)
			MainPlayer.BeginShakeCamera();
	}

	static public void StopShakeCamera()
	{
		PlayerSprite MainPlayer = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
		if (MainPlayer != null)
			MainPlayer.StopShakeCamera();
	}

}
