/// <summary>
/// Contains only a PKID field, whose initializer sets it to 471.
/// </summary>
public class JSONPG_CtoS_RequestDungeonRewardGainExp
{
    public int PKID = 471;
}
