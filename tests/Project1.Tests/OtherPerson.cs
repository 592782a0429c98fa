using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using UnityEngine;
using Xunit;

// A second person against the collection's server, signed up as its client would over the game and chat servers' own
// connections: account, role, role login on the game server, then the chat login with the code the game server gave.
class OtherPerson : IDisposable
{
	readonly TcpClient m_Game, m_Chat;
	readonly List<string> m_Heard = new List<string>();
	public readonly string Account;

	public OtherPerson(string account, string roleName)
	{
		Account = account;
		XmlDocument config = new XmlDocument();
		config.Load(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Resources", "Project1Config.xml"));
		int port = int.Parse(config.DocumentElement["GameServer"].GetAttribute("Port"));
		m_Game = new TcpClient("127.0.0.1", port);
		Listen(m_Game);
		Send(m_Game, Pk(PacketID.ENUM_JSONPG_CtoS_CreateAccount) + ",\"AccontName\":\"" + account + "\",\"Password\":\"x\"",
			Pk(PacketID.ENUM_JSONPG_CtoS_RequestLogin) + ",\"Account\":\"" + account + "\",\"Password\":\"x\"",
			Pk(PacketID.ENUM_JSONPG_CtoS_CreateRole) + ",\"RoleName\":\"" + roleName + "\"");
		string role = WaitFor("\"RoleDBID\":(\\d+),\"RoleName\":\"" + roleName + "\"").Groups[1].Value;
		Send(m_Game, Pk(PacketID.ENUM_JSONPG_CtoS_LoginRole) + ",\"RoleDBID\":" + role);
		string code = WaitFor(Pk(PacketID.ENUM_JSONPG_StoC_LoginChatServer) + ",.*\"AuthCode\":\"(\\w+)\"").Groups[1].Value;
		m_Chat = new TcpClient("127.0.0.1", port);
		Listen(m_Chat);
		Send(m_Chat, Pk(PacketID.ENUM_JSONPG_CtoS_ChangeServerLogin) + ",\"RoleDBID\":" + role + ",\"AccountName\":\"" + account + "\",\"AuthCode\":\"" + code + "\"");
		WaitFor(Pk(PacketID.ENUM_JSONPG_StoC_ChangeServerLoginResult) + ",\"LoginResult\":1");
	}

	public static string Pk(PacketID id) { return "\"PKID\":" + (int)id; }

	void Listen(TcpClient tcp)
	{
		StreamReader replies = new StreamReader(tcp.GetStream());
		new Thread(() =>
		{
			try { string line; while ((line = replies.ReadLine()) != null) lock (m_Heard) m_Heard.Add(line); } catch (IOException) { } catch (ObjectDisposedException) { }
		}) { IsBackground = true }.Start();
	}

	// Packets in the servers' framing: a JSON body ending in "\n\0".
	public static void Send(TcpClient to, params string[] bodies)
	{
		foreach (string body in bodies)
		{
			byte[] packet = Encoding.UTF8.GetBytes("{" + body + "}\n\0");
			to.GetStream().Write(packet, 0, packet.Length);
		}
	}

	public void Game(string body) { Send(m_Game, body); }
	public void Chat(string body) { Send(m_Chat, body); }

	// The packets heard that match, once there are count of them, while the game runs on.
	public Match[] WaitFor(string pattern, int count)
	{
		Match[] m = new Match[0];
		GameSession.RunUntil(() => { lock (m_Heard) return (m = m_Heard.Select(l => Regex.Match(l, pattern)).Where(x => x.Success).ToArray()).Length >= count; }, 10);
		Assert.True(m.Length >= count, "not heard: " + pattern);
		return m;
	}
	public Match WaitFor(string pattern) { return WaitFor(pattern, 1)[0]; }

	public void Dispose() { if (m_Chat != null) m_Chat.Close(); m_Game.Close(); }
}
