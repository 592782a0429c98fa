/// <summary>
/// Carries one integer iResult alongside a PKID field preset to 418.
/// </summary>
public class JSONPG_StoC_BeginCompaignResult
{
    public int iResult;
    public int PKID = 418;
}
