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
			// Its text shows the hero's attributes (UI_MagicDebug.ShowInfo_RoleAttr).
			Assert.Contains("生命上限\t:" + Project1App.RoleSys().GetNowHeroData().sRoleAttr.sFinial.fMaxHP, GameSession.Text(Root + "MagicDebugGUI(Clone)/MsgText"));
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

	const string Package = Root + "PackageBaseNewGUI(Clone)/", Box = Root + "SelectBoxGUI(Clone)/", Option = Box + "SelectBoxPlane(ClippedView)/SelectBoxGrid/SelectBoxSlot(Clone)";
	const int GMItem = 1000007;

	// The GM item (Item.txt 1000007, ItemSystem.GM_TOOL_ID), given through the GM tool where the role has none, picked in the role screen's
	// item bag and used: its menu of the client's GM commands.
	static void UseGMItem()
	{
		RoleSystem role = Project1App.RoleSys();
		if (role.GetItemBodyCount_ByDBFID(GMItem) == 0)
		{
			GameSession.OpenFunction("FunBtn_10");
			Send("/setdungeondata 101");   // the role screen opens with the first stage
			Send("/giveitem " + GMItem);
			Assert.True(GameSession.RunUntil(() => role.GetItemBodyCount_ByDBFID(GMItem) == 1, 5), "the GM item was not given");
			GameSession.Click(Tool + "CloseBtn");
		}
		if (!GameSession.Shown(Package + "BtnGrid/ExecuteBtn")) GameSession.OpenBag("EquipBtn00");
		GameSession.PickFromBag("GM工具");
		GameSession.Click(Package + "BtnGrid/ExecuteBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn"), 2), "the GM item's menu did not open");
	}

	// The GM item's menu on show: the entry whose name reads name chosen.
	static void Choose(string name)
	{
		int n = 1;
		while (GameSession.Shown(GameSession.Nth(Option, n)) && GameSession.Text(GameSession.Nth(Option, n) + "/NameLab") != name) n++;
		GameSession.Click(GameSession.Nth(Option, n));
		GameSession.Click(Box + "OkBtn");
		Assert.False(GameSession.Shown(Box + "OkBtn"));
	}

	// "取得金幣" sends /addbodymoney 1000000, which the server carries out. The item stays in the bag.
	[Fact]
	public void TheGMItemsMenuSendsItsCommandAndTheServerCarriesItOut()
	{
		RoleSystem role = Project1App.RoleSys();
		int money = role.GetRoleData().GetBodyMoney();
		UseGMItem();
		Assert.Equal("取得金幣", GameSession.Text(GameSession.Nth(Option, 3) + "/NameLab"));
		Choose("取得金幣");
		Assert.True(GameSession.RunUntil(() => role.GetRoleData().GetBodyMoney() == money + 1000000, 5), "the money was not raised");
		Assert.Equal(1, role.GetItemBodyCount_ByDBFID(GMItem));
		GameSession.Back();
		GameSession.Back();
		GameSession.ToMap();
	}

	// The GM item's entries of things and levels: the heroes' equipment, the three stone sets and the pet set each give a box (Item.txt
	// 1000008–1000013) that the bag opens into what the entry names; each hero's level entry sets it to 100, LevelUp.txt's last row,
	// whose attributes the hero takes. The GM tool sets the levels back after, for the other tests.
	[Fact]
	public void TheGMItemsEntriesGiveTheHeroesEquipmentStonesAPetAndLevel100()
	{
		const int HunterBow = 2015, Costume = 1015, Staff = 2101, FireStone = 501;   // Weapon.txt, Armor.txt, WeaponCard.txt
		string[][] entries = { new[] { "取得巴爾德裝備", "巴爾德裝備組" }, new[] { "取得依瑪裝備", "依瑪裝備組" }, new[] { "取得魔法石組1", "魔法石組1" },
			new[] { "取得魔法石組2", "魔法石組2" }, new[] { "取得魔法石組3", "魔法石組3" }, new[] { "取得寵物組", "寵物組" } };
		RoleSystem role = Project1App.RoleSys();
		int[] items = { HunterBow, Costume, Staff };
		int[] had = items.Select(role.GetItemBodyCount_ByDBFID).ToArray(), levels = { role.GetHeroData(1).iLevel, role.GetHeroData(2).iLevel };
		float[] maxHP = { role.GetHeroData(1).sRoleAttr.sFinial.fMaxHP, role.GetHeroData(2).sRoleAttr.sFinial.fMaxHP };
		int stones = role.GetWeaponCardDatas().Count(c => c.iCardDBFID == FireStone), pets = role.GetPetData().Count(p => !p.IsEmpty());
		for (int i = 0; i < entries.Length; i++)
		{
			UseGMItem();
			Choose(entries[i][0]);
			Assert.True(GameSession.RunUntil(() => role.GetItemBodyCount_ByDBFID(1000008 + i) == 1, 5), "no box for " + entries[i][0]);
		}
		foreach (string entry in new[] { "設定巴爾德等級", "設定依瑪等級" })
		{
			UseGMItem();
			Choose(entry);
		}
		Assert.True(GameSession.RunUntil(() => role.GetHeroData(1).iLevel == 100 && role.GetHeroData(2).iLevel == 100, 5), "the heroes are not level 100");
		for (int h = 0; h < 2; h++) Assert.True(role.GetHeroData(h + 1).sRoleAttr.sFinial.fMaxHP > maxHP[h], "hero " + (h + 1) + " has no level 100 attributes");
		foreach (string[] entry in entries)
		{
			GameSession.PickFromBag(entry[1]);
			GameSession.Click(Package + "BtnGrid/ExecuteBtn");
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "ShowGiftBoxGUI(Clone)/BackBtn"), 5), entry[1] + " was not opened");
			GameSession.Click(Root + "ShowGiftBoxGUI(Clone)/BackBtn");
			GameSession.RunFor(0.5f);
		}
		for (int i = 0; i < items.Length; i++) Assert.Equal(had[i] + 1, role.GetItemBodyCount_ByDBFID(items[i]));
		Assert.Equal(stones + 9, role.GetWeaponCardDatas().Count(c => c.iCardDBFID == FireStone));
		Assert.Equal(pets + 1, role.GetPetData().Count(p => !p.IsEmpty()));
		GameSession.Back();
		GameSession.Back();
		GameSession.OpenFunction("FunBtn_10");
		for (int h = 0; h < 2; h++) Send("/setherovalue " + (h + 1) + " lv " + levels[h]);
		Assert.True(GameSession.RunUntil(() => role.GetHeroData(1).iLevel == levels[0] && role.GetHeroData(2).iLevel == levels[1], 5), "the levels were not set back");
		GameSession.Click(Tool + "CloseBtn");
		GameSession.ToMap();
	}

	// The GM item's 開啟關卡 sends /setdungeondata 1399, the last id of chapter 13 (ItemSystem.CB_OnSelect): the server gives every story stage
	// up to it (Dungeon.txt's main and elite stages) its record, here to a second person, as the stages the other tests play stay unplayed.
	[Fact]
	public void OpeningTheStagesUpToAnIdRecordsEveryStoryStageUpToIt()
	{
		using (OtherPerson gm = new OtherPerson("stages@example.com", "Stages"))
		{
			gm.Game(OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_GMCommandLite) + ",\"cmd\":\"/setdungeondata 1399\"");
			foreach (int stage in new[] { 101, 102, 114, 124, 134, 144, 201, 202 })
				gm.WaitFor(OtherPerson.Pk(PacketID.ENUM_JSONPG_StoC_RoleSync_DungeonData) + ",\"iD\":" + stage + ",");
		}
	}
}
