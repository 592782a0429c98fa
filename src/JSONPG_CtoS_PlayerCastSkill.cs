/// <summary>
/// Holds a weapon skill ID and an item skill ID, with PKID preset 444.
/// </summary>
public class JSONPG_CtoS_PlayerCastSkill
{
    public int WeaponSkillID;
    public int ItemSkillID;
    public int PKID = 444;
}
