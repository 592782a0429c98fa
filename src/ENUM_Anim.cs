/// <summary>
/// Animation ids with explicit values 0 to 10, where Null is 0.
/// </summary>
public enum ENUM_Anim
{
	Null = 0,
	Stand = 1,
	Fight = 2,
	Arrival = 3,
	Attack = 4,
	Skill = 5,
	Dead = 6,
	Stun = 7,
	Fear = 8,
	EnchanceSuccess = 9,
	EnchanceFail = 10
}
