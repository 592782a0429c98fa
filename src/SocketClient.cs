/*
 * A standalone policy connection that collects the server's reply into one buffer. Received chunks
 * are posted as POLICYSERVER_RECEIVED_DATA_EVENT and appended in arrival order by
 * MsgHandle_RecvPolicyData. When the connection is lost, the accumulated bytes are decoded as
 * UTF-8 and logged as the server list XML. The buffer is reset on each successful connect. Both
 * this class and PolicyClient register for and post the same POLICYSERVER_* IDs on the message
 * service they are given.
 */
using UnityEngine;
using System;
using System.Text;

public class SocketClient
{
		GameFramework.IMessageService m_MessageService;

		//建立Server connection物件
		GameFramework.ServerConnection m_ServerConnection = new GameFramework.ServerConnection ();

		/// <summary>
		/// Starts as an empty array rather than null so the first append can read its Length.
		/// </summary>
		byte[] m_ServerListBuff = new byte[0];
		
		public SocketClient (GameFramework.IMessageService pMessageService)
		{
				// 註冊連線事件
				m_ServerConnection.OnConnection = OnConnectionServer;
				
				// 註冊斷線事件
				m_ServerConnection.OnConnectionLost = OnConnectionLostServer;
				
				// 註冊連線錯誤事件
				m_ServerConnection.OnConnectionError = OnConnectionErrorServer;

				// 註冊IO錯誤事件
				m_ServerConnection.OnIOError = OnIOErrorServer;

				// 註冊接收訊息事件
				m_ServerConnection.OnReceiveServerData = OnReceiveServerData;

				// 註冊訊息事件
				m_ServerConnection.OnDebugMessage = OnLogEvent;

				m_MessageService = pMessageService;
			
				m_MessageService.RegisterListener (ENUM_MessageID.POLICYSERVER_CONNECTED_SUCCESS_EVENT, this.MsgHandle_ConnectPolicyHandler);
				
				m_MessageService.RegisterListener (ENUM_MessageID.POLICYSERVER_IO_ERROR_EVENT, this.MsgHandle_ConnectPolicyErrorHandler);
				
				m_MessageService.RegisterListener (ENUM_MessageID.POLICYSERVER_RECEIVED_DATA_EVENT, this.MsgHandle_RecvPolicyData);

				// The lost-connection event is what ends a reply: its handler treats the buffer as
				// complete.
				m_MessageService.RegisterListener (ENUM_MessageID.POLICYSERVER_CONNECTION_LOST_EVENT, this.MsgHandle_RecvPolicyDataSuccess);
		}

		//連接到Policy Server
		public void ConnectToPolicyServer (string hostName, int port)
		{
				m_ServerConnection.Connect (hostName, port, true);
		}

		public void disConnectPolicyServer ()
		{
				m_ServerConnection.Disconnect ();
		}

		public bool IsConnectToPolicyServer ()
		{
				return (m_ServerConnection.IsConnected ());
		}

		public void SendToServer (string PolicyString)
		{
				// ASCII encoding turns every non-ASCII character into a '?' byte.
				byte[] policyDataBytes = System.Text.Encoding.ASCII.GetBytes (PolicyString);

				// 傳送訊息
				m_ServerConnection.Send (policyDataBytes);
		}

		void OnConnectionServer ()
		{
				Debug.Log ("連接Policy Server");
					
				ServerMessage msg = new ServerMessage (ENUM_MessageID.POLICYSERVER_CONNECTED_SUCCESS_EVENT, this, null);
				
				m_MessageService.SendAsynMessage (msg);
		}
		
		void OnConnectionLostServer (string message)
		{
				Debug.Log ("與Policy Server斷線");

				ServerMessage msg = new ServerMessage (ENUM_MessageID.POLICYSERVER_CONNECTION_LOST_EVENT, this, message);
				
				m_MessageService.SendAsynMessage (msg);
		}

		void OnConnectionErrorServer (string message)
		{
				// Handle just like an "IO error"
				OnIOErrorServer (message);
		}
	
		void OnIOErrorServer (string message)
		{
				Debug.LogWarning ("PolicyClient.OnIOErrorServer:" + message);
	
				ServerMessage msg = new ServerMessage (ENUM_MessageID.POLICYSERVER_IO_ERROR_EVENT, this, message);
	
				m_MessageService.SendAsynMessage (msg);
		}

		void OnReceiveServerData (byte[] dataBuf)
		{
				int buffSize = dataBuf.Length;

				byte[] data = new byte[buffSize];

				for (int i = 0; i < buffSize; i++) {
						data [i] = dataBuf [i];
				}

				ServerMessage msg = new ServerMessage (ENUM_MessageID.POLICYSERVER_RECEIVED_DATA_EVENT, this, data);

				// Each chunk is posted separately and joined later by MsgHandle_RecvPolicyData, in
				// the order the service delivers the messages.
				m_MessageService.SendAsynMessage (msg);
		
		}
	
		void OnLogEvent (string msgStr)
		{
				Debug.Log ("PolicyClient.OnLogEvent:" + msgStr);
		}
		
		void MsgHandle_ConnectPolicyHandler (GameFramework.Message m)
		{
				Debug.Log ("Connect To PolicyServer 成功!\n要求取得ServerList");
				
				// Resetting here keeps bytes from an earlier connection from prefixing the new
				// reply.
				m_ServerListBuff = new byte[0];
		}

		void MsgHandle_RecvPolicyData (GameFramework.Message m)
		{
				ServerMessage msg = m as ServerMessage;
				
				byte[] data = msg.data as byte[];
				
				int DataSize = data.Length;
				
				// The buffer grows by allocating and copying: 10 held bytes plus a 6-byte chunk
				// give a 16-byte array with the chunk at offset 10, so each chunk recopies
				// everything held so far.
				byte[] xNewData = new byte[m_ServerListBuff.Length + DataSize];
				
				System.Buffer.BlockCopy (m_ServerListBuff, 0, xNewData, 0, m_ServerListBuff.Length);
				
				System.Buffer.BlockCopy (data, 0, xNewData, m_ServerListBuff.Length, DataSize);
				
				m_ServerListBuff = xNewData;
		}
		
		void MsgHandle_RecvPolicyDataSuccess (GameFramework.Message m)
		{
				// Decoding happens only once, at disconnect, so a multi-byte UTF-8 character split
				// across two chunks is rejoined before it is decoded.
				string ServerListXML = System.Text.Encoding.UTF8.GetString (m_ServerListBuff, 0, m_ServerListBuff.Length);
				
				Debug.Log ("ServerListXML:" + ServerListXML);
		}
		
		void MsgHandle_ConnectPolicyErrorHandler (GameFramework.Message m)
		{
		}


}
