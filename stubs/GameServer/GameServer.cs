// Plain stand-in for the game's servers: policy (accounts, sign-in, the server list), game and chat; WebServer.cs adds the web server.
// It listens on 127.0.0.1 on the config's ports, speaks ServerConnection's framing (UTF-8 JSON body + "\n\0"),
// and answers each request with the reply packets the client's handlers expect, filled from the request and
// from what this run has created. It keeps no game rules beyond what a reply needs, and nothing on disk.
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

public partial class GameServer
{
	const int Ok = 1;           // Success in every result enum of the protocol
	const int Own = 0, PVPDungeon = 1, RoleQuery = 2;   // ENUM_PVPRoleType
	const int MaxRoles = 4, MaxBag = 100;
	const int NewRoleAP = 60, NewRoleMoney = 1000;   // enough for the client's own checks before a dungeon or a shop
	const int EmptyDungeonMs = 1000;   // how long after entering a dungeon with nothing deployed it is cleared
	const int PVPSeconds = 180, PetPVPEndMs = 8000;   // a PVP fight's time limit (PVPTimeUp); the pause before a finished pet fight returns to the lobby
	const int PVPArena = 9001, PetPVPArena = 9002;    // the dungeons (Dungeon.txt) a role fight and a pet fight are played in
	const int FriendIDBase = 100000000;               // the code players type to find a friend has nine digits: this plus the role id
	static readonly byte[] End = { 0x0A, 0x00 };
	static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	class Card { public int Id, Lv = 1, Exp, Serial; public string Created; }
	class Item { public int Id, Count = 1, Lv = 1, Hero, Serial, Enchance; public string Created; public Card[] Slots = new Card[3]; }
	class Pet { public int Id, Lv = 1, Locked, Hero, Refresh = 1, StoneExp, StoneLv = 1, Evolution = 1; public int[] Last = new int[3], Sum = new int[3]; }   // Last, Sum: attack, focus, explosive
	class Dungeon { public int Class, Score, Times, Reward; }   // Reward: the main quest paid for it
	class Quest { public int Id, Count; public bool Finish; }
	/// <summary>One dungeon or PVP fight: the objects the client has to defeat and what it has reported.</summary>
	partial class Run { public int Id, Kills, Stage, MyWins, TargetWins, MyAlive, TargetAlive, PVPType = -1; public Role Target; public HashSet<int> Mobs = new HashSet<int>(); public DateTime Start = DateTime.UtcNow; public bool Done; public List<Item> Drops = new List<Item>(); }
	class Account { public int Id; public string Name, Key; public List<Role> Roles = new List<Role>(); }
	partial class Role
	{
		public int Id, ObjId, WorldID = 1, Hero = 1, AP = NewRoleAP, Money = NewRoleMoney, PVPWins, PVPPetPos = -1, Channel = 1;
		public int VIPLevel;   // only a GM command gives it
		public string Name, Talk = string.Empty; public Account Acc; public Run Run;
		public int[] HeroLv = { 1, 1 };
		public int[][] PetTeams = { new int[0], new int[0], new int[0], new int[0], new int[0], new int[0] };  // pet PVP: 0-2 attack, 3-5 defend
		public SortedDictionary<int, Item> Items = new SortedDictionary<int, Item>();
		public SortedDictionary<int, Card> Cards = new SortedDictionary<int, Card>();
		public SortedDictionary<int, Pet> Pets = new SortedDictionary<int, Pet>();
		public SortedDictionary<int, Dungeon> Dungeons = new SortedDictionary<int, Dungeon>();
		public SortedDictionary<int, Quest> Quests = new SortedDictionary<int, Quest>();
		public SortedDictionary<int, int> Settings = new SortedDictionary<int, int>();
		public DateTime[] FreeLotto = new DateTime[4];   // when each lotto's free draw comes back, by ENUM_ColdDownType
		public int[] PVPUsed = new int[2]; public DateTime PVPDay;   // role and pet PVP challenges used on PVPDay
		public HashSet<string> Friends = new HashSet<string>(), Applies = new HashSet<string>(), GiftsSent = new HashSet<string>(), GiftsIn = new HashSet<string>(), Claimed = new HashSet<string>();
	}
	class Conn { public TcpClient Tcp; public Stream S; public bool Policy, Chat; public Account Acc; public Role Role; }

	readonly List<TcpListener> m_Listeners = new List<TcpListener>();
	readonly List<Conn> m_Conns = new List<Conn>();
	readonly List<Account> m_Accounts = new List<Account>();
	readonly Dictionary<int, Action<Conn, JsonNode>> m_Handlers = new Dictionary<int, Action<Conn, JsonNode>>();
	readonly Random m_Rand = new Random();
	int m_NextId = 1;
	volatile bool m_Stopped;
	string m_Dbf;   // the game's data tables beside the config

	public string Version { get; private set; }
	public string GameHost { get; private set; }
	public int PolicyPort { get; private set; }
	public int GamePort { get; private set; }

	/// <summary>Args: [path of Project1Config.xml]; without it the nearest Resources/Project1Config.xml above the working or program folder.</summary>
	static void Main(string[] args)
	{
		string path = args.Length > 0 ? args[0] : FindConfig();
		if (path == null) { Console.Error.WriteLine("GameServer: no Resources/Project1Config.xml found; pass its path"); Environment.Exit(1); }
		GameServer server = Start(path);
		Console.WriteLine("GameServer: policy 127.0.0.1:" + server.PolicyPort + ", game and chat 127.0.0.1:" + server.GamePort + ", web 127.0.0.1:" + server.WebPort);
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

	/// <summary>
	/// Reads the client's config and listens on 127.0.0.1: the policy server on PolicyServer's Port, the game server
	/// on GameServer's Port. The game port serves the chat connection too; the client learns it from LoginChatServer.
	/// </summary>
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
		s.m_Dbf = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(configPath)), "Assetbundles", "DBF");
		s.Register();
		s.Listen(s.PolicyPort, true);
		s.Listen(s.GamePort, false);
		s.ListenWeb(root["WebServer"].GetAttribute("URL"));
		return s;
	}

	public void Stop()
	{
		m_Stopped = true;
		foreach (TcpListener l in m_Listeners) l.Stop();
		m_Web.Close();
		lock (m_Conns) foreach (Conn c in m_Conns.ToArray()) c.Tcp.Close();
	}

	void Listen(int port, bool policy)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, port);
		l.Start();
		m_Listeners.Add(l);
		new Thread(() =>
		{
			while (!m_Stopped)
			{
				TcpClient tcp;
				try { tcp = l.AcceptTcpClient(); } catch (Exception) { return; }
				Conn c = new Conn { Tcp = tcp, S = tcp.GetStream(), Policy = policy };
				lock (m_Conns) m_Conns.Add(c);
				new Thread(() => Serve(c)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	// Each message is its body followed by "\n\0"; a read may hold several messages or part of one.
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
					Handle(c, Encoding.UTF8.GetString(pending.GetRange(start, i - start).ToArray()));
					start = i + 2;
					i++;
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
		lock (this)
		{
			try
			{
				JsonNode req = JsonNode.Parse(body);
				int id = I(req, "PKID");
				Action<Conn, JsonNode> h;
				if (m_Handlers.TryGetValue(id, out h)) h(c, req);
				else Console.Error.WriteLine("GameServer: no reply for " + (PacketID)id + " " + body);
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
			{
				Console.Error.WriteLine("GameServer: bad packet " + body + ": " + e.Message);
			}
		}
	}

	void Send(Conn c, PacketID id, object fields = null)
	{
		JsonObject o = fields as JsonObject ?? (fields == null ? new JsonObject() : JsonSerializer.SerializeToNode(fields, Json).AsObject());
		o.Insert(0, "PKID", (int)id);
		byte[] packet = Encoding.UTF8.GetBytes(o.ToJsonString(Json) + "\n\0");
		lock (c)
		{
			try { c.S.Write(packet, 0, packet.Length); }
			catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
		}
	}

	static int I(JsonNode r, string k) { JsonNode v = r[k]; return v == null ? 0 : (int)v.GetValue<double>(); }
	static string S(JsonNode r, string k) { JsonNode v = r[k]; return v == null ? string.Empty : (string)v; }
	static int[] A(JsonNode r, string k) { JsonArray v = r[k] as JsonArray; return v == null ? new int[0] : v.Select(x => (int)x.GetValue<double>()).ToArray(); }
	static string Now() { return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture); }
	static string MD5(string s) { return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant(); }
	static int FreePos<T>(SortedDictionary<int, T> d) { int p = 0; while (d.ContainsKey(p)) p++; return p; }

	Account AccountOf(string name) { return m_Accounts.FirstOrDefault(a => a.Name == name); }
	IEnumerable<Role> Roles() { return m_Accounts.SelectMany(a => a.Roles); }
	Role RoleOf(int id) { return Roles().FirstOrDefault(r => r.Id == id); }
	Role RoleOfAccount(string name) { Account a = AccountOf(name); return a == null ? null : a.Roles.FirstOrDefault(); }
	Conn[] Conns(Func<Conn, bool> which) { lock (m_Conns) return m_Conns.Where(which).ToArray(); }
	Conn[] ChatConns() { return Conns(x => x.Chat && x.Role != null); }
	// Requests that come in on the chat connection but start game-server work are answered on the role's game connection.
	Conn GameConn(Conn c) { return Conns(x => !x.Chat && !x.Policy && x.Role == c.Role).FirstOrDefault() ?? c; }
	string AuthCode(Role role) { return MD5(role.Acc.Key + role.Id); }

	void On(PacketID id, Action<Conn, JsonNode> h) { m_Handlers[(int)id] = h; }
	void On(PacketID id, Action<Conn, Role, JsonNode> h) { m_Handlers[(int)id] = (c, r) => { if (c.Role != null) h(c, c.Role, r); }; }
	void Quiet(params PacketID[] ids) { foreach (PacketID id in ids) m_Handlers[(int)id] = (c, r) => { }; }

	void Register()
	{
		// ---- accounts, sign-in and the server list ----
		On(ENUM_JSONPG_CtoS_CreateAccount, (c, r) =>
		{
			string name = S(r, "AccontName"), key = S(r, "Password");
			if (name == "AUTO_CREATE")
			{
				// The client signs an auto-created account in with the password "1234".
				name = "Guest" + m_NextId;
				key = MD5(name + "1234");
			}
			int result = name.Length == 0 ? 2 : key.Length == 0 ? 4 : AccountOf(name) != null ? 3 : Ok;  // AccountError, PasswordError, AccountExist
			if (result == Ok) m_Accounts.Add(new Account { Id = m_NextId++, Name = name, Key = key });
			Send(c, ENUM_JSONPG_StoC_CreateAccountResult, new { emCreateAccountResult = result, AccountName = name });
		});
		// Policy: the world's game server. Game: the account and its roles.
		On(ENUM_JSONPG_CtoS_RequestLogin, (c, r) =>
		{
			Account a = AccountOf(S(r, "Account"));
			int result = a == null ? 2 : a.Key != S(r, "Password") ? 4 : Ok;  // AccountNotExist, PasswordError
			Send(c, ENUM_JSONPG_StoC_LoginResult, new { LoginResult = result });
			if (result != Ok) return;
			if (c.Policy)
			{
				Send(c, ENUM_JSONPG_StoC_GameServerInfo, new { Version, ServerName = "GameServer", WorldID = 1, IP = GameHost, Port = GamePort, AccountID = a.Name, SID = string.Empty });
				return;
			}
			c.Acc = a;
			Send(c, ENUM_JSONPG_StoC_AccountData, new { AccountID = a.Id, MaxRoleCount = MaxRoles, RoleSize = a.Roles.Count });
			foreach (Role role in a.Roles) Send(c, ENUM_JSONPG_StoC_RoleSampleData, new { role.WorldID, RoleDBID = role.Id, RoleName = role.Name });
		});
		On(ENUM_JSONPG_CtoS_GetServerNowTime, (c, r) => Send(c, ENUM_JSONPG_StoC_ServerNowTime, new { iNowTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() }));
		On(ENUM_JSONPG_CtoS_PingCheck, (c, r) => Send(c, ENUM_JSONPG_StoC_PingCheckBack, new { PingTime = r["PingTime"] == null ? 0 : r["PingTime"].GetValue<double>() }));
		Quiet(ENUM_JSONPG_CtoS_PingBack);

		// ---- roles ----
		On(ENUM_JSONPG_CtoS_CreateRole, (c, r) =>
		{
			if (c.Acc == null) return;
			string name = S(r, "RoleName");
			int result = name.Length == 0 ? 5 : Roles().Any(x => x.Name == name) ? 3 : c.Acc.Roles.Count >= MaxRoles ? 4 : Ok;  // RoleParamError, RoleNameExist, RoleFull
			Send(c, ENUM_JSONPG_StoC_CreateRoleResult, new { CreateRoleResult = result });
			if (result != Ok) return;
			Role created = new Role { Id = m_NextId++, Name = name, Acc = c.Acc };
			c.Acc.Roles.Add(created);
			// The client enters no dungeon with an empty hand, and nothing it can reach gives a first weapon: the new role's hero
			// holds the lowest-level weapon of its kind (Hero.txt WeaponType, Weapon.txt).
			JsonNode hero = Row("Hero", created.Hero);
			JsonNode weapon = hero == null ? null : Rows("Weapon").Where(w => I(w, "emWeaponType") == I(hero, "WeaponType")).OrderBy(w => I(w, "EquipLv")).FirstOrDefault();
			if (weapon != null) created.Items[0] = new Item { Id = I(weapon, "GUID"), Hero = created.Hero, Serial = m_NextId++, Created = Now() };
			// The client logs in with the first role once it holds as many role entries as RoleSize says.
			Send(c, ENUM_JSONPG_StoC_UpdateAccountData, new { AccountID = c.Acc.Id, MaxRoleCount = MaxRoles, RoleSize = c.Acc.Roles.Count });
			foreach (Role role in c.Acc.Roles) Send(c, ENUM_JSONPG_StoC_RoleSampleData, new { role.WorldID, RoleDBID = role.Id, RoleName = role.Name });
		});
		On(ENUM_JSONPG_CtoS_DeleteRole, (c, r) =>
		{
			Role role = c.Acc == null ? null : c.Acc.Roles.FirstOrDefault(x => x.Id == I(r, "RoleDBID"));
			if (role != null) c.Acc.Roles.Remove(role);
			Send(c, ENUM_JSONPG_StoC_DeleteRoleResult, new { DeleteRoleResult = role != null ? Ok : 3, RoleDBID = I(r, "RoleDBID") });  // RoleFail
			if (role != null) Send(c, ENUM_JSONPG_StoC_UpdateAccountData, new { AccountID = c.Acc.Id, MaxRoleCount = MaxRoles, RoleSize = c.Acc.Roles.Count });
		});
		On(ENUM_JSONPG_CtoS_LoginRole, (c, r) =>
		{
			Role role = c.Acc == null ? null : c.Acc.Roles.FirstOrDefault(x => x.Id == I(r, "RoleDBID"));
			Send(c, ENUM_JSONPG_StoC_LoginRoleResult, new { LoginRoleResult = role != null ? Ok : 3, iTimeDiff = (int)TimeZoneInfo.Local.BaseUtcOffset.TotalHours });  // RoleFail
			if (role == null) return;
			c.Role = role;
			role.ObjId = m_NextId++;
			role.Run = null;
			Send(c, ENUM_JSONPG_StoC_PlayerRoleGameObjID, new { PlayerRoleGameObjID = role.ObjId });
			SendGMCommands(c, role);
			SyncRole(c, role, Own);
			Send(c, ENUM_JSONPG_StoC_LoginChatServer, new { ChatServerIP = GameHost, Port = GamePort, AuthCode = AuthCode(role) });
		});
		// The chat connection logs in with the role's id and the code LoginChatServer gave.
		On(ENUM_JSONPG_CtoS_ChangeServerLogin, (c, r) =>
		{
			Role role = RoleOf(I(r, "RoleDBID"));
			int result = role == null ? 8 : role.Acc.Name != S(r, "AccountName") ? 6 : AuthCode(role) != S(r, "AuthCode") ? 2 : Ok;  // RoleNotExist, AccountNameError, AuthCodeError
			Send(c, ENUM_JSONPG_StoC_ChangeServerLoginResult, new { LoginResult = result });
			if (result != Ok) return;
			c.Role = role;
			c.Acc = role.Acc;
			c.Chat = true;
			Send(c, ENUM_JSONPG_ChStoC_ChannelInfo, new { ChannelNo = role.Channel, NowPlayerCount = ChatConns().Count(x => x.Role.Channel == role.Channel) });
		});
		On(ENUM_JSONPG_CtoS_ClientUpdateSetting, (c, role, r) => role.Settings[I(r, "Pos")] = I(r, "Value"));
		On(ENUM_JSONPG_CtoS_ClientUpdateChannelNo, (c, role, r) => role.Channel = I(r, "ChannelNo"));
		On(ENUM_JSONPG_CtoS_ClientSetSelectedHeroID, (c, role, r) => { role.Hero = I(r, "HeroID"); Value(c, ENUM_RoleSyncType.NowSelectedHeroID, role.Hero); });
		On(ENUM_JSONPG_CtoS_QueryRoleInfo, (c, role, r) => { Role other = Roles().FirstOrDefault(x => x.ObjId == I(r, "GameObjID")); if (other != null) SyncRole(c, other, RoleQuery); });
		On(ENUM_JSONPG_CtoS_GetRoleFullData, (c, role, r) => { Role other = RoleOf(I(r, "RoleDBID")); if (other != null) SyncRole(c, other, RoleQuery); });
		// The GM commands (GM.cs) are carried out for every account, as the client's test menu sends them; the GM accounts of the
		// server's setting get the command list at sign-in, which gives them the GM tool.
		// The role's refresh-event counters (challenges used and the like) are kept at none, and it holds no bank.
		Quiet(ENUM_JSONPG_CtoS_GetGameRefreshEvent, ENUM_JSONPG_CtoS_ItemBankApart);
		On(ENUM_JSONPG_CtoS_GMCommand, (c, role, r) => GMCommand(c, role, S(r, "CMCommand")));
		On(ENUM_JSONPG_CtoS_GMCommandLite, (c, role, r) => GMCommand(c, role, S(r, "cmd")));
		On(ENUM_JSONPG_CtoS_RequestBindOpenID, (c, r) => Send(c, ENUM_JSONPG_StoC_RequestBindOpenIDResult, new { emResult = 4 }));  // BindedError: no sign-in SDK answers here

		// ---- dungeons and PVP ----
		On(ENUM_JSONPG_CtoS_CreateDungeon, (c, role, r) => { CarryItems(c, role, A(r, "BuffItemIDs")); EnterDungeon(c, role, I(r, "DungeonDBFID"), null, -1); });
		On(ENUM_JSONPG_CtoS_BeginCompaign, (c, role, r) => BeginCompaign(c, role, I(r, "CompaignDBFID")));
		On(ENUM_JSONPG_CtoS_StoryMode_DelGameObjID, (c, role, r) =>
		{
			Run run = role.Run;
			if (run == null || run.Done || !run.Mobs.Remove(I(r, "GameObjID"))) return;
			run.Kills++;
			if (run.Target == null) MobKilled(c, role);
			// The dungeon's score is its kills, each with its combo (Dungeon.cs).
			if (run.Target == null) ComboKill(c, run, I(r, "GameObjID"));
			if (run.Mobs.Count == 0) FinishDungeon(c, role, true);
		});
		On(ENUM_JSONPG_CtoS_StoryMode_PlayerDead, (c, role, r) => { if (role.Run != null && role.Run.Target != null && !role.Run.Done) FinishDungeon(c, role, false); });
		On(ENUM_JSONPG_CtoS_PlayerRequestRevive, (c, role, r) => Revive(c, role, I(r, "emReviveType")));
		On(ENUM_JSONPG_CtoS_PlayerContinueDungeon, (c, role, r) => Send(c, ENUM_JSONPG_StoC_PlayerContinueDungeonResult, new { iResult = I(r, "bContinue") }));
		On(ENUM_JSONPG_CtoS_RequestCalDungeonReward, (c, role, r) => { if (role.Run != null) SendReward(c, role, role.Run); });
		On(ENUM_JSONPG_CtoS_RequestDungeonRewardGainExp, (c, role, r) => RewardGainExp(c, role));
		// The cleared dungeon's drops go to the reward screen (ENUM_ItemBagType.DungeonReward, ItemPos = the drop's index); the ones picked there reach the bag.
		On(ENUM_JSONPG_CtoS_RequestCalDungeonRewardForRealDropItem, (c, role, r) =>
		{
			for (int i = 0; role.Run != null && i < role.Run.Drops.Count; i++) SyncItem(c, role, i, 4, false, role.Run.Drops[i]);
			Send(c, ENUM_JSONPG_StoC_DungeonReward_RealDropItem_Done);
		});
		On(ENUM_JSONPG_CtoS_GetDungeonReward, (c, role, r) =>
		{
			List<Item> drops = role.Run != null ? role.Run.Drops : new List<Item>();
			foreach (int i in A(r, "ItemPos").Distinct().Where(i => i >= 0 && i < drops.Count)) if (role.Items.Count < MaxBag) GiveItem(c, role, drops[i].Id, drops[i].Count);
			drops.Clear();
			Send(c, ENUM_JSONPG_StoC_GetDungeonRewardDown);
		});
		On(ENUM_JSONPG_CtoS_BackToGameServer, (c, role, r) => BackToLobby(c, role));
		On(ENUM_JSONPG_CtoS_UnlockEliteDungeon, (c, role, r) => { if (!role.Dungeons.ContainsKey(I(r, "DungeonDBFID"))) role.Dungeons[I(r, "DungeonDBFID")] = new Dungeon(); SyncDungeon(c, role, I(r, "DungeonDBFID")); });
		On(ENUM_JSONPG_CtoS_ResetEliteDungeonConqureTimes, (c, role, r) => { Dungeon d; if (role.Dungeons.TryGetValue(I(r, "DungeonDBFID"), out d)) { d.Times = 0; SyncDungeon(c, role, I(r, "DungeonDBFID")); } });
		Quiet(ENUM_JSONPG_CtoS_RunDungeon, ENUM_JSONPG_CtoS_PlayerCastSkill, ENUM_JSONPG_CtoS_StoryMode_PlayerHeroDead,
			ENUM_JSONPG_CtoS_CastMagic, ENUM_JSONPG_CtoS_CancelCastMagic, ENUM_JSONPG_CtoS_UpdateCastMagic, ENUM_JSONPG_CtoS_RoleDataSetPosition, ENUM_JSONPG_CtoS_CastWeaponStoneSkill, ENUM_JSONPG_CtoS_GameRatingFinish);
		// ENUM_RolePVPData_GameSystem tells the client which screen asked: 0 PickupPVPTarget, 1 PVPRank, 2 QueryByAccountName,
		// 3 QueryByFriendID, 4 HelpRole, 5 Self, 6 PetPVPRank, 7 PickupPetPVPTarget.
		On(ENUM_JSONPG_CtoChS_RequestRolePVPData, (c, role, r) => { Role other = RoleOf(I(r, "RoleDBID")); if (other != null) PVPData(c, other, other == role ? 5 : 2, 0); });
		On(ENUM_JSONPG_CtoChS_QueryRolePVPDataByAccountName, (c, role, r) =>
		{
			JsonArray names = r["AccountName"] as JsonArray;
			if (names != null) foreach (JsonNode n in names) { Role other = RoleOfAccount((string)n); if (other != null) PVPData(c, other, 2, 0); }
		});
		On(ENUM_JSONPG_CtoChS_GetPVPRank, (c, role, r) => PVPRankPage(c, role, I(r, "emPVPType"), I(r, "PageNo")));
		On(ENUM_JSONPG_CtoChS_PickupPVPTarget, (c, role, r) =>
		{
			Role t = PickTarget(role, I(r, "emPVPType"));
			if (t != null) PVPData(c, t, I(r, "emPVPType") == 1 ? 7 : 0, 0);
		});
		On(ENUM_JSONPG_CtoChS_StartPVP, (c, role, r) =>
		{
			Role t = RoleOf(I(r, "TargetRoleDBID"));
			if (t == null) return;
			SyncPVPCounts(GameConn(c), role, I(r, "PracticeMode") == 0 ? I(r, "emPVPType") : -1);   // practice with a friend uses none
			EnterDungeon(GameConn(c), role, I(r, "emPVPType") == 1 ? PetPVPArena : PVPArena, t, I(r, "emPVPType"), I(r, "PracticeMode") == 0);
		});
		// Practice fights the role's own copy.
		On(ENUM_JSONPG_CtoS_StartPVPPractice, (c, role, r) => EnterDungeon(c, role, PVPArena, role, 0));
		Quiet(ENUM_JSONPG_CtoS_RequestChangePVPTarget);
		On(ENUM_JSONPG_CtoChS_GetPVPRankReward, (c, role, r) => PVPRankReward(c, role));
		// Pet PVP: round n is the player's attack team n against the opponent's defend team n; a round ends when one
		// side has no pet left (Target 0 is one of the player's pets), and the fight when one side has two rounds; the
		// client then waits for the server to send it back, which comes after its end effects have had time to play.
		On(ENUM_JSONPG_CtoS_PetPVP_PetDead, (c, role, r) =>
		{
			Run run = role.Run;
			if (run == null || run.Done || run.PVPType != 1) return;
			// A pet of the round's own teams only: one that falls after its round has ended does not count for the next.
			if (!(I(r, "Target") == 0 ? role.PetTeams[run.Stage] : run.Target.PetTeams[3 + run.Stage]).Contains(I(r, "PetPos"))) return;
			if (I(r, "Target") == 0) run.MyAlive--; else run.TargetAlive--;
			if (run.MyAlive <= 0 || run.TargetAlive <= 0) EndRound(c, role, run, I(r, "Target") != 0);
		});
		On(ENUM_JSONPG_CtoS_SetPetPVPTeam, (c, role, r) =>
		{
			int pos = I(r, "TeamPos");
			if (pos < 0 || pos >= role.PetTeams.Length) return;
			role.PetTeams[pos] = A(r, "PetPos");
			SyncPetTeam(c, role, pos, Own);
		});

		// ---- items and stones ----
		On(ENUM_JSONPG_CtoS_ItemExchange, (c, role, r) => MoveItem(c, role, I(r, "PosFrom"), I(r, "PosTo")));
		On(ENUM_JSONPG_CtoS_EquipExchange, (c, role, r) => MoveItem(c, role, I(r, "PosFrom"), I(r, "PosTo")));
		On(ENUM_JSONPG_CtoS_ItemBodyApart, (c, role, r) =>
		{
			Item it;
			int n = I(r, "Count"), from = I(r, "PosFrom"), to = I(r, "PosTo");
			if (!role.Items.TryGetValue(from, out it) || n <= 0 || n >= it.Count || role.Items.ContainsKey(to)) return;
			it.Count -= n;
			role.Items[to] = new Item { Id = it.Id, Count = n, Serial = m_NextId++, Created = Now() };
			SyncItem(c, role, from);
			SyncItem(c, role, to);
		});
		On(ENUM_JSONPG_CtoS_DeleteItemBody, (c, role, r) => { role.Items.Remove(I(r, "ItemBodyPos")); SyncItem(c, role, I(r, "ItemBodyPos")); });
		On(ENUM_JSONPG_CtoS_Store_SellBackpackItem, (c, role, r) => Sell(c, role, A(r, "ItemBodyPos")));
		On(ENUM_JSONPG_CtoS_EquipItem, (c, role, r) => Equip(c, role, I(r, "ItemPos"), I(r, "HeroID"), I(r, "ChangeWeaponCard") == 1));
		On(ENUM_JSONPG_CtoS_ItemEnchance, (c, role, r) => Send(c, ENUM_JSONPG_StoC_ItemEnchanceResult, new { Result = Enchance(c, role, I(r, "ItemPos")) }));
		On(ENUM_JSONPG_CtoS_UseItemByDBFID, (c, role, r) => UseItem(c, role, I(r, "ItemDBFID")));
		// Drops and healing balls come from the server; this one deploys none, so there is nothing to pick up.
		On(ENUM_JSONPG_CtoS_PickUpItem, (c, role, r) => Send(c, ENUM_JSONPG_StoC_PickUpItemResult, new { PickUpResult = 0 }));
		Quiet(ENUM_JSONPG_CtoS_StoryMode_GetHealing);
		// Stones (weapon cards). OpType 0 sets a stone from the stone bag into the weapon's slot, 1 merges the stones into
		// the slot's stone (Merge), 2 takes the slot's stone back to the bag.
		On(ENUM_JSONPG_CtoS_EquipCardToWeapon, (c, role, r) =>
		{
			Item it;
			int slot = I(r, "WeaponCardPos"), op = I(r, "OpType");
			int[] bag = A(r, "WeaponBagPos");
			if (!role.Items.TryGetValue(I(r, "ItemBodyPos"), out it) || slot < 0 || slot >= it.Slots.Length) return;
			if (op == 2)
			{
				if (it.Slots[slot] == null) return;
				int pos = bag.Length > 0 && !role.Cards.ContainsKey(bag[0]) ? bag[0] : FreePos(role.Cards);
				role.Cards[pos] = it.Slots[slot];
				it.Slots[slot] = null;
				SyncCard(c, role, pos, false);
			}
			else
			{
				foreach (int pos in bag)
				{
					Card card;
					if (!role.Cards.TryGetValue(pos, out card)) continue;
					role.Cards.Remove(pos);
					if (op == 1 && it.Slots[slot] != null) Merge(it.Slots[slot], card);
					else it.Slots[slot] = card;
					SyncCard(c, role, pos, false);
				}
			}
			SyncItem(c, role, I(r, "ItemBodyPos"));
		});
		On(ENUM_JSONPG_CtoS_MergerWeaponCard, (c, role, r) =>
		{
			Card target;
			if (!role.Cards.TryGetValue(I(r, "TargetCardPos"), out target)) return;
			foreach (int pos in A(r, "FromCardPos"))
			{
				Card from;
				if (pos != I(r, "TargetCardPos") && role.Cards.TryGetValue(pos, out from) && role.Cards.Remove(pos)) { Merge(target, from); SyncCard(c, role, pos, false); }
			}
			SyncCard(c, role, I(r, "TargetCardPos"), false);
		});

		// ---- lotto: the drawn ids are picked from the lotto's pool (LottoPool, Store.cs) ----
		On(ENUM_JSONPG_CtoS_WeaponCardLotto, (c, role, r) =>
		{
			List<int> ids = new List<int>();
			int[] stones = LottoPaid(c, role, r, false) ? LottoPool(c, role, r, false) : new int[0];
			for (int i = 0; stones.Length > 0 && i < Math.Max(1, I(r, "LottoCount")) && role.Cards.Count < MaxBag; i++)
			{
				int pos = FreePos(role.Cards);
				role.Cards[pos] = new Card { Id = stones[m_Rand.Next(stones.Length)], Serial = m_NextId++, Created = Now() };
				ids.Add(role.Cards[pos].Id);
				SyncCard(c, role, pos, true);
			}
			Send(c, ENUM_JSONPG_StoC_WeaponCardLottoResult, new { WeaponCardIDs = ids.ToArray() });
		});
		On(ENUM_JSONPG_CtoS_PetLotto, (c, role, r) =>
		{
			List<int> ids = new List<int>();
			int[] pets = LottoPaid(c, role, r, true) ? LottoPool(c, role, r, true) : new int[0];
			for (int i = 0; pets.Length > 0 && i < Math.Max(1, I(r, "LottoCount")) && role.Pets.Count < MaxBag; i++)
			{
				int pos = FreePos(role.Pets);
				role.Pets[pos] = new Pet { Id = pets[m_Rand.Next(pets.Length)] };
				ids.Add(role.Pets[pos].Id);
				Send(c, ENUM_JSONPG_StoC_AddNewPet, new { PetID = role.Pets[pos].Id, emType = 6, FromID = 0 });  // ENUM_PetLogType.Lotto
				SyncPet(c, role, pos, Own);
			}
			Send(c, ENUM_JSONPG_StoC_PetLottoResult, new { PetIDs = ids.ToArray() });
		});

		// ---- pets ----
		On(ENUM_JSONPG_CtoS_SetUsedPetState, (c, role, r) => { Pet p; if (role.Pets.TryGetValue(I(r, "iPetPos"), out p)) { p.Hero = I(r, "iHeroID"); SyncPet(c, role, I(r, "iPetPos"), Own); } });
		On(ENUM_JSONPG_CtoS_PetLockState, (c, role, r) => { Pet p; if (role.Pets.TryGetValue(I(r, "PetPos"), out p)) { p.Locked = I(r, "bLockState"); SyncPet(c, role, I(r, "PetPos"), Own); } });
		On(ENUM_JSONPG_CtoS_DelPet, (c, role, r) => { role.Pets.Remove(I(r, "PetPos")); SyncPet(c, role, I(r, "PetPos"), Own); });
		On(ENUM_JSONPG_CtoS_PetMerger, (c, role, r) =>
		{
			Pet p;
			if (!role.Pets.TryGetValue(I(r, "PetPos"), out p)) return;
			foreach (int pos in A(r, "SourcePetPos"))
			{
				Pet from;
				if (pos != I(r, "PetPos") && role.Pets.TryGetValue(pos, out from) && role.Pets.Remove(pos)) { MergePet(p, from); SyncPet(c, role, pos, Own); }
			}
			SyncPet(c, role, I(r, "PetPos"), Own);
		});
		On(ENUM_JSONPG_CtoS_RefreshPetAttr, (c, role, r) => { RefreshPetAttr(c, role, I(r, "iPetPos"), new[] { I(r, "Attack"), I(r, "Focus"), I(r, "Explosive") }); SyncPet(c, role, I(r, "iPetPos"), Own); });
		On(ENUM_JSONPG_CtoS_PetAttrStrengthen, (c, role, r) => { StrengthenPet(role, I(r, "PetPos")); SyncPet(c, role, I(r, "PetPos"), Own); });
		On(ENUM_JSONPG_CtoS_SetPVPPetPos, (c, role, r) =>
		{
			role.PVPPetPos = I(r, "iPetPos");
			Value(c, ENUM_RoleSyncType.PVPPetPos, role.PVPPetPos);
			// Friends on line see the helper pet at once, as their friend list's PVP data (QueryByAccountName).
			foreach (Role f in role.Friends.Select(RoleOfAccount).Where(f => f != null)) ToChat(f, x => PVPData(x, role, 2, 0));
		});

		// ---- store and payment: goods (Store.txt, emStoreItemType NormalItem) are bought, all or none, with game money
		// (emMoneyType NormalMoney, MoneyCost) or gems (ItemMallMoney, ItemMallCost); nothing is ever paid in (Store.cs) ----
		On(ENUM_JSONPG_CtoS_Store_GetStoreItemList, (c, role, r) => Send(c, ENUM_JSONPG_StoC_Store_AllStoreItemList, new { StoreItemIDs = new int[0], StoreItemBuyCount = new int[0] }));
		On(ENUM_JSONPG_CtoS_Store_BuyItem, (c, role, r) =>
		{
			int[] ids = A(r, "StoreItemDBFID");
			JsonNode[] goods = ids.Select(id => Row("Store", id)).ToArray();
			int money = I(r, "emMoneyType");
			string price = money == 1 ? "ItemMallCost" : "MoneyCost";
			bool ok = ids.Length > 0 && (money == 0 || money == 1) && goods.All(g => g != null && I(g, "emStoreItemType") == 1 && I(g, price) > 0)
				&& role.Items.Count + goods.Length <= MaxBag && Pay(c, role, money, goods.Sum(g => I(g, price)));
			if (ok)
			{
				foreach (JsonNode g in goods) GiveItem(c, role, I(g, "ItemID"), I(g, "BuyCount"));
			}
			foreach (int id in ids) Send(c, ENUM_JSONPG_StoC_Store_BuyItemDone, new { StoreItemDBFID = id, Success = ok ? Ok : 0 });
		});
		On(ENUM_JSONPG_CtoS_Store_RedeemDataRequest, (c, role, r) => Send(c, ENUM_JSONPG_StoC_Store_RedeemDataUpdateFlag));
		On(ENUM_JSONPG_CtoS_Store_RedeemItem, (c, role, r) => Send(c, ENUM_JSONPG_StoC_Store_RedeemDataUpdateFlag));
		On(ENUM_JSONPG_CtoS_CheckPurchase, (c, role, r) => Value(c, ENUM_RoleSyncType.ItemMallMoney, role.Gems));
		On(ENUM_JSONPG_CtoS_UseItemMallMoney, (c, role, r) => UseItemMallMoney(c, role, r));

		// ---- quests and rewards: a claim is granted once (-1 marks a refused one); quests' claims are in Store.cs ----
		// An achievement or event quest at QuestPos pays its gift box once its count reaches the Quest row's AchievementCount.
		On(ENUM_JSONPG_CtoS_GetAchievementReward, (c, role, r) =>
		{
			Quest q;
			JsonNode row = role.Quests.TryGetValue(I(r, "QuestPos"), out q) && !q.Finish ? Row("Quest", q.Id) : null;
			bool ok = row != null && q.Count >= I(row, "AchievementCount") && GiveGiftBox(c, role, I(row, "RewardGiftBoxID"));
			if (ok) { q.Finish = true; SyncQuest(c, role, I(r, "QuestPos")); }
			Send(c, ENUM_JSONPG_StoC_GetAchievementRewardFinish, new { QuestID = ok ? q.Id : -1 });
		});
		On(ENUM_JSONPG_CtoS_GetStoneBookReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetStoneBookRewardResult, new { GroupID = I(r, "GroupID"), GiftboxID = Claim(role, "stonebook", I(r, "GroupID")) ? 0 : -1 }));
		On(ENUM_JSONPG_CtoS_GetPetBookReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetPetBookRewardResult, new { GroupID = I(r, "GroupID"), GiftboxID = Claim(role, "petbook", I(r, "GroupID")) ? 0 : -1 }));
		// The month card and the daily top-up treasure pay out what was bought, and nothing was.
		On(ENUM_JSONPG_CtoS_GetItemMallCardReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_GetItemMallCardRewardResult, new { emType = I(r, "emType"), GetIncome = 0 }));
		On(ENUM_JSONPG_CtoS_CheckAccountReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_AccountReward, new { RewardCount = 0 }));
		On(ENUM_JSONPG_CtoS_ReceiveAccountReward, (c, role, r) => Send(c, ENUM_JSONPG_StoC_ReceiveAccountReward_Result, new { RewardID = I(r, "RewardID"), Result = 4 }));  // RewardNotExist

		// ---- chat ----
		On(ENUM_JSONPG_CtoChS_GetChannelState, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_ChannelState, new { ChannelNo = role.Channel, emState = 0 }));  // Green
		On(ENUM_JSONPG_CtoChS_ChangeChannel, (c, role, r) =>
		{
			int no = I(r, "ChannelNo");
			int result = no == role.Channel ? 2 : no <= 0 ? 1 : 0;  // AlreadyIn, NotExit; 0 (Null) for a change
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

		// ---- friends, by account name ----
		On(ENUM_JSONPG_CtoChS_RequestGameFriendData, (c, role, r) => FriendList(c, 1, role.Friends));  // ENUM_FriendType.Game
		On(ENUM_JSONPG_CtoChS_RequestGameFriendApplyData, (c, role, r) => FriendList(c, 4, role.Applies));  // Apply
		On(ENUM_JSONPG_CtoChS_RequestFBFriendData, (c, role, r) => FriendList(c, 10, new string[0]));  // Facebook: no sign-in SDK here
		Quiet(ENUM_JSONPG_CtoChS_AddFBFriendData);
		On(ENUM_JSONPG_CtoChS_GetHelpRoleList, (c, role, r) =>
		{
			// Players who are not yet friends, with a pet to lend (the client lists its friends' pets itself and offers to befriend a helper).
			int pos = 0;
			foreach (Role f in Roles().Where(x => x != role && !role.Friends.Contains(x.Acc.Name) && HasPVPPet(x)).Take(3)) PVPData(c, f, 4, pos++);
		});
		On(ENUM_JSONPG_CtoChS_QueryFriendExist, (c, role, r) =>
		{
			Role f = RoleOf(I(r, "FriendID") - FriendIDBase);
			Send(c, ENUM_JSONPG_ChStoC_QueryFriendExistResult, new { FriendID = I(r, "FriendID"), Result = f != null ? Ok : 0 });
			if (f != null) PVPData(c, f, 3, 0);
		});
		On(ENUM_JSONPG_CtoChS_ApplyToBeAFriend, (c, role, r) =>
		{
			string name = S(r, "AccountName");
			Role t = RoleOfAccount(name);
			int result = t == null ? 3 : t == role ? 9 : role.Friends.Contains(name) ? 8 : t.Applies.Contains(role.Acc.Name) ? 7 : Ok;  // TargetNotExist, TargetIsSelf, HavsBeenFriend, AlreadyInApplyList
			if (result == Ok) { t.Applies.Add(role.Acc.Name); ToChat(t, x => FriendList(x, 4, new[] { role.Acc.Name })); }  // the target sees it at once
			Send(c, ENUM_JSONPG_ChStoC_ApplyToBeAFriendResult, new { AccountName = name, Result = result });
		});
		On(ENUM_JSONPG_CtoChS_AggreeBeAFriend, (c, role, r) =>
		{
			string name = S(r, "AccountName");
			Role t = RoleOfAccount(name);
			int result = t == null ? 3 : role.Friends.Contains(name) ? 6 : !role.Applies.Contains(name) ? 7 : Ok;  // TargetNotExist, HavsBeenFriend, NotInApplyList
			if (result == Ok) { role.Applies.Remove(name); role.Friends.Add(name); t.Friends.Add(role.Acc.Name); }
			Send(c, ENUM_JSONPG_ChStoC_AggreeBeAFriendResult, new { AccountName = name, Result = result });
			if (result == Ok) { FriendList(c, 1, new[] { name }); ToChat(t, x => FriendList(x, 1, new[] { role.Acc.Name })); }  // both game friend lists gain the other
		});
		On(ENUM_JSONPG_CtoChS_DelApplyToBeAFriend, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_DelApplyToBeAFriendResult, new { AccountName = S(r, "AccountName"), Result = role.Applies.Remove(S(r, "AccountName")) ? Ok : 0 }));
		On(ENUM_JSONPG_CtoChS_DelGameFriend, (c, role, r) =>
		{
			string name = S(r, "AccountName");
			Role t = RoleOfAccount(name);
			if (t != null && t.Friends.Remove(role.Acc.Name)) ToChat(t, x => Send(x, ENUM_JSONPG_ChStoC_DelGameFriendResult, new { AccountName = role.Acc.Name, Result = Ok }));
			Send(c, ENUM_JSONPG_ChStoC_DelGameFriendResult, new { AccountName = name, Result = role.Friends.Remove(name) ? Ok : 0 });
		});
		// A gift from a friend is one AP.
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
			if (ok) { role.AP++; Value(GameConn(c), ENUM_RoleSyncType.AP, role.AP); }
			Send(c, ENUM_JSONPG_ChStoC_ReceiveGiftFromFriendResult, new { AccountName = name, Result = ok ? Ok : 7, SendBackResult = 0 });  // GiftNotExist
		});
		On(ENUM_JSONPG_CtoChS_GetHaveSendGiftList, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_SendHaveSendGiftList, new { AccountName = role.GiftsSent.ToArray() }));
		On(ENUM_JSONPG_CtoChS_GetMyGiftList, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_SendMyGiftList, new { AccountName = role.GiftsIn.ToArray() }));
		On(ENUM_JSONPG_CtoChS_RequestFriendPet, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_RequestFriendPetResult, new { result = role.Friends.Contains(S(r, "AccountName")) && HasPVPPet(RoleOfAccount(S(r, "AccountName"))) ? Ok : 0, AccountName = S(r, "AccountName") }));
		On(ENUM_JSONPG_CtoChS_RequestAssertFriendPetList, (c, role, r) => Send(c, ENUM_JSONPG_ChStoC_AssertedFriendPetList, new { AccountName = PetsUsed(role).ToArray() }));
		On(ENUM_JSONPG_CtoChS_SetUseFriendPet, (c, role, r) => { if (I(r, "HelperFriend") == 0 && role.Friends.Contains(S(r, "AccountName"))) PetsUsed(role).Add(S(r, "AccountName")); });
		On(ENUM_JSONPG_CtoChS_SetFriendTalk, (c, role, r) => role.Talk = S(r, "strTalk"));
		RegisterDungeon();
		RegisterItems();
		RegisterStore();
		RegisterPets();
		RegisterPetTraining();
	}

	// A lotto draw's payment. A free single draw (bFree) is taken when the lotto's free time has come (ENUM_ColdDownType by lotto
	// and money) and sets the next one (VIPSetting.txt Lotto_FreeTime at the role's VIP level 0); else the draw costs the client's
	// Lotto_Cost row (VIPSetting.txt: 1-2 stone by fame, 3-4 stone by gems, 5-6 pet by fame, 7-8 pet by gems, one draw then ten)
	// in fame or gems, taken when the role has that much and refused else.
	bool LottoPaid(Conn c, Role role, JsonNode r, bool pet)
	{
		bool fame = I(r, "emMoneyType") == 4, one = I(r, "LottoCount") == 1;  // ENUM_MoneyType.Fame
		int type = (pet ? 2 : 0) + (fame ? 1 : 0);
		if (I(r, "bFree") == 1 && one && role.FreeLotto[type] <= DateTime.UtcNow)
		{
			role.FreeLotto[type] = DateTime.UtcNow.AddSeconds(I(Row("VIPSetting", 301) ?? new JsonObject(), "VIP0"));
			SyncColdDown(c, role, type);
			return true;
		}
		return Pay(c, role, fame ? 4 : 1, I(Row("VIPSetting", 302) ?? new JsonObject(), "VIP" + ((pet ? 4 : 0) + (fame ? 0 : 2) + (one ? 1 : 2))));
	}

	void SyncColdDown(Conn c, Role role, int type)
	{
		Send(c, ENUM_JSONPG_StoC_RoleSyncColdDown, new { Pos = type, emType = type, DeadlineTime = (int)Math.Max(0, Math.Ceiling((role.FreeLotto[type] - DateTime.UtcNow).TotalSeconds)), ParamID = 0 });
	}

	static bool Claim(Role role, string kind, int id) { return role.Claimed.Add(kind + " " + id); }

	void GMCommand(Conn c, Role role, string cmd)
	{
		string[] a = cmd.TrimStart('/').Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int n;
		if (a.Length == 2 && a[0] == "giveitem" && int.TryParse(a[1], out n) && role.Items.Count < MaxBag)
		{
			int pos = FreePos(role.Items);
			role.Items[pos] = new Item { Id = n, Serial = m_NextId++, Created = Now() };
			SyncItem(c, role, pos, 1, true);
		}
		else if (a.Length == 4 && a[0] == "setherovalue" && a[2] == "lv" && int.TryParse(a[1], out n) && n >= 1 && n <= role.HeroLv.Length && int.TryParse(a[3], out int lv))
		{
			role.HeroLv[n - 1] = lv;
			HeroExp(role)[n - 1] = I(Row("LevelUp", n * 1000 + lv) ?? new JsonObject(), "iMaxExp");   // the running total where the level begins
			Send(c, ENUM_JSONPG_StoC_RoleSync_Hero_Value, new { emHeroSyncType = 1, HeroID = n, IntValue = lv });  // ENUM_HeroSyncType.Lv
			Send(c, ENUM_JSONPG_StoC_RoleSync_Hero_Value, new { emHeroSyncType = 2, HeroID = n, IntValue = HeroExp(role)[n - 1] });  // Exp
		}
		else if (a.Length == 2 && a[0] == "givepet" && int.TryParse(a[1], out n) && role.Pets.Count < MaxBag)
		{
			int pos = FreePos(role.Pets);
			role.Pets[pos] = new Pet { Id = n };
			Send(c, ENUM_JSONPG_StoC_AddNewPet, new { PetID = n, emType = 1, FromID = 0 });  // ENUM_PetLogType.GmGive
			SyncPet(c, role, pos, Own);
		}
		else if (a.Length == 2 && a[0] == "givestone" && int.TryParse(a[1], out n) && role.Cards.Count < MaxBag)
		{
			int pos = FreePos(role.Cards);
			role.Cards[pos] = new Card { Id = n, Serial = m_NextId++, Created = Now() };
			SyncCard(c, role, pos, true);
		}
		else if (a.Length == 3 && a[0] == "setquest" && int.TryParse(a[1], out n) && int.TryParse(a[2], out int count))
		{
			int pos = role.Quests.Where(q => q.Value.Id == n).Select(q => q.Key).DefaultIfEmpty(FreePos(role.Quests)).First();
			if (!role.Quests.ContainsKey(pos)) role.Quests[pos] = new Quest { Id = n };
			role.Quests[pos].Count = count;
			SyncQuest(c, role, pos);
		}
		else if (a.Length == 2 && a[0] == "setdungeondata" && int.TryParse(a[1], out n))
		{
			// Every story stage (Dungeon.txt Main 0 or Elite 1) up to the id gets its record, as the GM item's 開啟關卡 sends 1399, the
			// last id of chapter 13 (a stage's chapter is its id / 100), to open them all.
			foreach (int id in Rows("Dungeon").Where(d => I(d, "emDungeonType") <= 1 && I(d, "GUID") <= n).Select(d => I(d, "GUID")).OrderBy(id => id))
			{
				if (!role.Dungeons.ContainsKey(id)) role.Dungeons[id] = new Dungeon();
				SyncDungeon(c, role, id);
			}
		}
		else if (!StoreGMCommand(c, role, a) && !MoreGMCommand(c, role, a)) GMRefuse(c, role, cmd);
	}

	void Value(Conn c, ENUM_RoleSyncType type, int value) { Send(c, ENUM_JSONPG_StoC_RoleSync_Value, new { emType = (int)type, IntValue = value, FloatValue = 0 }); }

	/// <summary>The role's state as the lobby reads it; for RoleQuery another player's, for the role viewer.</summary>
	void SyncRole(Conn c, Role role, int roleType)
	{
		if (roleType == Own)
			Send(c, ENUM_JSONPG_StoC_RoleSync_BaseRoleData, new { RoleName = role.Name, NowSelectedHeroID = role.Hero, role.AP, SP = 0, MaxItemBody = MaxBag, MaxWeaponCard = MaxBag, MaxPet = MaxBag,
				BodyMoney = role.Money, ItemMallMoneyGift = 0, ItemMallMoney = role.Gems, ItemMallMoneySum = 0, role.VIPLevel, GMVIPLevel = 0, PVPScore = role.PVPWins, role.Fame, role.PVPPetPos });
		SyncHeroes(c, role, roleType);
		foreach (int pos in role.Items.Keys) SyncItem(c, role, pos, roleType == Own ? 1 : 3);  // ENUM_ItemBagType.Body, OtherRoleEquip
		foreach (int pos in role.Pets.Keys) SyncPet(c, role, pos, roleType);
		for (int t = 0; t < role.PetTeams.Length; t++) SyncPetTeam(c, role, t, roleType);
		if (roleType == Own)
		{
			foreach (int pos in role.Cards.Keys) SyncCard(c, role, pos, false);
			foreach (int id in role.Dungeons.Keys) SyncDungeon(c, role, id);
			foreach (int pos in role.Quests.Keys) SyncQuest(c, role, pos);
			for (int t = 0; t < role.FreeLotto.Length; t++) SyncColdDown(c, role, t);
			SyncPVPCounts(c, role, -1);
			SyncStore(c, role);
			SyncBooks(c, role);
			SyncPetTrainings(c, role);
			int size = role.Settings.Count == 0 ? 0 : role.Settings.Keys.Max() + 1;
			Send(c, ENUM_JSONPG_StoC_RoleSync_ClientSetting, new { ClientSetting = Enumerable.Range(0, size).Select(i => role.Settings.GetValueOrDefault(i)).ToArray() });
		}
		Send(c, ENUM_JSONPG_StoC_RoleSync_Done, new { emRoleType = roleType, GameObjID = role.ObjId });
	}

	// The day's PVP counts the client subtracts from its daily maximum (ENUM_GameRefreshEvent PVPChallengeCount 0, PVPRefreshCount 1,
	// PetPVPChallengeCount 16, PetPVPRefreshCount 17): the challenges used today, counting one more of pvpType (0 role, 1 pet) when one starts,
	// and the paid refreshes (PVPRefresh).
	void SyncPVPCounts(Conn c, Role role, int pvpType)
	{
		if (role.PVPDay != DateTime.Today) { role.PVPDay = DateTime.Today; role.PVPUsed = new int[2]; role.PVPRefreshed = new int[2]; }
		if (pvpType == 0 || pvpType == 1) role.PVPUsed[pvpType]++;
		foreach (int ev in new[] { 0, 1, 16, 17 })
			Send(c, ENUM_JSONPG_StoC_RoleSyncGameRefreshEvent, new { Pos = ev, emType = ev, ParamID = 0, ParamCount = ev == 0 ? role.PVPUsed[0] : ev == 1 ? role.PVPRefreshed[0] : ev == 16 ? role.PVPUsed[1] : role.PVPRefreshed[1] });
	}

	List<int> SyncHeroes(Conn c, Role role, int roleType)
	{
		List<int> objIds = new List<int>();
		for (int h = 0; h < role.HeroLv.Length; h++)
		{
			int obj = roleType == PVPDungeon ? m_NextId++ : -1;
			objIds.Add(obj);
			Send(c, ENUM_JSONPG_StoC_RoleSync_Hero, new { iHeroID = h + 1, iExp = HeroExp(role)[h], iLevel = role.HeroLv[h], iHP = 0, iMP = 0, emRoleType = roleType, iPVPGameObjID = obj });
		}
		return objIds;
	}

	void SyncItem(Conn c, Role role, int pos, int bagType = 1, bool isNew = false, Item it = null)
	{
		if (it == null) role.Items.TryGetValue(pos, out it);
		JsonObject o = JsonSerializer.SerializeToNode(new
		{
			GameObjID = role.ObjId, HeroID = it == null ? 0 : it.Hero, ItemPos = pos, emType = bagType, iCreateTime = it == null ? Now() : it.Created, iCoolDown = 0,
			iCount = it == null ? 0 : it.Count, iDurable = 0, iLv = it == null ? 0 : it.Lv, iEquipHeroID = it == null ? 0 : it.Hero, iItemDBFID = it == null ? 0 : it.Id,
			iSerial = it == null ? 0 : it.Serial, iStone = it == null ? new int[0] : new[] { 0, 0, 0, 0, Row("Weapon", it.Id) != null ? WeaponComboSkill : it.Enchance }, szName = string.Empty, NewItem = isNew ? 1 : 0
		}, Json).AsObject();
		for (int i = 0; it != null && i < it.Slots.Length; i++)
		{
			Card k = it.Slots[i];
			if (k == null) continue;
			o["C" + i + "_emCardType"] = 1;  // ENUM_CardType.WeaponCard
			o["C" + i + "_iCardDBFID"] = k.Id;
			o["C" + i + "_iLv"] = k.Lv;
			o["C" + i + "_iSerial"] = k.Serial;
			o["C" + i + "_iCreateTime"] = k.Created;
		}
		Send(c, ENUM_JSONPG_StoC_RoleSync_ItemData, o);
	}

	void SyncCard(Conn c, Role role, int pos, bool isNew)
	{
		Card k;
		if (role.Cards.TryGetValue(pos, out k)) BookFlag(c, role, false, k.Id);
		Send(c, ENUM_JSONPG_StoC_RoleSync_CardData, new { emBagType = 1, HeroID = 0, CardPos = pos, emCardType = 1, iCardDBFID = k == null ? 0 : k.Id, iCreateTime = k == null ? Now() : k.Created,
			iExp = k == null ? 0 : k.Exp, iLv = k == null ? 0 : k.Lv, iSerial = k == null ? 0 : k.Serial, iRoleAttrPlusID1 = 0, iRoleAttrPlusID2 = 0, NewCard = isNew ? 1 : 0 });  // ENUM_CardType.WeaponCard
	}

	void SyncPet(Conn c, Role role, int pos, int roleType)
	{
		Pet p;
		if (role.Pets.TryGetValue(pos, out p) && roleType == Own) BookFlag(c, role, true, p.Id);
		int[] trained = Trained(p);
		Send(c, ENUM_JSONPG_StoC_RoleSync_Pet, new
		{
			PetPos = pos, iPetID = p == null ? 0 : p.Id, bLocked = p == null ? 0 : p.Locked, iExp = PetExp(p), iExpLv = p == null ? 0 : p.Lv, iStoneExp = p == null ? 0 : p.StoneExp, iStoneExpLv = p == null ? 0 : p.StoneLv,
			iUsedHeroID = p == null ? 0 : p.Hero, iRefreshAttrCount = p == null ? 0 : p.Refresh, iEvolutionCount = p == null ? 0 : p.Evolution, emPetTrainingState = PetTrainingState(role, pos), iAttrBaseValue = 0,
			iAttack_Sum = p == null ? 0 : p.Sum[0], iAttack_Last = p == null ? 0 : p.Last[0], iFocus_Sum = p == null ? 0 : p.Sum[1], iFocus_Last = p == null ? 0 : p.Last[1],
			iExplosive_Sum = p == null ? 0 : p.Sum[2], iExplosive_Last = p == null ? 0 : p.Last[2], iMaxAP_Sum = trained[0], iAgility_Sum = trained[1], iDefine_Sum = trained[2], iStamina_Sum = trained[3], ElementValue = new int[0], emRoleType = roleType,
			iPVPGameObjID = roleType == PVPDungeon && p != null ? m_NextId++ : -1
		});
	}

	void SyncPetTeam(Conn c, Role role, int pos, int roleType)
	{
		Send(c, ENUM_JSONPG_StoC_RoleSyncPetPVP, new { Pos = pos, emRoleType = roleType, emTeamType = pos / 3 + 1, PetPos = role.PetTeams[pos] });  // ENUM_PetPVPTeamType Attack, Defend
	}

	static int TeamSize(Role role, int pos) { return pos < role.PetTeams.Length ? role.PetTeams[pos].Count(p => role.Pets.ContainsKey(p)) : 0; }

	static void NextRound(Role role, Run run)
	{
		run.Stage++;
		run.MyAlive = TeamSize(role, run.Stage);
		run.TargetAlive = TeamSize(run.Target, 3 + run.Stage);
	}

	void SyncQuest(Conn c, Role role, int pos)
	{
		Quest q = role.Quests[pos];
		Send(c, ENUM_JSONPG_StoC_QuestPackUpdate, new { QuestID = q.Id, QuestPos = pos, q.Count, Finish = q.Finish ? 1 : 0 });
	}

	// A row of the game's data tables (Resources/Assetbundles/DBF/<table>.txt, one JSON row a line) by its GUID; null if none.
	JsonNode Row(string table, int guid) { return Rows(table).FirstOrDefault(n => I(n, "GUID") == guid); }

	IEnumerable<JsonNode> Rows(string table)
	{
		string path = Path.Combine(m_Dbf, table + ".txt");
		return File.Exists(path) ? File.ReadLines(path).Where(l => l.Trim().Length > 0).Select(l => JsonNode.Parse(l)) : Enumerable.Empty<JsonNode>();
	}

	// Count of the item goes onto a stack of it that has room under its MaxHeap (Item.txt), else into a free bag slot.
	void GiveItem(Conn c, Role role, int id, int count)
	{
		JsonNode row = Row("Item", id);
		int heap = row == null ? 1 : Math.Max(1, I(row, "MaxHeap"));
		KeyValuePair<int, Item> e = role.Items.FirstOrDefault(x => x.Value.Id == id && x.Value.Count + count <= heap);
		int pos = e.Value != null ? e.Key : FreePos(role.Items);
		if (e.Value != null) e.Value.Count += count;
		else role.Items[pos] = new Item { Id = id, Count = count, Serial = m_NextId++, Created = Now() };
		SyncItem(c, role, pos, 1, true);
	}

	// The gift box's items, and its other gifts (Gift, Store.cs), reach the role; false if there is no such box or no room for its items.
	bool GiveGiftBox(Conn c, Role role, int id)
	{
		JsonNode box = Row("GiftBox", id);
		if (box == null) return false;
		var gifts = Enumerable.Range(0, 10).Select(i => new { Type = I(box, "emGiftType_" + i), Id = I(box, "ID_" + i), Count = I(box, "Count_" + i) }).ToList();
		if (role.Items.Count + gifts.Count(g => g.Type == 1) > MaxBag) return false;
		foreach (var g in gifts)
		{
			if (g.Type != 1) Gift(c, role, g.Type, g.Id, g.Count);
			else
			{
				int pos = FreePos(role.Items);
				role.Items[pos] = new Item { Id = g.Id, Count = g.Count, Serial = m_NextId++, Created = Now() };
				SyncItem(c, role, pos, 1, true);
			}
		}
		return true;
	}

	void SyncDungeon(Conn c, Role role, int id)
	{
		Dungeon d = role.Dungeons[id];
		Send(c, ENUM_JSONPG_StoC_RoleSync_DungeonData, new { iD = id, iC = d.Class, iS = d.Score, iR = d.Reward, iF = 0, iT = d.Times });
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

	// A role's PVP data for the screen that asked (ENUM_RolePVPData_GameSystem), with its places on both ladders.
	void PVPData(Conn c, Role r, int gameSystem, int pos)
	{
		Pet pet = r.PVPPetPos >= 0 && r.Pets.ContainsKey(r.PVPPetPos) ? r.Pets[r.PVPPetPos] : null;
		Send(c, ENUM_JSONPG_ChStoC_RolePVPData, new { FriendID = FriendIDBase + r.Id, r.WorldID, RoleDBID = r.Id, RoleName = r.Name, AccountName = r.Acc.Name, PVPScore = r.PVPWins, Hero1Lv = r.HeroLv[0],
			Hero2Lv = r.HeroLv[1], PetCount = r.Pets.Count, iPetID = pet == null ? 0 : pet.Id, iExpLv = pet == null ? 0 : pet.Lv, emGameSystem = gameSystem, Rank = RankOf(r, 0),
			GetPVPReward = r.Claimed.Contains("pvprank 0") ? 1 : 0, Talk = r.Talk, Pos = pos, PetPVPRank = RankOf(r, 1), PetPVPTotalWinCount = r.PetPVPWins });
	}

	/// <summary>
	/// A dungeon, or a PVP fight against target, starts: its map, the opponent's data, then the data-finished mark.
	/// The client fights the mobs the server deploys and the dungeon ends when the last is reported dead; a story dungeon
	/// with none deployed is cleared once the client has had time to load its map (EmptyDungeonMs).
	/// </summary>
	void EnterDungeon(Conn c, Role role, int dungeon, Role target, int pvpType, bool ranked = false)
	{
		Run run = role.Run = new Run { Id = dungeon, Target = target, PVPType = pvpType, Ranked = ranked };
		Send(c, ENUM_JSONPG_StoC_CreateDungeonResult);
		Send(c, ENUM_JSONPG_StoC_DungeonMap_Info, new { DungeonDBFID = dungeon });
		if (target != null)
		{
			Send(c, ENUM_JSONPG_StoC_DungeonPVPTargetRole, new { iRoleDBID = target.Id, iWorldID = target.WorldID, strAccountName = target.Acc.Name, emPVPType = pvpType });
			// A role fight is won when the opponent's heroes are down; a pet fight is played in rounds.
			List<int> heroes = SyncHeroes(c, target, PVPDungeon);
			if (pvpType != 1) run.Mobs.UnionWith(heroes);
			foreach (int pos in target.Items.Keys) SyncItem(c, target, pos, 5);  // ENUM_ItemBagType.PVPTarget
			foreach (int pos in target.Pets.Keys) SyncPet(c, target, pos, PVPDungeon);
			for (int t = 0; t < target.PetTeams.Length; t++) SyncPetTeam(c, target, t, PVPDungeon);
			run.Stage = -1;
			StartRound(c, role, run);
			Send(c, ENUM_JSONPG_StoC_SetPVPDungeonTime, new { PVPTime = PVPSeconds, emPVPType = pvpType });
			System.Threading.Tasks.Task.Delay(PVPSeconds * 1000).ContinueWith(t => { lock (this) if (role.Run == run && !run.Done) PVPTimeUp(c, role, run); });
		}
		else
		{
			// A story dungeon's mobs: the Mob_0..Mob_4 and Boss_0 of its deploy rows (Dungeon.txt MobDeployID1..5, DungeonDeploy.txt), a stage (wave) a row.
			JsonNode d = Row("Dungeon", dungeon) ?? new JsonObject();
			for (int i = 1; i <= 5 && I(d, "MobDeployID" + i) > 0; i++)
			{
				JsonNode deploy = Row("DungeonDeploy", I(d, "MobDeployID" + i));
				foreach (string slot in new[] { "Mob_0", "Mob_1", "Mob_2", "Mob_3", "Mob_4", "Boss_0" })
					if (deploy != null && I(deploy, slot) > 0)
					{
						run.Mobs.Add(m_NextId);
						Deployed(run).Add(I(deploy, slot));
						Send(c, ENUM_JSONPG_StoC_DungeonMobData, new { StageID = i - 1, DeployDBFID = I(deploy, "GUID"), GameObjID = m_NextId++, MobDBFID = I(deploy, slot), bBoss = slot == "Boss_0" ? 1 : 0 });
					}
			}
		}
		Send(c, ENUM_JSONPG_StoC_StoryModeDataFinish);
		if (target == null && run.Mobs.Count == 0)
			System.Threading.Tasks.Task.Delay(EmptyDungeonMs).ContinueWith(t => { lock (this) if (role.Run == run && !run.Done) FinishDungeon(c, role, true); });
	}

	void FinishDungeon(Conn c, Role role, bool won)
	{
		Run run = role.Run;
		run.Done = true;
		if (!won) { Send(c, ENUM_JSONPG_StoC_PVPDungeonFail); return; }
		Send(c, ENUM_JSONPG_StoC_DungeonFinish);
		Send(c, ENUM_JSONPG_StoC_DungeonScore, new { DungeonDBFID = run.Id, Score = run.Kills, Rank = run.Target != null ? 1 : RunReward(run)[0], ConqureTime = (int)((DateTime.UtcNow - run.Start).TotalMilliseconds - run.PausedMs) / 1000 });
		if (run.Target != null) { if (run.Ranked) PVPWon(c, role, 0); }
		else
		{
			Dungeon d;
			if (!role.Dungeons.TryGetValue(run.Id, out d)) role.Dungeons[run.Id] = d = new Dungeon();
			d.Times++;
			d.Class = Math.Max(d.Class, RunReward(run)[0]);
			d.Score = Math.Max(d.Score, run.Kills);
			SyncDungeon(c, role, run.Id);
			StageCleared(c, role, run.Id);
			// The drops: the items of the dungeon's DungeonDropID row (DungeonDropItem.txt), in the order the client lists them.
			JsonNode drop = Row("DungeonDropItem", I(Row("Dungeon", run.Id) ?? new JsonObject(), "DungeonDropID"));
			foreach (string col in new[] { "DropWeapon_LightBow", "DropWeapon_HeaveBow", "DropWeapon_LightStaff", "DropWeapon_HeaveStaff", "DropArmor_Head", "DropArmor_Clothes",
				"DropArmor_Gloves", "DropArmor_Pants", "DropArmor_Shoes", "DropArmor_Necklace", "DropArmor_Belt" })
				if (drop != null && I(drop, col) > 0) run.Drops.Add(new Item { Id = I(drop, col), Serial = m_NextId++, Created = Now() });
		}
		SendReward(c, role, run);
	}

	// The score screen's totals: a story dungeon's money and exp (Dungeon.cs RunReward), the drops' count; the role gets the money and
	// exp between these and their end mark, the screen comparing the hero's level before and after.
	void SendReward(Conn c, Role role, Run run)
	{
		int[] reward = run.Target == null ? RunReward(run) : new int[3];
		Send(c, ENUM_JSONPG_StoC_DungeonReward, new { Money = reward[1], Exp = reward[2], PetExp = reward[2], ItemCount = run.Drops.Count, CardCount = 0 });
		if (run.Target == null) GiveReward(c, role, run);
		Send(c, ENUM_JSONPG_StoC_DungeonReward_WeaponCard, new { CardDBFID = new int[0], CardLv = new int[0] });
		Send(c, ENUM_JSONPG_StoC_DungeonReward_Done);
		// The reward level's exp comes after the score screen opens (its Show clears the list's end mark): the clear itself, then Null ends the list.
		Send(c, ENUM_JSONPG_StoC_DungeonRewardExpPerRank, new { emGainType = 1 });
		Send(c, ENUM_JSONPG_StoC_DungeonRewardExpPerRank, new { emGainType = 0 });
	}

	void FriendList(Conn c, int type, IEnumerable<string> names)
	{
		string[] list = names.ToArray();
		Send(c, ENUM_JSONPG_ChStoC_GameFriendList, new { emFriendType = type, size = list.Length, FriendAccountNameList = list });
	}
}
