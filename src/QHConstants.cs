/*
 * 回调常量定义
 * 
 * 此常量用于定义QHGameSdk中回调给Unity3D的事件类型
 * 每个回调均伴随着一个StatusCode(含义见StatusCode.cs),及其他附加数据
 * 具体见以下数据结构定义:
 *
 * 1. 登录--Login--QHStatusCode--数据类型为access_token的字符串
 * 4. 退出--Logout --QHStatusCode--null
 *
 *7. pay--PayResult--QHPayResultCode--null
 * 登录时的access_token，无论是从sdk获取还是从webserver获取的，都要发送给webserver，以完成用户资料的初始化。
 * 
 */
public class QHConstants
{
	/// <summary>
	/// Each value is compared with the callbackType field in QHCallbackMessage.OnQHGameSdkCallBack;
	/// a type matching none of them is ignored there.
	/// </summary>
	public const string CallBackType_Login = "Login";
	public const string CallBackType_Logout = "Logout";
	public const string CallBackType_PayResult = "PayResult";
}
