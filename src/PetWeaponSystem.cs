/*
 * Keeps a list of summoned pets, each tying a pet's data to the client game object sprite made for
 * it and marking it as the hero's pet or a friend's. Summoning first removes pets of the same
 * kind, then creates one sprite per pet. In the lobby the sprite has no owner and sits at a fixed
 * lobby spot; elsewhere it belongs to the player. Update must run every frame to advance each
 * pet's skill timer, which PetWeapon_CastSkill checks against the cooldown before casting at the
 * locked target or straight ahead. The clear methods remove sprites from GameObjectSystem as well
 * as from the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One summoned pet: the S_PetData whose SkillUpdateTimer this system advances and resets, the ID
/// returned by CreatePetGameobjSprite, and the kind that ClearPetGameObjectSprite_ByType matches
/// on.
/// </summary>
public class S_ClientPetData
{
	public S_PetData pPetData;
	public int ClientGameObjID;
	public bool bHeroPet;
}

public class PetWeaponSystem
{
	ClientGameObjSystem m_pClientGameObjsys;
	GameObjectSystem m_pGameObjSys;
	RoleSystem m_pRoleSys;
	
	/// <summary>
	/// Every pet currently summoned, hero and friend mixed, in summon order; GetSummonPetWeapon
	/// hands out this same list.
	/// </summary>
	List<S_ClientPetData> m_PetData= new List<S_ClientPetData>();

	public PetWeaponSystem()
	{
		m_pClientGameObjsys = Project1App.instance.ClientGameObjSys;
		m_pGameObjSys = Project1App.instance.GameObjSystem;
		m_pRoleSys = Project1App.RoleSys() ;
	}
	/// <summary>
	/// Adds the frame time to every pet's timer with no upper limit; only PetCastSkill sets it back
	/// to 0, when the cooldown has passed.
	/// </summary>
	public void Update()
	{
		foreach(S_ClientPetData aPetData in m_PetData)
		{
			aPetData.pPetData.SkillUpdateTimer += Time.deltaTime;
		}
	}

	/// <summary>
	/// Replaces all hero pets: old ones go first so repeated calls do not stack sprites, then one
	/// is summoned per entry the role system returns for the current hero. Friend pets are
	/// untouched.
	/// </summary>
	public void SummonHeroPetWeapon()
	{
		ClearPetGameObjectSprite_ByType(true);
		
		int aHeroID = Project1App.RoleSys().GetNowHeroID();

		List<S_PetData> aHeroPetData=new List<S_PetData>();
		
		Project1App.RoleSys().GetHeroPetData(aHeroID, aHeroPetData);
		//讀取DB內的Petid，並拿到PetData
		foreach(S_PetData aPetData in aHeroPetData)
		{
			SummonPetWeapon(aPetData, true);
		}
		
	}

	public void SummonFriendPetWeapon(S_PetData pPetData)
	{
		// Friend pets are cleared before the null check, so passing null just dismisses the
		// current friend pet.
		ClearPetGameObjectSprite_ByType(false);
		
		if(pPetData == null)
		{
			Debug.LogWarning("SummonFriendPetWeapon:傳入的Pet資訊是空的");
			return;
		}
		
		SummonPetWeapon(pPetData, false);
	}
	/// <summary>
	/// The template is only checked for existence; a pet ID with no template is not summoned. The
	/// list changes only when a sprite is created.
	/// </summary>
	private void SummonPetWeapon(S_PetData pPetData, bool bHeroPet)
	{
		if(pPetData == null)
		{
			Debug.LogWarning("PetWeaponSystem.SummonPetWeapon:傳入的pPetDat是null");
			return;
		}
		//取得靜態資料
		S_Pet_Tmp aPetTmp = GameDataDB.PetDB.GetData(pPetData.iPetID);
		if(aPetTmp == null)
		{
			Debug.LogWarning("SummonPet:無法取得寵物樣版S_Pet_Tmp[" + pPetData.iPetID + "]");
			return;
		}
		
		//產生 GameObjectSprite 的主人
		int iGameOBJoid = -1;
		//產生 GameObjectSprite 的編號
		int index = -1;
		//產生 GameObjectSprite 的位置
		Vector3 SummonPos = Vector3.zero;
		//產生 GameObjectSprite 的面向
		Vector3 SummonDir = Vector3.forward;
		
		//是否在副本選單中, 並且需要更新寵物LV
		bool bEnterDungeonUI = false;

		//判斷進入副本選單產生GameObjectSprite的座標與面向
		if(Project1App.instance.GetCurrentGameState().name == "LobbyState")
		{
			// In the lobby the sprite has no owner and no index. A hero pet takes the
			// HeroPetEnterDungeonUI position, a friend pet the FrientPetEnterDungeonUI one.
			iGameOBJoid = -1 ;
			
			index = -1;
			
			if(bHeroPet){
				
				Project1App.instance.LobbySystem.GetLobbyRolePos( ENUM_RolePos.HeroPetEnterDungeonUI,  ref SummonPos, ref SummonDir);
				
				// The dungeon UI level is set only while that UI is visible, and the same
				// condition goes to CreatePetGameobjSprite as bEnterDungeonUI.
				if(UI_DungeonEnter.Instance.IsVisible())
				{
					UI_DungeonEnter.Instance.SetHeroPetLv(pPetData.iExpLv);
					bEnterDungeonUI = true;
				}
				
				
			}
			else
			{
				Project1App.instance.LobbySystem.GetLobbyRolePos( ENUM_RolePos.FrientPetEnterDungeonUI,  ref SummonPos, ref SummonDir);
				
				if(UI_DungeonEnter.Instance.IsVisible())
				{
					UI_DungeonEnter.Instance.SetFriendPetLv(pPetData.iExpLv);
					bEnterDungeonUI = true;
				}
				
				
			}
		}
		else
		{
			// Outside the lobby the player owns the pet, and the index is the slot it is about to
			// take in the list. For example, with one hero pet and one friend pet already
			// summoned, the next one gets index 2.
			iGameOBJoid = Project1App.RoleSys().GetPlayerGameObjID();
			
			index = m_PetData.Count;
			
			SummonPos = Vector3.zero;
			
			SummonDir = Vector3.forward;
		}
		
		//產生GameObjectSprite並記錄到S_ClientPetDat , 進入副本選單後等級會更新.
		int iClientPetGameObjID = -1;
		// A result of -1 means failure. The friend flag is passed as !bHeroPet.
		iClientPetGameObjID = m_pClientGameObjsys.CreatePetGameobjSprite(iGameOBJoid, pPetData, index, SummonPos, SummonDir , !bHeroPet, bEnterDungeonUI);
		
		if(iClientPetGameObjID == -1)
		{
			Debug.LogWarning("SummonPetWeapon失敗,無法產生PetID[" + pPetData.iPetID + "]的GameObjectSprite");
			return;
		}
		
		S_ClientPetData aClientPetData = new S_ClientPetData();
		aClientPetData.pPetData =  pPetData;
		aClientPetData.ClientGameObjID = iClientPetGameObjID;
		aClientPetData.bHeroPet = bHeroPet;
		m_PetData.Add(aClientPetData);
	}
	//產生副本選單的Pet
	public int CreatePetGameObjectOnLobby(S_PetData pPetData)
	{
		// Lobby pets are recorded as hero pets. So this first removes any hero pet, and a later
		// SummonHeroPetWeapon or ClearPetGameObjectSprite_ByType(true) removes this one. The
		// sprite gets no owner, index -1, the origin and forward facing.
		ClearPetGameObjectSprite_ByType(true);
		
		if(pPetData == null)
		{
			Debug.LogWarning("PetWeaponSystem.CreatePetGameObjectOnLobby:傳入的pPetDat是null");
			return -1;
		}
		//取得靜態資料
		S_Pet_Tmp aPetTmp = GameDataDB.PetDB.GetData(pPetData.iPetID);
		
		if(aPetTmp == null)
		{
			Debug.LogWarning("CreatePetGameObjectOnLobby:無法取得寵物樣版S_Pet_Tmp[" + pPetData.iPetID + "]");
			return -1;
		}
		
		int iClientPetGameObjID = m_pClientGameObjsys.CreatePetGameobjSprite(-1, pPetData, -1, Vector3.zero, Vector3.forward, false ,true );
		
		if(iClientPetGameObjID == -1)
		{
			Debug.LogWarning("SummonPetWeapon失敗,無法產生PetID[" + pPetData.iPetID + "]的GameObjectSprite");
			return -1;
		}
		//運用的值較多,故創一個已做好的值
		S_ClientPetData aClientPetData = new S_ClientPetData();
		aClientPetData.pPetData =  pPetData;
		aClientPetData.ClientGameObjID = iClientPetGameObjID;
		aClientPetData.bHeroPet = true;
		m_PetData.Add(aClientPetData);

		// Returns the sprite ID; each failure above returns -1.
		return iClientPetGameObjID;
	}
	//得到召喚的寵物GameobjectSprite
	public List<S_ClientPetData> GetSummonPetWeapon()
	{
		// Returns the live list, not a copy, so adding or removing through it changes what this
		// system updates, casts with and clears.
		return m_PetData;
	}
	//清除寵物Gameobject
	public void ClearPetGameObjectSprite()
	{
		foreach(S_ClientPetData aPetData in m_PetData)
		{
			m_pGameObjSys.RemoveGameObjectSprite(aPetData.ClientGameObjID);
		}
		
		// The list is emptied after the loop so the foreach stays valid.
		m_PetData.Clear();
	}
	//依類型清除寵物Gameobject
	public void ClearPetGameObjectSprite_ByType(bool bHeroPet)
	{
		// Matches are collected and removed after the loop. Removing while indexing with the
		// cached count would skip entries and read past the end.
		List<S_ClientPetData> rRemovePetData= new List<S_ClientPetData>();;
		
		for(int i=0, aPetDataCnt = m_PetData.Count;i<aPetDataCnt;++i)
		{
			S_ClientPetData aPetData = m_PetData[i];
			
			if(aPetData.bHeroPet == bHeroPet)
			{
				m_pGameObjSys.RemoveGameObjectSprite(aPetData.ClientGameObjID);
				rRemovePetData.Add(aPetData);
			}
		}
		
		
		
		// The dungeon UI level for that kind resets to 0 whenever the UI is visible, even if no
		// pet matched.
		if(UI_DungeonEnter.Instance.IsVisible())
		{
			if(bHeroPet)
				UI_DungeonEnter.Instance.SetHeroPetLv(0);
			else
				UI_DungeonEnter.Instance.SetFriendPetLv(0);
		}
		foreach(S_ClientPetData rPetData in rRemovePetData )
		{
			m_PetData.Remove(rPetData);	
		}
		
		
	}
	//關閉寵物的顯示與隱藏
	public void SetPetGameObjectVisible(bool bValue)
	{
		foreach(S_ClientPetData aPetWeaponData in m_PetData)
		{
			GameObjectSprite aGameObjectSprite = m_pGameObjSys.GetGameObjectSpriteByID(aPetWeaponData.ClientGameObjID);
			// Pets whose sprite no longer exists are skipped.
			if(aGameObjectSprite == null)
				continue;
			aGameObjectSprite.SetVisible(bValue);
		}
	}
	//得到召喚的寵物GameobjectSpriteID
	public void GetPetClientGameObjID(List<int> PetClientGameObjIDs)
	{
		// Appends to the caller's list without clearing it; a null list is ignored.
		if(PetClientGameObjIDs == null)
			return;
		
		foreach(S_ClientPetData aPetWeaponData in m_PetData)
		{
			PetClientGameObjIDs.Add(aPetWeaponData.ClientGameObjID);
		}
	}

	//寵物施放技能
	public void PetWeapon_CastSkill()
	{
		// MP readiness is read once and shared by every pet in this pass.
		bool bPlayerMPReady = C_MagicRoleSkill.IsPlayerMPReady_ForPetCastQuery();
		foreach(S_ClientPetData aPetData in m_PetData)
		{
			PetCastSkill(aPetData, bPlayerMPReady);	
		}
	}
	
	public void PetWeapon_CancelSkill()
	{
		foreach(S_ClientPetData aPetData in m_PetData)
		{
			C_MagicNpcSkill.NpcCancelMagic(aPetData.ClientGameObjID);
		}
	}

	//寵物施放技能
	private void PetCastSkill(S_ClientPetData pClientPetData, bool bPlayerMPReady)
	{
		if(pClientPetData == null)
		{
			return;
		}
		
		// With SkillCoolDown 3 and a timer of 2.5 the pet waits; at 3 or more it casts. The timer
		// resets before the sprite and skill lookups, so a pet that fails them still waits a full
		// cooldown.
		if(pClientPetData.pPetData.SkillCoolDown>pClientPetData.pPetData.SkillUpdateTimer)
		{
			return;
		}
		pClientPetData.pPetData.SkillUpdateTimer = 0;
		
		GameObjectSprite aPetGameObjectSprite = m_pGameObjSys.GetGameObjectSpriteByID(pClientPetData.ClientGameObjID);

		if(aPetGameObjectSprite == null)
		{
			Debug.LogWarning("PetCastSkill:無法取得Pet[" + pClientPetData.pPetData.iPetID + "]的成像");
			return;
		}
		
		//取得可用武器攻擊技能
		
		ENUM_SkillType emSkillType = ENUM_SkillType.Null;
		S_WeaponSkill_Tmp pWeaponSkillTmp = pClientPetData.pPetData.GetWeaponSkill( bPlayerMPReady );
		
		if(pWeaponSkillTmp!= null)
		{
			emSkillType = pWeaponSkillTmp.emSkillType;
		}
		
		// A null skill template also ends here, since emSkillType stays Null.
		if(emSkillType == ENUM_SkillType.Null)
		{
			Debug.LogWarning("PetCastSkill:Pet[" + pClientPetData.pPetData.iPetID + "]取得的技能錯誤[" + emSkillType + "],無法施展技能");
			return;
		}
		//若沒選取目標則以面向前方作為投射造時的目標
		Vector3 vTargetPos = GetPetTargetPos(aPetGameObjectSprite);
		
		// The Attack animation below plays even when NpcCastMagic reports failure.
		if(!C_MagicNpcSkill.NpcCastMagic(pClientPetData.ClientGameObjID, aPetGameObjectSprite.GetPosition() , vTargetPos, pWeaponSkillTmp) )
		{
			Debug.LogWarning("PetCastSkill: PetID[" + pClientPetData.pPetData.iPetID + "]發出技能失敗");
		}
		
		//施放技能後播放Attack動作
		aPetGameObjectSprite.PlayAnim(ENUM_Anim.Attack, string.Empty, false);
	}
	//取得寵物的目標方向
	private Vector3 GetPetTargetPos(GameObjectSprite pPetSprite)
	{
		// A null sprite gives the world origin.
		if(pPetSprite == null)
			return Vector3.zero;
		
		//取得pet的AIObj
		C_AIObj aPetAIObj = Project1App.instance.ClientMagicSys.GetAIObjByGameObjID(pPetSprite.GetGameObjID());
		
		// Without an AI object or a locked target, aims one direction vector ahead of the pet. For
		// example, position (2,0,5) facing (0,0,1) gives (2,0,6).
		if(aPetAIObj == null)
		{
			return pPetSprite.GetPosition() + pPetSprite.GetDirection();
		}
		
		//取得鎖定的目標
		C_AIObj aLockedTargetAIObj = aPetAIObj.GetLockedTargetAIObj();
		
		if( aLockedTargetAIObj == null )
		{
			return pPetSprite.GetPosition() + pPetSprite.GetDirection();
		}
		//傳回鎖定目標的座標
		return aLockedTargetAIObj.GetPosition();
	}
}
