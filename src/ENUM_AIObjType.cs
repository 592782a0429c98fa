/// <summary>
/// AI object kinds with sparse explicit values; Max follows PVPTargetHero and so equals 22.
/// </summary>
public enum ENUM_AIObjType
{
	Null = 0,
	NearFrontAttack = 2,
	DestoryObj = 9,
	Pet = 11,
	PetPVP = 12,
	Player = 20,
	PVPTargetHero = 21,
	Max
}
