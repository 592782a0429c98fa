/*
 * Parses JSON callbacks from the native game SDK and forwards them to the IQHListener that
 * QHGameSdk sets. callbackType chooses the handler, and code becomes a status or pay-result code.
 * On login, data carries the access token.
 */
using UnityEngine;

using LitJson;

public class QHCallbackMessage : MonoBehaviour
{
	private const string CallBack_CallBackType = "callbackType";
	
	private const string CallBack_Code = "code";
	
	private const string CallBack_Data = "data";
	
	private IQHListener m_listener = null;
	
	public void SetListener( IQHListener listener )
	{
		m_listener = listener;
	}
	
	public void OnQHGameSdkCallBack( string jsonStr )
	{
		Log ("QHCallbackMessage - OnQHGameSdkCallBack message: jsonstr=" + jsonStr);
		
		JsonData jsonData = JsonMapper.ToObject (jsonStr);
		string callbackType = (string)jsonData [CallBack_CallBackType];
		int code = (int)jsonData [CallBack_Code];
		JsonData data = jsonData [CallBack_Data];
		
		// A type that matches none of the three constants falls through the switch with no log and
		// no listener call.
		switch (callbackType) 
		{
		case QHConstants.CallBackType_Login:
				
				OnLoginResult((QHStatusCode)code, (string)data);
				break;
				
			case QHConstants.CallBackType_Logout:
				
				// Logout data may be null, so the string cast is skipped in that case.
				OnLogoutResult((QHStatusCode)code, data == null ? null : (string)data);
				break;
				
			case QHConstants.CallBackType_PayResult:
				
				OnPayResult((QHPayResultCode)code, (string)data);
				break;
		}
	}
	/*
	 * code     - QHStatusCode
	 * data     - token:string
	 */
	void OnLoginResult( QHStatusCode code , string accessToken)
	{
		Log(string.Format( "QHCallbackMessage - OnLoginResult message: code={0}, accessToken={1}", code, accessToken));
		
		if(m_listener == null)
		{
			Log("OnLogin m_listener == null");
			return;
		}
		
		// Any code other than SUCCESS becomes OnLoginFail, with no detail passed on.
		if(code == QHStatusCode.SUCCESS)
		{
			m_listener.OnLoginSuccess(accessToken);
		}
		else
		{
			m_listener.OnLoginFail();
		}
	}
	
	void OnLogoutResult( QHStatusCode code , string data )
	{
		if(m_listener == null)
		{
			Log("OnLogin m_listener == null");
			return;
		}
		
		if(code == QHStatusCode.SUCCESS)
		{
			m_listener.OnLogoutSuccess();
		}
		else
		{
		}
	}
	
	void OnPayResult( QHPayResultCode code , string data )
	{
		// Codes outside the five listed produce no listener call. PAYING is reported as a failure.
		switch (code) 
		{
		case QHPayResultCode.SUCCESS:
			m_listener.OnPaySuccess ();
			break;
			
		case QHPayResultCode.PAYING:
		case QHPayResultCode.FAIL:
		case QHPayResultCode.QT_FAIL:
		case QHPayResultCode.ACCESS_TOKEN_FAIL:
			m_listener.OnPayFail (data);
			break;
		}
	}
	
	// Debug Logger
	private void Log(string msg)
	{
		UnityEngine.Debug.Log(msg);
	}
}
