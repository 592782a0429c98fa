/// <summary>
/// Reward claim outcomes with Null 0 and Success 1. The other fifteen values run implicitly from 2
/// to 16, so their order fixes each number.
/// </summary>
public enum ENUM_ReceiveRewardResult
{
	Null = 0,
	Success,
	ConditionFaile,
	ItemBodyFull,
	WeaponCardBagFull,
	AttrCardBagFull,
    HasReceived,
	CosIndextError,
	ReweardCost_Error,
	ReweardCost_TypeError,
	ReweardCost_CountError,
	ReweardCost_MoneyError,
	ReweardCost_ItemMallMoneyError,
	ReweardCost_APError,
	ReweardCost_ItemError,
	RewardIDNotExist,
    GiftBoxIDNotExist
}
