/// <summary>
/// Skill kinds 1 to 9 with Null 0; Max 10 follows Combat.
/// </summary>
public enum ENUM_SkillType
{
    Null = 0,
    Bullet,
    Laser,
    Explode,
    Ground,
    Particle,
    Buff,
    Summon,
    Restore,
    Combat ,
    Max
}
