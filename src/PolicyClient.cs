/*
 * Connects to the policy server in one of two modes chosen before Connect: SetNameAndPassword
 * selects login and SetCreateAccount selects account creation. The mode flag decides both the
 * loading UI that Connect shows and what the connection handler sends. On connect, the handler
 * sends either a create-account packet or a login request whose secret is an MD5 built per login
 * type. Lost connections are posted but ignored, connection errors show a notify box, and received
 * data goes to the shared JSON dispatcher.
 */
using UnityEngine;

public class PolicyClient : BaseClient
{
		/// <summary>
		/// Only SetNameAndPassword clears this and only SetCreateAccount sets it, so whichever of
		/// the two was called last decides the mode.
		/// </summary>
		bool m_bCreateAccount;

		/// <summary>
		/// SetNameAndPassword does not reset this, so after an auto-create it stays true until
		/// SetCreateAccount is called with false.
		/// </summary>
		bool m_bAutoCreate;

		ENUM_LoginType m_emLoginType;
		
		string m_Name;
		
		string m_Password;

		ENUM_AgentsType m_AgentsType;

		public PolicyClient (GameFramework.IMessageService pMessageService)
			:base(pMessageService)
		{
			m_MessageService.RegisterListener (ENUM_MessageID.POLICYSERVER_CONNECTED_SUCCESS_EVENT, this.Handle_ConnectHandler);
			m_MessageService.RegisterListener (ENUM_MessageID.POLICYSERVER_CONNECTION_LOST_EVENT, this.Handle_GameServerConnectionLose);
			m_MessageService.RegisterListener (ENUM_MessageID.POLICYSERVER_IO_ERROR_EVENT, this.Handle_ConnectErrorHandler);
			m_MessageService.RegisterListener (ENUM_MessageID.POLICYSERVER_RECEIVED_DATA_EVENT, this.Handle_ReceiveServerDataHandler);
		}

		public override void Connect ()
		{
				base.Connect();

				// Login shows the Policy_Connect loading step; account creation shows the wait
				// dialog instead.
				if (m_bCreateAccount == false) {
					UI_IOnLoading.Instance.ShowForLoginServer (ENUM_ShowLoginStep.Policy_Connect,null);
				} else {
					UI_WaitRespone.Instance.Show();
				}
		}

		public void SetNameAndPassword (ENUM_LoginType emLoginType, string Name, string Password)
		{
			m_bCreateAccount = false;
			
			m_emLoginType = emLoginType;
			
			m_Name = Name;

			m_Password = Password;
		}

		public void SetCreateAccount (string Name, string Password, ENUM_AgentsType AgentsType = ENUM_AgentsType.Normal, bool bAutoCreate = false)
		{
				m_bCreateAccount = true;

				m_bAutoCreate = bAutoCreate;

				m_Name = Name;
				
				m_Password = Password;

				m_AgentsType = AgentsType;
		}
		
		//是否自動建立帳號
		public bool IsAutoCreateAccount ()
		{
				return m_bAutoCreate;
		}

		//傳送密碼
		void CreateAccounttoPolicyServer ()
		{
				// The created account's password is stored as the MD5 of name plus password, the
				// same form the Normal login path sends.
				string MD5Pasword = GetMD5 (m_Name, m_Password);

				JSONPG_CtoS_CreateAccount xData=new JSONPG_CtoS_CreateAccount();

				xData.AccontName = m_Name;
				
				xData.Password = MD5Pasword;

				xData.AgentsType = m_AgentsType;

				VeldavelServerService.SendToPolicy (xData);
		}

		public void LoginToPolicyServer ()
		{
			Debug.Log ("登入Policy Server");
			
			UI_IOnLoading.Instance.ShowForLoginServer (ENUM_ShowLoginStep.Policy_Success,null);

			string secretCode = string.Empty;
			// Normal hashes name plus password, while Facebook and CN_UC prefix "FB_" to the name,
			// so name "bob" with password "pw" hashes "FB_bobpw". CN_QH, CN_Open4399 and any
			// unlisted type leave secretCode empty.
			switch (m_emLoginType) {
			case ENUM_LoginType.Normal:
					secretCode = GetMD5 (m_Name, m_Password);
					break;
			case ENUM_LoginType.Facebook:
			case ENUM_LoginType.CN_UC:
					secretCode = GetMD5 ("FB_"+m_Name, m_Password);
					break;
			case ENUM_LoginType.CN_QH:
					break;
			case ENUM_LoginType.CN_Open4399:
					break;
			}

			JSONPG_CtoS_RequestLogin data = new JSONPG_CtoS_RequestLogin ();
			
			data.PKID = 1;
			
			data.Password = secretCode;
			
			data.Account = m_Name;
			
			// This request always carries an empty SID and world 0.
			data.SID = string.Empty;
			
			data.WorldID = 0;

			data.emLoginType = m_emLoginType;


			//如果目前是TT戰網合作平台 , 
			if (C_ResourceControl.NowOperatorType.IndexOf("TT") >=0)
			{
				data.emAgentsType = ENUM_AgentsType.TTPlay;
			}
			else
			{
				data.emAgentsType = ENUM_AgentsType.Normal;
			}
			
			VeldavelServerService.SendToPolicy (data);
		}

		protected override void OnConnection ()
		{
			base.OnConnection ();

			ServerMessage msg = new ServerMessage (ENUM_MessageID.POLICYSERVER_CONNECTED_SUCCESS_EVENT, this, null);

			m_MessageService.SendAsynMessage (msg);
		}

		//連到Policy Server成功
		void Handle_ConnectHandler (GameFramework.Message m)
		{
				Debug.Log ("連線Policy Server成功");
				
				// The mode is read when the asynchronous event is handled, not when Connect ran,
				// so a setter called in between decides what is sent.
				if (m_bCreateAccount) {
						CreateAccounttoPolicyServer ();
				} else {
						LoginToPolicyServer ();
				}
		}

		protected override void OnConnectionLost (string message)
		{
				base.OnConnectionLost (message);

				ServerMessage msg = new ServerMessage (ENUM_MessageID.POLICYSERVER_CONNECTION_LOST_EVENT, this, message);

				m_MessageService.SendAsynMessage (msg);
		}

		void Handle_GameServerConnectionLose (GameFramework.Message m)
		{
		}

		protected override void OnConnectionError (string message)
		{
				base.OnConnectionError (message);

				ServerMessage msg = new ServerMessage (ENUM_MessageID.POLICYSERVER_IO_ERROR_EVENT, this, message);

				m_MessageService.SendAsynMessage (msg);
		}

		void Handle_ConnectErrorHandler (GameFramework.Message m)
		{
				// Uses a different string ID from the game client, so the two connection failures
				// show different texts.
				string txt = GameDataDB.StrID (9);
				
				UI_OkCancelBox.Instance.SetNotifyBox (txt, 50, LoginState.OnLoginFaultBtn, 0);
		}

		protected override void OnReceiveServerData (byte[] dataBuf)
		{
			int buffSize = dataBuf.Length;
			
			byte[] data = new byte[buffSize];
			
			for (int i = 0; i < buffSize; i++) {
					data [i] = dataBuf [i];
			}
			// The copy, not dataBuf, is what the asynchronous handler later reads.
			ServerMessage msg = new ServerMessage (ENUM_MessageID.POLICYSERVER_RECEIVED_DATA_EVENT, this, data);
			
			m_MessageService.SendAsynMessage (msg);
		}

		void Handle_ReceiveServerDataHandler (GameFramework.Message m)
		{
			ServerMessage msg = m as ServerMessage;

			VeldavelServerService.ReceiveServerDataHandler (msg.data);
		}

}
