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

	// Gems (the GM command of the client's GM item) buy the day's first AP and gold at the VIP table's price (VIPSetting.txt 102, 101:
	// 10 gems each at VIP 0) and amount (Store.txt 5, 1); with the gems spent (the role holds none of its own: each test spends the gems it adds), the next buy is refused for want of gems.
	[Fact]
	public void APAndGoldAreBoughtWithGemsUntilTheGemsRunOut()
	{
		RoleSystem role = Project1App.RoleSys();
		int gems = role.GetItemMallMoney(), ap = role.GetRoleAPSP(), money = role.GetRoleData().GetBodyMoney();
		JsonSlot_SystemCmd.SendGMCommand("/additemmallmoney 20");
		Assert.True(GameSession.RunUntil(() => role.GetItemMallMoney() == gems + 20, 5), "the gems never came");
		GameSession.ToMap();

		Assert.Equal("購買體力 *100 成功", Buy("ApBuyBtn"));
		Assert.Equal(ap + 100, role.GetRoleAPSP());
		Assert.Equal(gems + 10, role.GetItemMallMoney());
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
}
