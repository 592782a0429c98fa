using System.Linq;
using Xunit;

[Collection("Game")]
public class CompaignTests
{
	const string Root = GameSession.Root, Board = Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)";
	const string Score = Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn", Upgrade = Root + "DungeonRewardUpgradeGUI(Clone)/PressHereBtn", Reward = Root + "PackageBaseGUI(Clone)/";
	const string Notify = Root + "FunctionBarNotifyGUI(Clone)/OkBtn";

	public CompaignTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The map's event button opens the campaigns; the week's list holds today's trial (DungeonCompaign.txt, one a weekday) and
	// the limited-time board its hunt's group. Today's trial's stage (Dungeon.txt 1016) is entered, its mob killed by the hero's
	// auto attack, and the clear counts against the day's campaign entries (VIPSetting ActiveDungeon: 3 at VIP 0).
	[Fact]
	public void TodaysTrialIsListedAndItsStageEnteredAndCleared()
	{
		RoleSystem role = Project1App.RoleSys();
		int clears = role.GetDungeonData_ByDungeonID(1016) == null ? 0 : role.GetDungeonData_ByDungeonID(1016).ConqureTimes;
		string today = "週" + "日一二三四五六"[(int)Project1App.instance.GetServerTimeNow().DayOfWeek] + "試煉";
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		GameSession.RunFor(0.5f);
		// The notice board and the day's login rewards that a first lobby opens with, closed as a person would.
		if (GameSession.Shown(Root + "BillBoardGUI(Clone)")) GameSession.Back();
		if (GameSession.Shown(Root + "QuestGUI(Clone)/Title(Clone)(Clone)/BackBtn")) { GameSession.Click(Root + "QuestGUI(Clone)/Title(Clone)(Clone)/BackBtn"); GameSession.RunFor(0.5f); }
		GameSession.ToMap();
		GameSession.Click(Root + "DungeonMapGUI(Clone)/ActiveBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(GameSession.Nth(Board, 2));
		GameSession.RunFor(0.5f);
		Assert.Equal("限時狩獵", GameSession.Text(Board + "/NameLab"));
		GameSession.Back();
		GameSession.Click(GameSession.Nth(Board, 1));
		GameSession.RunFor(0.5f);
		Assert.Equal(today, GameSession.Text(Board + "/NameLab"));
		Assert.False(GameSession.Shown(GameSession.Nth(Board, 2)), "another day's trial is listed");

		Assert.True(GameSession.EnterListed(Board), "the stage was not entered");
		Assert.Equal(1016, Project1App.instance.DungeonSystem.GetDungeonDBFID());

		GameObjectSprite mob = null;
		Assert.True(GameSession.RunUntil(() => (mob = Project1App.instance.GameObjSystem.GetAllGameObjectSprites().FirstOrDefault(
			s => s.GetPlayerGraph().emGameObjType == ENUM_ObjectType.Mob)) != null, 10), "no mob was deployed");
		Assert.True(GameSession.RunUntil(() => mob.IsDead(), 30), "the hero did not kill the mob");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Score), 120), "the score screen never showed");
		GameSession.Click(Score);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Upgrade), 10), "the reward level screen never showed");
		GameSession.RunFor(3);   // the reward level's count runs first
		GameSession.Click(Upgrade);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Reward + "ExecuteBtn"), 10), "the drops never showed");
		GameSession.Click(Reward + "ExecuteBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");
		GameSession.RunFor(6);
		for (int i = 0; i < 10 && GameSession.Shown(Notify); i++) { GameSession.Click(Notify); GameSession.RunFor(0.5f); }
		Assert.Equal(clears + 1, role.GetDungeonData_ByDungeonID(1016).ConqureTimes);
		GameSession.ToMap();
	}
}
