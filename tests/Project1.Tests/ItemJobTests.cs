using System.Linq;
using UnityEngine;
using Xunit;

// Items as a person handles them in the bag of the role screen: a second weapon in place of the first, a sale, a costume's enchant,
// a gift box opened.
[Collection("Game")]
public class ItemJobTests
{
	const string Root = GameSession.Root;
	const string Package = Root + "PackageBaseNewGUI(Clone)/", Grid = Package + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid", Name = Package + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab";
	const int HunterBow = 2015, Costume = 1015, GiftBox = 3015;   // Weapon.txt, Armor.txt, Item.txt (GiftBox.txt 4015: the hunter's bow and 100 gold)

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

	// The role screen's bag of one kind (EquipBtnNN), then the entry a person picks by the name the bag shows for it.
	static void OpenBag(string button)
	{
		GameSession.OpenFunction("FunBtn_02");
		GameSession.Click(Root + "RoleGUI(Clone)/EquipSelectBtns/" + button);
		GameSession.RunFor(0.5f);
	}

	// The first entry not worn whose name reads name.
	static void Pick(string name)
	{
		foreach (Transform slot in GameObject.Find(Grid).transform)
			if (slot.gameObject.activeInHierarchy)
			{
				UICamera.Click(slot.gameObject);
				GameSession.RunFor(0.2f);
				bool worn = false;   // the slot's mark of an item a hero wears
				foreach (Transform part in slot) { Transform mark = part.Find("OnEquipHeroSprite"); worn |= mark != null && mark.gameObject.activeInHierarchy; }
				if (GameSession.Text(Name).Contains(name) && !worn) return;
			}
		Assert.Fail("the bag lists no " + name + " to pick");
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

		OpenBag("EquipBtn01");
		Pick("獵人弓");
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
		Pick("練習弓");
		Equip(stones);
		Assert.True(GameSession.RunUntil(() => Worn(ENUM_EquipPosition.Weapon)?.iItemDBFID == first.iItemDBFID, 5), "the first weapon did not go back on");
		Assert.Equal(0, Role.GetItemBodyData_ByPos(second.ItemPos).iEquipHeroID);
		BackToMap(2);
	}
}
