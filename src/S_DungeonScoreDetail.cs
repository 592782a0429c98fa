/// <summary>
/// Groups eight integer score counters in a value type, so copies are independent and unset fields
/// read as zero. ToString builds multi-line text that starts with "ScoreDetail:" and adds one "\n
/// name:value" line per field in declaration order; for example, a TimeRemain of 30 yields "\n
/// TimeRemain:30".
/// </summary>
public struct S_DungeonScoreDetail
{
    public int TimeRemain;
    public int HealingBallCount;
    public int DestoryObjCount;
    public int OpenBoxCount;
    public int ExtBoxCount;
    public int KillMobComboScore;
    public int HeroDeadCount;
    public int RoleDeadCount;
    public override string ToString()
    {
        System.Text.StringBuilder tmpSB = new System.Text.StringBuilder("ScoreDetail:");
        tmpSB.Append("\n TimeRemain:" + TimeRemain);
        tmpSB.Append("\n HealingBallCount:" + HealingBallCount);
        tmpSB.Append("\n DestoryObjCount:" + DestoryObjCount);
        tmpSB.Append("\n OpenBoxCount:" + OpenBoxCount);
        tmpSB.Append("\n ExtBoxCount:" + ExtBoxCount);
        tmpSB.Append("\n KillMobComboScore:" + KillMobComboScore);
        tmpSB.Append("\n HeroDeadCount:" + HeroDeadCount);
        tmpSB.Append("\n RoleDeadCount:" + RoleDeadCount);
        return tmpSB.ToString();
    }
}
