/*
 * Sends account-login, game-login and store-payment requests to the game platform's web API. Each
 * request method checks for role data and packing info, fills a small post-data class, adds an MD5
 * checksum over chosen fields plus a fixed key, serializes it with LitJson and posts it through
 * Project1App.instance.LoadURL with a matching CB_ callback. CB_LoginOpenIDDone stores m_user_id,
 * which LoginGame and IAPCreateOrder require. IAPCreateOrder sets m_LastPayload, which
 * GooglePlayPay and AppStorePay send back, so the calls must run in that order. Callbacks branch
 * on plain-string reply codes.
 */
using UnityEngine;
using DG.Tweening;
using System;
using LitJson;

public class PrivaTixSDK
{
	/// <summary>
	/// Every endpoint except the Facebook one receives a posted field. QueryFaceBook builds the
	/// Facebook URL with query parameters instead.
	/// </summary>
	const string m_LoginOpenIDUrl = "https://www.game-platform.example/mobileApi/Login/";
	const string m_LoginFaceBookUrl = "https://www.game-platform.example/mobileApi/FBUserCode/";
	const string m_LoginGameUrl = "https://www.game-platform.example/mobileApi/gameLogin/";
	const string m_GooglePlayAppKeyUrl = "https://www.game-platform.example/mobilePaymentApi/googlePlayAppKey/";
	const string m_IAPCreateOrderUrl = "https://www.game-platform.example/mobilePaymentApi/GooglePlayOrder/";
	const string GooglePlayPayUrl = "https://www.game-platform.example/mobilePaymentApi/GooglePlayPay2/";
	const string AppStorePayUrl = "https://www.game-platform.example/mobilePaymentApi/AppStorePay/";
	/// <summary>
	/// This key is appended last to every checksum string except the Facebook query, which uses
	/// m_lanteFenFaceBookKey instead.
	/// </summary>
	const string m_lanteFenKey = "YOUR_LOGIN_KEY";
    const string m_lanteFenFaceBookKey = "YOUR_FACEBOOK_LOGIN_KEY";
	/// <summary>
	/// Sent as its decimal string, so with 0 every gameid field is "0" and Facebook checksums begin
	/// with "0".
	/// </summary>
	const int m_GameID = 0;
	/// <summary>
	/// Passed to Mit2DUtility.GetRandomString when IAPCreateOrder makes a new payload.
	/// </summary>
	const int m_Payload_MAX = 12;
	/// <summary>
	/// Stays empty until a default-branch reply in CB_LoginOpenIDDone. LoginGame and IAPCreateOrder
	/// return early while it is null or empty.
	/// </summary>
	string m_user_id = string.Empty;

	/// <summary>
	/// LitJson writes these property names as the JSON keys, so renaming a property changes what
	/// the server receives.
	/// </summary>
	public class LoginOpenIDData
	{
		public string account { get; set; }
		public string password { get; set; }
		public string is_email_login { get; set; }
		public string channel { get; set; }
		public string checkSum { get; set; }
	}
	public class LoginGameData
	{
		public string userid { get; set; }
		public string gameid { get; set; }
		public string serverno { get; set; }
		public string channel { get; set; }
		public string checkSum { get; set; }
	}
	public class GooglePlayAppKeyData
	{
		public string gameid { get; set; }
		public string checkSum { get; set; }
	}
	public class CreateOrderData
	{
		public string payload { get; set; }
		public string userid { get; set; }
		public string gameid { get; set; }
		public string serverno { get; set; }
		public string checkSum { get; set; }
	}
	public class GooglePlayPayData
	{
		public string signed_data { get; set; }
		public string signature { get; set; }
		public string payCheckToken { get; set; }
		public string thirdOrderNo { get; set; }
		public string orderRemarks { get; set; }
		public string checkSum { get; set; }
		public string notifyUrl { get; set; }
    }
	public class AppStorePayData
	{
		public string payload { get; set; }
		public string thirdOrderNo { get; set; }
		public string appStoreOrder { get; set; }
		public string productIdentifier { get; set; }
		public string checkSum { get; set; }
		public string notifyUrl { get; set; }
	}
	/// <summary>
	/// Created eagerly when the class is first used. Callers reach it through Instance, so
	/// m_user_id and m_LastPayload are shared by all of them.
	/// </summary>
	static private PrivaTixSDK _Instance = new PrivaTixSDK();
	static public PrivaTixSDK Instance
	{
		get { return _Instance; }
	}

	// 遊戲端(oauth2) 登遊戲平台帳號
	public void LoginOpenID(bool bAutoCreate)
	{
		// Both role data and packing info must exist, or the request is dropped with only a
		// warning and no callback ever runs.
		C_RoleDataEx roleData = Project1App.RoleSys().GetRoleData();
		if (roleData == null)
		{
			Debug.LogWarning("LoginOpenID:無法取得角色資料");
			return;
		}
		S_PackingInfo packingInfo = PackingInfoMgr.GetNowPackingInfo();
		if (packingInfo == null)
		{
			Debug.LogWarning("LoginOpenID:無法取得打包資訊");
			return;
		}
		{
			LoginOpenIDData postData = new LoginOpenIDData();
			string strAccount = roleData.AccountData.AccountName;
			postData.account = strAccount;
			postData.password = string.Empty;
			postData.is_email_login = string.Empty;
			postData.channel = C_ResourceControl.NowOperatorType;
			// The password is always empty here, so for account "abc" the checksum input is "abc"
			// followed directly by the key.
			string strText = postData.account + postData.password + m_lanteFenKey;
			postData.checkSum = MD5Tool.Md5Sum(strText);  // 驗證碼
			string jsonData = LitJson.JsonMapper.ToJson(postData);
			string sendData = jsonData;
			// The encrypted JSON goes out as the single form field "data". The same pattern is
			// used in LoginGame, IAPCreateOrder and GooglePlayPay.
			sendData = AesTool.Encrypt(jsonData, "YOUR_AES_KEY");
			Project1App.instance.LoadURL(m_LoginOpenIDUrl, "data", sendData, CB_LoginOpenIDDone);
		}
	}
	/// <summary>
	/// When bSuccess is false the text is only logged. Otherwise the reply is either a bare status
	/// code or a JSON object.
	/// </summary>
	public void CB_LoginOpenIDDone(bool bSuccess, string json_text)
	{
		if (false == bSuccess)
		{
			Debug.Log(string.Format("{0}", json_text));
			return;
		}
		// "1", "2" and "-1" are failure codes that are only logged, so m_user_id keeps whatever
		// value it had before.
		switch (json_text)
		{
			case "1":
			{//帳號還未通過審核
				Debug.Log(string.Format("CB_LoginOpenIDDone()->帳號還未通過審核"));
				break;
			}
			case "2":
			{//用戶名或者密碼錯誤
				Debug.Log(string.Format("CB_LoginOpenIDDone()->用戶名或者密碼錯誤"));
				break;
			}
			case "-1":
			{//驗證失敗/登入錯誤
				Debug.Log(string.Format("CB_LoginOpenIDDone()->驗證失敗/登入錯誤"));
				break;
			}
			default:
			{
				Debug.Log(string.Format("CB_LoginOpenIDDone()->手遊端登平台帳號 成功"));
				// Any reply that is not a listed code is parsed as JSON, and its "user_id" member
				// becomes m_user_id for the later game-login and order calls.
				JsonData jd = JsonMapper.ToObject(json_text);
				m_user_id = (string)jd["user_id"];
				break;
			}
		}
	}
    /// <summary>
    /// Builds the query URL without sending it. The checksum covers game id, then FB.AccessToken,
    /// then the Facebook key, in that order.
    /// </summary>
    public string QueryFaceBook()
    {
        // 檢查碼
        string textForCheck = m_GameID.ToString() + FB.AccessToken + m_lanteFenFaceBookKey;

        string checkSum = MD5Tool.Md5Sum(textForCheck);
        string url = string.Format("{0}?gameid={1}&accessToken={2}&checkSum={3}",
            m_LoginFaceBookUrl, m_GameID.ToString(), FB.AccessToken, checkSum);
        return url;
    }

    public void QueryFaceBookForLogin()
    {
        string url = QueryFaceBook();
        // The empty field name and data make this a plain URL request, unlike the posted login
        // calls.
        Project1App.instance.LoadURL(url, string.Empty, string.Empty, CB_QueryFaceBookForLoginDone);
    }
    public void CB_QueryFaceBookForLoginDone(bool bSuccess, string format)
    {
        if (false == bSuccess)
        {
            Debug.Log(string.Format("{0}", format));
            return;
        }
        switch (format)
        {
            case "-1":
            {//FaceBook查詢 失敗
                Debug.Log(string.Format("CB_LoginFaceBookDone()->FaceBook查詢 失敗"));
                break;
            }
            default:
            {
                Debug.Log(string.Format("CB_LoginFaceBookDone()->FaceBook查詢 成功"));
                // Only a reply that contains "@facebook" or passes IsValidEmail is treated as an
                // account. Anything else returns quietly, so the login UI is never told.
                if(format.IndexOf("@facebook") < 0 && false == UI_LoginAccountRegister.IsValidEmail(format))
                {
                    return;
                }
                string strAccount = format;
                UI_ILogin.Instance.Login_ByThirdParty(ENUM_LoginType.Facebook, strAccount);
                break;
            }
        }
    }

    public void QueryFaceBookForBindOpenID()
    {
        string url = QueryFaceBook();
        // Sends the same query as the login flow, but the reply goes to the account-binding
        // callback.
        Project1App.instance.LoadURL(url, string.Empty, string.Empty, CB_QueryFaceBookForBindOpenID);
    }
    public void CB_QueryFaceBookForBindOpenID(bool bSuccess, string format)
    {
        if (false == bSuccess)
        {
            Debug.Log(string.Format("{0}", format));
            return;
        }
        switch (format)
        {
            case "-1":
            {//FaceBook查詢 失敗
                Debug.Log(string.Format("CB_QueryFaceBookForBindOpenID()->FaceBook查詢 失敗"));
                break;
            }
            default:
            {
                Debug.Log(string.Format("CB_QueryFaceBookForBindOpenID()->FaceBook查詢 成功"));
                // Uses the same acceptance rule as the login callback. A rejected reply leaves the
                // bind request unsent.
                if(format.IndexOf("@facebook") < 0 && false == UI_LoginAccountRegister.IsValidEmail(format))
                {
                    return;
                }
                string strAccount = format;
                UI_SystemAccountSetting.Instance.LoginFacebook_RequestBindOpenID(strAccount, ENUM_AgentsType.LanteFen);
                break;
            }
        }
    }
	
	// 遊戲端(oauth2) 登遊戲
	public void LoginGame()
	{
		// Needs a user id from an earlier successful LoginOpenID reply.
		if(null == m_user_id || 0 == m_user_id.Length)
		{
			Debug.LogWarning("LoginGame()->尚未取得 user_id");
			return;
		}
		C_RoleDataEx roleData = Project1App.RoleSys().GetRoleData();
		if (roleData == null)
		{
			Debug.LogWarning("LoginGame()->無法取得角色資料");
			return;
		}
		S_PackingInfo packingInfo = PackingInfoMgr.GetNowPackingInfo();
		if (packingInfo == null)
		{
			Debug.LogWarning("LoginGame()->無法取得打包資訊");
			return;
		}
		{
			LoginGameData postData = new LoginGameData();
			postData.userid = m_user_id;
			postData.gameid = m_GameID.ToString();
			// The server number is the role's WorldID, so this must run after a role with a world
			// is loaded.
			postData.serverno = roleData.BaseRoleData.WorldID.ToString();
			postData.channel = C_ResourceControl.NowOperatorType;
			// The checksum input is userid, then gameid, then serverno, then the key, with no
			// separators. For example user "u1", game 0 and world 3 give "u103" plus the key.
			string strText = postData.userid + postData.gameid + postData.serverno + m_lanteFenKey;
			postData.checkSum = MD5Tool.Md5Sum(strText);  // 驗證碼
			string jsonData = LitJson.JsonMapper.ToJson(postData);
			string sendData = jsonData;
			sendData = AesTool.Encrypt(jsonData, "YOUR_AES_KEY");
			Project1App.instance.LoadURL(m_LoginGameUrl, "data", sendData, CB_LoginGameDone);
		}
	}
	public void CB_LoginGameDone(bool bSuccess, string json_text)
	{
		if (false == bSuccess)
		{
			Debug.Log(string.Format("{0}", json_text));
			return;
		}
		switch (json_text)
		{
			// Only "1" means success. Unlisted replies fall to default and are ignored without a
			// log.
			case "1":
			{//手遊端登遊戲 成功
				Debug.Log(string.Format("CB_LoginGameDone()->手遊端登遊戲 成功"));
				break;
			}
			case "-1":
			{//手遊端登遊戲 失敗
				Debug.Log(string.Format("CB_LoginGameDone()->手遊端登遊戲 失敗"));
				break;
			}
			default:
			{//其他回應
				break;
			}
		}
	}
	
	// 遊戲端(google_iap) 取回GooglePlay應用程式授權金鑰
	public void GetGooglePlayAppKey()
	{
		GooglePlayAppKeyData postData = new GooglePlayAppKeyData();
		postData.gameid = m_GameID.ToString();
		string strText = postData.gameid + m_lanteFenKey;
		postData.checkSum = MD5Tool.Md5Sum(strText);  // 驗證碼
		
		// This request sends plain form fields, not an encrypted "data" field.
		WWWForm form = new WWWForm();
		form.AddField("gameid", postData.gameid);
		form.AddField("checkSum", postData.checkSum);
		
		Project1App.instance.LoadURL(m_GooglePlayAppKeyUrl, string.Empty, string.Empty, CB_GooglePlayAppKeyDone, form);
	}
	/// <summary>
	/// The reply is only logged; no key is kept from it.
	/// </summary>
	public void CB_GooglePlayAppKeyDone(bool bSuccess, string format)
	{
		if (false == bSuccess)
		{
			Debug.Log(string.Format("{0}", format));
			return;
		}
		switch (format)
		{
			case "-1":
			{//取回GooglePlay應用程式授權金鑰 失敗
				Debug.Log(string.Format("GetGooglePlayAppKey()->取回GooglePlay應用程式授權金鑰 失敗"));
				break;
			}
			default:
			{
				Debug.Log(string.Format("GetGooglePlayAppKey()->取回GooglePlay應用程式授權金鑰 成功"));
				break;
			}
		}
	}
	
	/// <summary>
	/// Written by IAPCreateOrder and read by GooglePlayPay and AppStorePay. It keeps its last value
	/// until the next order.
	/// </summary>
	string m_LastPayload = string.Empty;

	// 遊戲端(google_iap) 建立訂單
	public void IAPCreateOrder()
	{
		if(null == m_user_id || 0 == m_user_id.Length)
		{
			Debug.LogWarning("IAPCreateOrder()->未取得 user_id");
			return;
		}
		C_RoleDataEx roleData = Project1App.RoleSys().GetRoleData();
		if (roleData == null)
		{
			Debug.LogWarning("IAPCreateOrder()->無法取得角色資料");
			return;
		}
		S_PackingInfo packingInfo = PackingInfoMgr.GetNowPackingInfo();
		if (packingInfo == null)
		{
			Debug.LogWarning("IAPCreateOrder()->無法取得打包資訊");
			return;
		}
		{
			CreateOrderData postData = new CreateOrderData();
			// Each call makes a new payload and overwrites the previous one. A pay call made after
			// a second order therefore carries the newer payload.
			m_LastPayload = Mit2DUtility.GetRandomString(m_Payload_MAX);
			postData.payload = m_LastPayload;
			postData.userid = m_user_id;
			postData.gameid = m_GameID.ToString();
			postData.serverno = roleData.BaseRoleData.WorldID.ToString();
			// The checksum input is payload, userid, gameid, serverno, then the key.
			string strText = postData.payload + postData.userid + postData.gameid + postData.serverno + m_lanteFenKey;
			postData.checkSum = MD5Tool.Md5Sum(strText);  // 驗證碼

			string jsonData = LitJson.JsonMapper.ToJson(postData);
			string sendData = jsonData;
			sendData = AesTool.Encrypt(jsonData, "YOUR_AES_KEY");
			Project1App.instance.LoadURL(m_IAPCreateOrderUrl, "data", sendData, CB_IAPCreateOrderDone);
		}
	}
	public void CB_IAPCreateOrderDone(bool bSuccess, string format)
	{
		if (false == bSuccess)
		{
			Debug.Log(string.Format("{0}", format));
			return;
		}
		// The name is always "GooglePlay", even when this order comes before an App Store
		// purchase.
		string strPayName = string.Empty;
		strPayName += "GooglePlay";
		// Success and failure are only logged here, so nothing waits on this reply before a pay
		// call.
		switch (format)
		{
			case "-1":
			{//GooglePlay建立訂單 失敗
				Debug.Log(string.Format("CB_IAPCreateOrderDone()->{0}建立訂單 失敗", strPayName));
				break;
			}
			default:
			{
				Debug.Log(string.Format("CB_IAPCreateOrderDone()->{0}建立訂單 成功", strPayName));
				break;
			}
		}
	}

	// 遊戲端(google_iap) GooglePlay驗證
	public void GooglePlayPay(string signed_data, string signature, string thirdOrderNo, string orderRemarks)
	{
		C_RoleDataEx roleData = Project1App.RoleSys().GetRoleData();
		if (roleData == null)
		{
			Debug.LogWarning("GooglePlayPay()->無法取得角色資料");
			return;
		}
		S_PackingInfo packingInfo = PackingInfoMgr.GetNowPackingInfo();
		if (packingInfo == null)
		{
			Debug.LogWarning("GooglePlayPay()->無法取得打包資訊");
			return;
		}
		{
			GooglePlayPayData postData = new GooglePlayPayData();
			postData.signed_data = signed_data;
			postData.signature = signature;
			// Echoes the payload from the last IAPCreateOrder. If no order was made it is empty,
			// and the checksum starts at thirdOrderNo.
			postData.payCheckToken = m_LastPayload;
			postData.thirdOrderNo = thirdOrderNo;
			postData.orderRemarks = orderRemarks;
			string text = postData.payCheckToken + postData.thirdOrderNo + postData.orderRemarks + m_lanteFenKey;
			postData.checkSum = MD5Tool.Md5Sum(text);  // 驗證碼

			// The notify URL is the game web server base from CombineWebServerURL joined with this
			// path.
			string strTail = "/checkpurchase/checkpurchase_googleplay.php";
			string notifyUrl = Project1App.instance.CombineWebServerURL(strTail);
			postData.notifyUrl = notifyUrl;

			string jsonData = LitJson.JsonMapper.ToJson(postData);
			string sendData = jsonData;
			sendData = AesTool.Encrypt(jsonData, "YOUR_AES_KEY");
			Project1App.instance.LoadURL(GooglePlayPayUrl, "data", sendData, CB_GooglePlayPayDone);
		}
	}
	public void CB_GooglePlayPayDone(bool bSuccess, string format)
	{
		if (false == bSuccess)
		{
			Debug.Log(string.Format("{0}", format));
			return;
		}
		// "-1" is a validation or top-up failure and "-2" a store-side failure. Any other reply
		// counts as success.
		switch (format)
		{
			case "-1":
			{//GooglePlay 驗證+儲值 失敗
				Debug.Log(string.Format("CB_GooglePlayPayDone()->GooglePlay 驗證+儲值 失敗"));
				break;
			}
			case "-2":
			{//原廠端失敗回傳
				Debug.Log(string.Format("CB_GooglePlayPayDone()->原廠端失敗回傳"));
				break;
			}
			default:
			{
				Debug.Log(string.Format("CB_GooglePlayPayDone()->GooglePlay 驗證+儲值 成功"));
				// Only this branch tells StoreSys the purchase went through.
				Project1App.instance.StoreSys.PurchaseSuccess();	//UI_Store會用到
				break;
			}
		}
	}

	public void AppStorePay(string appStoreOrder, string productIdentifier)
	{
		C_RoleDataEx roleData = Project1App.RoleSys().GetRoleData();
		if (roleData == null)
		{
			Debug.LogWarning("AppStorePay()->無法取得角色資料");
			return;
		}
		S_PackingInfo packingInfo = PackingInfoMgr.GetNowPackingInfo();
		if (packingInfo == null)
		{
			Debug.LogWarning("AppStorePay()->無法取得打包資訊");
			return;
		}
		{
			AppStorePayData postData = new AppStorePayData();
			// The same last payload fills both payload and thirdOrderNo.
			postData.payload = m_LastPayload;
			postData.thirdOrderNo = m_LastPayload;
			postData.appStoreOrder = appStoreOrder; //Json資訊
			postData.productIdentifier = productIdentifier; //購買道具的 identifier
			// The checksum covers payload, appStoreOrder, productIdentifier and the key.
			// thirdOrderNo and notifyUrl are not in it.
			string text = postData.payload + postData.appStoreOrder + postData.productIdentifier + m_lanteFenKey;
			postData.checkSum = MD5Tool.Md5Sum(text);  // 驗證碼
			
			string strTail = "/checkpurchase/checkpurchase_appstore.php";
			string notifyUrl = Project1App.instance.CombineWebServerURL(strTail);
			postData.notifyUrl = notifyUrl;
			
			string jsonData = LitJson.JsonMapper.ToJson(postData);
			string sendData = jsonData;
			Project1App.instance.LoadURL(AppStorePayUrl, "data", sendData, CB_AppStorePayDone);
		}
	}
	public void CB_AppStorePayDone(bool bSuccess, string format)
	{
		if (false == bSuccess)
		{
			Debug.Log(string.Format("{0}", format));
			return;
		}
		// Uses the same reply codes as CB_GooglePlayPayDone, with every other reply treated as
		// success.
		switch (format)
		{
			case "-1":
			{//AppStore 驗證+儲值 失敗
				Debug.Log(string.Format("CB_AppStorePayDone()->AppStore 驗證+儲值 失敗"));
				break;
			}
			case "-2":
			{//原廠端失敗回傳
				Debug.Log(string.Format("CB_AppStorePayDone()->原廠端失敗回傳"));
				break;
			}
			default:
			{
				Debug.Log(string.Format("CB_AppStorePayDone()->AppStore 驗證+儲值 成功"));
				Project1App.instance.StoreSys.PurchaseSuccess();	//UI_Store會用到
				break;
			}
		}
	}
}
