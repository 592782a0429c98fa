/// <summary>
/// 寵物PVP一隊的寵物數量 (S_PetPVPData.PetPos 的長度)
/// </summary>
public enum ENUM_PVPPetTeamPetCount
{
	Max = 5
}
