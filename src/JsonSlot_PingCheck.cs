/*
 * Answers server pings and relays ping timing. A StoC_Ping with a non-empty AuthCode is echoed
 * back in a PingBack. The reply goes through send or SendToCh, chosen by a substring of
 * ServerName. PingServer sends a float time, and the float from PingCheckBack is handed to
 * UI_PingCheck.
 */
using UnityEngine;
using GameFramework;

public class JSONPG_StoC_Ping
{
	public string AuthCode;
	public string ServerName;
	public int PKID = 30;
}

public class JSONPG_CtoS_PingBack
{
	public string AuthCode;
	public int PKID = 31;
}

public class JSONPG_CtoS_PingCheck
{
	public float PingTime;
	public int PKID = 32;
}

public class JSONPG_StoC_PingCheckBack
{
	public float PingTime;
	public int PKID = 33;
}

public class JsonSlot_PingCheck : BaseHandler
{
	public JsonSlot_PingCheck(NetGameApplication gameApplication) : base(gameApplication)
	{}

	protected override void initServerHandler()
	{
		registerServerListener((int)PacketID.ENUM_JSONPG_StoC_Ping, typeof(JSONPG_StoC_Ping), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_Ping));
		registerServerListener((int)PacketID.ENUM_JSONPG_StoC_PingCheckBack, typeof(JSONPG_StoC_PingCheckBack), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_PingCheckBack));
	}

	private void _JSONPG_StoC_Ping(object data)
	{
		JSONPG_StoC_Ping v = data as JSONPG_StoC_Ping;

		// A null or empty AuthCode is dropped with no reply.
		if(v.AuthCode == null || v.AuthCode.Length == 0)
			return;

		// "GameServer" is checked first, so a name containing both substrings is answered through
		// send. A name matching neither only logs a warning.
		if(v.ServerName.IndexOf("GameServer") >= 0)
		{
			PingBack_GameServer(v.AuthCode);
		}
		else if(v.ServerName.IndexOf("ChatServer") >= 0)
		{
			PingBack_ChatServer(v.AuthCode);
		}
		else
			Debug.LogWarning("沒有針對["+v.ServerName+"]設定Ping Back的方式");
	}

	private void _JSONPG_StoC_PingCheckBack(object data)
	{
		JSONPG_StoC_PingCheckBack v = data as JSONPG_StoC_PingCheckBack;
		UI_PingCheck.Instance.ServerPingBack(v.PingTime);
	}

	public static void PingBack_GameServer(string AuthCode)
	{
		JSONPG_CtoS_PingBack v = new JSONPG_CtoS_PingBack();
		v.AuthCode = AuthCode;
		VeldavelServerService.send(v);
	}

	public static void PingBack_ChatServer(string AuthCode)
	{
		JSONPG_CtoS_PingBack v = new JSONPG_CtoS_PingBack();
		v.AuthCode = AuthCode;
		VeldavelServerService.SendToCh(v);
	}

	/// <summary>
	/// The caller chooses PingTime; the PingCheckBack handler passes the returned value to
	/// UI_PingCheck.
	/// </summary>
	public static void PingServer(float PingTime)
	{
		JSONPG_CtoS_PingCheck v = new JSONPG_CtoS_PingCheck();
		v.PingTime = PingTime;
		VeldavelServerService.send(v);
	}
}
