// Part of the server stand-in (GameServer.cs): the GM accounts and the GM commands the game server carries out.
// The GM accounts are the server's own setting: the account names in the environment variable PROJECT1_GM, comma-separated,
// read when the server starts. Each gets the list of GM commands at sign-in (ENUM_JSONPG_StoC_GMCommand), which makes the
// client a GM's (the function bar's GM tool, the G key in a stage, the magic debug panel).
using System;
using System.Collections.Generic;
using System.Linq;
using static PacketID;

public partial class GameServer
{
	readonly HashSet<string> m_GMs = new HashSet<string>((Environment.GetEnvironmentVariable("PROJECT1_GM") ?? string.Empty)
		.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));

	// The commands GMCommand carries out, as the GM tool lists them: /giveitem <ItemID>, /givepet <PetID> (a GM's gift,
	// ENUM_PetLogType.GmGive), /givestone <StoneID>, /setherovalue <HeroID> lv <Lv>, /setdungeondata <DungeonID> (the story stages up to it),
	// /setquest <QuestID> <count>, those of the client's GM item (ItemSystem.UseGMTool): /addbodymoney <count>,
	// /additemmallmoney <count> (Store.cs), /setvalue viplv <Lv>, and /addfame <count> (Store.cs).
	static readonly string[] GMCommands = { "/giveitem", "/givepet", "/givestone", "/setherovalue", "/setdungeondata", "/setquest", "/addbodymoney", "/additemmallmoney", "/setvalue", "/addfame" };

	void SendGMCommands(Conn c, Role role)
	{
		if (!m_GMs.Contains(role.Acc.Name)) return;
		foreach (string cmd in GMCommands) Send(c, ENUM_JSONPG_StoC_GMCommand, new { GMCommand = cmd });
	}

	// The commands of GMCommands that GMCommand (GameServer.cs) and Store.cs leave to this; false if a is none of them.
	bool MoreGMCommand(Conn c, Role role, string[] a)
	{
		int n;
		if (a.Length == 2 && a[0] == "addbodymoney" && int.TryParse(a[1], out n))
		{
			role.Money = Math.Max(0, role.Money + n);
			Value(c, ENUM_RoleSyncType.BodyMoney, role.Money);
		}
		else if (a.Length == 3 && a[0] == "setvalue" && a[1] == "viplv" && int.TryParse(a[2], out n) && n >= 0)
		{
			role.VIPLevel = n;
			Value(c, ENUM_RoleSyncType.VIPLevel, n);
		}
		else return false;
		return true;
	}

	// A command the server does not carry out is refused: the game server's system message (ENUM_JSONPG_StoC_SystemMsg, which the
	// client logs) and the chat server's system channel message to the role, which the title bar shows.
	void GMRefuse(Conn c, Role role, string cmd)
	{
		string msg = "GM command not available: " + cmd;
		Send(c, ENUM_JSONPG_StoC_SystemMsg, new { SystemMsg = msg });
		foreach (Conn chat in Conns(x => x.Chat && x.Role == role))
			Send(chat, ENUM_JSONPG_ChsToC_RevcSysChannelMsg, new { emType = 1, Msg = msg });  // ENUM_BroadcastType_System
	}
}
