/*
 * Wraps one GameFramework.ServerConnection per client and routes its connection, error, data and
 * debug callbacks into virtual methods, which subclasses override to post events on the shared
 * message service. Connect reads the host and port stored by SetConnectServerInfo, so that call
 * must come first; until then they are null and 0. GetMD5 builds the hashed secret that subclasses
 * put into login packets.
 */
using UnityEngine;

public class BaseClient
{
		protected string m_ConnectName;

		protected string m_HostName;
	
		protected int m_Port;

		protected GameFramework.ServerConnection m_ServerConnection;
	
		protected GameFramework.IMessageService m_MessageService;

		public BaseClient (GameFramework.IMessageService pMessageService)
		{
			m_MessageService = pMessageService;

			m_ServerConnection = new GameFramework.ServerConnection ();
			// These are bound through virtual dispatch, so a subclass's overrides receive the
			// events even though this runs before the subclass constructor body.
			m_ServerConnection.OnConnection = OnConnection;
			m_ServerConnection.OnConnectionLost = OnConnectionLost;
			m_ServerConnection.OnConnectionError = OnConnectionError;
			m_ServerConnection.OnIOError = OnIOError;
			m_ServerConnection.OnReceiveServerData = OnReceiveServerData;
			m_ServerConnection.OnDebugMessage = OnLogEvent;
		}
	
		public void SetConnectServerInfo (string ConnectName, string hostName, int port, int delay)
		{
				m_ConnectName = ConnectName;

				m_HostName = hostName;
				
				m_Port = port;

				m_ServerConnection.SetSocketPollDelay (delay);

				Debug.Log(m_ConnectName+"設定登入Server:IP["+hostName+"] Port["+port+"]");
				
		}

		public virtual void Connect ()
		{
				m_ServerConnection.Connect (m_HostName, m_Port,true);
		}

		public void Disconnect ()
		{
				m_ServerConnection.Disconnect ();
		}
	
		public bool IsConnected ()
		{
				return m_ServerConnection.IsConnected ();
		}
	
		public void Send (byte[] bodyBuffer)
		{
				m_ServerConnection.Send (bodyBuffer);
		}

		protected string GetMD5 (string Account, string Password)
		{
			string strMD5String = Account + Password;

			// Bytes come from Encoding.Default, so the hash of non-ASCII text depends on the
			// platform's default encoding.
			byte[] xByte = System.Text.Encoding.Default.GetBytes (strMD5String);
				
			System.Security.Cryptography.MD5 xMd5 = System.Security.Cryptography.MD5.Create ();

			byte[] xRetVal = xMd5.ComputeHash (xByte);

			string xRetStr = string.Empty;
				
			// Each byte becomes two lowercase hex digits, giving a 32-character string; for
			// example, byte 0x0A appends "0a".
			foreach (byte b in xRetVal) {
					xRetStr += b.ToString ("x2");
			}
			
			return xRetStr;
		}

		protected virtual void OnConnection ()
		{
				Debug.Log (m_ConnectName+"連線成功");
		}

		protected virtual void OnConnectionLost (string message)
		{
				Debug.Log (m_ConnectName + "連線失敗:" + message);
		}

		protected virtual void OnConnectionError (string message)
		{
				Debug.Log (m_ConnectName + "發生錯誤:" + message);
		}

		protected virtual void OnIOError (string message)
		{
				Debug.Log (m_ConnectName+"發生IO錯誤:" + message);
		}

		protected virtual void OnReceiveServerData (byte[] dataBuf)
		{
				// The base class only logs a warning, so received bytes are dropped unless a
				// subclass overrides this.
				Debug.LogWarning (m_ConnectName+"是BaseClient的子類別,需要實作OnReceiveServerData函式");
		}

		protected virtual void OnLogEvent (string msgStr)
		{
				Debug.Log (m_ConnectName + " OnLogEvent:" + msgStr);
		}

}
