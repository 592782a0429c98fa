/*
 * Wraps the FacebookLogin calls into a login flow and a set of guarded queries. FBLoginFacebook
 * stores the caller's success and fail callbacks and starts FBInit. Results come back through
 * FunctionFinish, which only records a state; Update then advances that state by calling FBLogin
 * or FBGetPlayerProfile. The success callback fires once the player profile arrives, with its Id
 * and Name. Every friend or profile query first passes CheckLogin, which shows a notice and stops
 * the call when no usable profile is loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public delegate void LoginFacebookSucces_Callback( string Id , string Name );
public delegate void LoginFacebookFaile_Callback();

public class FacebookSystem
{
	/// <summary>
	/// Holds the login step that Update_FaceLoginState has still to take. Wait means nothing is
	/// pending; FunctionFinish sets the other two, and they return to Wait after one Update acts on
	/// them.
	/// </summary>
	private enum ENUM_FBLoginState
	{
		Wait = 0 ,
		InitSuccess ,
		LoginSuccess ,
	};
	
	private LoginFacebookSucces_Callback m_LoginSuccessCB = null;
	private LoginFacebookFaile_Callback m_LoginFailCB = null;
	
	private int m_LoginErrorTimes = 0;
	
	//Facebook登入狀態
	private FacebookSystem.ENUM_FBLoginState m_emFBLoginState = FacebookSystem.ENUM_FBLoginState.Wait;
	
	private bool m_IsInit = false;
	
	public FacebookSystem()
	{
	}
	
	public void Initialize()
	{
		// The guard lets FBLoginFacebook call Initialize on every login attempt without calling
		// the callback setters again.
		if( !m_IsInit )
		{
			FacebookLogin.SetFBResultMessageCB( ResultMessage );
			FacebookLogin.SetFBFunctionFinishCB( FunctionFinish );
			
			m_IsInit = true;
		}
	}
	
	public void Release()
	{
	}

	public bool IsLoggedIn()
	{
		return FacebookLogin.IsLoggedIn ();
	}
	
	public void Update()
	{
		// Each call performs at most one pending step of the login flow.
		if( m_IsInit == true )
			Update_FaceLoginState();
	}
	
	#region FaceBook login
	
	public void FBLoginFacebook( LoginFacebookSucces_Callback pSuccessCB , LoginFacebookFaile_Callback pFailCB )
	{
		Project1App.instance.FacebookSys.Initialize();
		
		Debug.Log( "Facebook登入..." );
		
		m_LoginSuccessCB = pSuccessCB;
		m_LoginFailCB = pFailCB;
		
		// Resetting here keeps a step left from an earlier attempt from running before the new
		// FBInit result arrives.
		m_emFBLoginState = FacebookSystem.ENUM_FBLoginState.Wait;
		FacebookLogin.FBInit();
	}
	
	public void FBLogoutFacebook()
	{
		Debug.Log( "Facebook登出" );
		FacebookLogin.FBLogout();
	}

	public void FBFriendList( int Limit )
	{
		if( CheckLogin() == false )
			return;
		
		FacebookLogin.FBGetFriendList( Limit );
	}

	public void FBFriendPicture( string FriendID )
	{
		if( CheckLogin() == false )
			return;
		
		FacebookLogin.FBGetFriendPicture( FriendID );
	}

	public void FBAppInstalledFriend( int Limit )
	{
		// The wait indicator is hidden in FunctionFinish when GetAppInstalledFriend completes
		// successfully.
		UI_WaitRespone.Instance.Show();
		if( CheckLogin() == false )
			return;
		
		FacebookLogin.FBGetAppInstalledFriend( Limit );
	}

	public void FBAppRequest( string Title , string Message , string FriendSelectorExcludeIds )
	{
		if( CheckLogin() == false )
			return;
		
		FacebookLogin.FBAppRequest( Title , Message , FriendSelectorExcludeIds );
	}

	#endregion
	
	#region FaceBook Function
	
	/// <summary>
	/// Each query below returns null (or 0 for the count) once CheckLogin has shown its notice, so
	/// callers must handle that value.
	/// </summary>
	public FacebookRole GetPlayerProfile()
	{
		if( CheckLogin() == false )
			return null;
		
		return FacebookLogin.GetPlayerProfile ();
	}
	
	public int GetFriendListCount()
	{
		if( CheckLogin() == false )
			return 0;
		
		return FacebookLogin.GetFriendListCount();
	}
	
	public List<string> GetAllFriendID()
	{
		if( CheckLogin() == false )
			return null;
		
		return FacebookLogin.GetFriendID( string.Empty );
	}
	
	public Dictionary<string, FacebookRole> GetFriendProfile()
	{
		if( CheckLogin() == false )
			return null;
		
		return FacebookLogin.GetFriendProfile ();
	}

	public FacebookRole GetFriendProfileByID( string id )
	{
		if( CheckLogin() == false )
			return null;
		
		return FacebookLogin.GetFriendProfileByID (id);
	}
	
	#endregion
	
	private void ResultMessage( string Msg )
	{
	}
	
	//根據FB的狀態切換「更新FB登入狀態」的方式
	public void Update_FaceLoginState()
	{
		switch( m_emFBLoginState )
		{
		//被初始化
		case FacebookSystem.ENUM_FBLoginState.InitSuccess:
			// Init has finished. If a session is already valid, the login dialog is skipped and
			// the profile is fetched; otherwise FBLogin starts and its result returns through
			// FunctionFinish as Login.
			if( FacebookLogin.IsLoggedIn() == false )
			{
				FacebookLogin.FBLogin();
			}
			else
			{
				//取得玩家資訊
				FacebookLogin.FBGetPlayerProfile();
			}
			
			// Going back to Wait makes this step run once per FunctionFinish result instead of on
			// every Update.
			m_emFBLoginState = FacebookSystem.ENUM_FBLoginState.Wait;
			break;
		//登入成功
		case FacebookSystem.ENUM_FBLoginState.LoginSuccess:
			// Login reported success but the session is still not logged in. Notice 812 is shown
			// and only the fail callback runs, if one is set.
			if( FacebookLogin.IsLoggedIn() == false )
			{
				UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(812), 50, null, null);
				
				if( m_LoginFailCB != null )
					m_LoginFailCB();
			}
			else
			{
				//取得玩家資訊
				FacebookLogin.FBGetPlayerProfile();
			}
			
			m_emFBLoginState = FacebookSystem.ENUM_FBLoginState.Wait;
			break;
		}
	}
	
	//訪問結果
	private void FunctionFinish( ENUM_FaceBookCmd emCmd , bool bResult , System.Object Param )
	{
		Debug.Log( "Facebook功能[" + emCmd + "]執行完成,執行結果[" + bResult + "]" );
		
		// A failed command only shows a notice. The login state is left as it was, and neither
		// stored callback is invoked here.
		if( bResult == false )
		{
			ShowFBError( emCmd );
			return;
		}
		
		switch( emCmd )
		{
		case ENUM_FaceBookCmd.Init:
			
			FacebookLogin.ActivateApp();
			Debug.Log( "FBInit成功:目前是否已經登入:" + FacebookLogin.IsLoggedIn() );
			// The follow-up call is not made here; Update_FaceLoginState makes it on its next run.
			m_emFBLoginState = FacebookSystem.ENUM_FBLoginState.InitSuccess;
			break;
			
		case ENUM_FaceBookCmd.Login:
			
			m_emFBLoginState = FacebookSystem.ENUM_FBLoginState.LoginSuccess;
			break;
			
		case ENUM_FaceBookCmd.GetPlayerInfo:
			
			FacebookRole PlayerFriend = FacebookLogin.GetPlayerProfile();
			
			// The profile is read back from FacebookLogin, not from Param. A null profile shows
			// notice 810 and skips the success callback.
			if( PlayerFriend == null )
			{
				ShowError( GameDataDB.StrID(810) );
				return;
			}
			
			if( m_LoginSuccessCB != null )
				m_LoginSuccessCB( (string)PlayerFriend.Id , (string)PlayerFriend.Name );
			
			break;

		//取得自己頭像
		case ENUM_FaceBookCmd.GetPlayerPicture:
			break;
		//取得朋友列表
		case ENUM_FaceBookCmd.GetFriendList:
			break;
		//取得朋友頭像
		case ENUM_FaceBookCmd.GetFriendPicture:
			// Param is cast straight to string, so for this command it must carry the friend's
			// picture ID.
			string pPictureID = (string)Param;
			Project1App.instance.FriendSys.FacebookUpdate_FriendPictureFinish(pPictureID);
			
			break;
		//取得安裝APP的朋友
		case ENUM_FaceBookCmd.GetAppInstalledFriend:
			UI_WaitRespone.Instance.Hide();
			Project1App.instance.FriendSys.FacebookUpdate_AppInstalledFriendFinish( FacebookLogin.GetFriendProfile() );
			break;
			
		//App Request
		case ENUM_FaceBookCmd.AppRequest:
			UI_FunctionBar.Instance.Show();
			UI_FriendList.Instance.Show();
			break;
		}
	}
	
	//檢查Facebook是否登入
	private bool CheckLogin()
	{
		// All three must hold: a live session, a loaded profile and a non-empty Id. The null test
		// short-circuits before Id is read.
		FacebookRole PlayerFriend = FacebookLogin.GetPlayerProfile();
		
		//沒有登入或沒取到玩家訊息
		if( ( FacebookLogin.IsLoggedIn() == false || PlayerFriend == null ) ||
			PlayerFriend.Id.Length <= 0 )
		{
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(800), 50, null, null);
			return false;
		}
		
		return true;
	}

	//顯示FB錯誤
	private void ShowFBError( ENUM_FaceBookCmd emCmd )
	{
		// StrID stays 0 for unlisted commands. A failed Login, for example, formats string 809
		// with string 801 as its argument, while picture failures return silently.
		int StrID = 0;
		
		switch( emCmd )
		{
		//登入
		case ENUM_FaceBookCmd.Login: StrID = 801; break;
		//初始化
		case ENUM_FaceBookCmd.Init: StrID = 802; break;
		//取得玩家資訊
		case ENUM_FaceBookCmd.GetPlayerInfo: StrID = 803; break;
		//取得朋友列表
		case ENUM_FaceBookCmd.GetFriendList: StrID = 805; break;
		//取得安裝APP的朋友
		case ENUM_FaceBookCmd.GetAppInstalledFriend: StrID = 807; break;
		//App Request
		case ENUM_FaceBookCmd.AppRequest: StrID = 808; break;
		//取得玩家或朋友頭像
		case ENUM_FaceBookCmd.GetPlayerPicture:
		case ENUM_FaceBookCmd.GetFriendPicture:
			return;
		}
		
		string Msg = string.Format(GameDataDB.StrID(809), GameDataDB.StrID(StrID));
		UI_OkCancelBox.Instance.SetNotifyBox(Msg, 50, null, null);
	}
	
	//顯示錯誤
	private void ShowError( string Msg )
	{
		UI_OkCancelBox.Instance.SetNotifyBox( Msg , 50 , null, null );
	}
}
