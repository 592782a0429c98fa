/// <summary>
/// Groups StageID, both win counts and WinnerRoleDBID under a PKID preset to 464.
/// </summary>
public class JSONPG_StoC_PetPVP_StageFinish
{
    public int StageID;
    public int MyWinCount;
    public int TargetWinCount;
    public int WinnerRoleDBID;
    public int PKID = 464;
}
