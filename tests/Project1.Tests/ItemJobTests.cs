using System.Linq;
using UnityEngine;
using Xunit;

// Items as a person handles them in the bag of the role screen: a second weapon in place of the first, a sale, a costume's enchant,
// a gift box opened.
[Collection("Game")]
public class ItemJobTests
{
	const string Root = GameSession.Root;
	const string Package = Root + "PackageBaseNewGUI(Clone)/";
	const int HunterBow = 2015, Costume = 1015, GiftBox = 3015;   // Weapon.txt, Armor.txt, Item.txt (GiftBox.txt 4015: the hunter's bow and 100 gold; Store.txt 103: 200 gold)

	public ItemJobTests(GameSession game) { Assert.True(game.LobbyReached); }

	static RoleSystem Role { get { return Project1App.RoleSys(); } }

	// The client's test-menu GM commands: the first stage's record opens the role screen, and the server hands out the item.
	static S_ItemData Give(int id)
	{
		int before = Role.GetItemBodyCount_ByDBFID(id);
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		JsonSlot_SystemCmd.SendGMCommand("/giveitem " + id);
		Assert.True(GameSession.RunUntil(() => Role.GetItemBodyCount_ByDBFID(id) > before, 5), "the server's item never reached the role");
		return Role.GetItemBodyDatas().Last(x => x.iItemDBFID == id);
	}

	static void BackToMap(int screens)
	{
		for (int i = 0; i < screens; i++) GameSession.Back();
		GameSession.ToMap();
	}

	static S_ItemData Worn(ENUM_EquipPosition place) { return Role.GetItemBodyData_ByHeroIDAndEquipPos(Role.GetNowHeroID(), place); }

	// The equip button; where the worn weapon holds stones the client asks whether they move over for a fee, and they do.
	static void Equip(int stones)
	{
		GameSession.Click(Package + "BtnGrid/ExecuteBtn");
		GameSession.RunFor(0.5f);
		Assert.Equal(stones > 0, GameSession.Shown(Root + "OkCancelBoxGUI(Clone)"));
		if (stones > 0) GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
	}

	[Fact]
	public void ASecondWeaponEquippedTakesTheFirstOnesPlace()
	{
		S_ItemData first = Worn(ENUM_EquipPosition.Weapon);
		Assert.NotNull(first);
		int stones = first.WeapoonCardCount();
		S_ItemData second = Give(HunterBow);

		GameSession.OpenBag("EquipBtn01");
		GameSession.PickFromBag("獵人弓");
		Assert.Equal("裝備", GameSession.Text(Package + "BtnGrid/ExecuteBtn/Label"));
		Equip(stones);
		Assert.True(GameSession.RunUntil(() => Worn(ENUM_EquipPosition.Weapon)?.ItemPos == second.ItemPos, 5), "the hunter's bow was not equipped");
		GameSession.RunFor(0.5f);
		// The hero holds one weapon, with the first one's stones: the first one is back in the bag, to be equipped or sold again.
		Assert.Equal(0, Role.GetItemBodyData_ByPos(first.ItemPos).iEquipHeroID);
		Assert.Single(Role.GetItemBodyDatas(), x => !x.IsEmpty() && x.iEquipHeroID != 0 && x.GetItemTmp().ItemType == ENUM_ItemType.Weapon);
		Assert.Equal(stones, Role.GetItemBodyData_ByPos(second.ItemPos).WeapoonCardCount());
		Assert.Equal(0, Role.GetItemBodyData_ByPos(first.ItemPos).WeapoonCardCount());

		// The first weapon goes back on, as the other tests expect it.
		GameSession.PickFromBag("練習弓");
		Equip(stones);
		Assert.True(GameSession.RunUntil(() => Worn(ENUM_EquipPosition.Weapon)?.iItemDBFID == first.iItemDBFID, 5), "the first weapon did not go back on");
		Assert.Equal(0, Role.GetItemBodyData_ByPos(second.ItemPos).iEquipHeroID);
		BackToMap(2);
	}

	// A weapon picked in the bag is shown beside the one the hero wears, to compare.
	[Fact]
	public void AWeaponPickedInTheBagIsShownBesideTheWornOne()
	{
		S_ItemData worn = Worn(ENUM_EquipPosition.Weapon);
		Give(HunterBow);
		GameSession.OpenBag("EquipBtn01");
		GameSession.PickFromBag("獵人弓");
		Assert.True(GameSession.Shown(Package + "GameDataViewNewGUI(Clone)/DataViewSlot(Clone)"), "the worn weapon was not shown beside the picked one");
		Assert.Contains(worn.GetItemTmp().Name, GameSession.Text(Package + "GameDataViewNewGUI(Clone)/DataViewSlot(Clone)/CommonInfo/NameLab"));
		BackToMap(2);
	}

	[Fact]
	public void AnItemSoldPaysItsPrice()
	{
		Give(HunterBow);
		int money = Role.GetRoleData().GetBodyMoney(), bows = Role.GetItemBodyCount_ByDBFID(HunterBow);
		GameSession.OpenBag("EquipBtn01");
		GameSession.PickFromBag("獵人弓");
		Assert.Equal("30", GameSession.Text(Package + "ExecuteBtnExtPart/MoneyCostLab"));   // Weapon.txt SellCost
		GameSession.Click(Package + "BtnGrid/ExecuteBtn3");
		GameSession.RunFor(0.5f);
		GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
		Assert.True(GameSession.RunUntil(() => Role.GetItemBodyCount_ByDBFID(HunterBow) == bows - 1, 5), "the bow was not sold");
		Assert.True(GameSession.RunUntil(() => Role.GetRoleData().GetBodyMoney() == money + 30, 5), "the sale paid " + (Role.GetRoleData().GetBodyMoney() - money));
		GameSession.RunFor(0.5f);
		Assert.Equal((money + 30).ToString(), GameSession.Text(Root + "TitleBarGUI(Clone)/CoinBtn/Label/Label"));
		BackToMap(2);
	}

	[Fact]
	public void ACostumeIsEnchantedToItsNextLevel()
	{
		S_ItemData costume = Give(Costume);
		int money = Role.GetRoleData().GetBodyMoney();
		GameSession.OpenBag("EquipBtn10");
		GameSession.PickFromBag("騎士外衣");
		GameSession.Click(Package + "BtnGrid/ExecuteBtn2");
		GameSession.RunFor(0.5f);
		const string Enchance = Root + "ItemEnchanceGUI(Clone)/";
		Assert.Contains("騎士外衣", GameSession.Text(Enchance + "ItemInfo/ItemNameLab"));
		// An enchant may fail at its rate (VIPSetting ItemEnchange_NormalRate); a person tries again.
		for (int i = 0; i < 20 && Role.GetItemBodyData_ByPos(costume.ItemPos).GetNowArmorEnchangeLv() == 0; i++)
		{
			GameSession.Click(Enchance + "UselMoneyBtn");
			GameSession.RunFor(0.5f);
			if (GameSession.Shown(Root + "OkCancelBoxGUI(Clone)")) GameSession.Click(Root + "OkCancelBoxGUI(Clone)/CancelBtn");
		}
		Assert.Equal(1, Role.GetItemBodyData_ByPos(costume.ItemPos).GetNowArmorEnchangeLv());
		Assert.True(money > Role.GetRoleData().GetBodyMoney(), "the enchant cost nothing");   // VIPSetting ItemEnchange_NormalCost
		GameSession.Click(Enchance + "Title(Clone)(Clone)/BackBtn");   // the enchant screen's own title bar
		GameSession.RunFor(0.5f);
		Assert.True(GameSession.Shown(Package + "BtnGrid/ExecuteBtn2"), "the enchant screen did not lead back to the bag");
		BackToMap(2);
		Assert.False(GameSession.Shown(Root + "ItemEnchanceGUI(Clone)"), "the enchant screen stayed open");
	}

	// Two gift boxes bought in the item store (the gold for them as the GM item gives it), so the bag asks how many to open.
	[Fact]
	public void AGiftBoxBoughtInTheStoreIsOpenedFromTheBag()
	{
		int bought = Role.GetItemBodyCount_ByDBFID(GiftBox) + 2;
		JsonSlot_SystemCmd.SendGMCommand("/addbodymoney 400");
		StoreTests.OpenStore("道具商店");
		StoreTests.Pick("獵人禮盒x1");
		Assert.Equal("購買獵人禮盒 *1 成功", StoreTests.Buy()[1]);
		Assert.Equal("購買獵人禮盒 *1 成功", StoreTests.Buy()[1]);
		StoreTests.LeaveStore();
		Assert.Equal(bought, Role.GetItemBodyCount_ByDBFID(GiftBox));
		int boxes = Role.GetItemBodyCount_ByDBFID(GiftBox), bows = Role.GetItemBodyCount_ByDBFID(HunterBow), money = Role.GetRoleData().GetBodyMoney();
		GameSession.OpenBag("EquipBtn00");
		GameSession.PickFromBag("獵人禮盒");
		GameSession.Click(Package + "BtnGrid/ExecuteBtn");
		GameSession.RunFor(0.5f);
		// How many to open: one.
		const string Batch = Root + "ItemBatchUseGUI(Clone)/";
		Assert.Equal("1", GameSession.Text(Batch + "NumInput/Label"));
		GameSession.Click(Batch + "OKBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "ShowGiftBoxGUI(Clone)"), 5), "the gift box's contents were not shown");
		Assert.Equal(boxes - 1, Role.GetItemBodyCount_ByDBFID(GiftBox));
		Assert.Equal(bows + 1, Role.GetItemBodyCount_ByDBFID(HunterBow));
		Assert.Equal(money + 100, Role.GetRoleData().GetBodyMoney());
		GameSession.Click(Root + "ShowGiftBoxGUI(Clone)/BackBtn");
		GameSession.RunFor(0.5f);
		BackToMap(2);
		Assert.False(GameSession.Shown(Root + "ShowGiftBoxGUI(Clone)") || GameSession.Shown(Batch), "a gift box screen stayed open");
	}
}
