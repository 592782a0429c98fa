using System.Linq;
using UnityEngine;
using Xunit;

// The cosplay room, reached from the costume store's 試穿 on a costume's goods: the hero shown in the costume at each of its looks.
[Collection("Game")]
public class CosplayJobTests
{
	const string Root = GameSession.Root, List = Root + "PackageBaseNewGUI(Clone)/", Room = Root + "CosplayRoomGUI(Clone)/";
	const string Goods = List + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)";

	public CosplayJobTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The body the lobby hero's model is built with: the material its look's body part brings to the model's renderer.
	static string Body()
	{
		SkinnedMeshRenderer model = Project1App.instance.LobbySystem.GetLobbyHeroSprite().GetGameObject().GetComponentInChildren<SkinnedMeshRenderer>();
		return model != null && model.sharedMaterials.Length > 0 ? model.sharedMaterials[0].name : "";
	}

	[Fact]
	public void ACostumeInTheStoreIsTriedOnInTheCosplayRoom()
	{
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		GameSession.RunFor(0.5f);
		GameSession.OpenFunction("FunBtn_07");
		GameSession.Click(GameSession.BoardSlot("裝扮商店"));
		GameSession.RunFor(0.5f);
		for (int n = 1; GameSession.Shown(GameSession.Nth(Goods, n)) && !GameSession.Text(List + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab").StartsWith("騎士外衣"); n++)
		{
			GameSession.Click(GameSession.Nth(Goods, n));
			GameSession.RunFor(0.2f);
		}
		Assert.StartsWith("騎士外衣", GameSession.Text(List + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab"));   // Store.txt 115: Armor.txt 1015
		Assert.Equal("試穿", GameSession.Text(List + "BtnGrid/ExecuteBtn2/Label"));

		GameSession.Click(List + "BtnGrid/ExecuteBtn2");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Room + "Lv1Btn"), 5), "the cosplay room did not open");
		// The hero is the one the costume fits, in its first look, then its second (the enchant level 3 look), then its third: a model each.
		S_Item_Tmp costume = GameDataDB.ItemDB.GetData(1015);
		ItemArmor_Tmp armor = costume.ArmorTmp;
		Assert.Equal(new[] { "+0", "+3", "+8", "<", ">" }, new[] { "Lv1Btn", "Lv2Btn", "Lv3Btn", "ArrowLeftBtn", "ArrowRightBtn" }.Select(b => GameSession.Text(Room + b + "/Label")));
		Assert.Equal(1, Project1App.RoleSys().GetNowHeroID());
		Assert.Equal(1015, UI_CosplayRoom.Instance.GetItemDBFID_Clothes());
		Assert.Equal(0, UI_CosplayRoom.Instance.GetEnchangeLv());
		Assert.True(GameSession.RunUntil(() => Body().StartsWith(costume.AvatarID), 5), "the first look was not shown: " + Body());
		GameSession.Click(Room + "Lv2Btn");
		Assert.Equal(3, UI_CosplayRoom.Instance.GetEnchangeLv());
		Assert.True(GameSession.RunUntil(() => Body().StartsWith(armor.Avatar2ID), 5), "the second look was not shown: " + Body());
		GameSession.Click(Room + "ArrowRightBtn");
		Assert.Equal(8, UI_CosplayRoom.Instance.GetEnchangeLv());
		Assert.True(GameSession.RunUntil(() => Body().StartsWith(armor.Avatar3ID), 5), "the third look was not shown: " + Body());
		Assert.Equal(3, new[] { costume.AvatarID, armor.Avatar2ID, armor.Avatar3ID }.Distinct().Count());

		GameSession.Click(Room + "Title(Clone)(Clone)/BackBtn");
		GameSession.RunFor(0.5f);
		Assert.False(GameSession.Shown(Room + "Lv1Btn"), "the cosplay room stayed open");
		Assert.True(GameSession.Shown(List + "BtnGrid/ExecuteBtn2"), "the store did not come back");
		GameSession.Back();
		GameSession.Back();
		GameSession.ToMap();
		Assert.False(GameSession.Shown(List + "BtnGrid") || GameSession.Shown(Root + "BoardViewGUI(Clone)"), "a store screen stayed open");
	}
}
