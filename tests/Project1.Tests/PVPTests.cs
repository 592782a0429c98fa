using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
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

	// The arena's board on show, with the hero armed, and its entry clicked (0 the role battle, 1 the pet battle).
	static void ToArenaBoard(int entry = 0)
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

		GameSession.Click(PVPBtn);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Slot), 5), "the arena's board did not open");
		ClickNth(Slot, entry, null);
	}

	// The back buttons lead through the arena's screens and boards to the map.
	static void BackToMap()
	{
		for (int i = 0; i < 5 && !GameSession.Shown(PVPBtn); i++)
		{
			GameSession.Click(GameSession.Shown(Board + "Title(Clone)(Clone)/BackBtn") ? Board + "Title(Clone)(Clone)/BackBtn" : Root + "Title(Clone)(Clone)/BackBtn");
			GameSession.RunFor(0.5f);
		}
		Assert.True(GameSession.Shown(PVPBtn), "the map did not come back");
		foreach (string screen in new[] { "PVPChallengeGUI", "PVPTargetGUI", "PVPPetTargetGUI", "PVPPetTeamGUI", "PackageBaseNewGUI", "BoardViewGUI", "DungeonEnterGUI", "DungeonStateGUI", "DungeonScoreGUI", "OkCancelBoxGUI" })
			Assert.False(GameSession.Shown(Root + screen + "(Clone)"), screen + " stayed open");
	}

	// Another person signs up and makes a role over the servers' own connections (OtherPerson): the ladder's rival. It then logs the
	// role in (its id from the server's role list), gets three pets by GM command and puts one in each defending team.
	static void JoinRival()
	{
		using (OtherPerson rival = new OtherPerson("rival@example.com", "Rival1"))
		{
			for (int i = 0; i < 3; i++)
			{
				rival.Game(OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_GMCommand) + ",\"CMCommand\":\"/givepet 1\"");
				rival.Game(OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_SetPetPVPTeam) + ",\"TeamPos\":" + (3 + i) + ",\"PetPos\":[" + i + "]");
			}
			GameSession.RunFor(1);
		}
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
		Assert.True(GameSession.EnterFrom(Root + "DungeonEnterBarGUI(Clone)/EnterBtn") && Project1App.instance.DungeonSystem.IsPVPMode(), "the arena was not entered");

		// The copy's two heroes (the server sends the role's own heroes and gear as the opponent) fall to the hero's auto attack;
		// the client reports each, the server ends the fight won: the victory, the wait, then the score.
		Assert.True(GameSession.RunUntil(() => Project1App.instance.GameObjSystem.GetAllGameObjectSprites().Count(s => s.GetPlayerGraph().emGameObjType == ENUM_ObjectType.PVPTargetHero) == 2, 10), "the opponent's heroes did not come");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn"), 60), "the fight was not won");
		Assert.True(Project1App.instance.GameObjSystem.GetAllGameObjectSprites().Where(s => s.GetPlayerGraph().emGameObjType == ENUM_ObjectType.PVPTargetHero).All(s => s.IsDead()));
		GameSession.Click(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");

		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PVPChallengeGUI(Clone)"), 20), "the challenge screen did not open after the fight");
		BackToMap();
	}

	[Fact]
	public void ARankedChallengeAgainstAnotherPlayerIsWonAndCountsOneOfTheDaysChallenges()
	{
		JoinRival();

		// The role battle's second entry is the ranked challenge: the server picks the rival; the day's count is shown.
		ToArenaBoard();
		ClickNth(Slot, 1, null);
		const string Challenge = Root + "PVPChallengeGUI(Clone)/";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Challenge + "FuncBtn") && GameObject.Find(Root + "PVPChallengeGUI(Clone)").GetComponentsInChildren<UILabel>().Any(l => l.name == "TargetNameLab" && l.text == "Rival1"), 5), "the rival did not show");
		int left = Project1App.RoleSys().GetPVPChallengeCount();
		Assert.True(left > 0);
		Assert.Equal(string.Format(GameDataDB.StrID(639), left, 5), Text(Challenge + "TargetObject/ChallengeTimesLab"));
		// Once friends can assist (FunctionSwitch FriendAssist) the way in passes the friend list; no helper is picked there.
		GameSession.Click(Challenge + "FuncBtn");
		const string Enter = Root + "DungeonEnterBarGUI(Clone)/EnterBtn", Go = Root + "DungeonEnterGUI(Clone)/Title(Clone)(Clone)/NextBtn";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Enter) || GameSession.Shown(Go), 5), "the enter screen did not open");
		if (!GameSession.Shown(Enter)) GameSession.Click(Go);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Enter), 5), "the friend list did not offer the way in");
		Assert.True(GameSession.EnterFrom(Enter) && Project1App.instance.DungeonSystem.IsPVPMode(), "the arena was not entered");
		Assert.Equal(left - 1, Project1App.RoleSys().GetPVPChallengeCount());

		// The rival's heroes fall; the score, then the lobby and the challenge screen with one challenge fewer.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn"), 60), "the fight was not won");
		GameSession.Click(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn");
		// The client offers to befriend the rival; taken, the request goes out.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "FriendInfoBoxGUI(Clone)/OkBtn"), 10), "befriending the rival was not offered");
		Assert.Equal("Rival1", Text(Root + "FriendInfoBoxGUI(Clone)/FriendNameLab"));
		GameSession.Click(Root + "FriendInfoBoxGUI(Clone)/OkBtn");
		// The server's answer shows as a notice, whose OK goes on.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn") && Text(Box + "ContentLab") == string.Format(GameDataDB.StrID(870), ""), 10), "the application was not answered");
		GameSession.Click(Box + "OkBtn");
		// The win puts the role on the ladder: where it is first now, the screen shows that in place of the next target.
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState" && (GameSession.Shown(Challenge + "TargetObject/ChallengeTimesLab") || GameSession.Shown(Challenge + "No1Object")), 30), "the challenge screen did not come back");
		Assert.Equal(left - 1, Project1App.RoleSys().GetPVPChallengeCount());
		BackToMap();
	}

	// Pet PVP's attack teams are set on the pet arena's screens, from the role's pets (three, from the client's test-menu GM command),
	// and the fight against the rival's defending teams is played to its end.
	[Fact]
	public void PetArenaTeamsAreSetFromTheRolesPetsAndFightTheRivalsTeamsToAResult()
	{
		RoleSystem role = Project1App.RoleSys();
		for (int i = role.GetPetData().Count; i < 3; i++) JsonSlot_SystemCmd.SendGMCommand("/givepet 1");
		Assert.True(GameSession.RunUntil(() => role.GetPetData().Count >= 3, 5), "the pets did not come");
		JoinRival();

		// The arena's second entry is the pet battle: the rival the server picks, and the day's pet challenges.
		const string Target = Root + "PVPPetTargetGUI(Clone)/", Teams = Root + "PVPPetTeamGUI(Clone)/PVPPetPackagePlane(ClippedView)/PVPPetPackageGrid";
		ToArenaBoard(1);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Target + "EnterBtn") && Text(Target + "TargetInfo/TitleLab") == "Rival1", 5), "the rival did not show");
		Assert.Equal(string.Format(GameDataDB.StrID(639), role.GetPetPVPChallengeCount(), 5), Text(Target + "ChallengeTimesLab"));
		Assert.True(role.GetPetPVPChallengeCount() > 0);

		// The player's edit button opens the attack teams; each team's edit picks a pet from the role's pets.
		GameSession.Click(Target + "PlayerInfo/EditBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Teams), 5), "the teams did not open");
		for (int team = 0; team < 3; team++)
		{
			ClickNth(Teams + "/PVPPetSlot(Clone)", team, "EditTeamBtn");
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(PetList), 5), "the pet list did not open");
			ClickNth(PetList + "/PackageViewSlot(Clone)", team, null);
			GameSession.Click(Root + "PackageBaseNewGUI(Clone)/BtnGrid/ExecuteBtn");
			int t = team;
			Assert.True(GameSession.RunUntil(() => role.GetPetPVPTeam().GetPetPVPTeamByTeamType(ENUM_PetPVPTeamType.Attack, t).Pets.Count == 1, 5), "team " + (t + 1) + " was not set");
		}
		Assert.NotEqual(role.GetPetPVPTeam().GetPetPVPTeamByTeamType(ENUM_PetPVPTeamType.Attack, 0).Pets[0].iPos, role.GetPetPVPTeam().GetPetPVPTeamByTeamType(ENUM_PetPVPTeamType.Attack, 1).Pets[0].iPos);

		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Teams) && GameSession.Shown(Root + "Title(Clone)(Clone)/BackBtn"), 5), "the teams did not come back");
		GameSession.Back();
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Target + "EnterBtn"), 5), "the pet battle screen did not come back");

		// Enter (one of the day's pet challenges): the rounds are fought until one side has won two; the fight's result
		// effect, the winner's two lights on the pet fight's screen, then the map again.
		int left = role.GetPetPVPChallengeCount();
		GameSession.Click(Target + "EnterBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "PetPVPState", 10), "the pet arena was not entered");
		Assert.Equal(left - 1, role.GetPetPVPChallengeCount());
		Assert.True(GameSession.RunUntil(() => UI_DungeonEffect.Instance.IsShowEffect(ENUM_DungeonUIEffect.PetPVPFinialWin) || UI_DungeonEffect.Instance.IsShowEffect(ENUM_DungeonUIEffect.PetPVPFinialLose), 120), "the pet fight did not end");
		string winner = Root + "DungeonStatePetPVPGUI(Clone)/" + (UI_DungeonEffect.Instance.IsShowEffect(ENUM_DungeonUIEffect.PetPVPFinialWin) ? "PlayerInfo" : "TargetInfo");
		for (int i = 1; i <= 2; i++) Assert.Equal("fight_light_on", GameObject.Find(winner + "/WinItem" + i + "/LightIconSprite").GetComponent<UISprite>().spriteName);
		// The server sends the player back once its pause for the end effects (real seconds) has passed.
		System.Diagnostics.Stopwatch wait = System.Diagnostics.Stopwatch.StartNew();
		Func<bool> back = () => GameSession.StateName == "LobbyState" && (GameSession.Shown(Target + "EnterBtn") || GameSession.Shown(Target + "No1Object"));
		GameSession.RunUntil(() => back() || wait.Elapsed.TotalSeconds > 30, 100000);
		Assert.True(back(), "the pet battle screen did not come back");
		BackToMap();
	}

	const string PetList = Root + "PackageBaseNewGUI(Clone)/PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid";

	// The n-th shown entry of a list (from 0), or its child, by the path `ui` prints.
	static void ClickNth(string slot, int n, string child)
	{
		GameSession.Click(GameSession.Nth(slot, n + 1) + (child == null ? "" : "/" + child));
		GameSession.RunFor(0.5f);
	}
}
