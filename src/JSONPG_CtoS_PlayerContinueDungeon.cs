/// <summary>
/// Carries bContinue as an int rather than a bool, with PKID 413.
/// </summary>
public class JSONPG_CtoS_PlayerContinueDungeon
{
    public int bContinue;
    public int PKID = 413;
}
