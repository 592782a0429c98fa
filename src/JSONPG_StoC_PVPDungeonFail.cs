/// <summary>
/// Holds only a PKID field, which every new instance sets to 426.
/// </summary>
public class JSONPG_StoC_PVPDungeonFail
{
    public int PKID = 426;
}
