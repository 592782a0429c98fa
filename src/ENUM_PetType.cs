/// <summary>
/// Pet kinds 0 to 3; default value is Egg, not Null (-1).
/// </summary>
public enum ENUM_PetType
{
	Null = -1,
	Egg= 0,
	ElementCub= 1,
	MagicCub= 2,
	Beast= 3,
}
