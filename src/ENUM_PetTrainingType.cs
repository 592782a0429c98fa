/// <summary>
/// Training kinds 0 to 4 with Null -1; Max 5 counts them.
/// </summary>
public enum ENUM_PetTrainingType
{
	Null = -1,
	Vit = 0,
	Edx = 1,
	Def = 2,
	Tou = 3,
	Exp = 4,
	Max = 5
}
