using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using Xunit;

// The PVP ladders, a rival's role view, the rank reward and a paid refresh. The rival is a second player on the game server's
// own connection (Rival1, as PVPTests signs it up), who fights the tester's role: its role fights are won by reporting the
// tester's heroes down, its pet fights against the tester's empty defending teams are won round by round by the server.
[Collection("Game")]
public class PVPRankTests
{
	const string Root = GameSession.Root, PVPBtn = Root + "DungeonMapGUI(Clone)/PVPBtn", Board = Root + "BoardViewGUI(Clone)/";
	const string Grid = Board + "BoardViewPlane(ClippedView)/BoardViewGrid", Rank = Root + "PVPRankGUI(Clone)/", PetRank = Root + "PVPPetRankGUI(Clone)/", RankGrid = "RankInfoPlane(ClippedView)/RankInfoGrid";
	const string Challenge = Root + "PVPChallengeGUI(Clone)/", Box = Root + "OkCancelBoxGUI(Clone)/";
	static readonly int[] s_RivalWins = new int[2];   // role and pet fights the rival has won: only these tests make it fight

	public PVPRankTests(GameSession game) { Assert.True(game.LobbyReached); }

	static Transform[] ShownIn(string grid) { return GameObject.Find(grid).transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).ToArray(); }

	// The rival's replies, line by line, until one matches.
	static Match Await(StreamReader replies, string pattern)
	{
		Match m;
		do m = Regex.Match(replies.ReadLine(), pattern); while (!m.Success);
		return m;
	}

	// The rival wins fights of pvpType (0 role, 1 pet) against the tester's role until it has more wins than the role, by margin.
	static void RivalLeads(int pvpType, int margin = 1)
	{
		RoleSystem role = Project1App.RoleSys();
		GameSession.RunFor(1);
		Func<int> heroWins = () => pvpType == 0 ? role.GetPVPScore() : role.GetRolePVPQueryData().PetPVPTotalWinCount;
		if (s_RivalWins[pvpType] >= heroWins() + margin) return;
		XmlDocument config = new XmlDocument();
		config.Load(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Resources", "Project1Config.xml"));
		using (TcpClient rival = new TcpClient("127.0.0.1", int.Parse(config.DocumentElement["GameServer"].GetAttribute("Port"))))
		{
			rival.ReceiveTimeout = 30000;
			StreamReader replies = new StreamReader(rival.GetStream());
			OtherPerson.Send(rival, OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_CreateAccount) + ",\"AccontName\":\"rival@example.com\",\"Password\":\"x\"",
				OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_RequestLogin) + ",\"Account\":\"rival@example.com\",\"Password\":\"x\"",
				OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_CreateRole) + ",\"RoleName\":\"Rival1\"");
			string id = Await(replies, "\"RoleDBID\":(\\d+),\"RoleName\":\"Rival1\"").Groups[1].Value;
			OtherPerson.Send(rival, OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_LoginRole) + ",\"RoleDBID\":" + id);
			Await(replies, "\"emRoleType\":0,\"GameObjID\"");   // RoleSync_Done
			// Its pets, each in an attacking and a defending team.
			for (int i = 0; pvpType == 1 && i < 3; i++)
				OtherPerson.Send(rival, OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_GMCommand) + ",\"CMCommand\":\"/givepet 1\"",
					OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_SetPetPVPTeam) + ",\"TeamPos\":" + i + ",\"PetPos\":[" + i + "]",
					OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_SetPetPVPTeam) + ",\"TeamPos\":" + (3 + i) + ",\"PetPos\":[" + i + "]");
			while (s_RivalWins[pvpType] < heroWins() + margin)
			{
				OtherPerson.Send(rival, OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoChS_StartPVP) + ",\"TargetWorldID\":1,\"TargetRoleDBID\":" + role.GetRoleDBID() + ",\"PracticeMode\":0,\"BuffItemIDs\":[0],\"emPVPType\":" + pvpType);
				if (pvpType == 0)
				{
					// The tester's heroes come as the opponent's (emRoleType PVPDungeon) with their objects; each is reported down.
					for (int h = 0; h < 2; h++)
						OtherPerson.Send(rival, OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_StoryMode_DelGameObjID) + ",\"GameObjID\":" + Await(replies, "\"emRoleType\":1,\"iPVPGameObjID\":(\\d+)").Groups[1].Value);
					Await(replies, "\"PKID\":" + (int)PacketID.ENUM_JSONPG_StoC_DungeonFinish + "\\b");
				}
				else Await(replies, "\"PKID\":" + (int)PacketID.ENUM_JSONPG_StoC_PetPVP_StageFinish + ",\"StageID\":\\d+,\"MyWinCount\":2,");   // the rounds against no pet go to it
				OtherPerson.Send(rival, OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_BackToGameServer));
				s_RivalWins[pvpType]++;
			}
		}
		GameSession.RunFor(1);
	}

	// The PVP main board from the map, and its entry n (0 role battle, 1 pet battle, 2 role rank, 3 pet rank).
	static void OpenPVPMain(int entry)
	{
		if (!UI_FunctionBar.CheckGameFunctionOpen("PVPMain")) JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		GameSession.ToMap();
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(PVPBtn), 5), "the map did not open");
		GameSession.Click(PVPBtn);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Grid) && ShownIn(Grid).Length == 4, 5), "the arena's board did not open");
		UICamera.Click(ShownIn(Grid)[entry].gameObject);
		GameSession.RunFor(0.5f);
	}

	// The title bar's back button, once the screen has slid in and its title bar sits under the UI root.
	static void Back()
	{
		Assert.True(GameSession.RunUntil(() => GameObject.Find("UI Root (2D)").transform.Cast<Transform>().Any(t => t.gameObject.activeInHierarchy && t.name.StartsWith("Title") && t.Find("BackBtn") != null), 5), "no back button");
		GameSession.Back();
	}

	// The back buttons lead to the map.
	static void BackToMap()
	{
		for (int i = 0; i < 8 && !GameSession.Shown(PVPBtn); i++)
		{
			if (GameSession.Shown(Box + "OkBtn")) GameSession.Click(Box + "OkBtn");
			else Back();
		}
		Assert.True(GameSession.Shown(PVPBtn), "the map did not come back");
	}

	// A ranked challenge from the challenge screen, fought to its win and back to the challenge screen.
	static void WinAChallenge()
	{
		RoleSystem role = Project1App.RoleSys();
		int left = role.GetPVPChallengeCount();
		GameSession.Click(Challenge + "FuncBtn");
		const string Enter = Root + "DungeonEnterBarGUI(Clone)/EnterBtn", Go = Root + "DungeonEnterGUI(Clone)/Title(Clone)(Clone)/NextBtn";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Enter) || GameSession.Shown(Go), 5), "the enter screen did not open");
		if (!GameSession.Shown(Enter)) GameSession.Click(Go);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Enter), 5), "the friend list did not offer the way in");
		Assert.True(GameSession.EnterFrom(Enter) && Project1App.instance.DungeonSystem.IsPVPMode(), "the arena was not entered");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn"), 60), "the fight was not won");
		GameSession.Click(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn");
		// Back on the challenge screen; an offer to befriend the rival is declined.
		for (int i = 0; i < 60 && !(GameSession.StateName == "LobbyState" && GameSession.Shown(Challenge + "TargetObject/ChallengeTimesLab")); i++)
		{
			if (GameSession.Shown(Root + "FriendInfoBoxGUI(Clone)/CancelBtn")) GameSession.Click(Root + "FriendInfoBoxGUI(Clone)/CancelBtn");
			GameSession.RunFor(0.5f);
		}
		Assert.True(GameSession.Shown(Challenge + "TargetObject/ChallengeTimesLab"), "the challenge screen did not come back");
		Assert.Equal(left - 1, role.GetPVPChallengeCount());
	}

	// The rival ahead on the role ladder, and the role on it too: a place on the ladder takes a won challenge.
	static void OnTheRoleLadder()
	{
		RivalLeads(0, 2);
		if (Project1App.RoleSys().GetPVPScore() == 0)
		{
			OpenChallenge();
			WinAChallenge();
			BackToMap();
		}
	}

	// The role battle's challenge screen, from the map.
	static void OpenChallenge()
	{
		OpenPVPMain(0);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Grid) && ShownIn(Grid).Length == 2, 5), "the role battle's board did not open");
		UICamera.Click(ShownIn(Grid)[1].gameObject);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Challenge + "FuncBtn") && !UI_WaitRespone.Instance.IsVisible(), 5), "the challenge screen did not open");
	}

	// The names on a rank screen's rows, and their rank numbers, in the order shown (a row of dots marks a gap in the ranks).
	static string[] Rows(string screen) { return ShownIn(screen + RankGrid).Select(t => t.Find("RankLab").GetComponent<UILabel>().text + " " + t.Find("NameLab").GetComponent<UILabel>().text).ToArray(); }

	[Fact]
	public void TheRoleAndThePetRanksListBothRolesInTheOrderOfTheirOwnWins()
	{
		RivalLeads(0, 2);
		RivalLeads(1);
		// The role ladder: the rival first; the tester second, or after the gap while it has no role fight won.
		OpenPVPMain(2);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Rank + RankGrid + "/RankSlot(Clone)") && Rows(Rank).Any(r => r.EndsWith(" Hero1")), 5), "the role rank did not show");
		// (The screen asks again at most every ten minutes: the tester's place is the one it had when the list came.)
		Assert.Equal("1 Rival1", Rows(Rank)[0]);
		Assert.Contains(Rows(Rank)[1], new[] { "2 Hero1", " ......." });
		Back();
		// The pet ladder is its own: the rival's pet wins, the tester's pet wins.
		OpenPVPMain(3);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(PetRank + RankGrid + "/RankSlot(Clone)") && Rows(PetRank).Any(r => r.EndsWith(" Hero1")), 5), "the pet rank did not show");
		Assert.Equal("1 Rival1", Rows(PetRank)[0]);
		Assert.Contains(Rows(PetRank)[1], new[] { "2 Hero1", " ......." });
		BackToMap();
	}

	[Fact]
	public void ARivalsRoleViewFromTheRankShowsItsEquipmentAndItsPets()
	{
		RivalLeads(0, 2);
		RivalLeads(1);   // and has its pets
		OpenPVPMain(2);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Rank + RankGrid + "/RankSlot(Clone)"), 5), "the role rank did not show");
		Transform rival = ShownIn(Rank + RankGrid).First(t => t.Find("NameLab").GetComponent<UILabel>().text == "Rival1");
		UICamera.Click(rival.Find("QueryBtn").gameObject);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PVPTargetGUI(Clone)/TargetInfo/DetailBtn"), 5), "the rival's card did not open");
		GameSession.Click(Root + "PVPTargetGUI(Clone)/TargetInfo/DetailBtn");

		// The role view: the rival's hero, its equipment, its pets.
		const string View = Root + "PVPRoleViewGUI(Clone)/", List = Root + "PackageBaseNewGUI(Clone)/PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(View + "ShowAllEquipBtn") && !UI_WaitRespone.Instance.IsVisible(), 5), "the role view did not open");
		Assert.NotNull(UI_PVPRoleView.Instance.GetNowHeroData());
		GameSession.Click(View + "ShowAllEquipBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(List) && ShownIn(List).Length > 0, 5), "the equipment did not show");
		Assert.Equal(UI_PVPRoleView.Instance.GetEquiItem(1).Count, ShownIn(List).Count(t => t.name.StartsWith("PackageViewSlot")));
		Back();
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(View + "ShowAllPetBtn"), 5), "the role view did not come back");
		GameSession.Click(View + "ShowAllPetBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(List) && ShownIn(List).Length > 0, 5), "the pets did not show");
		Assert.Equal(UI_PVPRoleView.Instance.GetPetData().Count, ShownIn(List).Count(t => t.name.StartsWith("PackageViewSlot")));
		BackToMap();
	}

	[Fact]
	public void TheRoleRankRewardIsPaidOnceByTheRowOfTheRolesPlace()
	{
		RoleSystem role = Project1App.RoleSys();
		OnTheRoleLadder();
		OpenPVPMain(2);
		GameSession.Click(Rank + "GetRewardBtn");
		const string Reward = Root + "PVPRewardGUI(Clone)/";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Reward + "GetRewardBtn"), 5), "the rewards did not open");
		Assert.Equal(2, ShownIn(Reward + "RewardInfoPlane(ClippedView)/RewardInfoGrid").Length);

		// Second to the rival: the row for places 2 to 100 (PVPReward.txt), its gift box's gold (GiftBox.txt 4219).
		int place = role.GetRolePVPQueryData().Rank, gold = role.GetRoleData().GetBodyMoney();
		Assert.Equal(2, place);
		GameSession.Click(Reward + "GetRewardBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "ShowGiftBoxGUI(Clone)/BackBtn"), 5), "the reward was not paid");
		Assert.True(GameSession.RunUntil(() => role.GetRoleData().GetBodyMoney() == gold + 1000, 5));
		GameSession.Click(Root + "ShowGiftBoxGUI(Clone)/BackBtn");
		// Once only.
		GameSession.RunFor(0.5f);
		GameSession.Click(Reward + "GetRewardBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "ContentLab"), 5), "a second claim was not refused");
		Assert.Equal(GameDataDB.StrID(624), GameSession.Text(Box + "ContentLab"));
		GameSession.RunFor(1);
		Assert.Equal(gold + 1000, role.GetRoleData().GetBodyMoney());
		BackToMap();
	}

	// The pet arena's reward screen goes by the role's place on the pet ladder, not on the role ladder: with a place on the role
	// ladder (a won challenge) and none on the pet ladder (no pet fight won: the rival's wins give the role none), a claim is refused
	// as unranked.
	[Fact]
	public void ThePetRankRewardGoesByThePetLadderNotTheRoleLadder()
	{
		RoleSystem role = Project1App.RoleSys();
		OnTheRoleLadder();
		Assert.True(role.GetRolePVPQueryData().Rank > 0);
		int petPlace = role.GetRolePVPQueryData().PetPVPRank;
		OpenPVPMain(3);
		GameSession.Click(PetRank + "GetRewardBtn");
		const string Reward = Root + "PVPRewardGUI(Clone)/";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Reward + "GetRewardBtn"), 5), "the rewards did not open");
		Assert.Equal(petPlace.ToString(), GameSession.Text(Reward + "TargetInfo(Clone)/RankValueLab"));
		GameSession.Click(Reward + "GetRewardBtn");
		if (petPlace < 0)
		{
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "ContentLab"), 5), "the claim was not refused");
			Assert.Equal(GameDataDB.StrID(625), GameSession.Text(Box + "ContentLab"));
		}
		else
		{
			// (Where another test's pet fight gave the role a place, the claim goes on.)
			GameSession.RunFor(0.5f);
			Assert.False(GameSession.Shown(Box + "ContentLab"), "a ranked role's claim was refused");
			GameSession.RunUntil(() => !UI_WaitRespone.Instance.IsVisible(), 20);
		}
		BackToMap();
	}

	// With the day's challenges used up, a refresh paid in gems (the GM item's) gives them back and picks a target.
	[Fact]
	public void ARefreshPaidInGemsGivesTheDaysChallengesBack()
	{
		RoleSystem role = Project1App.RoleSys();
		RivalLeads(0, 7);   // ahead of the tester through all its wins: the tester is never first
		OpenChallenge();
		while (role.GetPVPChallengeCount() > 0) WinAChallenge();
		int refreshes = role.GetPVPRefreshCount();
		Assert.True(refreshes > 0);
		// The refresh's gems, which it spends again.
		int gems = role.GetItemMallMoney(), cost = role.GetVIPInfo_CostCount(ENUM_VIPType.PVPRefreshCount);
		Assert.True(cost > 0);
		JsonSlot_SystemCmd.SendGMCommand("/additemmallmoney " + cost);
		Assert.True(GameSession.RunUntil(() => role.GetItemMallMoney() == gems + cost, 5));

		GameSession.Click(Challenge + "TargetObject/RefreshBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn"), 5), "the refresh was not offered");
		Assert.Equal(string.Format(GameDataDB.StrID(646), cost), GameSession.Text(Box + "ContentLab"));
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => role.GetPVPChallengeCount() == 5 && !UI_WaitRespone.Instance.IsVisible(), 5), "the challenges did not come back");
		Assert.Equal(gems, role.GetItemMallMoney());
		Assert.Equal(refreshes - 1, role.GetPVPRefreshCount());
		Assert.Equal(string.Format(GameDataDB.StrID(640), refreshes - 1, role.GetVIPInfo_MaxCount(ENUM_VIPType.PVPRefreshCount)), GameSession.Text(Challenge + "TargetObject/RefreshTimesLab"));
		Assert.True(GameSession.Shown(Challenge + "TargetObject/ChallengeTimesLab"));
		BackToMap();
	}
}
