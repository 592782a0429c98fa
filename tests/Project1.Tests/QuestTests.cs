using UnityEngine;
using Xunit;

[Collection("Game")]
public class QuestTests
{
	const string Root = GameSession.Root, RewardBtn = Root + "RewardBarGUI(Clone)/BtnGrid/1RewardBtn";
	const string Quest = Root + "QuestGUI(Clone)/QuestPackagePlane(ClippedView)/QuestPackageGrid/QuestSlot(Clone)/", Gift = Root + "ShowGiftBoxGUI(Clone)/";
	const int EventQuest = 4001;   // Quest.txt: an event quest of joining a campaign (Active_Join), done at count 1; its gift box 4001 holds 500 of the role's money (Money2)

	public QuestTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The back button of the screen's title bar: under the screen while it slides in, beside it under the UI root after.
	static void Back(string screen)
	{
		Transform title = GameObject.Find(Root + screen).transform.Find("Title(Clone)(Clone)");
		foreach (Transform t in GameObject.Find("UI Root (2D)").transform)
			if (title == null && t.gameObject.activeInHierarchy && t.name == "Title(Clone)(Clone)") title = t;
		UICamera.Click(title.Find("BackBtn").gameObject);
	}

	// Today's trial joined from the map's event button (the week's list) does the event quest; the stage is given up. The quest,
	// opened from the reward bar, pays its gold once.
	[Fact]
	public void AnEventQuestDoneByJoiningTodaysTrialPaysItsGoldOnce()
	{
		const string Board = Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)";
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		GameSession.ToMap();
		GameSession.Click(Root + "DungeonMapGUI(Clone)/ActiveBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(Board);
		GameSession.RunFor(0.5f);
		Assert.True(GameSession.EnterListed(Board), "today's trial was not entered");
		Assert.True(GameSession.GiveUp(), "the lobby did not come back");
		GameSession.ToMap();
		int money = Project1App.RoleSys().GetRoleData().GetBodyMoney();

		GameSession.Click(RewardBtn);
		GameSession.RunFor(0.5f);
		GameSession.Click(GameSession.BoardSlot("活動任務"));
		GameSession.RunFor(0.5f);
		Assert.StartsWith("開服活動", GameSession.Text(Quest + "NameLab"));   // a GM (the test's account) sees the quest's position and id after it
		Assert.Equal("可領取", GameSession.Text(Quest + "QuestRewardLab"));

		GameSession.Click(Quest + "GetRewardBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Gift + "InfoPlane(ClippedView)/ItemDescLab"), 5), "the reward was not shown");
		Assert.Contains("500", GameSession.Text(Gift + "InfoPlane(ClippedView)/ItemDescLab"));
		Assert.Equal(money + 500, Project1App.RoleSys().GetRoleData().GetBodyMoney());
		Assert.Equal((money + 500).ToString(), GameSession.Text(Root + "TitleBarGUI(Clone)/CoinBtn/Label/Label"));
		Assert.True(Project1App.RoleSys().GetQuestPackage_ByQuestID(EventQuest).bFinish);
		Assert.Equal("已完成", GameSession.Text(Quest + "QuestRewardLab"));
		Assert.False(GameSession.Shown(Quest + "GetRewardBtn"), "a paid quest can still be claimed");

		GameSession.Click(Gift + "BackBtn");
		Back("QuestGUI(Clone)");
		GameSession.RunFor(0.5f);
		Back("BoardViewGUI(Clone)");
		GameSession.RunFor(0.5f);
		Assert.False(GameSession.Shown(Gift) || GameSession.Shown(Root + "QuestGUI(Clone)") || GameSession.Shown(Root + "BoardViewGUI(Clone)"), "a quest screen stayed open");
		Assert.True(GameSession.Shown(RewardBtn), "the map did not come back");
	}
}
