/// <summary>
/// Callback type strings that OnOpen4399SdkCallBack compares against callbackType.
/// </summary>
public class Open4399Constants
{
    public const string CallBackType_Login = "Login";
    public const string CallBackType_Logout = "Logout";
    public const string CallBackType_PayResult = "PayResult";
}
