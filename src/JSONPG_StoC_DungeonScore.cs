/// <summary>
/// Groups the DungeonDBFID, Score, Rank and ConqureTime integers with PKID 440.
/// </summary>
public class JSONPG_StoC_DungeonScore
{
    public int DungeonDBFID;
    public int Score;
    public int Rank;
    public int ConqureTime;
    public int PKID = 440;
}
