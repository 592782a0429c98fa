/// <summary>
/// C->S 建立帳號
/// </summary>
public class JSONPG_CtoS_CreateAccount
{
    public int PKID = 3;

    /// <summary>
    /// PKID 3; the field keeps this spelling and is sent under that name.
    /// </summary>
    public string AccontName;      // 帳號名稱

    public string Password;        // 密碼

    public ENUM_AgentsType AgentsType;  // SDK 類型
}
