/// <summary>
/// Server message kinds in blocks: 0 to 1, 10 to 12, and 20.
/// </summary>
public enum ENUM_ServerGameMsg 
{
    Null ,
    StoneLotto,
    PetEvolution = 10,
    PetAttrMax,
    PetLotto,
    PvpResult = 20,
}
