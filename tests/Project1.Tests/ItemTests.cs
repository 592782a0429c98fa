/*
 * Drives the shared game session through its UI as a player would, clicking GameObject paths under
 * GameSession.Root. One test checks that a bow given by GM command reaches the bag and can be
 * equipped on hero 1. The other checks that a stone given the same way can be set in the bow's
 * first hole. Every wait on the server goes through RunUntil with a five-second limit. UI steps
 * are followed by RunFor(0.5f) so screens can build before their text is read. Both tests end on
 * the map and check that no screen they opened is still shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ItemTests
{
	const string Root = GameSession.Root;
	/// <summary>
	/// Slot is a relative path to the first slot of a bag grid. It is joined either to Package's
	/// PackageViewNewGUI or to PackageBaseGUI's PackageViewGUI.
	/// </summary>
	const string Package = Root + "PackageBaseNewGUI(Clone)/", Slot = "PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)";
	const int Bow = 2001, Stone = 501;   // Weapon.txt: a bow for hero 1 with three stone holes; WeaponCard.txt: a fire stone

	/// <summary>
	/// Every test here fails at once if the shared session never reached the lobby.
	/// </summary>
	public ItemTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The GM commands of the client's test menu: the first stage's record opens the function bar's screens, and the server hands out a bow.
	static void GiveBow()
	{
		// The count is taken first, so the wait passes only on a new bow. Both tests call GiveBow,
		// so the role may already hold bows.
		int before = Project1App.RoleSys().GetItemBodyCount_ByDBFID(Bow);
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		JsonSlot_SystemCmd.SendGMCommand("/giveitem " + Bow);
		Assert.True(GameSession.RunUntil(() => Project1App.RoleSys().GetItemBodyCount_ByDBFID(Bow) > before, 5), "the server's bow never reached the role");
	}

	/// <summary>
	/// Goes back the given number of screens, then opens the map, which must leave the function bar
	/// on Map.
	/// </summary>
	static void BackToMap(int screens)
	{
		for (int i = 0; i < screens; i++) GameSession.Back();
		GameSession.ToMap();
		Assert.Equal(ENUM_Function.Map, UI_FunctionBar.Instance.GetNowFunction());
	}

	[Fact]
	public void AWeaponGivenByTheServerShowsInTheBagAndIsEquippedOnTheHero()
	{
		GiveBow();
		// FunBtn_02 opens the role screen, and its first equip button opens the bag, where the
		// first item's name must be the bow's.
		GameSession.OpenFunction("FunBtn_02");
		GameSession.Click(Root + "RoleGUI(Clone)/EquipSelectBtns/EquipBtn01");
		GameSession.RunFor(0.5f);
		Assert.Contains("練習弓", GameSession.Text(Package + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab"));

		GameSession.Click(Package + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/QueryInfoBtn");
		GameSession.RunFor(0.5f);
		Assert.Contains("練習弓", GameSession.Text(Root + "ItemMoreInfoGUI(Clone)/InfoPlane(ClippedView)/ItemInfo/NameLab"));
		// Back closes only the info screen; the bag stays open for the equip step.
		GameSession.Back();
		Assert.False(GameSession.Shown(Root + "ItemMoreInfoGUI(Clone)"), "the item's info stayed open");

		// The execute button's label must be the equip text before it is clicked.
		Assert.Equal("裝備", GameSession.Text(Package + "BtnGrid/ExecuteBtn/Label"));
		GameSession.Click(Package + "BtnGrid/ExecuteBtn");
		// Waits for hero 1's weapon position to fill, then checks it holds DBFID 2001.
		Assert.True(GameSession.RunUntil(() => Project1App.RoleSys().GetItemBodyData_ByHeroIDAndEquipPos(1, ENUM_EquipPosition.Weapon) != null, 5), "the bow was not equipped");
		Assert.Equal(Bow, Project1App.RoleSys().GetItemBodyData_ByHeroIDAndEquipPos(1, ENUM_EquipPosition.Weapon).iItemDBFID);

		GameSession.Back();
		// Leaving the bag returns to the role screen, whose weapon button now shows an item icon.
		Assert.True(GameSession.Shown(Root + "RoleGUI(Clone)/EquipSelectBtns/EquipBtn01/ItemIcon"), "the role screen shows no weapon");
		BackToMap(1);
		Assert.False(GameSession.Shown(Root + "RoleGUI(Clone)") || GameSession.Shown(Package), "the role screen or the bag stayed open");
	}

	[Fact]
	public void AStoneFromTheStoneBagIsSetInTheWeaponsFirstHole()
	{
		GiveBow();
		// Counted first for the same reason as the bow: only a newly arrived stone ends the wait.
		int stones = Project1App.RoleSys().GetWeaponCardDatas().Count(c => c.iCardDBFID == Stone);
		JsonSlot_SystemCmd.SendGMCommand("/givestone " + Stone);
		Assert.True(GameSession.RunUntil(() => Project1App.RoleSys().GetWeaponCardDatas().Count(c => c.iCardDBFID == Stone) > stones, 5), "the server's stone never reached the role");

		// Stones: set a stone on a weapon, pick the bow, its first hole, then the stone, and confirm.
		GameSession.OpenFunction("FunBtn_03");
		GameSession.Click(Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)");
		GameSession.RunFor(0.5f);
		GameSession.Click(Package + "BtnGrid/ExecuteBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(Root + "PackageBaseGUI(Clone)/PackageViewGUI(Clone)/" + Slot);
		GameSession.RunFor(0.5f);
		// The bag's first slot must now name the fire stone before that slot is picked.
		Assert.Contains("火之石", GameSession.Text(Package + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab"));
		GameSession.Click(Package + "PackageViewNewGUI(Clone)/" + Slot);
		GameSession.Click(Package + "BtnGrid/ExecuteBtn");
		GameSession.RunFor(0.5f);
		// The OK button of the check box confirms the set.
		GameSession.Click(Root + "StoneCheckBoxGUI(Clone)/OkBtn");

		// The wait ends once some body item holds cards and its first card is the stone.
		Assert.True(GameSession.RunUntil(() => Project1App.RoleSys().GetItemBodyDatas().Exists(x => !x.IsEmpty() && x.sCardData.Count > 0 && x.sCardData[0].iCardDBFID == Stone), 5), "the stone was not set in the weapon");
		// Setting the stone uses up the new one, so the stone count is back to its value before
		// the GM command.
		Assert.Equal(stones, Project1App.RoleSys().GetWeaponCardDatas().Count(c => c.iCardDBFID == Stone));
		GameSession.RunFor(0.5f);
		Assert.Contains("火之石", GameSession.Text(Root + "PackageBaseGUI(Clone)/PackageViewGUI(Clone)/" + Slot + "/Common/NameLab"));

		// The stone flow opened three screens, so three Backs come before the map.
		BackToMap(3);
		Assert.False(GameSession.Shown(Root + "BoardViewGUI(Clone)") || GameSession.Shown(Root + "PackageBaseGUI(Clone)"), "a stone screen stayed open");
	}
}
