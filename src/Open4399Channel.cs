/*
 * Adapts Open4399Sdk to the game's IThirdPartyChannel interface and receives the SDK's results as
 * its IOpen4399Listener. The constructor registers this instance with the SDK, so later SDK calls
 * send their callbacks back here. Each listener method forwards to the matching ThirdPartySystem
 * static. A successful login also keeps its state string, which GetSid returns.
 */
using UnityEngine;

//IOpen4399Listener
public class Open4399Channel : IOpen4399Listener , IThirdPartyChannel
{
	public const ENUM_LoginType LoginType = ENUM_LoginType.CN_Open4399;
	
	/// <summary>
	/// Empty until OnLoginSuccess stores the login state; GetSid returns it unchanged.
	/// </summary>
	private string m_State = string.Empty;

    public Open4399Channel()
    {
        Open4399Sdk.Instance.SetCallback(this);
    }

    public void Init()
    {
        Open4399Sdk.Instance.Init();
    }

    public void Verify()
    {
    }

    public string GetSid()
    {
		return m_State;
    }

    public string GetUid()
    {
        return Open4399Sdk.Instance.GetUid();
    }
	
    public ENUM_LoginType GetLoginType()
    {
		return ENUM_LoginType.CN_Open4399;
    }
    
    public string GetPrefixName()
    {
		return "M4399";
    }	
	
    public ENUM_PaymentType GetPaymentType()
    {
		return ENUM_PaymentType.Open4399;
    }
    
    public void Login()
    {
        Open4399Sdk.Instance.Login();
    }

    public void Logout()
    {
         Open4399Sdk.Instance.Logout();
    }

    public void ExitSDK ()
    {
    }
    
    public void SubmitRoleData ()
    {
    }

    public void Pay( float amount, string productId, string accountName, string roleName )
    {
        
        // Walks every store entry in order, looking for the one whose GooglePlayID equals
        // productId. If several match, the last one's name is used; if none match, productName
        // stays empty.
        int nCount = GameDataDB.StoreDB.GetDataSize();
        GameDataDB.StoreDB.ResetByOrder();
        string productName = string.Empty;
        for( int i = 0; i < nCount; i++)
        {
            S_Store_Tmp nTemp = GameDataDB.StoreDB.GetDataByOrder();

            if( nTemp.GooglePlayID == productId )
            {
               productName = nTemp.Name; 
            }
        }
        
        Open4399Sdk.Instance.Pay(amount, productId, productName); 
    }

    public void OnLoginSuccess( string State)
    {
		Debug.Log( "IOpen4399Listener.OnLoginSuccess, NowOperatorType:" + C_ResourceControl.NowOperatorType );
		Debug.Log( "IOpen4399Listener.OnLoginSuccess, State:" + State );
		
		// Stored before ThirdPartySystem is notified, so a GetSid call made during that
		// notification already sees the new value.
		m_State = State;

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
