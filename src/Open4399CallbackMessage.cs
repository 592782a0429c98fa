/*
 * Receives JSON callback messages from the native SDK as a Unity component and routes them to the
 * IOpen4399Listener that Open4399Sdk hands it before each call. OnOpen4399SdkCallBack reads
 * callbackType, code and data, then dispatches by type to a login, logout or pay handler. Each
 * handler turns the numeric code into a success or failure call on the listener.
 */
using UnityEngine;

using LitJson;

public class Open4399CallbackMessage : MonoBehaviour
{
    private const string CallBack_CallBackType = "callbackType";
    private const string CallBack_Code = "code";
    private const string CallBack_Data = "data";

    private IOpen4399Listener m_listener = null;

    public void SetListener( IOpen4399Listener listener )
    {
        m_listener = listener;
    }

    /// <summary>
    /// The JSON object needs callbackType as a string, code as an int and a data field. For every
    /// known type, data is cast to string.
    /// </summary>
    public void OnOpen4399SdkCallBack( string jsonStr )
    {
        Log( "Open4399CallbackMessage - OnOpen4399SdkCallBack message: jsonstr=" + jsonStr );

        JsonData jsonData = JsonMapper.ToObject( jsonStr );
        string callbackType = (string)jsonData[CallBack_CallBackType];
        int code = (int)jsonData[CallBack_Code];
        JsonData data = jsonData[CallBack_Data];

        switch( callbackType )
        {
            case Open4399Constants.CallBackType_Login:
                OnLoginResult( (Open4399StatusCode)code, (string)data );
                break;

            case Open4399Constants.CallBackType_Logout:
                OnLogoutResult( (Open4399StatusCode)code, (string)data );
                break;
            case Open4399Constants.CallBackType_PayResult:
                OnPayResult( (Open4399PayResultCode)code, (string)data );
                break;
            // Unknown types are only logged; no listener method runs.
            default:
                Log( string.Format( "undefine code:{0}", callbackType ) );
                break;
        }
    }

    void OnLoginResult( Open4399StatusCode code, string State)
    {
        Log( string.Format( "Open4399CallbackMessage - OnLoginResult message: code={0}, State={1}", code, State));

        if( m_listener == null )
        {
            Log( "OnLogin m_listener == null" );
            return;
        }

        // Any code other than SUCCESS counts as a login failure. On success, the data string is
        // passed on as the login state.
        if( code == Open4399StatusCode.SUCCESS )
        {
            m_listener.OnLoginSuccess( State );
        }
        else
        {
            m_listener.OnLoginFail();
        }
    }

    void OnLogoutResult( Open4399StatusCode code, string data )
    {
        if( m_listener == null )
        {
            Log( "OnLogin m_listener == null" );
            return;
        }

        // A failed logout produces no listener call.
        if( code == Open4399StatusCode.SUCCESS )
        {
            m_listener.OnLogoutSuccess();
        }
        else
        {
        }
    }

    void OnPayResult( Open4399PayResultCode code, string data )
    {
        // Every code except SUCCESS ends in OnPayFail with the data string, including PAYING and
        // unlisted codes.
        switch( code )
        {
            case Open4399PayResultCode.SUCCESS:
                m_listener.OnPaySuccess();
                break;

            case Open4399PayResultCode.PAYING:
            case Open4399PayResultCode.FAIL:
            case Open4399PayResultCode.QT_FAIL:
            case Open4399PayResultCode.ACCESS_TOKEN_FAIL:
                m_listener.OnPayFail( data );
                break;

            default:
                Debug.Log( string.Format( "undefine code:{0}", code ) );
                m_listener.OnPayFail( data );
                break;
        }
    }

    // Debug Logger
    private void Log( string msg )
    {
        UnityEngine.Debug.Log( msg );
    }
}
