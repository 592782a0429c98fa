/// <summary>
/// Role display positions 0 to 4; the default is RoleUI, not Null.
/// </summary>
public enum ENUM_RolePos
{
	RoleUI = 0,
	ItemEnchange,
	PetUI,
    HeroPetEnterDungeonUI,
    FrientPetEnterDungeonUI,
    Null = -1
}
