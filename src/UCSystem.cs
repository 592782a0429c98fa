/*
 * Wraps UCGameSdk for login, logout, role reporting and payment, keeping login state in static
 * fields. Login sets WaitLogin, and the SDK's success event, OnLoginSuccess, sets LoginSuccess.
 * Update, which must be polled, then passes the session ID to the account settings UI if visible,
 * or else to the login UI, and returns to Null so this handoff happens once per login. Logout,
 * OnLogoutSuccess and ExitSDK clear the login flag.
 */
using UnityEngine;
using LitJson;

public static class UCSystem
{
	private static bool m_bInit = false;
	private static bool m_bLogin = false;
	/// <summary>
	/// Stored by InitAndLogin and only read back through IsAutoLogin.
	/// </summary>
	private static bool m_bAutoLogin = false;

	private enum ENUM_UCSystemState
	{
		Null,
		WaitLogin,
		LoginSuccess
	}
	
	private static ENUM_UCSystemState m_emUCSystem = ENUM_UCSystemState.Null;

	public static void InitAndLogin(bool bAutoLogin)
	{
		m_bInit = true;
		m_bAutoLogin = bAutoLogin;
		
		UCGameSdk.setLogLevel (UCConfig.logLevel);
		UCGameSdk.setOrientation (UCConfig.orientation);
		UCGameSdk.setLoginUISwitch (UCConfig.loginUISwitch);
		// Only sets up the SDK from UCConfig; no login starts until Login is called.
		UCGameSdk.initSDK (UCConfig.debugMode, UCConfig.logLevel, UCConfig.cpid, UCConfig.gameid, UCConfig.serverid, UCConfig.servername, UCConfig.enablePayHistory, UCConfig.enableLogout);	
	}

	public static void Update()
	{
		if (m_emUCSystem != ENUM_UCSystemState.LoginSuccess)
			return;

		// The account settings UI gets the ID with an "SID:" prefix; the login UI gets the bare
		// ID.
		string aAuthResult = "SID:" + UCGameSdk.getSid();

		if(UI_SystemAccountSetting.Instance.IsVisible())
		{
			UI_SystemAccountSetting.Instance.ThirdPartyLogin_Success(aAuthResult, ENUM_LoginType.CN_UC);
		}
		else
		{
			UI_ILogin.Instance.LoginCNUC_Success(UCGameSdk.getSid());
		}
		
		m_emUCSystem = ENUM_UCSystemState.Null;
	}

	// Call Login
	public static void Login()
	{
		UCGameSdk.login (false, string.Empty);
		m_emUCSystem = ENUM_UCSystemState.WaitLogin;
	}

	// Event OnLoginSuccess
	public static void OnLoginSuccess()
	{
		m_bLogin = true;
		m_emUCSystem = ENUM_UCSystemState.LoginSuccess;
	}

	public static bool IsAutoLogin()
	{
		return m_bAutoLogin;
	}

	public static bool IsLogin()
	{
		return m_bLogin;
	}

	public static void Logout()
	{
		// The flag drops at once, before the SDK confirms. OnLogoutSuccess later also resets the
		// state and the account settings UI.
		m_bLogin = false;
		// Call UCGameSDK Logout
		UCGameSdk.logout();
	}

	// Event OnLogoutSuccess
	public static void OnLogoutSuccess()
	{
		m_bLogin = false;
		m_emUCSystem = ENUM_UCSystemState.Null;
		UI_SystemAccountSetting.Instance.LogoutAccount();
	}

	public class C_SubmitRoleData
	{
		public string roleId;
		public string roleName;
		public string roleLevel;
		public int zoneId;
		public string zoneName;
	}

	public static void OnLoginUIExist()
	{
		// The login UI is shown again only when not logged in and the current state is LoginState.
		if (m_bLogin == false) {
			if(Project1App.instance.GetCurrentGameState().name == "LoginState"){
				UI_ILogin.Instance.ShowForUCLoginReturn();
			}
		}
	}
	public static void ExitSDK()
	{
		m_bLogin = false;
		m_emUCSystem = ENUM_UCSystemState.Null;
		m_bInit = false;

		UCGameSdk.exitSDK ();
	}
	
	// SubmitRoleData
	public static void SubmitRoleData()
	{
		C_SubmitRoleData aRoleData = new C_SubmitRoleData ();
		// roleId carries the account name, and the level is the hero's maximum level as text.
		aRoleData.roleId = Project1App.RoleSys().GetAccountName();
		aRoleData.roleName = Project1App.RoleSys().GetRoleName();
		aRoleData.roleLevel = Project1App.RoleSys().GetHero_MaxLv().ToString();

		aRoleData.zoneId = Project1App.RoleSys().GetWorldID();
		// The zone name comes from the world ID; for example, world 5 gives "World_5".
		aRoleData.zoneName = string.Format ("World_{0}",Project1App.RoleSys().GetWorldID());

		// JsonMapper uses C_SubmitRoleData's public field names as keys, and a newline and a null
		// character are appended.
		string aSRoleData = JsonMapper.ToJson(aRoleData)+"\n\0";;
		UCGameSdk.submitExtendData ("loginGameRole", aSRoleData);
		Debug.Log("SubmitRoleData:"+aSRoleData);
	}
	// Call Pay
	public static void Pay( float amount, string IAP_ID)
	{
		// The product ID travels in the extension as "productId=" plus IAP_ID, and the callback
		// path is made absolute by CombineWebServerURL.
		string aExtension = string.Format("productId={0}",IAP_ID);
		
		string aGURL = string.Format ("/UCGameServerSDK/samples/PayCallbackService.php");
		
		string aGURL2 = Project1App.instance.CombineWebServerURL (aGURL);
		
		Debug.Log ("通知驗証");

		UCGameSdk.pay(false , amount , UCConfig.serverid , Project1App.RoleSys().GetAccountName() , Project1App.RoleSys().GetRoleName() , 
		              Project1App.RoleSys().GetHero_MaxLv().ToString() , aExtension , aGURL2);
	}
}
