// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod): Init completes, a login ends cancelled / not logged in unless a test set a user with FB.TestSetUser, and every Graph API call or app request answers with an error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; }

	public FBResult(string text, string error = null) { Text = text ?? string.Empty; Error = error; }
}

public static class FB
{
	static string s_TestUserId, s_TestToken;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string AccessToken { get; private set; } = string.Empty;

	// Test hook: the account the next FB.Login signs in as; null makes logins cancel again.
	public static void TestSetUser(string userId, string accessToken)
	{
		s_TestUserId = userId;
		s_TestToken = accessToken;
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		IsInitialized = true;
		onInitComplete?.Invoke();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (s_TestUserId == null)
		{
			callback?.Invoke(new FBResult("{\"is_logged_in\":false}", "Login cancelled"));
			return;
		}
		IsLoggedIn = true;
		AccessToken = s_TestToken ?? string.Empty;
		callback?.Invoke(new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + s_TestUserId + "\"}"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		AccessToken = string.Empty;
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
	{
		callback?.Invoke(new FBResult(null, "Facebook API not available"));
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int maxRecipients, string data, string title, FacebookDelegate callback)
	{
		callback?.Invoke(new FBResult(null, "Facebook app requests not available"));
	}

	public static void ActivateApp() { }

	public static class AppEvents
	{
		// Analytics events are dropped.
		public static void LogEvent(string logEvent) { }
	}
}
