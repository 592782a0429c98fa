/// <summary>
/// Pairs item and card position arrays, both null until assigned, with PKID 480.
/// </summary>
public class JSONPG_CtoS_GetDungeonReward
{
    public int[] ItemPos;
    public int[] CardPos;
    public int PKID = 480;
}
