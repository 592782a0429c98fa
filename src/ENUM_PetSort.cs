/// <summary>
/// Pet sort keys numbered 1 to 6, with Null as 0.
/// </summary>
public enum ENUM_PetSort
{
	Null = 0,
	Name,
	ExpLv,
	SkillLv,
	PetType,
    Quality,
    EvolutionStar
}
