/// <summary>
/// Carries a mob game object ID, combo rate, combo count and dungeon score, with PKID 441.
/// </summary>
public class JSONPG_StoC_DungeonScore_KillMob
{
    public int MobGameObjID;
    public int ComboRate;
    public int ComboCount;
    public int DungeonScore;
    public int PKID = 441;
}
