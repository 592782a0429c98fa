/*
 * Owns the game, chat and policy clients and turns their traffic into typed objects. Outgoing
 * objects are serialized to JSON by the shared converter, encoded as UTF-8 and sent on one client.
 * Incoming bytes from any client end up in ReceiveServerDataHandler, which extracts the PKID
 * number, looks up the listener registered for it and deserializes into that listener's type
 * before calling its handler. The converter, listener table and clients are static and set by the
 * constructor, so it must run before any static send or receive; a second instance replaces them
 * all with an empty listener table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

public class VeldavelServerService
{

		public delegate void ReceivedDataDelegate (object data);

		//PKID資料的Pattern
		private const string ID_PATTERN = @"""PKID"":\d{1,}";

		private const string END_STR = "\n\0";

		GameFramework.IMessageService m_MessageService;
		
		GameFramework.ServerConnection m_ChatServerConnection;

		static ChatClient m_ChatClient;

		static PolicyClient m_PolicyClient;

		static IConverter m_Covertor;

		static bool m_IsShowJson;

		/// <summary>
		/// Pairs a packet number with the type to deserialize into and the callback; the properties
		/// can be set only through the constructor.
		/// </summary>
		private class ServerMessageListener
		{
				public PacketID id
				{
					get;
					private set;
				}

				public Type type
				{
					get;
					private set;
				}

				public ReceivedDataDelegate handler
				{
					get;
					private set;
				} 

				public ServerMessageListener (PacketID id, Type type, ReceivedDataDelegate handler)
				{
						this.id = id;
						this.type = type;
						this.handler = handler;
				}
		}

		/// <summary>
		/// Keyed by packet number with one listener each; registerListener keeps the first
		/// registration and logs and ignores later ones for the same ID.
		/// </summary>
		static Dictionary<PacketID,ServerMessageListener> m_Listeners;

		public VeldavelServerService (GameFramework.IMessageService messageService, IConverter covertor, bool isShowJson)
		{
				m_MessageService = messageService;
				
				m_IsShowJson = isShowJson;

				m_Covertor = covertor;
				
				m_Listeners = new Dictionary<PacketID, ServerMessageListener> ();

				// Each client registers its own message listeners on m_MessageService when
				// constructed here.
				m_GameClient = new GameClient (m_MessageService);
				
				m_ChatClient = new ChatClient (m_MessageService);
				
				m_PolicyClient = new PolicyClient (m_MessageService);

		}

		#region Game Server 方法

		static GameClient m_GameClient = null;

		public void registerListener (PacketID id, Type type, ReceivedDataDelegate handler)
		{
				if (m_Listeners.ContainsKey (id)) {
						Debug.LogWarning ("封包編號已經註冊過:" + id);
						return;
				}

				ServerMessageListener listener = new ServerMessageListener (id, type, handler);

				m_Listeners.Add (id, listener);
		}
		
		public void SetGameServerConnectServerInfo (string hostName, int port ,int delay)
		{
				m_GameClient.SetConnectServerInfo ("GameServer", hostName, port,delay);
		}

		public void SetGameServerNameAndPassword (string Name, string Password, string SID, int WorldID)
		{
				m_GameClient.SetNameAndPassword (Name, Password, SID, WorldID);
		}
		
		public void ConnectGameServer ()
		{
				m_GameClient.Connect ();
		}

		public void DisconnectGameServer ()
		{
				m_GameClient.Disconnect ();
		}

		public bool IsConnectToGameServer ()
		{
				return m_GameClient.IsConnected();
		}

		public static void send (object data)
		{
				string jsonString = m_Covertor.serializeObject (data);
				// Goes only to the game client; SendToCh and SendToPolicy follow the same
				// serialize-and-encode path for the other two clients.
				byte[] bodyBuffer = System.Text.Encoding.UTF8.GetBytes (jsonString);
				m_GameClient.Send (bodyBuffer);
		}
#endregion

#region Chat Server 方法

		public void ConnectToChatServer (string hostName, int port)
		{
				// Chat and policy pass a poll delay of 0, while the game server takes its delay
				// from the caller.
				m_ChatClient.SetConnectServerInfo("ChatServer",hostName, port, 0);

				m_ChatClient.Connect ();
		}

		public bool IsChatServerConnected ()
		{
				return m_ChatClient.IsConnected ();
		}

		public void DisconnectChatServer ()
		{

				m_ChatClient.Disconnect ();
		}

		//送封包給Chat Server Type 物件
		public static void SendToCh (object data)
		{
				string jsonString = m_Covertor.serializeObject (data);
				
				byte[] bodyBuffer = System.Text.Encoding.UTF8.GetBytes (jsonString);
				
				m_ChatClient.Send (bodyBuffer);
		}
#endregion

#region Policy Server 方法

		public void SetPolicyServerConnectServerInfo (string hostName, int port)
		{
				m_PolicyClient.SetConnectServerInfo ("Policy", hostName, port, 0);
		}

		public void SetPolicyServerNameAndPassword (ENUM_LoginType emLoginType, string Name, string Password)
		{
			m_PolicyClient.SetNameAndPassword (emLoginType,Name, Password);
		}

		//設定建立帳號名稱密碼
		public void SetPolicyServerCreateAccount (string Name, string Password)
		{
				m_PolicyClient.SetCreateAccount (Name, Password);
		}
		
		//設定自動建立帳號
		public void SetPolicyServerAutoCreateAccount ()
		{
				ENUM_AgentsType AgentsType = ENUM_AgentsType.Normal;

				//如果目前是TT戰網合作平台 , 
				if (C_ResourceControl.NowOperatorType.IndexOf("TT") >=0)
				{
					// Uses the same "TT" substring rule that PolicyClient applies when logging in.
					AgentsType = ENUM_AgentsType.TTPlay;
				}

				m_PolicyClient.SetCreateAccount ("AUTO_CREATE", "ABCD", AgentsType ,true);
		}
		
		//是否自動建立帳號
		public bool IsPolicyServerAutoCreateAccount ()
		{
				return m_PolicyClient.IsAutoCreateAccount ();
		}	

		public void ConnectToPolicyServer ()
		{
				m_PolicyClient.Connect ();
		}
		
		public void LoginToPolicyServer ()
		{
				
				m_PolicyClient.LoginToPolicyServer ();
		}

		public void DisconnectPolicyServer ()
		{
				m_PolicyClient.Disconnect ();
		}
		
		public bool IsConnectToPolicyServer ()
		{
				return m_PolicyClient.IsConnected ();
		}

		//送封包給Policy Server Type 物件
		public static void SendToPolicy (object data)
		{
				string jsonString = m_Covertor.serializeObject (data);
				
				byte[] bodyBuffer = System.Text.Encoding.UTF8.GetBytes (jsonString);
				
				m_PolicyClient.Send (bodyBuffer);
		}

#endregion

#region private

		private string ReplaceDotText (Match m)
		{
				string replacement = m.ToString ();
				
				replacement = replacement.Replace (@".", string.Empty);
				
				return replacement;
		}
	
		//Head 封包
		private static PacketID GetPackageID (string jsonStr)
		{
				PacketID packageID = PacketID.JSONPC2S_Invalid;
				
				// A two-step extraction: the first regex finds "PKID":N and the second takes the
				// digits from that match, so "PKID":103 gives 103. Only the first PKID in the text
				// counts. Any int is cast to PacketID even with no matching member, and more
				// digits than an int holds make int.Parse throw OverflowException.
				Regex myRegex = new Regex (ID_PATTERN);

				Match myMatch = myRegex.Match (jsonStr, 0, jsonStr.Length);
				
				if (myMatch.Success) {
						//封包編號 [ID:12345]
						string pattern = @"\d{1,}";
	
						Regex idRegex = new Regex (pattern);
	
						Match IdMatch = idRegex.Match (myMatch.Value, 0, myMatch.Value.Length);

						packageID = (PacketID)(int.Parse (IdMatch.Value));

				} else {
						Debug.LogError ("Json does not find id string !:" + jsonStr);
						// A missing PKID throws instead of returning JSONPC2S_Invalid, so the
						// exception reaches the caller of ReceiveServerDataHandler.
						throw new Exception ("Json does not find id!");
				}
				
				return packageID;
		}
#endregion

		//處理來自Server的訊息
		public static void ReceiveServerDataHandler (object server_data)
		{
				
				// Clients post byte arrays; any other object becomes null here.
				byte[] dataBuf = server_data as byte[];
				
				string jsonStr = string.Empty;
				
				//是否有解密動作
				bool bDecode = false;
				
				if (bDecode) {

						// On the decode path, the codec writes into a 65535-byte buffer, and an
						// empty result from non-empty input, or text not starting with '{', drops
						// the packet after an error log.
						byte[] outDataBuf = new byte[65535];
						
						int DecodeSize = GameFramework.PacketCodec._Decode_FromServer (dataBuf.Length, dataBuf, outDataBuf);

						if (DecodeSize == 0 && dataBuf.Length > 0) {
								Debug.LogError ("解碼錯誤 DecodeSize[" + DecodeSize + "] DataBuffSize[" + dataBuf.Length + "] ");

								return;
						}

						//把收到的Buffer轉成字串
						jsonStr = System.Text.Encoding.UTF8.GetString (outDataBuf, 0, DecodeSize);

						if (jsonStr.Length == 0 || jsonStr [0] != '{') {
								Debug.LogError ("解碼錯誤,無法產生正確的jsonStr jsonStr.Length[" + jsonStr.Length + "] DecodeSize[" + DecodeSize + "] DataBuffSize[" + dataBuf.Length + "]  jsonStr:" + jsonStr);
								return;
						}
				} else {
						// The whole received buffer is decoded as one JSON object, so each
						// delivered chunk is treated as exactly one packet.
						jsonStr = System.Text.Encoding.UTF8.GetString (dataBuf, 0, dataBuf.Length);
				}
				
				if (m_IsShowJson) {
						Debug.Log ("jsonStr:" + jsonStr);
				}
				
				//從收到的封包找到PKID
				PacketID packageID = GetPackageID (jsonStr);
				
				// Lookup, deserialization and the handler call all happen while holding the lock
				// on m_Listeners, so concurrent dispatches run one at a time.
				lock (m_Listeners) {
						if (m_Listeners.ContainsKey (packageID)) {

								ServerMessageListener listener = m_Listeners [packageID];
								
								object serverData = m_Covertor.deserializeObject (jsonStr, listener.type);
				
								// A null from the converter is logged and the packet dropped, so a
								// handler is never called with null.
								if (serverData != null) {
										listener.handler (serverData);
								} else {
										Debug.LogError ("Can't not DeserializeObject! json =" + jsonStr);
								}
						} else {
								// Packets with no registered listener are logged and dropped.
								Debug.LogError ("封包沒有對應的Handler id =" + packageID);
						}
						

				}
		}
}
