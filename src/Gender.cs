/// <summary>
/// UNKNOW is 0, so a default or unset Gender reads as UNKNOW.
/// </summary>
public enum Gender
{
    UNKNOW,
    MALE,
    FEMALE
}
