using Xunit;

[Collection("Game")]
public class QuestCountTests
{
	const string Root = GameSession.Root, Box = Root + "OkCancelBoxGUI(Clone)/", Gift = Root + "ShowGiftBoxGUI(Clone)/";
	const string Quests = Root + "QuestGUI(Clone)/QuestPackagePlane(ClippedView)/QuestPackageGrid/QuestSlot(Clone)", Bar = Root + "QuestBarGUI(Clone)/QuestBar/";
	const string Targets = Bar + "QuestBarListPlane(ClippedView)/QuestBarListGrid/QuestBarSlot(Clone)", Treasure = Bar + "DailyTargetTreasureGrid/DailyTargetTreasure(Clone)";

	public QuestCountTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The shown copy of a list slot whose NameLab (under sub) reads name (a GM also sees the quest's place after it).
	static string Slot(string slot, string sub, string name)
	{
		for (int n = 1; GameSession.Shown(GameSession.Nth(slot, n)); n++)
			if (GameSession.Text(GameSession.Nth(slot, n) + sub + "NameLab").StartsWith(name)) return GameSession.Nth(slot, n);
		return null;
	}

	static void Back(string screen)
	{
		string under = Root + screen + "/Title(Clone)(Clone)/BackBtn";
		GameSession.Click(GameSession.Shown(under) ? under : Root + "Title(Clone)(Clone)/BackBtn");
		GameSession.RunFor(0.5f);
	}

	// Stage 101 on record (the GM command of the client's test menu, as a person gets it by clearing the stage) finishes its main
	// quest (Dungeon.txt QuestID 1016); claimed on the quest board's main list, its gift box (300 gold) is paid once.
	[Fact]
	public void AClearedStagesMainQuestIsClaimedOnce()
	{
		RoleSystem role = Project1App.RoleSys();
		int money = role.GetRoleData().GetBodyMoney();
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		GameSession.RunFor(0.5f);
		GameSession.OpenFunction("FunBtn_05");
		GameSession.Click(GameSession.BoardSlot("主線任務"));
		GameSession.RunFor(0.5f);
		string quest = Slot(Quests, "/", "第一關");
		Assert.Equal("可領取", GameSession.Text(quest + "/QuestRewardLab"));

		GameSession.Click(quest + "/GetRewardBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Gift + "InfoPlane(ClippedView)/ItemDescLab"), 5), "the reward was not shown");
		Assert.Contains("x 300", GameSession.Text(Gift + "InfoPlane(ClippedView)/ItemDescLab"));
		Assert.True(GameSession.RunUntil(() => GameSession.Text(Slot(Quests, "/", "第一關") + "/QuestRewardLab") == "已完成", 5), "the paid quest is still offered");
		Assert.Equal(money + 300, role.GetRoleData().GetBodyMoney());
		Assert.Equal(1016, role.GetDungeonData_ByDungeonID(101).RewardID);

		GameSession.Click(Gift + "BackBtn");
		GameSession.RunFor(0.5f);
		Back("QuestGUI(Clone)");
		Back("BoardViewGUI(Clone)");
		GameSession.ToMap();
		Assert.False(GameSession.Shown(Gift) || GameSession.Shown(Root + "QuestGUI(Clone)") || GameSession.Shown(Root + "BoardViewGUI(Clone)"), "a quest screen stayed open");
	}

	// Gold bought with gems counts for the day's gold target (Quest.txt 6116, one buy); claimed in the quest bar it pays its
	// friendship points and leaves the bar, so the day's targets stand at its weight (25%), which opens the first treasure
	// (DailyTargetTreasure.txt 7016 at 25%: 300 gold), once.
	[Fact]
	public void ADailyTargetCountsUpIsClaimedAndOpensTheTreasure()
	{
		RoleSystem role = Project1App.RoleSys();
		int fame = role.GetFame();
		GameSession.ToMap();
		string target = Slot(Targets, "/QuestInfo/", "每日金幣");
		Assert.Equal("(0/1)", GameSession.Text(target + "/QuestInfo/FinishLab"));
		Assert.Equal("0%", GameSession.Text(Bar + "PercentLabel"));

		int cost = role.GetVIPInfo_CostCount(ENUM_VIPType.BuyNormalMoneyCount), gems = role.GetItemMallMoney();
		JsonSlot_SystemCmd.SendGMCommand("/additemmallmoney " + cost);
		Assert.True(GameSession.RunUntil(() => role.GetItemMallMoney() == gems + cost, 5), "the gems never came");
		GameSession.Click(Root + "TitleBarGUI(Clone)/CoinBuyBtn");
		GameSession.RunFor(0.2f);
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "ContentLab") && GameSession.Text(Box + "ContentLab").Length > 0, 5), "no answer to the purchase");
		GameSession.Click(Box + "OkBtn");
		GameSession.RunFor(0.5f);
		target = Slot(Targets, "/QuestInfo/", "每日金幣");
		Assert.Equal(1, role.GetQuestPackage_ByQuestID(6116).Count);
		Assert.True(GameSession.Shown(target + "/QuestInfo/ReceiveBtn"), "the done target offers no claim");

		GameSession.Click(target + "/QuestInfo/ReceiveBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Gift + "InfoPlane(ClippedView)/ItemDescLab"), 5), "the reward was not shown");
		Assert.Contains("x 50", GameSession.Text(Gift + "InfoPlane(ClippedView)/ItemDescLab"));
		Assert.Equal(fame + 50, role.GetFame());
		GameSession.Click(Gift + "BackBtn");
		GameSession.RunFor(0.5f);
		Assert.Null(Slot(Targets, "/QuestInfo/", "每日金幣"));
		Assert.Equal("25%", GameSession.Text(Bar + "PercentLabel"));

		int money = role.GetRoleData().GetBodyMoney();
		GameSession.Click(Treasure + "/Button");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Gift + "InfoPlane(ClippedView)/ItemDescLab"), 5), "the treasure was not shown");
		Assert.Contains("小寶箱", GameSession.Text(Gift + "InfoPlane(ClippedView)/NameLab"));
		Assert.Equal(money + 300, role.GetRoleData().GetBodyMoney());
		Assert.True(role.IsDailyTargetTreasureReceived(0));
		GameSession.Click(Gift + "BackBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(Treasure + "/Button");
		GameSession.RunFor(0.5f);
		Assert.False(GameSession.Shown(Gift), "a taken treasure opened again");
		Assert.Equal(money + 300, role.GetRoleData().GetBodyMoney());
	}
}
