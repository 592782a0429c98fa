/// <summary>
/// 登录到第三方系统成功的回调代理
/// </summary>
/// <param name="FacebookID">传给第三方系统的属于此用户唯一的名字Facebook用的是 ID</param>
/// <param name="FacebookName">该用户的真实名字</param>
public delegate void LoginFacebookSucces_Callback(string FacebookID, string FacebookName);
/// <summary>
/// Called on failure, with no details about why.
/// </summary>
public delegate void LoginFacebookFaile_Callback();
