/*
 * Adapts QHGameSdk to IThirdPartyChannel and acts as its listener. Init and Pay each build a URL
 * from the game's web server settings plus a QHUrl suffix. When no URL is configured they log a
 * warning and stop: Pay then never reaches the SDK, while Init has already initialised it. A login
 * result stores the access token, which GetSid returns.
 */
using UnityEngine;


public class QHChannel : IThirdPartyChannel, IQHListener
{
	public const ENUM_LoginType LoginType = ENUM_LoginType.CN_QH;
	private string m_accessToken = string.Empty;
	
	public QHChannel()
	{
		QHGameSdk.Instance.SetCallback(this);
	}
	
	public void Init()
	{
		QHGameSdk.Instance.Init ();
		
		string URL = Project1App.instance.CombineWebServerURL( QHUrl.WEB_GET_USER_INFO_SUFFIX_URL );
	
		if( URL == null || URL.Length == 0 )
		{
			Debug.LogWarning( "LoadDataFromWebServer:沒有WebServer的設定資訊" );
			return;
		}
		
		Debug.Log( URL );
		QHGameSdk.Instance.SetGetUserUrl( URL );
	}
	
	public void Verify()
	{
	}
	
	public string GetSid()
	{
		return m_accessToken;
	}
	
	public ENUM_LoginType GetLoginType()
	{
		return ENUM_LoginType.CN_QH;
	}
	
	public string GetPrefixName()
	{
		return "QH";
	}
	
	public ENUM_PaymentType GetPaymentType()
	{
		return ENUM_PaymentType.QH;
	}
	
	public void Login()
	{
		QHGameSdk.Instance.Login();
	}
	
	public void Logout()
	{
		QHGameSdk.Instance.Logout();
	}
	
	public void ExitSDK ()
	{
	}
	
	public void SubmitRoleData ()
	{
	}
	
	public string GetUid()
	{
		return string.Empty;
	}
	
	public void Pay( float amount, string productId, string accountName, string roleName )
	{
		string URL = Project1App.instance.CombineWebServerURL( QHUrl.WEB_PURCHASE_NOTIFY_SUFFIX_URL );
	
		if( URL == null || URL.Length == 0 )
		{
			Debug.LogWarning( "LoadDataFromWebServer:沒有WebServer的設定資訊" );
			return;
		}
		
		string buyNotifyUrl = URL;
		
		QHGameSdk.Instance.Pay(amount, productId, accountName, roleName, buyNotifyUrl);
	}
	
	//IQHListener
	public void OnLoginSuccess( string accessToken )
	{
		// Saved before the notification, so GetSid returns the new token while ThirdPartySystem
		// handles it.
		m_accessToken = accessToken;
		ThirdPartySystem.OnLoginSuccess ();
	}
	
	public void OnLoginFail()
	{
		ThirdPartySystem.OnLoginFail ();
	}
	
	public void OnLogoutSuccess()
	{
		ThirdPartySystem.OnLogoutSuccess ();
	}
	
	public void OnLoginUIExist()
	{
		ThirdPartySystem.OnLoginUIExist ();
	}
	
	public void OnPaySuccess()
	{
		ThirdPartySystem.OnPaySuccess();
	}
	
	public void OnPayFail(string message)
	{
		ThirdPartySystem.OnPayFail(message);
	}
}
