/*
 * A singleton bridge to a static Android Java class, built like Open4399Sdk. Each call makes sure
 * a GameObject named QHCallbackMessage carries the receiver component and passes it the listener
 * from SetCallback. It then calls the Java method by name with the given arguments.
 */
using UnityEngine;

public class QHGameSdk
{
	
	//JAVA包和类
	private const string SDK_JAVA_CLASS = "com.nortano.qihoosdk.QHGameSdk";
	
	private IQHListener m_listener = null;
	
	private static QHGameSdk _Instance = new QHGameSdk();
	
	public static QHGameSdk Instance
	{
		get { return _Instance; }
	}
	
	public void Init ()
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
	
	public void Pay(float amount ,string productId, string accountName , string roleName, string notifyUrl)
	{
		// Unlike Open4399Sdk.Pay, the float amount is passed unconverted, together with the notify
		// URL that QHChannel builds.
		CallSdkApi( "Pay", amount, productId, accountName, roleName, notifyUrl );
	}
	
	public void SetGetUserUrl( string url )
	{
		CallSdkApi("SetGetUserUrl", url);
	}
	
	private void CallSdkApi( string methodName , params object[] args )
	{
		Debug.Log ("QHGameSdk Unity3D " + methodName + " calling...");
		string qhCallbackMessage = "QHCallbackMessage";
		GameObject go = GameObject.Find(qhCallbackMessage);
		if(go == null)
		{
			go = new GameObject("QHCallbackMessage");
		}
		if(go.GetComponent<QHCallbackMessage>() == null)
		{
			go.AddComponent<QHCallbackMessage>();
		}
		QHCallbackMessage scriptQ = go.GetComponent<QHCallbackMessage>();
		scriptQ.SetListener( m_listener );
		
		using( AndroidJavaClass jc = new AndroidJavaClass( SDK_JAVA_CLASS ) )
		{
			jc.CallStatic( methodName , args );
		}
	}
	
	public void SetCallback( IQHListener listener )
	{
		m_listener = listener;
	}
}
