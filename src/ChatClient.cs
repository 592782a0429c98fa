/*
 * Connects to the chat server and turns socket callbacks into CHATSERVER_* messages posted
 * asynchronously on the message service. The listeners registered in the constructor then act on
 * those messages. A successful connect triggers the chat login request, and received bytes go to
 * VeldavelServerService.ReceiveServerDataHandler for JSON dispatch. A lost connection is logged
 * and posted, but its handler does nothing further.
 */
using UnityEngine;

public class ChatClient : BaseClient
{
		public ChatClient (GameFramework.IMessageService pMessageService):base(pMessageService)
		{
			m_MessageService.RegisterListener (ENUM_MessageID.CHATSERVER_CONNECTED_SUCCESS_EVENT, this.Handle_ConnectHandler);
			m_MessageService.RegisterListener (ENUM_MessageID.CHATSERVER_CONNECTION_LOST_EVENT, this.Handle_ConnectLoseHandler);
			m_MessageService.RegisterListener (ENUM_MessageID.CHATSERVER_RECEIVED_DATA_EVENT, this.Handle_ReceiveServerDataHandler);
		}

		protected override void OnConnection ()
		{
			base.OnConnection ();

			ServerMessage msg = new ServerMessage (ENUM_MessageID.CHATSERVER_CONNECTED_SUCCESS_EVENT, this, null);

			m_MessageService.SendAsynMessage (msg);
		}

		void Handle_ConnectHandler (GameFramework.Message m)
		{
				Project1App.instance.chatSystem.RequestLoginToChatServer ();
		}

		protected override void OnConnectionLost (string message)
		{
				base.OnConnectionLost (message);

				ServerMessage msg = new ServerMessage (ENUM_MessageID.CHATSERVER_CONNECTION_LOST_EVENT, this, message);

				m_MessageService.SendAsynMessage (msg);
		}

		void Handle_ConnectLoseHandler (GameFramework.Message m)
		{
		}

		protected override void OnReceiveServerData (byte[] dataBuf)
		{
			int buffSize = dataBuf.Length;
			
			// A fresh array is posted, so the asynchronous handler does not share the array the
			// connection passed in.
			byte[] data = new byte[buffSize];

			for (int i = 0; i < buffSize; i++) {
					data [i] = dataBuf [i];
			}
			
			ServerMessage msg = new ServerMessage (ENUM_MessageID.CHATSERVER_RECEIVED_DATA_EVENT, this, data);
			
			m_MessageService.SendAsynMessage (msg);
		}

		void Handle_ReceiveServerDataHandler (GameFramework.Message m)
		{
			ServerMessage msg = m as ServerMessage;

			// The posted object is the copied byte array, which the dispatcher decodes as UTF-8
			// JSON.
			VeldavelServerService.ReceiveServerDataHandler (msg.data);
		}
}
