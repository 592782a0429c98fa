/// <summary>
/// Six pet filter modes numbered 0 to 5, so Normal is the default zero value.
/// </summary>
public enum ENUM_FilterPetType
{
	Normal,
	PetMerger,
	PetTraning,
	PetEvolution,
	PetPVPTeam,
	AddPetEXP
}
