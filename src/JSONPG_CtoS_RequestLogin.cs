/// <summary>
/// C->S 發送 登入 請求
/// </summary>
public class JSONPG_CtoS_RequestLogin
{
    /// <summary>
    /// PKID 1; Login sets it again explicitly.
    /// </summary>
    public int PKID = 1;

    public string Account;     //  登入名稱

    public int WorldID;        //  世界ID
    public string Password;    //  密碼

    public string SID;         //  登入ID

    public ENUM_LoginType emLoginType;   //  登入模式
    public ENUM_AgentsType emAgentsType; //  AgentType

    /// <summary>
    /// Login always fills this with "Android".
    /// </summary>
    public string Device;  //  iphone/androib/pc
}
