/// <summary>
/// Reward sources numbered 1 to 5, with Null as 0.
/// </summary>
public enum ENUM_RewardType
{
	Null = 0,
	Game,
	Serial,
	Compensate ,
	PVPRank,
    PetPVPRank
}
