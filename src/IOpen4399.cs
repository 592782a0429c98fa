/*
 * Declares a listener for login, logout and pay outcomes, plus two enums of status codes with
 * explicit integer values.
 */
using UnityEngine;

public interface IOpen4399Listener
{
    void OnLoginSuccess(string State);
    void OnLoginFail();

    void OnLogoutSuccess();
    void OnLoginUIExist();

    void OnPaySuccess();
    void OnPayFail(string message);
}

public enum Open4399StatusCode
{
    SUCCESS = 1,//登录成功
    FAIL = -2,//登录失败
}
/// <summary>
/// The values are sparse and signed, so map raw integers by casting their value, never by position.
/// </summary>
public enum Open4399PayResultCode
{
	SUCCESS=1,//支付成功
	FAIL=-1,//支付失败
	PAYING=-2,//正在支付中  该情况不太可能出现
	ACCESS_TOKEN_FAIL=4010201,//access_token验证失败
	QT_FAIL=4009911
}
