/// <summary>
/// Holds two float coordinates, PosX and PosZ, with PKID preset to 461.
/// </summary>
public class JSONPG_CtoS_StoryMode_PlayerDead
{
    public float PosX;
    public float PosZ;
    public int PKID = 461;
}
