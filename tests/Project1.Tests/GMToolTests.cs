using Xunit;

[Collection("Game")]
public class GMToolTests
{
	const string Root = GameSession.Root, Tool = Root + "GMToolGUI(Clone)/", Title = Root + "TitleBarGUI(Clone)/";
	const int Bow = 2001;   // Weapon.txt

	public GMToolTests(GameSession game) { Assert.True(game.LobbyReached); }

	static void Send(string command)
	{
		GameSession.Type(Tool + "Input", command);
		GameSession.Click(Tool + "SendBtn");
	}

	// The test's account is a GM by the server's setting: the function bar holds the GM tool, which lists the server's commands;
	// typed ones are carried out (the GM item's money, a bow), an unknown one is refused on the title bar.
	[Fact]
	public void TheGMToolsCommandsAreCarriedOutAndAnUnknownOneRefused()
	{
		RoleSystem role = Project1App.RoleSys();
		int money = role.GetRoleData().GetBodyMoney(), bows = role.GetItemBodyCount_ByDBFID(Bow);
		GameSession.OpenFunction("FunBtn_10");
		Assert.True(GameSession.Shown(Tool + "Input"), "the GM tool did not open");
		// Typing filters the list by the first word.
		GameSession.Type(Tool + "Input", "/addbody");
		Assert.Equal("/addbodymoney", GameSession.Text(Tool + "ItemSlotTable/ItemSlot(Clone)/ItemButton/Label"));

		Send("/addbodymoney 500");
		Assert.True(GameSession.RunUntil(() => role.GetRoleData().GetBodyMoney() == money + 500, 5), "the money was not raised");
		Assert.Equal((money + 500).ToString(), GameSession.Text(Title + "CoinBtn/Label/Label"));
		Send("/giveitem " + Bow);
		Assert.True(GameSession.RunUntil(() => role.GetItemBodyCount_ByDBFID(Bow) == bows + 1, 5), "no bow was given");
		Send("/nosuchcommand 1");
		Assert.True(GameSession.RunUntil(() => GameSession.Text(Title + "SystemMsgL/MessageLab").Contains("/nosuchcommand"), 60), "no refusal on the title bar");

		GameSession.Click(Tool + "CloseBtn");
		Assert.False(GameSession.Shown(Tool + "Input"));
	}
}
