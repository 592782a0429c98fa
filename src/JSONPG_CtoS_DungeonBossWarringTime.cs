/// <summary>
/// Carries one mob game object ID alongside a PKID preset to 443.
/// </summary>
public class JSONPG_CtoS_DungeonBossWarringTime
{
    public int iMobGameObjID;
    public int PKID = 443;
}
