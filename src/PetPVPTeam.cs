using System.Collections.Generic;

/// <summary>
/// 寵物競技的一支隊伍: Pos 為隊伍位置(每種類型3隊, Attack 0~2, Defend 3~5), Pets 依站位排列
/// </summary>
public class PetPVPTeam : I_GameData
{
	public int Pos = -1;
	public ENUM_PetPVPTeamType emTeamType = ENUM_PetPVPTeamType.Null;
	public List<S_PetData> Pets = new List<S_PetData>();

	public override bool IsEmpty()
	{
		return emTeamType == ENUM_PetPVPTeamType.Null;
	}

	public override int GetID()
	{
		return Pos;
	}
}
