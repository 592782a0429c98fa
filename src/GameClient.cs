/*
 * Drives the game server login. Connect shows the loading step; a successful connection posts an
 * event whose handler sends a login with the MD5 of name and password plus SID and world ID.
 * SetNameAndPassword must be called before the connection completes, because that handler reads
 * those fields. A lost connection sends the game back to LoginState once per connection, guarded
 * by m_bDisconnected. Connection errors show a notify box, and received data goes to the shared
 * JSON dispatcher.
 */
using UnityEngine;

public class GameClient : BaseClient
{
		string m_Name;
		string m_Password;
		string m_SID;
		int m_WorldID;
		/// <summary>
		/// Set true on the first handled loss and cleared on each successful connection, so
		/// repeated loss events switch state only once.
		/// </summary>
		bool m_bDisconnected;

		public GameClient (GameFramework.IMessageService pMessageService)
			:base(pMessageService)
		{
			m_MessageService.RegisterListener (ENUM_MessageID.GAMESERVER_CONNECTED_SUCCESS_EVENT, this.Handle_ConnectHandler);
			m_MessageService.RegisterListener (ENUM_MessageID.GAMESERVER_CONNECTION_LOST_EVENT, this.Handle_GameServerConnectionLose);
			m_MessageService.RegisterListener (ENUM_MessageID.GAMESERVER_IO_ERROR_EVENT, this.Handle_ConnectErrorHandler);
			m_MessageService.RegisterListener (ENUM_MessageID.GAMESERVER_RECEIVED_DATA_EVENT, this.Handle_ReceiveServerDataHandler);
		}

		public void SetNameAndPassword (string Name, string Password, string SID, int WorldID)
		{
				m_Name = Name;
				
				m_Password = Password;

				m_SID = SID;

				m_WorldID = WorldID;
		}

		public override void Connect ()
		{
				base.Connect();
				UI_IOnLoading.Instance.ShowForLoginServer (ENUM_ShowLoginStep.GameServer_Connect,null);
		}

		protected override void OnConnection ()
		{
			base.OnConnection ();

			// Cleared here so that a loss after this new connection is acted on again.
			m_bDisconnected = false;

			ServerMessage msg = new ServerMessage (ENUM_MessageID.GAMESERVER_CONNECTED_SUCCESS_EVENT, this, null);

			m_MessageService.SendAsynMessage (msg);
		}

		//連到GameServer成功
		void Handle_ConnectHandler (GameFramework.Message m)
		{
				UI_IOnLoading.Instance.ShowForLoginServer (ENUM_ShowLoginStep.GameServer_Success,null);
			
				GameLog.Start ();

				// The password is not sent as given: the hash covers name followed by password, so
				// name "ab" with password "cd" hashes "abcd".
				string MD5Pasword = GetMD5 (m_Name, m_Password);
			
				JsonSlot_ClientLogin.Login (m_Name, MD5Pasword, m_SID, m_WorldID);
		}

		protected override void OnConnectionLost (string message)
		{
				base.OnConnectionLost (message);

				ServerMessage msg = new ServerMessage (ENUM_MessageID.GAMESERVER_CONNECTION_LOST_EVENT, this, message);

				m_MessageService.SendAsynMessage (msg);
		}

		void Handle_GameServerConnectionLose (GameFramework.Message m)
		{
				// A second loss event for the same connection returns here without changing state
				// again.
				if (m_bDisconnected)
						return;

				m_bDisconnected = true;

				//改變遊戲狀態
				Project1App.instance.ChangeStateByLoading ("LoginState");
		}

		protected override void OnConnectionError (string message)
		{
				base.OnConnectionError (message);

				// Connection errors, not OnIOError, post the IO error event; OnIOError only logs
				// through the base class.
				ServerMessage msg = new ServerMessage (ENUM_MessageID.GAMESERVER_IO_ERROR_EVENT, this, message);

				m_MessageService.SendAsynMessage (msg);
		}

		void Handle_ConnectErrorHandler (GameFramework.Message m)
		{
				string txt = GameDataDB.StrID (31);
			
				// The failure button callback comes from LoginState, so dismissing the box returns
				// control to the login flow.
				UI_OkCancelBox.Instance.SetNotifyBox (txt, 50, LoginState.OnLoginFaultBtn, 0);
		}

		protected override void OnReceiveServerData (byte[] dataBuf)
		{
			int buffSize = dataBuf.Length;

			byte[] data = new byte[buffSize];

			for (int i = 0; i < buffSize; i++) {
					data [i] = dataBuf [i];
			}

			ServerMessage msg = new ServerMessage (ENUM_MessageID.GAMESERVER_RECEIVED_DATA_EVENT, this, data);

			m_MessageService.SendAsynMessage (msg);
		}

		void Handle_ReceiveServerDataHandler (GameFramework.Message m)
		{
			ServerMessage msg = m as ServerMessage;
			
			VeldavelServerService.ReceiveServerDataHandler (msg.data);
		}

}
