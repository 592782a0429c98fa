/// <summary>
/// Default channel with no SDK behind it: every action does nothing, the SID and UID come back
/// empty, and it reports the Normal login type with the prefix "Normal".
/// </summary>
public class NormalThirdPartyChannel : IThirdPartyChannel
{
    public void Init() { }

    public string GetSid() { return string.Empty; }
    public ENUM_LoginType GetLoginType() { return ENUM_LoginType.Normal; }
    public string GetPrefixName() { return "Normal"; }

    public void Login(){ }
    public void Logout(){ }
    public void ExitSDK() { }

    public void SubmitRoleData() { }

    public string GetUid() { return string.Empty; }

    public void Pay(float amount, string productId, string accountName, string roleName) { }
}
