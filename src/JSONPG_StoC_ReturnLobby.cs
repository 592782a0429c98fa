/// <summary>
/// Contains nothing but PKID, which its field initializer sets to 490.
/// </summary>
public class JSONPG_StoC_ReturnLobby
{
    public int PKID = 490;
}
