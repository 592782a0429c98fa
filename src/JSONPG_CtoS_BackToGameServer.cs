/// <summary>
/// Holds only a PKID field, preset to 407 for every new instance.
/// </summary>
public class JSONPG_CtoS_BackToGameServer
{
    public int PKID = 407;
}
