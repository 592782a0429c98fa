/// <summary>
/// Reward-exp results: Null 0, Success 1, six other results 2 to 7, and Max 8.
/// </summary>
public enum ENUM_DungeonRewardGainExpResult
{
	Null,
	Success,
	NoRewardItem,
	ItemLacking,
	ItemMallMoneyLacking,
	TimesLacking,
	RewardLvMax,
	OnlyItem,
	Max
}
