/// <summary>
/// Channel contract covering init, session and user ids, login, logout, role submission and pay,
/// plus LoginRoleResult outcomes between Null and Max.
/// </summary>
public interface IThirdPartyChannel
{
    void Init();
    string GetSid();
    ENUM_LoginType GetLoginType();
    string GetPrefixName();

    void Login();
    void Logout();
    void ExitSDK();
    void SubmitRoleData();
    string GetUid();
    void Pay(float amount, string productId ,string accountName, string roleName);
}

public enum LoginRoleResult
{
    /// <summary>
    /// Null is 0, so an unset result is neither success nor failure.
    /// </summary>
    Null,
    Success,
    AccountFail,    //渠道账号问题
    RoleFail,       //角色创建失败
    LoadRoleFail,   //获取角色失败(网络连接失败)
    CreateGameRoleFail,   //创建角色失败
    GetGameRoleFail,   //2次获取角色列表都失败
    RoleLoading,        //创建中
    DoubleFail,         //双重登录
    TimeOut,    //创建超时
    RoleFull, //服务器角色满了
    Max,
}				
