/*
 * Builds one round of a pet battle between the player's attack teams and a target player's defend
 * teams. The two teams are set first, then SetNowStage queues a round number. The next active
 * Update spawns both sides for that round once, and the spawned pets' object IDs are passed to the
 * battle UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonStage_PetPVP
{
	private DungeonPVPTeam m_PlayerPetPVPTeam;

	private DungeonPVPTeam m_TargetPetPVPTeam;

	private bool m_bActive;

	private float m_StartTime;

	private int m_NowStage;

	/// <summary>
	/// Round number waiting to be spawned; -1 means nothing is pending. Reset leaves it unchanged.
	/// </summary>
	private int m_WaitCreateStage = -1;

	public DungeonStage_PetPVP()
	{
	}

	public void Reset()
	{
		this.m_PlayerPetPVPTeam = null;
		this.m_TargetPetPVPTeam = null;
		this.m_StartTime = Time.time;
		this.m_bActive = true;
		this.m_NowStage = -1;
	}

	public void SetFinish()
	{
		this.m_bActive = false;
	}

	public void SetStartTime(float StartTime)
	{
		this.m_StartTime = StartTime;
	}

	/// <summary>
	/// A team with other than 3 attack entries is still kept; only a warning is logged.
	/// </summary>
	public void SetPlayerPetTeamData(DungeonPVPTeam pPVPTeam)
	{
		if (pPVPTeam == null)
		{
			Debug.LogWarning("SetPlayerPetTeamData:傳入的pPVPTeam是空的");
			return;
		}
		this.m_PlayerPetPVPTeam = pPVPTeam;
		int teamCount_ByType = this.m_PlayerPetPVPTeam.GetTeamCount_ByType(ENUM_PetPVPTeamType.Attack);
		if (teamCount_ByType != 3)
		{
			Debug.LogWarning("SetPlayerPetTeamData:傳入的隊伍資料中類型為ENUM_PetPVPTeamType.Attack的數量錯誤:" + teamCount_ByType);
		}
	}

	public void SetTargetPlayerPetTeamData(DungeonPVPTeam pPVPTeam)
	{
		if (pPVPTeam == null)
		{
			Debug.LogWarning("SetTargetPlayerPetTeamData:傳入的pPVPTeam是空的");
			return;
		}
		this.m_TargetPetPVPTeam = pPVPTeam;
		int teamCount_ByType = this.m_TargetPetPVPTeam.GetTeamCount_ByType(ENUM_PetPVPTeamType.Defend);
		if (teamCount_ByType != 3)
		{
			Debug.LogWarning("SetTargetPlayerPetTeamData:傳入的隊伍資料中類型為ENUM_PetPVPTeamType.Defend的數量錯誤:" + teamCount_ByType);
		}
	}

	/// <summary>
	/// Only queues the round; the pets appear on the next Update while the stage is active.
	/// </summary>
	public void SetNowStage(int StageNo)
	{
		this.m_NowStage = StageNo;
		this.m_WaitCreateStage = StageNo;
	}

	public int GetNowStage()
	{
		return this.m_NowStage;
	}

	public void Update()
	{
		if (!this.m_bActive)
		{
			return;
		}
		if (this.m_WaitCreateStage == -1)
		{
			return;
		}
		this.CreateStage(this.m_WaitCreateStage);
		this.m_WaitCreateStage = -1;
	}

	/// <summary>
	/// Both teams must already be set, since they are used here without a null check.
	/// </summary>
	public void CreateStage(int StageNo)
	{
		PetPVPTeam petPVPTeam = null;
		Debug.Log("建立隊伍:" + StageNo);
		List<int> petGameObjIDs = null;
		petPVPTeam = this.m_PlayerPetPVPTeam.GetPetPVPTeamByTeamType(ENUM_PetPVPTeamType.Attack, StageNo);
		petGameObjIDs = this.CreatePetTeam(petPVPTeam, ENUM_ObjectType.PetPVP);
		UI_DungeonPetPVP.Instance.SetPetTeamGameObjID(StageNo, ENUM_PetPVPTeamType.Attack, petGameObjIDs);
		petPVPTeam = this.m_TargetPetPVPTeam.GetPetPVPTeamByTeamType(ENUM_PetPVPTeamType.Defend, StageNo);
		petGameObjIDs = this.CreatePetTeam(petPVPTeam, ENUM_ObjectType.PVPTargetPet);
		UI_DungeonPetPVP.Instance.SetPetTeamGameObjID(StageNo, ENUM_PetPVPTeamType.Defend, petGameObjIDs);
	}

	/// <summary>
	/// Player pets use the "MyPetPos" points and face left, while target pets use "TargetPetPos"
	/// and face right. Failed spawns, which return a negative ID, are left out, so the list can be
	/// shorter than the team.
	/// </summary>
	private List<int> CreatePetTeam(PetPVPTeam pPetPVPTeam, ENUM_ObjectType emObjectType)
	{
		List<int> list = new List<int>();
		if (pPetPVPTeam == null)
		{
			Debug.LogWarning("CreatePetTeam:傳入的資料是空的");
			return list;
		}
		DungeonSystem_DeployPosHandler dungeonSystem_DeployPosHandler = new DungeonSystem_DeployPosHandler();
		string posName = (emObjectType != ENUM_ObjectType.PetPVP) ? "TargetPetPos" : "MyPetPos";
		dungeonSystem_DeployPosHandler.CreateDeployPos(posName, pPetPVPTeam.Pets.Count, "CreatePetTeam", 0, false);
		foreach (S_PetData pPetData in pPetPVPTeam.Pets)
		{
			Vector3 deployPos = dungeonSystem_DeployPosHandler.GetDeployPos();
			Vector3 dir = (emObjectType != ENUM_ObjectType.PetPVP) ? Vector3.right : Vector3.left;
			int item = Project1App.instance.ClientGameObjSys.CreatePetGameobjSprite_ForPetPVP(emObjectType, pPetData, deployPos, dir);
			if (item >= 0)
			{
				list.Add(item);
			}
		}
		return list;
	}
}
