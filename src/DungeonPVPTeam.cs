/*
 * Turns a player's pet list and per-team PVP records into PetPVPTeam objects, then answers queries
 * by team type, team position and pet. Pets are matched throughout by S_PetData.iPos, and a team's
 * Pos is its slot number, from which its type can also be worked out.
 */
using System.Collections.Generic;

/// <summary>
/// 一位玩家所有的寵物競技隊伍, 由寵物資料與 S_PetPVPData 組成
/// </summary>
public class DungeonPVPTeam
{
	const int TEAM_COUNT_PER_TYPE = 3;

	List<PetPVPTeam> m_Teams = new List<PetPVPTeam>();

	/// <summary>
	/// 依 PetPVPDatas 建立隊伍(依隊伍位置排序), 隊伍中的寵物以 S_PetData.iPos 對應 PetPos
	/// </summary>
	public void CreateTeam(List<S_PetData> Pets, List<S_PetPVPData> PetPVPDatas)
	{
		// Old teams are dropped first, so a null PetPVPDatas leaves no teams.
		m_Teams.Clear();
		if (PetPVPDatas == null)
		{
			return;
		}

		foreach (S_PetPVPData Data in PetPVPDatas)
		{
			if (Data == null || Data.IsEmpty())
			{
				continue;
			}

			PetPVPTeam Team = new PetPVPTeam();
			Team.Pos = Data.Pos;
			Team.emTeamType = Data.emTeamType;
			if (Data.PetPos != null && Pets != null)
			{
				foreach (int PetPos in Data.PetPos)
				{
					// Negative positions are skipped, as are positions no pet in Pets has.
					if (PetPos < 0)
					{
						continue;
					}
					S_PetData Pet = Pets.Find(r => r != null && r.iPos == PetPos);
					if (Pet != null)
					{
						Team.Pets.Add(Pet);
					}
				}
			}
			m_Teams.Add(Team);
		}
		// Sorted by Pos, so the Index used by GetPetPVPTeamByTeamType counts in slot order within
		// a type.
		m_Teams.Sort((a, b) => a.Pos.CompareTo(b.Pos));
	}

	public List<PetPVPTeam> GetPetPVPTeamByTeamType(ENUM_PetPVPTeamType emType)
	{
		return m_Teams.FindAll(r => r.emTeamType == emType);
	}

	/// <summary>
	/// 指定類型的第 Index 支隊伍, 沒有時傳回 null
	/// </summary>
	public PetPVPTeam GetPetPVPTeamByTeamType(ENUM_PetPVPTeamType emType, int Index)
	{
		List<PetPVPTeam> Teams = GetPetPVPTeamByTeamType(emType);
		if (Index < 0 || Index >= Teams.Count)
		{
			return null;
		}
		return Teams[Index];
	}

	/// <summary>
	/// 指定位置的隊伍; 該位置還沒有隊伍時傳回一支空隊伍(類型由位置推得)
	/// </summary>
	public PetPVPTeam GetPetPVPTeamByTeamPos(int TeamPos)
	{
		PetPVPTeam Team = m_Teams.Find(r => r.Pos == TeamPos);
		if (Team == null)
		{
			Team = new PetPVPTeam();
			Team.Pos = TeamPos;
			// Three slots per type: TeamPos 0-2 give 1 and 3-5 give 2, e.g. 4/3+1 = 2. The
			// placeholder is not added to m_Teams.
			Team.emTeamType = (ENUM_PetPVPTeamType)(TeamPos / TEAM_COUNT_PER_TYPE + 1);
		}
		return Team;
	}

	public int GetTeamCount_ByType(ENUM_PetPVPTeamType emType)
	{
		return GetPetPVPTeamByTeamType(emType).Count;
	}

	/// <summary>
	/// 寵物(以 iPos)是否已在任何一支隊伍中
	/// </summary>
	public bool CheckPetInPVPTeam(int PetPos)
	{
		// Checks teams of every type.
		foreach (PetPVPTeam Team in m_Teams)
		{
			if (Team.Pets.Exists(r => r.iPos == PetPos))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 指定類型所有隊伍中的寵物
	/// </summary>
	public List<S_PetData> GetPetDatasByTeamType(ENUM_PetPVPTeamType emType)
	{
		List<S_PetData> Pets = new List<S_PetData>();
		foreach (PetPVPTeam Team in GetPetPVPTeamByTeamType(emType))
		{
			Pets.AddRange(Team.Pets);
		}
		return Pets;
	}

	/// <summary>
	/// 寵物(以 iPos)所在的該類型隊伍位置, 不在任何隊伍時傳回 -1
	/// </summary>
	public int GetPetPVPTeamID(ENUM_PetPVPTeamType emType, int PetPos)
	{
		foreach (PetPVPTeam Team in GetPetPVPTeamByTeamType(emType))
		{
			if (Team.Pets.Exists(r => r.iPos == PetPos))
			{
				return Team.Pos;
			}
		}
		return -1;
	}

	/// <summary>
	/// 寵物能否編入 TeamPos 的隊伍: 還沒在該類型的隊伍中, 或本來就在這一隊
	/// </summary>
	public bool CheckPetForPVPTeam(ENUM_PetPVPTeamType emType, int TeamPos, int PetPos)
	{
		int NowTeamPos = GetPetPVPTeamID(emType, PetPos);
		// E.g. a pet in slot 4 may be placed in slot 4 again but not in slot 3 of the same type.
		return NowTeamPos == -1 || NowTeamPos == TeamPos;
	}
}
