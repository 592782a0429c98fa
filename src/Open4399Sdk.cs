/*
 * A singleton bridge that calls static methods of an Android Java class by name. Before each void
 * call, it finds or creates a GameObject named Open4399CallbackMessage with that component and
 * hands it the listener from SetCallback. SetCallback must therefore come before the first call
 * for results to reach a listener. GetUid takes a separate path that returns a string and skips
 * that setup.
 */
using UnityEngine;

public class Open4399Sdk
{
    private const string SDK_JAVA_CLASS = "com.nortano.open4399sdk.Open4399SDK";

    private IOpen4399Listener m_listener = null;

    private static Open4399Sdk _Instance = new Open4399Sdk();

    public static Open4399Sdk Instance
    {
        get { return _Instance; }
    }

    public void Init()
    {
        CallSdkApi( "Init" );
    }

    public void Login()
    {
        CallSdkApi( "Login" );
    }

    public void Logout()
    {
        CallSdkApi( "Logout" );
    }

	public void Pay( float amount, string productID, string productName)
	{
		// The amount is cast to int, which drops any fractional part: 6.99 becomes 6.
		CallSdkApi( "Recharge", (int)amount, productID, productName);
	}

    public string GetUid()
    {
        return CallStringSdkApi( "GetUid" );
    }

    private void CallSdkApi( string methodName , params object[] args )
    {
		Debug.Log( "Open4399Sdk Unity3D " + methodName + " calling..." );
		Debug.Log( "new AndroidJavaClass0000000");
        string open4399CallbackMessage = "Open4399CallbackMessage";
        // The lookup name must match the name given to the object created below, or each call
        // would make another object.
        GameObject go = GameObject.Find( open4399CallbackMessage );
		Debug.Log( "new AndroidJavaClass1111111111");
        if( go == null )
        {
            go = new GameObject( "Open4399CallbackMessage" );
		Debug.Log( "new AndroidJavaClass222222222");
        }
		Debug.Log( "new AndroidJavaClass1");
        if( go.GetComponent<Open4399CallbackMessage>() == null )
        {
            go.AddComponent<Open4399CallbackMessage>();
        }
		Debug.Log( "new AndroidJavaClass2");
        Open4399CallbackMessage script4399 = go.GetComponent<Open4399CallbackMessage>();
        // The listener is reassigned on every call, so a change made through SetCallback takes
        // effect at the next call.
        script4399.SetListener( m_listener );

		Debug.Log( "new AndroidJavaClass3");
        // A Java class handle is created for this single call and disposed when the using block
        // ends.
        using( AndroidJavaClass jc = new AndroidJavaClass( SDK_JAVA_CLASS ) )
        {
			Debug.Log( "new AndroidJavaClass4");
            jc.CallStatic( methodName, args);
        }
    }

    private string CallStringSdkApi( string methodName, params object[] args)
    {
        string ret = string.Empty;
        using( AndroidJavaClass jc = new AndroidJavaClass( SDK_JAVA_CLASS ) )
        {
            ret = jc.CallStatic<string>( methodName , args);
        }

        return ret;
    }

    public void SetCallback(IOpen4399Listener listener)
    {
        m_listener = listener;
    }
}
