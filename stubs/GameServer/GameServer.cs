// Plain stand-in for the game's three servers: policy (accounts, sign-in, the server list), game and chat.
// It listens on 127.0.0.1 on the config's ports, speaks ServerConnection's framing (UTF-8 JSON body + "\n\0"),
// and answers each request with the reply packets the client's handlers expect, filled from the request and
// from what this run has created. It keeps no game rules beyond what a reply needs and nothing on disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Xml;
using static PacketID;

public class GameServer
{
	const int Ok = 1;                                   // every result enum of the protocol has Success = 1
	const int RoleQuery = 2;                            // ENUM_PVPRoleType.RoleQuery
	const int PVPDungeon = 1;                           // ENUM_PVPRoleType.PVPDungeon
	static readonly byte[] End = { 0x0A, 0x00 };
	static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true };

	class Item { public int Id, Count = 1, Lv = 1, Hero, Serial; public string Created; }
	class Pet { public int Id, Lv = 1, Exp, Locked, Hero; }
	class Account { public int Id; public string Name, Key; public List<Role> Roles = new List<Role>(); }
	class Role
	{
		public int Id, ObjId, WorldID = 1, Hero = 1, AP = 60, SP, Money = 1000, Mall, Fame, Score, PVPPetPos = -1, Channel = 1, Dungeon;
		public string Name; public Account Acc;
		public int[] HeroLv = { 1, 1 };
		public SortedDictionary<int, Item> Items = new SortedDictionary<int, Item>();
		public SortedDictionary<int, Pet> Pets = new SortedDictionary<int, Pet>();
		public Dictionary<int, int> Settings = new Dictionary<int, int>(), StoreBuy = new Dictionary<int, int>(), Rewards = new Dictionary<int, int>();
		public HashSet<string> Friends = new HashSet<string>(), Applies = new HashSet<string>(), GiftsSent = new HashSet<string>(), GiftsIn = new HashSet<string>();
		public string Talk = string.Empty;
	}
	class Conn { public TcpClient Tcp; public Stream S; public bool Policy; public Account Acc; public Role Role; public bool Chat; }

	readonly List<TcpListener> m_Listeners = new List<TcpListener>();
	readonly List<Conn> m_Conns = new List<Conn>();
	readonly List<Account> m_Accounts = new List<Account>();
	readonly Dictionary<int, Action<Conn, JsonNode>> m_Handlers = new Dictionary<int, Action<Conn, JsonNode>>();
	readonly Random m_Rand = new Random();
	int m_NextId = 1;
	volatile bool m_Stopped;

	public string Version { get; private set; }
	public string GameHost { get; private set; }
	public int PolicyPort { get; private set; }
	public int GamePort { get; private set; }

	static void Main(string[] args)
	{
		string path = args.Length > 0 ? args[0] : FindConfig();
		if (path == null) { Console.Error.WriteLine("GameServer: no Resources/Project1Config.xml found; pass its path"); Environment.Exit(1); }
		GameServer server = Start(path);
		Console.WriteLine("GameServer: policy 127.0.0.1:" + server.PolicyPort + ", game and chat 127.0.0.1:" + server.GamePort);
		ManualResetEvent quit = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
		AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
		quit.WaitOne();
		server.Stop();
	}

	static string FindConfig()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "Resources", "Project1Config.xml");
				if (File.Exists(p)) return p;
			}
		return null;
	}

	/// <summary>Reads the ports from the client's config and starts listening; the game port serves chat too.</summary>
	public static GameServer Start(string configPath)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(configPath);
		XmlElement root = doc.DocumentElement;
		GameServer s = new GameServer();
		s.Version = root["ClientVersion"] != null ? root["ClientVersion"].InnerText.Trim() : string.Empty;
		s.GameHost = root["GameServer"].GetAttribute("URL");
		s.GamePort = int.Parse(root["GameServer"].GetAttribute("Port"));
		s.PolicyPort = int.Parse(root["PolicyServer"].GetAttribute("Port"));
		s.Register();
		s.Listen(s.PolicyPort, true);
		s.Listen(s.GamePort, false);
		return s;
	}

	public void Stop()
	{
		m_Stopped = true;
		foreach (TcpListener l in m_Listeners) l.Stop();
		lock (m_Conns) foreach (Conn c in m_Conns.ToArray()) c.Tcp.Close();
	}

	void Listen(int port, bool policy)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, port);
		l.Start();
		m_Listeners.Add(l);
		Thread t = new Thread(() =>
		{
			while (!m_Stopped)
			{
				TcpClient tcp;
				try { tcp = l.AcceptTcpClient(); } catch (Exception) { return; }
				Conn c = new Conn { Tcp = tcp, S = tcp.GetStream(), Policy = policy };
				lock (m_Conns) m_Conns.Add(c);
				Thread r = new Thread(() => Serve(c)) { IsBackground = true };
				r.Start();
			}
		}) { IsBackground = true };
		t.Start();
	}

	void Serve(Conn c)
	{
		List<byte> pending = new List<byte>();
		byte[] buf = new byte[8192];
		try
		{
			int n;
			while ((n = c.S.Read(buf, 0, buf.Length)) > 0)
			{
				for (int i = 0; i < n; i++) pending.Add(buf[i]);
				int start = 0;
				for (int i = 0; i + 1 < pending.Count; i++)
				{
					if (pending[i] != End[0] || pending[i + 1] != End[1]) continue;
					string body = Encoding.UTF8.GetString(pending.GetRange(start, i - start).ToArray());
					start = i + 2;
					i++;
					Handle(c, body);
				}
				pending.RemoveRange(0, start);
			}
		}
		catch (IOException) { }
		catch (ObjectDisposedException) { }
		lock (m_Conns) m_Conns.Remove(c);
		c.Tcp.Close();
	}

	void Handle(Conn c, string body)
	{
		JsonNode req = JsonNode.Parse(body);
		int id = (int)req["PKID"];
		Action<Conn, JsonNode> h;
		lock (this)
		{
			if (m_Handlers.TryGetValue(id, out h)) h(c, req);
			else Console.Error.WriteLine("GameServer: no reply for " + (PacketID)id + " " + body);
		}
	}

	void Send(Conn c, PacketID id, object fields = null)
	{
		JsonObject o = fields == null ? new JsonObject() : JsonSerializer.SerializeToNode(fields, Json).AsObject();
		o.Insert(0, "PKID", (int)id);
		byte[] body = Encoding.UTF8.GetBytes(o.ToJsonString(Json));
		lock (c)
		{
			try { c.S.Write(body, 0, body.Length); c.S.Write(End, 0, End.Length); }
			catch (Exception) { }
		}
	}

	static int I(JsonNode r, string k) { JsonNode v = r[k]; return v == null ? 0 : (int)v.AsValue().GetValue<double>(); }
	static string S(JsonNode r, string k) { JsonNode v = r[k]; return v == null ? string.Empty : (string)v; }
	static int[] A(JsonNode r, string k) { JsonArray v = r[k] as JsonArray; return v == null ? new int[0] : v.Select(x => (int)x).ToArray(); }
	static string Now() { return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"); }
	static string MD5(string s) { return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant(); }

	Account AccountOf(string name) { return m_Accounts.FirstOrDefault(a => a.Name == name); }
	IEnumerable<Role> Roles() { return m_Accounts.SelectMany(a => a.Roles); }
	Role RoleOf(int id) { return Roles().FirstOrDefault(r => r.Id == id); }
	Role RoleOfAccount(string name) { Account a = AccountOf(name); return a == null ? null : a.Roles.FirstOrDefault(); }
	IEnumerable<Conn> ChatConns() { lock (m_Conns) return m_Conns.Where(x => x.Chat && x.Role != null).ToArray(); }
	static int FreePos<T>(SortedDictionary<int, T> d) { int p = 0; while (d.ContainsKey(p)) p++; return p; }

	void On(PacketID id, Action<Conn, JsonNode> h) { m_Handlers[(int)id] = h; }
	void On(PacketID id, Action<Conn, Role, JsonNode> h) { m_Handlers[(int)id] = (c, r) => { if (c.Role != null) h(c, c.Role, r); }; }

	void Register()
	{
		// ---- accounts, sign-in and the server list ----
		On(ENUM_JSONPG_CtoS_CreateAccount, (c, r) =>
		{
			string name = S(r, "AccontName"), key = S(r, "Password");
			if (name == "AUTO_CREATE")
			{
				// The client logs an auto-created account in with the password "1234".
				name = "Guest" + m_NextId;
				key = MD5(name + "1234");
			}
			int result = name.Length == 0 ? 2 : key.Length == 0 ? 4 : AccountOf(name) != null ? 3 : Ok;  // AccountError, PasswordError, AccountExist
			if (result == Ok) m_Accounts.Add(new Account { Id = m_NextId++, Name = name, Key = key });
			Send(c, ENUM_JSONPG_StoC_CreateAccountResult, new { emCreateAccountResult = result, AccountName = name });
		});
		On(ENUM_JSONPG_CtoS_RequestLogin, (c, r) =>
		{
			Account a = AccountOf(S(r, "Account"));
			int result = a == null ? 2 : a.Key != S(r, "Password") ? 4 : Ok;  // AccountNotExist, PasswordError
			Send(c, ENUM_JSONPG_StoC_LoginResult, new { LoginResult = result });
			if (result != Ok) return;
			if (c.Policy)
			{
				Send(c, ENUM_JSONPG_StoC_GameServerInfo, new { Version, ServerName = "GameServer", WorldID = 1, IP = GameHost, Port = GamePort, AccountID = a.Name, SID = MD5(a.Name + m_NextId++) });
				return;
			}
			c.Acc = a;
			Send(c, ENUM_JSONPG_StoC_AccountData, new { AccountID = a.Id, MaxRoleCount = 4, RoleSize = a.Roles.Count });
			foreach (Role role in a.Roles) Send(c, ENUM_JSONPG_StoC_RoleSampleData, new { role.WorldID, RoleDBID = role.Id, RoleName = role.Name });
		});
		On(ENUM_JSONPG_CtoS_GetServerNowTime, (c, r) => Send(c, ENUM_JSONPG_StoC_ServerNowTime, new { iNowTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() }));
		On(ENUM_JSONPG_CtoS_PingCheck, (c, r) => Send(c, ENUM_JSONPG_StoC_PingCheckBack, new { PingTime = (double)r["PingTime"] }));
		On(ENUM_JSONPG_CtoS_PingBack, (c, r) => { });

		// ---- roles ----
		On(ENUM_JSONPG_CtoS_CreateRole, (c, r) =>
		{
			if (c.Acc == null) return;
			string name = S(r, "RoleName");
			int result = name.Length == 0 ? 5 : Roles().Any(x => x.Name == name) ? 3 : c.Acc.Roles.Count >= 4 ? 4 : Ok;  // RoleParamError, RoleNameExist, RoleFull
			Send(c, ENUM_JSONPG_StoC_CreateRoleResult, new { CreateRoleResult = result });
			if (result != Ok) return;
			c.Acc.Roles.Add(new Role { Id = m_NextId++, Name = name, Acc = c.Acc });
			SendAccount(c);
		});
		On(ENUM_JSONPG_CtoS_DeleteRole, (c, r) =>
		{
			Role role = c.Acc == null ? null : c.Acc.Roles.FirstOrDefault(x => x.Id == I(r, "RoleDBID"));
			if (role != null) c.Acc.Roles.Remove(role);
			Send(c, ENUM_JSONPG_StoC_DeleteRoleResult, new { DeleteRoleResult = role != null ? Ok : 3, RoleDBID = I(r, "RoleDBID") });  // RoleFail
			if (role != null) Send(c, ENUM_JSONPG_StoC_UpdateAccountData, new { AccountID = c.Acc.Id, MaxRoleCount = 4, RoleSize = c.Acc.Roles.Count });
		});
		On(ENUM_JSONPG_CtoS_LoginRole, (c, r) =>
		{
			Role role = c.Acc == null ? null : c.Acc.Roles.FirstOrDefault(x => x.Id == I(r, "RoleDBID"));
			Send(c, ENUM_JSONPG_StoC_LoginRoleResult, new { LoginRoleResult = role != null ? Ok : 3, iTimeDiff = (int)TimeZoneInfo.Local.BaseUtcOffset.TotalHours });  // RoleFail
			if (role == null) return;
			c.Role = role;
			role.ObjId = m_NextId++;
			Send(c, ENUM_JSONPG_StoC_PlayerRoleGameObjID, new { PlayerRoleGameObjID = role.ObjId });
			SyncRole(c, role, 0);
			Send(c, ENUM_JSONPG_StoC_LoginChatServer, new { ChatServerIP = GameHost, Port = GamePort, AuthCode = MD5(role.Name + role.Id) });
		});
		// The chat connection (and a game reconnect) log in with the role's id.
		On(ENUM_JSONPG_CtoS_ChangeServerLogin, (c, r) =>
		{
			Role role = RoleOf(I(r, "RoleDBID"));
			bool ok = role != null && role.Acc.Name == S(r, "AccountName");
			Send(c, ENUM_JSONPG_StoC_ChangeServerLoginResult, new { LoginResult = ok ? Ok : 4 });  // RoleFail
			if (!ok) return;
			c.Role = role;
			c.Acc = role.Acc;
			c.Chat = I(r, "WorldID") != 0;
			if (c.Chat) Send(c, ENUM_JSONPG_ChStoC_ChannelInfo, new { ChannelNo = role.Channel, NowPlayerCount = ChatConns().Count(x => x.Role.Channel == role.Channel) });
		});
		On(ENUM_JSONPG_CtoS_ClientUpdateSetting, (c, role, r) => role.Settings[I(r, "Pos")] = I(r, "Value"));
		On(ENUM_JSONPG_CtoS_ClientUpdateChannelNo, (c, role, r) => role.Channel = I(r, "ChannelNo"));
		On(ENUM_JSONPG_CtoS_ClientSetSelectedHeroID, (c, role, r) => { role.Hero = I(r, "HeroID"); Value(c, ENUM_RoleSyncType.NowSelectedHeroID, role.Hero); });
		On(ENUM_JSONPG_CtoS_QueryRoleInfo, (c, role, r) =>
		{
			Role other = Roles().FirstOrDefault(x => x.ObjId == I(r, "GameObjID"));
			if (other != null) SyncRole(c, other, RoleQuery);
		});
		On(ENUM_JSONPG_CtoS_GetRoleFullData, (c, role, r) => { Role other = RoleOf(I(r, "RoleDBID")); if (other != null) SyncRole(c, other, RoleQuery); });
		On(ENUM_JSONPG_CtoS_GMCommand, (c, r) => Send(c, ENUM_JSONPG_StoC_SystemMsg, new { SystemMsg = "GM command not available: " + S(r, "CMCommand") }));
		On(ENUM_JSONPG_CtoS_GMCommandLite, (c, r) => Send(c, ENUM_JSONPG_StoC_SystemMsg, new { SystemMsg = "GM command not available: " + S(r, "cmd") }));
		On(ENUM_JSONPG_CtoS_RequestBindOpenID, (c, r) => Send(c, ENUM_JSONPG_StoC_RequestBindOpenIDResult, new { emResult = 4 }));  // BindedError: no sign-in SDK here

		// ---- dungeons and PVP ----
		On(ENUM_JSONPG_CtoS_CreateDungeon, (c, role, r) => EnterDungeon(c, role, I(r, "DungeonDBFID"), null, -1));
		On(ENUM_JSONPG_CtoS_BeginCompaign, (c, role, r) => Send(c, ENUM_JSONPG_StoC_BeginCompaignResult, new { iResult = Ok }));
		On(ENUM_JSONPG_CtoS_PlayerRequestRevive, (c, role, r) => Send(c, ENUM_JSONPG_StoC_PlayerRevive, new { GameObjID = role.ObjId, emReviveType = I(r, "emReviveType") }));
		On(ENUM_JSONPG_CtoS_PlayerContinueDungeon, (c, role, r) => Send(c, ENUM_JSONPG_StoC_PlayerContinueDungeonResult, new { iResult = I(r, "bContinue") }));
		On(ENUM_JSONPG_CtoS_StoryMode_PlayerDead, (c, role, r) => Send(c, ENUM_JSONPG_StoC_ActiveDungeonFail));
		On(ENUM_JSONPG_CtoS_RequestCalDungeonReward, (c, role, r) => FinishDungeon(c, role));
		On(ENUM_JSONPG_CtoS_RequestDungeonRewardGainExp, (c, role, r) => Send(c, ENUM_JSONPG_StoC_DungeonRewardGainExpResult, new { Result = 2, emGainType = 0, emNextGainType = 0 }));  // NoRewardItem
		On(ENUM_JSONPG_CtoS_RequestCalDungeonRewardForRealDropItem, (c, role, r) => Send(c, ENUM_JSONPG_StoC_DungeonReward_RealDropItem_Done));
		On(ENUM_JSONPG_CtoS_GetDungeonReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetDungeonRewardDown));
		On(ENUM_JSONPG_CtoS_BackToGameServer, (c, role, r) => { role.Dungeon = 0; Send(c, ENUM_JSONPG_StoC_ReturnLobby); });
		foreach (PacketID quiet in new[] { ENUM_JSONPG_CtoS_RunDungeon, ENUM_JSONPG_CtoS_DungeonPauseTime, ENUM_JSONPG_CtoS_DungeonBossWarringTime, ENUM_JSONPG_CtoS_PlayerCastSkill,
			ENUM_JSONPG_CtoS_StoryMode_DelGameObjID, ENUM_JSONPG_CtoS_StoryMode_PlayerHeroDead, ENUM_JSONPG_CtoS_CastMagic, ENUM_JSONPG_CtoS_CancelCastMagic, ENUM_JSONPG_CtoS_UpdateCastMagic,
			ENUM_JSONPG_CtoS_UnlockEliteDungeon, ENUM_JSONPG_CtoS_ResetEliteDungeonConqureTimes, ENUM_JSONPG_CtoS_CastWeaponStoneSkill, ENUM_JSONPG_CtoS_GameRatingFinish })
			On(quiet, (c, r) => { });
		On(ENUM_JSONPG_CtoChS_RequestRolePVPData, (c, role, r) => { Role other = RoleOf(I(r, "RoleDBID")); if (other != null) PVPData(c, other, 0); });
		On(ENUM_JSONPG_CtoChS_QueryRolePVPDataByAccountName, (c, role, r) =>
		{
			JsonArray names = r["AccountName"] as JsonArray;
			if (names != null) foreach (JsonNode n in names) { Role other = RoleOfAccount((string)n); if (other != null) PVPData(c, other, 0); }
		});
		On(ENUM_JSONPG_CtoChS_GetPVPRank, (c, role, r) =>
		{
			int rank = 1;
			foreach (Role x in Roles().OrderByDescending(x => x.Score).Take(50)) PVPData(c, x, rank++);
		});
		On(ENUM_JSONPG_CtoChS_PickupPVPTarget, (c, role, r) =>
		{
			Role target = RoleOf(I(r, "RoleDBID")) ?? Roles().FirstOrDefault(x => x != role);
			if (target != null) PVPData(c, target, 0);
		});
		On(ENUM_JSONPG_CtoChS_StartPVP, (c, role, r) => { Role t = RoleOf(I(r, "TargetRoleDBID")); if (t != null) EnterDungeon(c, role, 0, t, I(r, "emPVPType")); });
		On(ENUM_JSONPG_CtoS_StartPVPPractice, (c, role, r) => { Role t = Roles().FirstOrDefault(x => x != role) ?? role; EnterDungeon(c, role, 0, t, 0); });
		On(ENUM_JSONPG_CtoS_RequestChangePVPTarget, (c, role, r) => { Role t = Roles().Where(x => x != role).OrderBy(x => m_Rand.Next()).FirstOrDefault(); if (t != null) PVPData(c, t, 0); });
		On(ENUM_JSONPG_CtoChS_GetPVPRankReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetPVPRankReward, new { PVPRank = Roles().Count(x => x.Score > role.Score) + 1, GiftBoxID = 0 }));
		On(ENUM_JSONPG_CtoS_PetPVP_PetDead, (c, role, r) => { });
		On(ENUM_JSONPG_CtoS_SetPetPVPTeam, (c, role, r) => Send(c, ENUM_JSONPG_StoC_RoleSyncPetPVP, new { Pos = I(r, "TeamPos"), emRoleType = 0, emTeamType = I(r, "TeamPos"), PetPos = A(r, "PetPos") }));

		// ---- items and stones ----
		On(ENUM_JSONPG_CtoS_ItemExchange, (c, role, r) => MoveItem(c, role, I(r, "PosFrom"), I(r, "PosTo")));
		On(ENUM_JSONPG_CtoS_EquipExchange, (c, role, r) => MoveItem(c, role, I(r, "PosFrom"), I(r, "PosTo")));
		On(ENUM_JSONPG_CtoS_ItemBodyApart, (c, role, r) =>
		{
			Item it;
			int n = I(r, "Count"), to = I(r, "PosTo");
			if (!role.Items.TryGetValue(I(r, "PosFrom"), out it) || n <= 0 || n >= it.Count || role.Items.ContainsKey(to)) return;
			it.Count -= n;
			role.Items[to] = new Item { Id = it.Id, Count = n, Serial = m_NextId++, Created = Now() };
			SyncItem(c, role, I(r, "PosFrom"));
			SyncItem(c, role, to);
		});
		On(ENUM_JSONPG_CtoS_DeleteItemBody, (c, role, r) => { role.Items.Remove(I(r, "ItemBodyPos")); SyncItem(c, role, I(r, "ItemBodyPos")); });
		On(ENUM_JSONPG_CtoS_Store_SellBackpackItem, (c, role, r) =>
		{
			foreach (int pos in A(r, "ItemBodyPos")) { role.Items.Remove(pos); SyncItem(c, role, pos); }
		});
		On(ENUM_JSONPG_CtoS_EquipItem, (c, role, r) =>
		{
			Item it;
			if (!role.Items.TryGetValue(I(r, "ItemPos"), out it)) return;
			it.Hero = it.Hero == I(r, "HeroID") ? 0 : I(r, "HeroID");
			SyncItem(c, role, I(r, "ItemPos"));
		});
		On(ENUM_JSONPG_CtoS_ItemEnchance, (c, role, r) =>
		{
			Item it;
			bool ok = role.Items.TryGetValue(I(r, "ItemPos"), out it);
			if (ok) { it.Lv++; SyncItem(c, role, I(r, "ItemPos")); }
			Send(c, ENUM_JSONPG_StoC_ItemEnchanceResult, new { Result = ok ? Ok : 0 });
		});
		On(ENUM_JSONPG_CtoS_UseItemByDBFID, (c, role, r) =>
		{
			KeyValuePair<int, Item> e = role.Items.FirstOrDefault(x => x.Value.Id == I(r, "ItemDBFID"));
			if (e.Value == null) return;
			if (--e.Value.Count <= 0) role.Items.Remove(e.Key);
			SyncItem(c, role, e.Key);
			Send(c, ENUM_JSONPG_StoC_UseItemResult, new { GameObjID = role.ObjId, ItemDBFID = I(r, "ItemDBFID") });
		});
		On(ENUM_JSONPG_CtoS_PickUpItem, (c, role, r) => Send(c, ENUM_JSONPG_StoC_PickUpItemResult, new { PickUpResult = Ok }));
		On(ENUM_JSONPG_CtoS_StoryMode_GetHealing, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetHealingBall, new { BallObjID = I(r, "BallObjID"), emType = 0 }));
		// Stones (weapon cards): the client's card requests are acknowledged with the role's card state, which this run keeps empty.
		On(ENUM_JSONPG_CtoS_EquipCardToWeapon, (c, role, r) => { });
		On(ENUM_JSONPG_CtoS_MergerWeaponCard, (c, role, r) => { });
		On(ENUM_JSONPG_CtoS_WeaponCardLotto, (c, role, r) => Send(c, ENUM_JSONPG_StoC_WeaponCardLottoResult, new { WeaponCardIDs = new int[0] }));

		// ---- pets ----
		On(ENUM_JSONPG_CtoS_PetLotto, (c, role, r) =>
		{
			int n = Math.Max(1, I(r, "LottoCount"));
			List<int> ids = new List<int>();
			for (int i = 0; i < n && role.Pets.Count < 100; i++)
			{
				int pos = FreePos(role.Pets);
				role.Pets[pos] = new Pet { Id = m_Rand.Next(1, 21) };
				ids.Add(role.Pets[pos].Id);
				Send(c, ENUM_JSONPG_StoC_AddNewPet, new { PetID = role.Pets[pos].Id, emType = 6, FromID = 0 });  // ENUM_PetLogType.Lotto
				SyncPet(c, role, pos, 0);
			}
			Send(c, ENUM_JSONPG_StoC_PetLottoResult, new { PetIDs = ids.ToArray() });
		});
		On(ENUM_JSONPG_CtoS_SetUsedPetState, (c, role, r) => { Pet p; if (role.Pets.TryGetValue(I(r, "iPetPos"), out p)) { p.Hero = I(r, "iHeroID"); SyncPet(c, role, I(r, "iPetPos"), 0); } });
		On(ENUM_JSONPG_CtoS_PetLockState, (c, role, r) => { Pet p; if (role.Pets.TryGetValue(I(r, "PetPos"), out p)) { p.Locked = I(r, "bLockState"); SyncPet(c, role, I(r, "PetPos"), 0); } });
		On(ENUM_JSONPG_CtoS_DelPet, (c, role, r) => { role.Pets.Remove(I(r, "PetPos")); SyncPet(c, role, I(r, "PetPos"), 0); });
		On(ENUM_JSONPG_CtoS_PetMerger, (c, role, r) =>
		{
			Pet p;
			if (!role.Pets.TryGetValue(I(r, "PetPos"), out p)) return;
			foreach (int pos in A(r, "SourcePetPos")) if (pos != I(r, "PetPos") && role.Pets.Remove(pos)) { p.Lv++; SyncPet(c, role, pos, 0); }
			SyncPet(c, role, I(r, "PetPos"), 0);
		});
		On(ENUM_JSONPG_CtoS_PetEvolution, (c, role, r) =>
		{
			bool ok = role.Pets.ContainsKey(I(r, "EvoultionPetPos")) && role.Pets.Remove(I(r, "TargetPetPos"));
			if (ok) { SyncPet(c, role, I(r, "TargetPetPos"), 0); SyncPet(c, role, I(r, "EvoultionPetPos"), 0); }
			Send(c, ENUM_JSONPG_StoC_PetEvolutionResult, new { PetPos = I(r, "EvoultionPetPos"), Result = ok ? Ok : 0 });
		});
		On(ENUM_JSONPG_CtoS_RefreshPetAttr, (c, role, r) => SyncPet(c, role, I(r, "iPetPos"), 0));
		On(ENUM_JSONPG_CtoS_PetAttrStrengthen, (c, role, r) => SyncPet(c, role, I(r, "PetPos"), 0));
		On(ENUM_JSONPG_CtoS_SetPVPPetPos, (c, role, r) => { role.PVPPetPos = I(r, "iPetPos"); Value(c, ENUM_RoleSyncType.PVPPetPos, role.PVPPetPos); });
		On(ENUM_JSONPG_CtoS_PetTrainingFindPath, (c, role, r) => Send(c, ENUM_JSONPG_StoC_PetTrainingFindPathResult, new { PetTrainingPos = I(r, "PetTrainingPos"), Type = 0 }));
		On(ENUM_JSONPG_CtoS_GetPetTrainingStepReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetPetTrainingStepReward, new { PetTrainingPos = I(r, "PetTrainingPos"), GiftBoxID = 0, emType = 0, PetAddValue = 0, bDouble = 0 }));
		foreach (PacketID t in new[] { ENUM_JSONPG_CtoS_PetTrainingBeing, ENUM_JSONPG_CtoS_PetTrainingFinishNow, ENUM_JSONPG_CtoS_PetTrainingRefreshCount,
			ENUM_JSONPG_CtoS_PetTrainingResetAllPet, ENUM_JSONPG_CtoS_PetTrainingUnlockPetSlot, ENUM_JSONPG_CtoS_PetTrainingSetPet })
			On(t, (c, role, r) => Send(c, ENUM_JSONPG_StoC_RoleSyncPetTraining, new { Pos = I(r, "PetTrainingPos"), Type = 0, State = 0, PetPos = A(r, "PetPos"), FinishTime = 0, GiftBoxID = 0, RefreshCount = 0 }));

		// ---- store and payment: purchases are never paid here ----
		On(ENUM_JSONPG_CtoS_Store_GetStoreItemList, (c, role, r) => Send(c, ENUM_JSONPG_StoC_Store_AllStoreItemList, new { StoreItemIDs = role.StoreBuy.Keys.ToArray(), StoreItemBuyCount = role.StoreBuy.Values.ToArray() }));
		On(ENUM_JSONPG_CtoS_Store_BuyItem, (c, role, r) =>
		{
			bool mall = I(r, "emMoneyType") == 1;  // ENUM_MoneyType.ItemMallMoney: the balance here is never paid in
			foreach (int id in A(r, "StoreItemDBFID"))
			{
				if (!mall) { role.StoreBuy[id] = role.StoreBuy.GetValueOrDefault(id) + 1; Send(c, ENUM_JSONPG_StoC_Store_UpdateStoreItem, new { StoreItemID = id, StoreItemBuyCount = role.StoreBuy[id] }); }
				Send(c, ENUM_JSONPG_StoC_Store_BuyItemDone, new { StoreItemDBFID = id, Success = mall ? 0 : Ok });
			}
		});
		On(ENUM_JSONPG_CtoS_Store_RedeemDataRequest, (c, role, r) => Send(c, ENUM_JSONPG_StoC_Store_RedeemDataUpdateFlag));
		On(ENUM_JSONPG_CtoS_Store_RedeemItem, (c, role, r) => Send(c, ENUM_JSONPG_StoC_Store_RedeemDataUpdateFlag));
		On(ENUM_JSONPG_CtoS_CheckPurchase, (c, role, r) => Value(c, ENUM_RoleSyncType.ItemMallMoney, role.Mall));
		On(ENUM_JSONPG_CtoS_UseItemMallMoney, (c, role, r) => Value(c, ENUM_RoleSyncType.ItemMallMoney, role.Mall));

		// ---- quests and rewards ----
		On(ENUM_JSONPG_CtoS_GetQuestReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetQuestRewardFinish, new { QuestID = I(r, "QuestID"), GiftCount = 0 }));
		On(ENUM_JSONPG_CtoS_GetDailyQuestReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetDailyQuestRewardFinish, new { QuestID = I(r, "QuestCount") }));
		On(ENUM_JSONPG_CtoS_GetAchievementReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetAchievementRewardFinish, new { QuestID = I(r, "QuestPos") }));
		On(ENUM_JSONPG_CtoS_GetStoneBookReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetStoneBookRewardResult, new { GroupID = I(r, "GroupID"), GiftboxID = 0 }));
		On(ENUM_JSONPG_CtoS_GetPetBookReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetPetBookRewardResult, new { GroupID = I(r, "GroupID"), GiftboxID = 0 }));
		On(ENUM_JSONPG_CtoS_GetItemMallCardReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetItemMallCardRewardResult, new { emType = I(r, "emType"), GetIncome = 0 }));
		On(ENUM_JSONPG_CtoS_GetDailyTargetTreasure, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetDailyTargetTreasureFinish, new { index = I(r, "iIndex") }));
		On(ENUM_JSONPG_CtoS_ReceiveReward, (c, role, r) =>
		{
			int pos = I(r, "RewardPos"), box;
			if (!role.Rewards.TryGetValue(pos, out box)) return;
			role.Rewards.Remove(pos);
			Send(c, ENUM_JSONPG_StoC_ReceiveReward_Result, new { RewardPos = pos, GiftBoxID = box });
			Send(c, ENUM_JSONPG_StoC_RoleSync_RewardData, new { Pos = pos, Name = string.Empty, AddTime = string.Empty, Type = 0, GiftBoxID = 0 });
		});
		On(ENUM_JSONPG_CtoS_CheckAccountReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_AccountReward, new { RewardCount = 0 }));
		On(ENUM_JSONPG_CtoS_ReceiveAccountReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_ReceiveAccountReward_Result, new { RewardID = I(r, "RewardID"), Result = 4 }));  // RewardNotExist
		On(ENUM_JSONPG_CtoS_ReceiveSerialReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_ReceiveSerialReward_Result, new { SerialNo = S(r, "SerialNo"), GiftBoxID = 0, Result = 5 }));  // SerialNotExist

		// ---- chat ----
		On(ENUM_JSONPG_CtoChS_GetChannelState, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_ChannelState, new { ChannelNo = role.Channel, emState = 0 }));
		On(ENUM_JSONPG_CtoChS_ChangeChannel, (c, role, r) =>
		{
			int no = I(r, "ChannelNo");
			int result = no == role.Channel ? 2 : no <= 0 ? 1 : 0;  // AlreadyIn, NotExit, else switched
			if (result == 0) role.Channel = no;
			Send(c, ENUM_JSONPG_ChStoC_ChangeChannelResult, new { Result = result });
		});
		On(ENUM_JSONPG_CtoChS_ChannelMsg, (c, role, r) =>
		{
			foreach (Conn x in ChatConns().Where(x => x.Role.Channel == role.Channel))
				Send(x, ENUM_JSONPG_ChStoC_ChannelMsg, new { ChannelNo = role.Channel, RoleDBID = role.Id, RoleName = role.Name, Msg = S(r, "Msg") });
		});
		On(ENUM_JSONPG_CtoChS_SendWorldMsg, (c, role, r) =>
		{
			foreach (Conn x in ChatConns())
				Send(x, ENUM_JSONPG_ChsToC_RevcWorldMsg, new { emType = 1, ChannelNo = role.Channel, RoleDBID = role.Id, RoleName = role.Name, Msg = S(r, "Msg") });  // Player
		});
		On(ENUM_JSONPG_CtoChS_SendGuildMsg, (c, role, r) =>
		{
			foreach (Conn x in ChatConns())
				Send(x, ENUM_JSONPG_ChsToC_RevcGuildMsg, new { RoleDBID = role.Id, RoleName = role.Name, Msg = S(r, "Msg") });
		});
		On(ENUM_JSONPG_CtoChS_SendMsgToPlayer, (c, role, r) =>
		{
			Role t = RoleOf(I(r, "TargetRoleDBID")) ?? Roles().FirstOrDefault(x => x.Name == S(r, "TargetRoleName"));
			Conn[] to = ChatConns().Where(x => x.Role == t).ToArray();
			foreach (Conn x in to) Send(x, ENUM_JSONPG_ChsToC_RevcMsgFromPlayer, new { FromRoleDBID = role.Id, FromRoleName = role.Name, Msg = S(r, "Msg") });
			Send(c, ENUM_JSONPG_ChsToC_SendMsgToPlayerResult, new { FromRoleDBID = role.Id, FromRoleName = role.Name, TargetRoleDBID = t == null ? 0 : t.Id,
				TargetRoleName = t == null ? S(r, "TargetRoleName") : t.Name, Msg = S(r, "Msg"), Success = to.Length > 0 ? Ok : 0 });
		});

		// ---- friends ----
		On(ENUM_JSONPG_CtoChS_RequestGameFriendData, (c, role, r) => FriendList(c, 1, role.Friends));
		On(ENUM_JSONPG_CtoChS_RequestGameFriendApplyData, (c, role, r) => FriendList(c, 4, role.Applies));
		On(ENUM_JSONPG_CtoChS_RequestFBFriendData, (c, role, r) => FriendList(c, 10, new string[0]));
		On(ENUM_JSONPG_CtoChS_AddFBFriendData, (c, role, r) => { });
		On(ENUM_JSONPG_CtoChS_GetHelpRoleList, (c, role, r) => FriendList(c, 5, role.Friends));
		On(ENUM_JSONPG_CtoChS_QueryFriendExist, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_QueryFriendExistResult, new { FriendID = I(r, "FriendID"), Result = RoleOf(I(r, "FriendID")) != null ? Ok : 0 }));
		On(ENUM_JSONPG_CtoChS_ApplyToBeAFriend, (c, role, r) =>
		{
			string name = S(r, "AccountName");
			Role t = RoleOfAccount(name);
			int result = t == null ? 3 : t == role ? 9 : role.Friends.Contains(name) ? 8 : t.Applies.Contains(role.Acc.Name) ? 7 : Ok;
			if (result == Ok) t.Applies.Add(role.Acc.Name);
			Send(c, ENUM_JSONPG_ChStoC_ApplyToBeAFriendResult, new { AccountName = name, Result = result });
		});
		On(ENUM_JSONPG_CtoChS_AggreeBeAFriend, (c, role, r) =>
		{
			string name = S(r, "AccountName");
			Role t = RoleOfAccount(name);
			int result = t == null ? 3 : role.Friends.Contains(name) ? 6 : !role.Applies.Contains(name) ? 7 : Ok;
			if (result == Ok) { role.Applies.Remove(name); role.Friends.Add(name); t.Friends.Add(role.Acc.Name); }
			Send(c, ENUM_JSONPG_ChStoC_AggreeBeAFriendResult, new { AccountName = name, Result = result });
		});
		On(ENUM_JSONPG_CtoChS_DelApplyToBeAFriend, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_DelApplyToBeAFriendResult, new { AccountName = S(r, "AccountName"), Result = role.Applies.Remove(S(r, "AccountName")) ? Ok : 0 }));
		On(ENUM_JSONPG_CtoChS_DelGameFriend, (c, role, r) =>
		{
			string name = S(r, "AccountName");
			Role t = RoleOfAccount(name);
			if (t != null) t.Friends.Remove(role.Acc.Name);
			Send(c, ENUM_JSONPG_ChStoC_DelGameFriendResult, new { AccountName = name, Result = role.Friends.Remove(name) ? Ok : 0 });
		});
		On(ENUM_JSONPG_CtoChS_SendGiftToFriend, (c, role, r) =>
		{
			string name = S(r, "AccountName");
			Role t = RoleOfAccount(name);
			int result = t == null || !role.Friends.Contains(name) ? 3 : role.GiftsSent.Contains(name) ? 5 : Ok;  // FriendNotExist, HasSendInToday
			if (result == Ok) { role.GiftsSent.Add(name); t.GiftsIn.Add(role.Acc.Name); }
			Send(c, ENUM_JSONPG_ChStoC_SendGiftToFriendResult, new { AccountName = name, Result = result });
		});
		On(ENUM_JSONPG_CtoChS_ReceiveGiftFromFriend, (c, role, r) =>
		{
			string name = S(r, "AccountName");
			bool ok = role.GiftsIn.Remove(name);
			if (ok) { role.AP++; Value(c, ENUM_RoleSyncType.AP, role.AP); }
			Send(c, ENUM_JSONPG_ChStoC_ReceiveGiftFromFriendResult, new { AccountName = name, Result = ok ? Ok : 7, SendBackResult = 0 });  // GiftNotExist
		});
		On(ENUM_JSONPG_CtoChS_GetHaveSendGiftList, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_SendHaveSendGiftList, new { AccountName = role.GiftsSent.ToArray() }));
		On(ENUM_JSONPG_CtoChS_GetMyGiftList, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_SendMyGiftList, new { AccountName = role.GiftsIn.ToArray() }));
		On(ENUM_JSONPG_CtoChS_RequestFriendPet, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_RequestFriendPetResult, new { result = RoleOfAccount(S(r, "AccountName")) != null ? Ok : 0, AccountName = S(r, "AccountName") }));
		On(ENUM_JSONPG_CtoChS_RequestAssertFriendPetList, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_AssertedFriendPetList, new { AccountName = new string[0] }));
		On(ENUM_JSONPG_CtoChS_SetUseFriendPet, (c, role, r) => { });
		On(ENUM_JSONPG_CtoChS_SetFriendTalk, (c, role, r) => role.Talk = S(r, "strTalk"));
	}

	void SendAccount(Conn c)
	{
		Send(c, ENUM_JSONPG_StoC_UpdateAccountData, new { AccountID = c.Acc.Id, MaxRoleCount = 4, RoleSize = c.Acc.Roles.Count });
		foreach (Role role in c.Acc.Roles) Send(c, ENUM_JSONPG_StoC_RoleSampleData, new { role.WorldID, RoleDBID = role.Id, RoleName = role.Name });
	}

	void Value(Conn c, ENUM_RoleSyncType type, int value) { Send(c, ENUM_JSONPG_StoC_RoleSync_Value, new { emType = (int)type, IntValue = value, FloatValue = 0 }); }

	/// <summary>The role's state as the lobby reads it; roleType 0 is the player's own role, else a looked-up one.</summary>
	void SyncRole(Conn c, Role role, int roleType)
	{
		if (roleType == 0)
			Send(c, ENUM_JSONPG_StoC_RoleSync_BaseRoleData, new { RoleName = role.Name, NowSelectedHeroID = role.Hero, role.AP, role.SP, MaxItemBody = 100, MaxWeaponCard = 100, MaxPet = 100,
				BodyMoney = role.Money, ItemMallMoneyGift = 0, ItemMallMoney = role.Mall, ItemMallMoneySum = 0, VIPLevel = 0, GMVIPLevel = 0, PVPScore = role.Score, role.Fame, role.PVPPetPos });
		for (int h = 0; h < role.HeroLv.Length; h++)
			Send(c, ENUM_JSONPG_StoC_RoleSync_Hero, new { iHeroID = h + 1, iExp = 0, iLevel = role.HeroLv[h], iHP = 100, iMP = 100, emRoleType = roleType, iPVPGameObjID = role.ObjId });
		foreach (int pos in role.Items.Keys) SyncItem(c, role, pos, roleType == 0 ? 1 : 3);  // Body, OtherRoleEquip
		foreach (int pos in role.Pets.Keys) SyncPet(c, role, pos, roleType);
		if (roleType == 0)
		{
			Send(c, ENUM_JSONPG_StoC_RoleSync_ClientSetting, new { ClientSetting = Enumerable.Range(0, role.Settings.Count == 0 ? 0 : role.Settings.Keys.Max() + 1).Select(i => role.Settings.GetValueOrDefault(i)).ToArray() });
			foreach (KeyValuePair<int, int> e in role.StoreBuy) Send(c, ENUM_JSONPG_StoC_RoleSync_StoreBuy, new { iPos = e.Key, iStoreID = e.Key, iCount = e.Value });
		}
		Send(c, ENUM_JSONPG_StoC_RoleSync_Done, new { emRoleType = roleType, GameObjID = role.ObjId });
	}

	void SyncItem(Conn c, Role role, int pos, int bagType = 1)
	{
		Item it;
		role.Items.TryGetValue(pos, out it);
		Send(c, ENUM_JSONPG_StoC_RoleSync_ItemData, new
		{
			GameObjID = role.ObjId, HeroID = it == null ? 0 : it.Hero, ItemPos = pos, emType = bagType, iCreateTime = it == null ? Now() : it.Created, iCoolDown = 0,
			iCount = it == null ? 0 : it.Count, iDurable = 0, iLv = it == null ? 0 : it.Lv, iEquipHeroID = it == null ? 0 : it.Hero, iItemDBFID = it == null ? 0 : it.Id,
			iSerial = it == null ? 0 : it.Serial, iStone = new int[0], szName = string.Empty, NewItem = 0
		});
	}

	void SyncPet(Conn c, Role role, int pos, int roleType)
	{
		Pet p;
		role.Pets.TryGetValue(pos, out p);
		Send(c, ENUM_JSONPG_StoC_RoleSync_Pet, new
		{
			PetPos = pos, iPetID = p == null ? 0 : p.Id, bLocked = p == null ? 0 : p.Locked, iExp = p == null ? 0 : p.Exp, iExpLv = p == null ? 0 : p.Lv, iStoneExp = 0, iStoneExpLv = 0,
			iUsedHeroID = p == null ? 0 : p.Hero, iRefreshAttrCount = 0, iEvolutionCount = 0, emPetTrainingState = 0, iAttrBaseValue = 0, iAttack_Sum = 0, iAttack_Last = 0, iFocus_Sum = 0,
			iFocus_Last = 0, iExplosive_Sum = 0, iExplosive_Last = 0, iMaxAP_Sum = 0, iAgility_Sum = 0, iDefine_Sum = 0, iStamina_Sum = 0, ElementValue = new int[0], emRoleType = roleType, iPVPGameObjID = 0
		});
	}

	void MoveItem(Conn c, Role role, int from, int to)
	{
		Item a, b;
		role.Items.TryGetValue(from, out a);
		role.Items.TryGetValue(to, out b);
		role.Items.Remove(from);
		role.Items.Remove(to);
		if (a != null) role.Items[to] = a;
		if (b != null) role.Items[from] = b;
		SyncItem(c, role, from);
		SyncItem(c, role, to);
	}

	void PVPData(Conn c, Role r, int rank)
	{
		Send(c, ENUM_JSONPG_ChStoC_RolePVPData, new { FriendID = r.Id, r.WorldID, RoleDBID = r.Id, RoleName = r.Name, AccountName = r.Acc.Name, PVPScore = r.Score, Hero1Lv = r.HeroLv[0], Hero2Lv = r.HeroLv[1],
			PetCount = r.Pets.Count, emGameSystem = 0, Rank = rank, GetPVPReward = 0, Talk = r.Talk, Pos = 0, PetPVPRank = rank });
	}

	/// <summary>A dungeon (or a PVP fight against target) starts: its map, the opponent's data, then the data-finished mark.</summary>
	void EnterDungeon(Conn c, Role role, int dungeon, Role target, int pvpType)
	{
		role.Dungeon = dungeon == 0 ? -1 : dungeon;
		Send(c, ENUM_JSONPG_StoC_CreateDungeonResult);
		Send(c, ENUM_JSONPG_StoC_DungeonMap_Info, new { DungeonDBFID = dungeon });
		if (target != null)
		{
			Send(c, ENUM_JSONPG_StoC_DungeonPVPTargetRole, new { iRoleDBID = target.Id, iWorldID = target.WorldID, strAccountName = target.Acc.Name, emPVPType = pvpType });
			for (int h = 0; h < target.HeroLv.Length; h++)
				Send(c, ENUM_JSONPG_StoC_RoleSync_Hero, new { iHeroID = h + 1, iExp = 0, iLevel = target.HeroLv[h], iHP = 100, iMP = 100, emRoleType = PVPDungeon, iPVPGameObjID = m_NextId++ });
			foreach (int pos in target.Items.Keys) SyncItem(c, target, pos, 5);  // PVPTarget
			foreach (int pos in target.Pets.Keys) SyncPet(c, target, pos, PVPDungeon);
			Send(c, ENUM_JSONPG_StoC_SetPVPDungeonTime, new { PVPTime = 180, emPVPType = pvpType });
		}
		Send(c, ENUM_JSONPG_StoC_StoryModeDataFinish);
	}

	void FinishDungeon(Conn c, Role role)
	{
		Send(c, ENUM_JSONPG_StoC_DungeonReward, new { Money = 0, Exp = 0, PetExp = 0, ItemCount = 0, CardCount = 0 });
		Send(c, ENUM_JSONPG_StoC_DungeonReward_WeaponCard, new { CardDBFID = new int[0], CardLv = new int[0] });
		Send(c, ENUM_JSONPG_StoC_DungeonRewardExpPerRank, new { emGainType = 0 });
		Send(c, ENUM_JSONPG_StoC_DungeonReward_Done);
	}

	void FriendList(Conn c, int type, IEnumerable<string> names)
	{
		string[] list = names.ToArray();
		Send(c, ENUM_JSONPG_ChStoC_GameFriendList, new { emFriendType = type, size = list.Length, FriendAccountNameList = list });
	}
}
