/// <summary>
/// Holds a HeroID plus PosX and PosZ floats, with PKID preset to 462.
/// </summary>
public class JSONPG_CtoS_StoryMode_PlayerHeroDead
{
    public int HeroID;
    public float PosX;
    public float PosZ;
    public int PKID = 462;
}
