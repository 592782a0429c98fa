/// <summary>
/// Pet PVP team sides, Attack 1 and Defend 2, Null 0.
/// </summary>
public enum ENUM_PetPVPTeamType
{
    Null= 0,
    Attack,
    Defend
}
