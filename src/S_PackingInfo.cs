/// <summary>
/// What this build is packed with: its login, loading and game-rule screens, sign-in and payment
/// channels, store and analytics ids, and the support mail recipients.
/// </summary>
public class S_PackingInfo
{
    public ENUM_LoginType LoginType = ENUM_LoginType.Normal;
    public UI_ILogin LoginUI;
    public UI_IOnLoading OnLoadingUI;
    public UI_IGameRule GameRuleUI;
    public string OpeningLogo = string.Empty;

    public ENUM_PaymentType emPaymentType = ENUM_PaymentType.Normal;
    public bool bGooglePlay;
    public bool biTuneStore;
    public bool bThirdPartyPay;
    public bool UseNameRule;

    public string GooglePlayStoreURL = string.Empty;
    public string AppleyiTuneAppID = string.Empty;
    public string AppleAppID = string.Empty;
    public string AppsFlyerID = string.Empty;
    public string TalkingDataID = string.Empty;
    public string CurrencyType = string.Empty;

    public string[] m_mailToRecipients = new string[0];
    public string[] m_mailCCRecipients = new string[0];
    public string[] m_mailBCCRecipients = new string[0];

    /// <summary>
    /// Whether the resources ship inside the package, and the pack time a server version must
    /// exceed to be downloaded instead.
    /// </summary>
    public bool bInResource = true;
    public int ResourcePackTime;
}
