using UnityEngine;
using Xunit;

[Collection("Game")]
public class StoreTests
{
	const string Root = GameSession.Root;
	const string Box = Root + "OkCancelBoxGUI(Clone)/", List = Root + "PackageBaseNewGUI(Clone)/", Goods = List + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/";
	const int Potion = 3001;   // Item.txt; Store.txt: 101 sells one for 100 gold, 102 five for 5 gems, 116 fifty for 5000 gems

	public StoreTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The first stage's record (the GM command of the client's test menu) unlocks the store; then the function bar's
	// store button, and the store main screen's entry that reads the given name.
	internal static void OpenStore(string name)
	{
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		GameSession.RunFor(0.5f);
		GameSession.OpenFunction("FunBtn_07");
		GameSession.Click(GameSession.BoardSlot(name));
		GameSession.RunFor(0.5f);
		Assert.Equal(name, GameSession.Text(Root + "Title/TitleLab"));
	}

	// Taps the goods in turn, as a person reads each one's info, and keeps the one whose info reads the name ticked.
	internal static void Pick(string name)
	{
		for (int n = 1; GameSession.Shown(GameSession.Nth(Goods + "PackageViewSlot(Clone)", n)); n++)
		{
			string slot = GameSession.Nth(Goods + "PackageViewSlot(Clone)", n);
			GameSession.Click(slot);
			GameSession.RunFor(0.2f);
			if (GameSession.Text(List + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab") == name) return;
			GameSession.Click(slot);
			GameSession.RunFor(0.2f);
		}
		Assert.Fail("the store lists no " + name);
	}

	// The back button of the title bar on show (it sits under the UI root beside its screen): the list's, then the
	// store main screen's, lead back to the map, whose unlock notices are closed.
	internal static void LeaveStore()
	{
		GameSession.Back();
		GameSession.Back();
		GameSession.ToMap();
		Assert.Equal(ENUM_Function.Map, UI_FunctionBar.Instance.GetNowFunction());
		Assert.False(GameSession.Shown(List + "BtnGrid") || GameSession.Shown(Root + "BoardViewGUI(Clone)") || GameSession.Shown(Box + "ContentLab"), "a store screen stayed open");
	}

	// The buy button on the picked goods: the texts of the price's confirmation, OK'd, and of the purchase's answer, closed.
	internal static string[] Buy()
	{
		GameSession.Click(List + "BtnGrid/ExecuteBtn");
		string confirmation = GameSession.Text(Box + "ContentLab");
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "ContentLab") && GameSession.Text(Box + "ContentLab") != confirmation, 5), "the purchase was never answered");
		string answer = GameSession.Text(Box + "ContentLab");
		GameSession.Click(Box + "OkBtn");
		return new[] { confirmation, answer };
	}

	// One of an item bought for gold in the item store, its price shown and confirmed, then back to the map.
	internal static void Buy(string item, int gold)
	{
		OpenStore("道具商店");
		Pick(item + "x1");
		Assert.Equal(gold.ToString(), GameSession.Text(List + "ExecuteBtnExtPart/MoneyCostLab"));
		Assert.Equal(new[] { "確定花費" + gold + "金幣購買?", "購買" + item + " *1 成功" }, Buy());
		LeaveStore();
	}

	[Fact]
	public void APotionBoughtWithGoldInTheItemStoreIsInTheBagAndTheGoldIsSpent()
	{
		RoleSystem role = Project1App.RoleSys();
		int money = role.GetRoleData().GetBodyMoney(), potions = role.GetItemBodyCount_ByDBFID(Potion);
		Buy("體力藥水", 100);
		Assert.Equal(potions + 1, role.GetItemBodyCount_ByDBFID(Potion));
		Assert.Equal(money - 100, role.GetRoleData().GetBodyMoney());
		Assert.Equal((money - 100).ToString(), GameSession.Text(Root + "TitleBarGUI(Clone)/CoinBtn/Label/Label"));
	}

	// Gem-priced goods cost more gems than the role holds, so the client refuses them; the title bar's gem button opens the
	// item mall, whose goods show the price the billing stand-in (Google Play) gives them and are paid through it; the purchase
	// ends unpaid, giving nothing.
	[Fact]
	public void GoodsPricedInGemsAreRefusedAndAnItemMallPurchaseEndsUnpaid()
	{
		RoleSystem role = Project1App.RoleSys();
		int money = role.GetRoleData().GetBodyMoney(), potions = role.GetItemBodyCount_ByDBFID(Potion), gems = role.GetItemMallMoney();
		OpenStore("道具商店");
		Pick("體力藥水x50");
		GameSession.Click(List + "BtnGrid/ExecuteBtn");
		Assert.Equal("幻晶石不足", GameSession.Text(Box + "ContentLab"));
		GameSession.Click(Box + "CancelBtn");
		LeaveStore();

		GameSession.Click(Root + "TitleBarGUI(Clone)/DiamondBuyBtn");
		GameSession.RunFor(0.5f);
		Assert.Equal("商城", GameSession.Text(Root + "Title/TitleLab"));
		Pick("60幻晶石x60");
		Assert.Equal("NT$30", GameSession.Text(List + "GameDataViewNewGUI(Clone)/DataViewSlot/StoreInfo/StoreCostLab"));   // unibillInventory.json
		GameSession.Click(List + "BtnGrid/ExecuteBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn"), 5), "the purchase never ended");
		Assert.Equal(new[] { UnibillError.PURCHASE_NOT_APPROVED }, Unibiller.Errors);
		GameSession.Click(Box + "OkBtn");
		GameSession.RunFor(1);
		Assert.Equal(potions, role.GetItemBodyCount_ByDBFID(Potion));
		Assert.Equal(money, role.GetRoleData().GetBodyMoney());
		Assert.Equal(gems, role.GetItemMallMoney());
		LeaveStore();
	}

	// The item mall's VIP button shows what each VIP level gives (VIPSetting.txt), a line each with its count: the role's level 0
	// first, then level 1 on the next page, where the rows that give nothing at level 0 come in.
	[Fact]
	public void TheItemMallsVIPInfoReadsEachLevelsLinesWithTheirCounts()
	{
		const string Info = Root + "ItemMoreInfoGUI(Clone)/VIPInfo/";
		OpenStore("商城");
		GameSession.Click(List + "BtnGrid/ExecuteBtn3");
		GameSession.RunFor(0.5f);
		Assert.Equal("每日可購買金幣2次\n每日可購買體力2次\n每日可重置菁英關卡1次\n活動關卡每日可挑戰3次\n寵物訓練每日可刷新1次\n寵物每日可休息1次\n寵物訓練可用1欄\n"
			+ "關卡開始即有1顆星\n每日可刷新PVP2次\n每日可接支線任務3次\n每日可刷新寵物PVP2次\n每日可強化關卡獎勵3次\n", GameSession.Text(Info + "VIPInfoDescLab"));
		GameSession.Click(Info + "NextPageBtn");
		Assert.Equal("累積儲值100幻晶石\n每日可購買金幣4次\n每日可購買體力4次\n每日可重置菁英關卡2次\n每日雙倍任務1個\n活動關卡每日可挑戰3次\n寵物訓練每日可刷新2次\n寵物每日可休息2次\n"
			+ "寵物訓練可用2欄\n關卡金幣多得1倍\n關卡開始即有2顆星\n每日可刷新PVP3次\n可用幻晶石強化裝備\n每日可接支線任務4次\n每日可刷新寵物PVP3次\n每日可強化關卡獎勵5次\n",
			GameSession.Text(Info + "VIPInfoDescLab"));
		GameSession.Back();
		LeaveStore();
	}
}
