/// <summary>
/// S->C 登入結果
/// </summary>
public class JSONPG_SotC_LoginResult
{
    /// <summary>
    /// PKID 102.
    /// </summary>
    public int PKID = 102;

    public int LoginResult; //PlayerLogin_Result
}
