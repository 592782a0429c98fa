/// <summary>
/// Holds only a PKID field, set to 450 on construction.
/// </summary>
public class JSONPG_StoC_StoryModeDataFinish
{
    public int PKID = 450;
}
