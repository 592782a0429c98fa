/*
 * Holds one opponent's data as the server sends it in pieces, each list keyed so a resend replaces
 * the old entry. SyncPVPTarget_Base starts a new opponent. SetupPetPVPTeam and
 * CalPVPTargetHeroAttr then build the pet teams and hero stats from what has arrived, and
 * CreateAllGameObjSprite spawns the heroes and their pets in GameObjectSystem.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PVP對手的資料: 伺服器以 SyncPVPTarget_* 同步下來的英雄、寵物、裝備與寵物競技隊伍,
/// 進入副本後以對手英雄與寵物的 iPVPGameObjID 建立成像物件
/// </summary>
public class DungeonPVPTarget
{
	int m_RoleDBID = -1;
	int m_WorldID = -1;
	string m_AccountName = string.Empty;

	List<S_HeroData> m_HeroDatas = new List<S_HeroData>();
	List<S_PetData> m_PetDatas = new List<S_PetData>();
	List<S_PetPVPData> m_PetPVPDatas = new List<S_PetPVPData>();
	List<S_ItemData> m_ItemEquips = new List<S_ItemData>();
	DungeonPVPTeam m_PetPVPTeam = new DungeonPVPTeam();

	/// <summary>
	/// 新的對手: 清掉前一位對手的所有資料
	/// </summary>
	public void SyncPVPTarget_Base(int RoleDBID, int WorldID, string AccountName)
	{
		m_RoleDBID = RoleDBID;
		m_WorldID = WorldID;
		m_AccountName = AccountName;
		m_HeroDatas.Clear();
		m_PetDatas.Clear();
		m_PetPVPDatas.Clear();
		m_ItemEquips.Clear();
		// The team is rebuilt empty; SetupPetPVPTeam must run again after the pet data arrives.
		m_PetPVPTeam = new DungeonPVPTeam();
	}

	public void SyncPVPTarget_Hero(S_HeroData pHeroData)
	{
		if (pHeroData == null) return;
		// Heroes are keyed by iHeroID, pets by iPos, PVP data by Pos and equipment by ItemPos; a
		// replaced entry moves to the end of its list.
		m_HeroDatas.RemoveAll(r => r.iHeroID == pHeroData.iHeroID);
		m_HeroDatas.Add(pHeroData);
	}

	public void SyncPVPTarget_Pet(S_PetData pPetData)
	{
		if (pPetData == null) return;
		m_PetDatas.RemoveAll(r => r.iPos == pPetData.iPos);
		m_PetDatas.Add(pPetData);
	}

	public void SyncPVPTarget_PetPVPData(S_PetPVPData pPetPVPData)
	{
		if (pPetPVPData == null) return;
		m_PetPVPDatas.RemoveAll(r => r.Pos == pPetPVPData.Pos);
		m_PetPVPDatas.Add(pPetPVPData);
	}

	public void SyncPVPTarget_ItemEquip(S_ItemData pItemData)
	{
		if (pItemData == null) return;
		m_ItemEquips.RemoveAll(r => r.ItemPos == pItemData.ItemPos);
		m_ItemEquips.Add(pItemData);
	}

	/// <summary>
	/// 以同步到的寵物與寵物競技資料組成對手的隊伍
	/// </summary>
	public void SetupPetPVPTeam()
	{
		m_PetPVPTeam = new DungeonPVPTeam();
		m_PetPVPTeam.CreateTeam(m_PetDatas, m_PetPVPDatas);
	}

	public DungeonPVPTeam GetPetPVPTeam()
	{
		return m_PetPVPTeam;
	}

	/// <summary>
	/// 依等級與裝備計算每位對手英雄的屬性
	/// </summary>
	public void CalPVPTargetHeroAttr()
	{
		foreach (S_HeroData Hero in m_HeroDatas)
		{
			// Writes into each hero's sRoleAttr by ref, so the stored hero data itself changes.
			C_RoleValueCal.CalAttr_Hero(Hero.iHeroID, Hero.iLevel, Hero.GetEquipItem(true), null, ref Hero.sRoleAttr);
		}
	}

	public S_HeroData GetHeroData_ByHeroID(int HeroID)
	{
		return m_HeroDatas.Find(r => r.iHeroID == HeroID);
	}

	public S_HeroData GetHeroData_ByGameObjID(int GameObjID)
	{
		return m_HeroDatas.Find(r => r.iPVPGameObjID == GameObjID);
	}

	public S_PetData GetPetData_ByPos(int PetPos)
	{
		return m_PetDatas.Find(r => r.iPos == PetPos);
	}

	public List<S_ItemData> GetItemEquipData_ByHeroID(int HeroID)
	{
		return m_ItemEquips.FindAll(r => r.iEquipHeroID == HeroID);
	}

	public S_ItemData GetItemEquipData_ByHeroIDAndEquipPos(int HeroID, ENUM_EquipPosition emEquipPos)
	{
		return RoleSystem.GetItemBodyData_ByHeroIDAndEquipPos(m_ItemEquips, HeroID, emEquipPos);
	}

	/// <summary>
	/// 在怪物配置點建立對手英雄, 有PVP物件編號的對手寵物跟在英雄旁
	/// </summary>
	public void CreateAllGameObjSprite()
	{
		GameObjectSystem GameObjSys = Project1App.instance.GameObjSystem;
		List<Vector3> Positions = new List<Vector3>();
		// Asks for one spawn point per hero; hero i uses point i even if an earlier hero was
		// skipped, and heroes past the last point fall back to the origin.
		Project1App.instance.DungeonSystem.GetDeployPosByName("MobPos", Positions, m_HeroDatas.Count, 0, false);

		for (int i = 0; i < m_HeroDatas.Count; ++i)
		{
			S_HeroData Hero = m_HeroDatas[i];
			// Heroes without a PVP object ID are not spawned, and neither are their pets.
			if (Hero.iPVPGameObjID < 0) continue;

			S_PlayerGraph Graph = new S_PlayerGraph();
			Hero.GetPlayerGraph(Graph);
			Graph.iRoleTemplateID = Hero.iHeroID;
			Graph.iLv = Hero.iLevel;
			Graph.iHP = Graph.iMaxHP;
			Graph.iMP = Graph.iMaxMP;
			Graph.iAttackabled = 1;
			// Unlike the client hero models, these are flagged attackable and PVP.
			Graph.iPVP = 1;

			Vector3 Pos = (i < Positions.Count) ? Positions[i] : Vector3.zero;
			GameObjSys.AddNewGameObjectData(Hero.iPVPGameObjID, Graph, Pos, Vector3.back, 0.0f);

			int FollowPos = 0;
			foreach (S_PetData Pet in m_PetDatas)
			{
				// Only pets that have a PVP object ID and are assigned to this hero spawn, at the
				// hero's point and facing -z like it.
				if (Pet.iPVPGameObjID < 0 || Pet.iUsedHeroID != Hero.iHeroID) continue;

				S_PlayerGraph PetGraph = new S_PlayerGraph();
				PetGraph.emGameObjType = ENUM_ObjectType.PVPTargetPet;
				PetGraph.iRoleTemplateID = Pet.iPetID;
				PetGraph.iParentGameObjID = Hero.iPVPGameObjID;
				PetGraph.iLv = Pet.iExpLv;
				// FollowPos counts from 0 for each hero, so the first pet takes slot 0 of
				// GetFollowPos_ForHero.
				PetGraph.FollowPos = FollowPos++;
				PetGraph.PetWeaponPos = Pet.iPos;
				PetGraph.iAttackabled = 1;
				GameObjSys.AddNewGameObjectData(Pet.iPVPGameObjID, PetGraph, Pos, Vector3.back, 0.0f);
			}
		}
	}

	/// <summary>
	/// 對手的角色由AI系統驅動, 這裡沒有每幀要做的事
	/// </summary>
	public void Update()
	{
	}
}
