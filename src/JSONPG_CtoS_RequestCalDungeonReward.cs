/// <summary>
/// Holds nothing but a PKID field, initialized to 470 for each instance.
/// </summary>
public class JSONPG_CtoS_RequestCalDungeonReward
{
    public int PKID = 470;
}
