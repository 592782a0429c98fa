using System.Linq;
using UnityEngine;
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

	// Started with the flag HudSetting.ShowRoleAttr (the player's command line sets it on the Application object's debug settings),
	// a GM fights with the magic debug panel on and each opponent's magic debug info over it; the G key opens the GM tool there.
	// The fight is the arena's practice against the role's own copy, which can be fought again and again.
	[Fact]
	public void AGMsFightShowsTheMagicDebugPanelAndTheGKeyOpensTheGMTool()
	{
		const string Notify = Root + "FunctionBarNotifyGUI(Clone)/OkBtn", PVPBtn = Root + "DungeonMapGUI(Clone)/PVPBtn";
		const string Slot = Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)", Score = Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn";
		Project1App_DebugSetting debug = Project1App.instance.GetDebugSetting();
		Program.SetDebugSetting(debug, "HudSetting.ShowRoleAttr");
		try
		{
			// The arena opens with the first stage's record (the GM tool's /setdungeondata).
			if (!UI_FunctionBar.CheckGameFunctionOpen("PVPMain")) JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
			Assert.True(GameSession.RunUntil(() => UI_FunctionBar.CheckGameFunctionOpen("PVPMain"), 5));
			for (int i = 0; i < 10 && GameSession.Shown(Notify); i++) { GameSession.Click(Notify); GameSession.RunFor(0.5f); }
			GameSession.Click(GameSession.Bar + "FunBtn_01/FunBtn_01");
			if (GameSession.RunUntil(() => GameSession.Shown(Root + "BillBoardGUI(Clone)"), 1)) GameSession.Click(Root + "Title(Clone)(Clone)/BackBtn");
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(PVPBtn), 5), "the map did not open");
			for (int i = 0; i < 10 && GameSession.Shown(Notify); i++) { GameSession.Click(Notify); GameSession.RunFor(0.5f); }
			GameSession.Click(PVPBtn);
			// The role battle, then its practice.
			for (int i = 0; i < 2; i++) { Assert.True(GameSession.RunUntil(() => GameSession.Shown(Slot), 5), "the arena's board did not open"); GameSession.Click(Slot); GameSession.RunFor(0.5f); }
			GameSession.Click(Root + "PVPTargetGUI(Clone)/FuncBtn");
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonEnterBarGUI(Clone)/EnterBtn"), 5), "the enter screen did not open");
			Assert.True(GameSession.EnterFrom(Root + "DungeonEnterBarGUI(Clone)/EnterBtn"), "the arena was not entered");

			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "MagicDebugGUI(Clone)/MsgText"), 5), "no magic debug panel");
			GameObjectSprite foe = null;
			Assert.True(GameSession.RunUntil(() => (foe = Project1App.instance.GameObjSystem.GetAllGameObjectSprites().FirstOrDefault(s => s.GetPlayerGraph().emGameObjType == ENUM_ObjectType.PVPTargetHero)) != null, 10));
			string info = Root + "HUD/MagicDebugMobInfoGUI(Clone)" + foe.GetGameObjID() + "/MobInfoLab";
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(info) && GameSession.Text(info).Contains("HP:"), 30), "no magic debug info over the opponent");
			Input.SetKeyDown(KeyCode.G);
			EngineLoop.RunFrame(1f / 30);
			Input.SetKeyUp(KeyCode.G);
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Tool + "Input"), 2), "the G key did not open the GM tool");
			GameSession.Click(Tool + "CloseBtn");

			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Score), 60), "the fight was not won");
			GameSession.Click(Score);
			Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");
		}
		finally { Program.SetDebugSetting(debug, "HudSetting.ShowRoleAttr=false"); }
		// The arena's screens back to the map.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PVPChallengeGUI(Clone)"), 20), "the arena did not come back after the fight");
		for (int i = 0; i < 5 && !GameSession.Shown(PVPBtn); i++)
		{
			string board = Root + "BoardViewGUI(Clone)/Title(Clone)(Clone)/BackBtn";
			GameSession.Click(GameSession.Shown(board) ? board : Root + "Title(Clone)(Clone)/BackBtn");
			GameSession.RunFor(0.5f);
		}
		Assert.True(GameSession.Shown(PVPBtn), "the map did not come back");
	}

	// The GM item (Item.txt 1000007, ItemSystem.GM_TOOL_ID), given through the GM tool, is used from the role screen's item bag: its menu
	// of the client's GM commands; "取得金幣" sends /addbodymoney 1000000, which the server carries out. The item stays in the bag.
	[Fact]
	public void TheGMItemsMenuSendsItsCommandAndTheServerCarriesItOut()
	{
		const string Package = Root + "PackageBaseNewGUI(Clone)/", Box = Root + "SelectBoxGUI(Clone)/";
		const int GMItem = 1000007;
		RoleSystem role = Project1App.RoleSys();
		if (role.GetItemBodyCount_ByDBFID(GMItem) == 0)
		{
			GameSession.OpenFunction("FunBtn_10");
			Send("/setdungeondata 101");   // the role screen opens with the first stage
			Send("/giveitem " + GMItem);
			Assert.True(GameSession.RunUntil(() => role.GetItemBodyCount_ByDBFID(GMItem) == 1, 5), "the GM item was not given");
			GameSession.Click(Tool + "CloseBtn");
		}
		int money = role.GetRoleData().GetBodyMoney();
		GameSession.OpenFunction("FunBtn_02");
		GameSession.Click(Root + "RoleGUI(Clone)/EquipSelectBtns/EquipBtn00");
		GameSession.RunFor(0.5f);
		// The bag's entry whose name reads the GM item's.
		for (int n = 1; n <= 20 && !(GameSession.Shown(Package + "GameDataViewNewGUI(Clone)") && GameSession.Text(Package + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab") == "GM工具"); n++)
		{
			GameSession.Click(Package + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)#" + n);
			GameSession.RunFor(0.2f);
		}
		Assert.Equal("GM工具", GameSession.Text(Package + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab"));
		GameSession.Click(Package + "BtnGrid/ExecuteBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn"), 2), "the GM item's menu did not open");
		const string Option = Box + "SelectBoxPlane(ClippedView)/SelectBoxGrid/SelectBoxSlot(Clone)#3";
		Assert.Equal("取得金幣", GameSession.Text(Option + "/NameLab"));
		GameSession.Click(Option);
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => role.GetRoleData().GetBodyMoney() == money + 1000000, 5), "the money was not raised");
		Assert.False(GameSession.Shown(Box + "OkBtn"));
		Assert.Equal(1, role.GetItemBodyCount_ByDBFID(GMItem));
		GameSession.Back();
		GameSession.Back();
		GameSession.ToMap();
	}
}
