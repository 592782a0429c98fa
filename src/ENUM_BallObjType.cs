/// <summary>
/// Ball object kinds with explicit values 0 to 3; Max is 4, one past PetExp.
/// </summary>
public enum ENUM_BallObjType
{
	Null = 0,
	HP = 1,
	MP = 2,
	PetExp = 3,
	Max = 4
}
