using UnityEngine;
using Xunit;

[Collection("Game")]
public class GemTests
{
	const string Root = GameSession.Root, Title = Root + "TitleBarGUI(Clone)/", Box = Root + "OkCancelBoxGUI(Clone)/";

	public GemTests(GameSession game) { Assert.True(game.LobbyReached); }

	// Confirms the box a title-bar buy button opens and waits for the purchase's answer box.
	static string Buy(string button)
	{
		GameSession.Click(Title + button);
		GameSession.RunFor(0.2f);
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "ContentLab") && GameSession.Text(Box + "ContentLab").Length > 0, 5), "no answer to the purchase");
		return GameSession.Text(Box + "ContentLab");
	}

	// Gems (the GM command of the client's GM item) buy the day's first AP and the next gold at the VIP table's price (VIPSetting.txt
	// 102, 101: 10 gems for the first of the day at VIP 0, 20 for the second) and amount (Store.txt 5, 1); with the gems spent (the role holds none of its own: each test spends the gems it adds), the next buy is refused for want of gems.
	[Fact]
	public void APAndGoldAreBoughtWithGemsUntilTheGemsRunOut()
	{
		RoleSystem role = Project1App.RoleSys();
		int gems = role.GetItemMallMoney(), ap = role.GetRoleAPSP(), money = role.GetRoleData().GetBodyMoney();
		int apCost = role.GetVIPInfo_CostCount(ENUM_VIPType.BuyAPCount), goldCost = role.GetVIPInfo_CostCount(ENUM_VIPType.BuyNormalMoneyCount);
		Assert.Equal(10, apCost);
		JsonSlot_SystemCmd.SendGMCommand("/additemmallmoney " + (apCost + goldCost));
		Assert.True(GameSession.RunUntil(() => role.GetItemMallMoney() == gems + apCost + goldCost, 5), "the gems never came");
		GameSession.ToMap();

		Assert.Equal("購買體力 *100 成功", Buy("ApBuyBtn"));
		Assert.Equal(ap + 100, role.GetRoleAPSP());
		Assert.Equal(gems + goldCost, role.GetItemMallMoney());
		Assert.Equal(1, role.GetGameRefreshEventCount(ENUM_GameRefreshEvent.BuyAP));
		GameSession.Click(Box + "OkBtn");

		Assert.Equal("購買金幣 *1000 成功", Buy("CoinBuyBtn"));
		Assert.Equal(money + 1000, role.GetRoleData().GetBodyMoney());
		Assert.Equal(gems, role.GetItemMallMoney());
		Assert.Equal((money + 1000).ToString(), GameSession.Text(Title + "CoinBtn/Label/Label"));
		GameSession.Click(Box + "OkBtn");

		Assert.Equal("幻晶石不足", Buy("ApBuyBtn"));
		Assert.Equal(ap + 100, role.GetRoleAPSP());
		GameSession.Click(Box + "CancelBtn");
		GameSession.RunFor(0.5f);
		Assert.False(GameSession.Shown(Box + "ContentLab"), "a box stayed open");
	}

	// Goods priced in gems (Store.txt 102: five potions for 5 gems) are bought with gems in the item store; the gems are spent.
	[Fact]
	public void GoodsPricedInGemsAreBoughtWithGems()
	{
		const string List = Root + "PackageBaseNewGUI(Clone)/", Goods = List + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)";
		RoleSystem role = Project1App.RoleSys();
		int gems = role.GetItemMallMoney(), potions = role.GetItemBodyCount_ByDBFID(3001);
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		JsonSlot_SystemCmd.SendGMCommand("/additemmallmoney 5");
		Assert.True(GameSession.RunUntil(() => role.GetItemMallMoney() == gems + 5, 5), "the gems never came");
		GameSession.OpenFunction("FunBtn_07");
		GameSession.Click(GameSession.BoardSlot("道具商店"));
		GameSession.RunFor(0.5f);
		for (int n = 1; GameSession.Shown(GameSession.Nth(Goods, n)); n++)
		{
			GameSession.Click(GameSession.Nth(Goods, n));
			GameSession.RunFor(0.2f);
			if (GameSession.Text(List + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab") == "體力藥水x5") break;
			GameSession.Click(GameSession.Nth(Goods, n));
			GameSession.RunFor(0.2f);
		}
		Assert.Equal("5", GameSession.Text(List + "ExecuteBtnExtPart/MoneyCostLab"));
		GameSession.Click(List + "BtnGrid/ExecuteBtn");
		Assert.Equal("確定花費5幻晶石購買?", GameSession.Text(Box + "ContentLab"));
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "ContentLab") && GameSession.Text(Box + "ContentLab") == "購買體力藥水 *5 成功", 5), "the purchase was never confirmed");
		Assert.Equal(potions + 5, role.GetItemBodyCount_ByDBFID(3001));
		Assert.Equal(gems, role.GetItemMallMoney());
		GameSession.Click(Box + "OkBtn");
		GameSession.Back();
		GameSession.Back();
		GameSession.ToMap();
		Assert.False(GameSession.Shown(List + "BtnGrid") || GameSession.Shown(Root + "BoardViewGUI(Clone)"), "a store screen stayed open");
	}

	// The title bar's VIP button lists what the role's VIP level (0) allows, a line each of the shown privileges (ENUM_VIPType
	// up to Show_Max), its counts from VIPSetting.txt.
	[Fact]
	public void TheVIPButtonListsTheDaysCountsOfTheRolesLevel()
	{
		const string Info = Root + "ItemMoreInfoGUI(Clone)/VIPInfo/VIPInfoDescLab";
		GameSession.ToMap();
		GameSession.Click(Title + "VIPBtn");
		GameSession.RunFor(0.5f);
		string text = GameSession.Text(Info);
		Assert.Contains("每日可購買金幣2次\n每日可購買體力2次\n每日可重置菁英關卡1次\n活動關卡每日可挑戰3次\n", text);
		Assert.Contains("每日可接支線任務3次\n", text);
		Assert.DoesNotContain("VIP[Show_Max]", text);
		Assert.DoesNotContain("VIP[BuyNormalMoney_CostCount]", text);
		string under = Root + "ItemMoreInfoGUI(Clone)/Title(Clone)(Clone)/BackBtn";
		GameSession.Click(GameSession.Shown(under) ? under : Root + "Title(Clone)(Clone)/BackBtn");
		GameSession.RunFor(0.5f);
		GameSession.ToMap();
		Assert.False(GameSession.Shown(Info), "the VIP board stayed open");
	}
}
