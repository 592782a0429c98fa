/// <summary>
/// Lists four weapon kinds between the sentinels Null, which is 0, and Max, which is 5.
/// </summary>
public enum ENUM_WeaponType
{
    Null = 0,
    LightBow = 1,
    HeaveBow = 2,
    LightStaff = 3,
    HeaveStaff = 4,
    Max = 5,
}
