/// <summary>
/// Card kinds: Null is 0, then WeaponCard, NormalCard and StyleCard as 1 to 3.
/// </summary>
public enum ENUM_CardType
{
	Null,
	WeaponCard,
	NormalCard,
	StyleCard
}
