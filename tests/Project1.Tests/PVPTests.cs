using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class PVPTests
{
	const string Root = GameSession.Root, Notify = Root + "FunctionBarNotifyGUI(Clone)/OkBtn", PVPBtn = Root + "DungeonMapGUI(Clone)/PVPBtn";
	const int Bow = 2001;   // Weapon.txt
	const string Board = Root + "BoardViewGUI(Clone)/", Slot = Board + "BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)", Box = Root + "OkCancelBoxGUI(Clone)/";

	public PVPTests(GameSession game) { Assert.True(game.LobbyReached); }

	static void CloseNotices() { for (int i = 0; i < 10 && GameSession.Shown(Notify); i++) { GameSession.Click(Notify); GameSession.RunFor(0.5f); } }

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	// The arena's board on show, with the hero armed.
	static void ToArenaBoard()
	{
		// The arena opens with the first stage (FunctionSwitch PVPMain) and the hero fights armed: where this run has neither yet,
		// the client's test-menu GM commands record the stage and give a bow, and the client's equip request puts it on.
		RoleSystem role = Project1App.RoleSys();
		if (!UI_FunctionBar.CheckGameFunctionOpen("PVPMain"))
		{
			JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
			Assert.True(GameSession.RunUntil(() => UI_FunctionBar.CheckGameFunctionOpen("PVPMain"), 5));
		}
		if (role.GetNowHeroData().GeWeaponItem() == null)
		{
			if (role.GetItemBodyCount_ByDBFID(Bow) == 0) JsonSlot_SystemCmd.SendGMCommand("/giveitem " + Bow);
			Assert.True(GameSession.RunUntil(() => role.GetItemBodyCount_ByDBFID(Bow) > 0, 5));
			JsonSlot_Equip.EquipItem(role.GetNowHeroID(), role.GetItemBodyDatas().Find(i => i.iItemDBFID == Bow).ItemPos, false);
			Assert.True(GameSession.RunUntil(() => role.GetNowHeroData().GeWeaponItem() != null, 5));
		}
		CloseNotices();
		GameSession.Click(Root + "FunctionBarGUI(Clone)/Plane(ClippedView)/Grid/FunBtn_01/FunBtn_01");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(PVPBtn) || GameSession.Shown(Root + "BillBoardGUI(Clone)"), 5), "the map did not open");
		if (GameSession.Shown(Root + "BillBoardGUI(Clone)")) GameSession.Click(Root + "Title(Clone)(Clone)/BackBtn");   // the first login's notice board comes first
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(PVPBtn), 5), "the map did not open");
		CloseNotices();

		// The arena's board: its first entry is the role battle.
		GameSession.Click(PVPBtn);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Slot), 5), "the arena's board did not open");
		GameSession.Click(Slot);
	}

	// Back from the arena the lobby opens the challenge screen; its back buttons lead through the boards to the map.
	static void BackToMap()
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PVPChallengeGUI(Clone)"), 20), "the challenge screen did not open after the fight");
		for (int i = 0; i < 5 && !GameSession.Shown(PVPBtn); i++)
		{
			GameSession.Click(GameSession.Shown(Board + "Title(Clone)(Clone)/BackBtn") ? Board + "Title(Clone)(Clone)/BackBtn" : Root + "Title(Clone)(Clone)/BackBtn");
			GameSession.RunFor(0.5f);
		}
		Assert.True(GameSession.Shown(PVPBtn), "the map did not come back");
		foreach (string screen in new[] { "PVPChallengeGUI", "PVPTargetGUI", "BoardViewGUI", "DungeonEnterGUI", "DungeonStateGUI", "DungeonScoreGUI", "OkCancelBoxGUI" })
			Assert.False(GameSession.Shown(Root + screen + "(Clone)"), screen + " stayed open");
	}

	[Fact]
	public void APracticeFightAgainstTheRolesOwnCopyIsWonAndTheArenaReturnsToTheMap()
	{
		// The role battle's first entry is practice against the role's own copy.
		ToArenaBoard();
		GameSession.RunFor(0.5f);
		GameSession.Click(Slot);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PVPTargetGUI(Clone)/FuncBtn"), 5), "the practice opponent did not show");
		Assert.Equal("Hero1", Text(Root + "PVPTargetGUI(Clone)/TargetInfo/TargetNameLab"));
		GameSession.Click(Root + "PVPTargetGUI(Clone)/FuncBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonEnterBarGUI(Clone)/EnterBtn"), 5), "the enter screen did not open");
		GameSession.Click(Root + "DungeonEnterBarGUI(Clone)/EnterBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "DungeonState" && Project1App.instance.DungeonSystem.IsPVPMode(), 10), "the arena was not entered");

		// The copy's two heroes (the server sends the role's own heroes and gear as the opponent) fall to the hero's auto attack;
		// the client reports each, the server ends the fight won: the victory, the wait, then the score.
		Assert.True(GameSession.RunUntil(() => Project1App.instance.GameObjSystem.GetAllGameObjectSprites().Count(s => s.GetPlayerGraph().emGameObjType == ENUM_ObjectType.PVPTargetHero) == 2, 10), "the opponent's heroes did not come");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn"), 60), "the fight was not won");
		Assert.True(Project1App.instance.GameObjSystem.GetAllGameObjectSprites().Where(s => s.GetPlayerGraph().emGameObjType == ENUM_ObjectType.PVPTargetHero).All(s => s.IsDead()));
		GameSession.Click(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");

		BackToMap();
	}

	[Fact]
	public void ARankedChallengeAgainstAnotherPlayerIsWonAndCountsOneOfTheDaysChallenges()
	{
		// Another person signs up and makes a role, over the game server's own connection, so the ladder holds a rival.
		string cfg = Path.Combine(Path.GetDirectoryName(Application.dataPath), "Resources", "Project1Config.xml");
		XmlDocument doc = new XmlDocument();
		doc.Load(cfg);
		using (TcpClient rival = new TcpClient("127.0.0.1", int.Parse(doc.DocumentElement["GameServer"].GetAttribute("Port"))))
		{
			foreach (string body in new[] { "\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoS_CreateAccount + ",\"AccontName\":\"rival@example.com\",\"Password\":\"x\"",
				"\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoS_RequestLogin + ",\"Account\":\"rival@example.com\",\"Password\":\"x\"",
				"\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoS_CreateRole + ",\"RoleName\":\"Rival1\"" })
			{
				byte[] packet = Encoding.UTF8.GetBytes("{" + body + "}\n\0");
				rival.GetStream().Write(packet, 0, packet.Length);
			}
			GameSession.RunFor(1);
		}

		// The role battle's second entry is the ranked challenge: the server picks the rival; the day's count is shown.
		ToArenaBoard();
		GameSession.RunFor(0.5f);
		UICamera.Click(GameObject.Find(Board + "BoardViewPlane(ClippedView)/BoardViewGrid").transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).ElementAt(1).gameObject);
		const string Challenge = Root + "PVPChallengeGUI(Clone)/";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Challenge + "FuncBtn") && GameObject.Find(Challenge).GetComponentsInChildren<UILabel>().Any(l => l.name == "TargetNameLab" && l.text == "Rival1"), 5), "the rival did not show");
		int left = Project1App.RoleSys().GetPVPChallengeCount();
		Assert.True(left > 0);
		Assert.Equal(string.Format(GameDataDB.StrID(639), left, 5), Text(Challenge + "TargetObject/ChallengeTimesLab"));
		GameSession.Click(Challenge + "FuncBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonEnterBarGUI(Clone)/EnterBtn"), 5), "the enter screen did not open");
		GameSession.Click(Root + "DungeonEnterBarGUI(Clone)/EnterBtn");
		GameSession.RunFor(0.5f);
		if (GameSession.Shown(Box + "OkBtn")) GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "DungeonState" && Project1App.instance.DungeonSystem.IsPVPMode(), 10), "the arena was not entered");
		Assert.Equal(left - 1, Project1App.RoleSys().GetPVPChallengeCount());

		// The rival's heroes fall; the score, then the lobby and the challenge screen with one challenge fewer.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn"), 60), "the fight was not won");
		GameSession.Click(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState" && GameSession.Shown(Challenge + "TargetObject/ChallengeTimesLab"), 30), "the challenge screen did not come back");
		Assert.Equal(string.Format(GameDataDB.StrID(639), left - 1, 5), Text(Challenge + "TargetObject/ChallengeTimesLab"));
		BackToMap();
	}
}
