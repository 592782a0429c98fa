/// <summary>
/// Its only field is PKID, set to 405 by the field initializer.
/// </summary>
public class JSONPG_StoC_DungeonFinish
{
    public int PKID = 405;
}
