// Stand-in for the UC game SDK (UCGameSdk): no UC service here, so init and login never sign anyone in (no login-success callback; getSid answers ""), and pay, logout and role reports are dropped.
public static class UCGameSdk
{
	public static void setLogLevel(int logLevel) { }
	public static void setOrientation(int orientation) { }
	public static void setLoginUISwitch(int loginUISwitch) { }
	public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout) { }
	public static void login(bool isAutoLogin, string userName) { }
	public static void logout() { }
	public static void exitSDK() { }
	public static string getSid() { return string.Empty; }
	public static void submitExtendData(string type, string data) { }
	public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string callbackInfo, string notifyUrl) { }
}
