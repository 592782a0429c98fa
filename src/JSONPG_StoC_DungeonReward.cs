/// <summary>
/// Groups the Money, Exp, PetExp, ItemCount and CardCount integers under PKID 473.
/// </summary>
public class JSONPG_StoC_DungeonReward
{
    public int Money;
    public int Exp;
    public int PetExp;
    public int ItemCount;
    public int CardCount;
    public int PKID = 473;
}
