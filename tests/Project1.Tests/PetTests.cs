using UnityEngine;
using Xunit;

[Collection("Game")]
public class PetTests
{
	const string Root = GameSession.Root, Bar = Root + "FunctionBarGUI(Clone)/Plane(ClippedView)/Grid/", Notify = Root + "FunctionBarNotifyGUI(Clone)";
	const string Board = Root + "PetBoardViewGUI(Clone)", List = Root + "PackageBaseNewGUI(Clone)", View = Root + "PetViewGUI(Clone)";

	public PetTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The map's function bar shows once the map opens; the notices of newly opened functions are closed as a person would.
	static void ToMap()
	{
		for (int i = 0; i < 20 && !(GameSession.Shown(Bar + "FunBtn_04/FunBtn_04") && !GameSession.Shown(Notify)); i++)
		{
			GameSession.Click(GameSession.Shown(Notify) ? Notify + "/OkBtn" : Bar + "FunBtn_01/FunBtn_01");
			GameSession.RunFor(0.5f);
		}
	}

	// The back button of the screen's title bar, which the screen moves beside itself under the UI root.
	static void Back()
	{
		Transform shown = null;
		foreach (Transform t in GameObject.Find("UI Root (2D)").transform)
			if (t.gameObject.activeInHierarchy && t.name.StartsWith("Title") && t.Find("BackBtn") != null) shown = t;
		UICamera.Click(shown.Find("BackBtn").gameObject);
		GameSession.RunFor(0.5f);
	}

	[Fact]
	public void AGivenPetIsFoundInThePetListViewedAndLocked()
	{
		// The GM commands of the client's test menu: the first stage's record opens the pet board, then a GM's gift of pet 1.
		RoleSystem role = Project1App.RoleSys();
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		JsonSlot_SystemCmd.SendGMCommand("/givepet 1");
		Assert.True(GameSession.RunUntil(() => role.GetPetData().Exists(p => p.iPetID == 1), 5), "the server's pet never reached the role");

		ToMap();
		GameSession.Click(Bar + "FunBtn_04/FunBtn_04");
		GameSession.RunFor(0.5f);
		int entry = 0;   // the board's entries: hero 1's pet, hero 2's pet, all pets, the pet book
		foreach (Transform slot in GameObject.Find(Board + "/PetBoardViewPlane(ClippedView)/PetBoardViewGrid").transform)
			if (slot.gameObject.activeInHierarchy && entry++ == 2) UICamera.Click(slot.gameObject);
		GameSession.RunFor(0.5f);
		Assert.Contains("幼龍", GameObject.Find(List + "/GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab").GetComponent<UILabel>().text);

		GameSession.Click(List + "/BtnGrid/ExecuteBtn");
		GameSession.RunFor(0.5f);
		Assert.Contains("幼龍", GameObject.Find(View + "/PetAttr/PetNameLab").GetComponent<UILabel>().text);
		S_PetData pet = UI_PetView.Instance.GetTargetPet();
		Assert.Equal(0, pet.bLocked);

		GameSession.Click(View + "/FunBtns/LockBtn");
		Assert.True(GameSession.RunUntil(() => role.GetPetDataByPos(pet.iPos).bLocked == 1, 5), "the pet was not locked");
		GameSession.RunFor(0.5f);
		Assert.Equal(GameDataDB.StrID(925), GameObject.Find(View + "/FunBtns/LockBtn/Label").GetComponent<UILabel>().text);
		Assert.True(GameSession.Shown(View + "/PetInfoGUI(Clone)/RoleInfo/PetLockIconSprite"), "the lock mark is not shown");

		Back();
		Back();
		Back();
		ToMap();
		Assert.False(GameSession.Shown(View) || GameSession.Shown(List) || GameSession.Shown(Board), "a pet screen stayed open");
		Assert.True(GameSession.Shown(Root + "DungeonMapGUI(Clone)"), "the map did not come back");
	}
}
