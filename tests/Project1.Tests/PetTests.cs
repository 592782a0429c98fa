/*
 * Drives the running client through the pet screens: a GM gift puts pet 1 on the role, then the
 * test opens the pet board, picks an entry, opens the pet from the list, locks it and walks back
 * to the map. Each click is followed by a short run or a poll, because screens and server answers
 * only show up over later frames.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class PetTests
{
	const string Root = GameSession.Root;
	const string Board = Root + "PetBoardViewGUI(Clone)", List = Root + "PackageBaseNewGUI(Clone)", View = Root + "PetViewGUI(Clone)";

	/// <summary>
	/// The shared game session must already be at the lobby, since every step below starts from
	/// there.
	/// </summary>
	public PetTests(GameSession game) { Assert.True(game.LobbyReached); }

	[Fact]
	public void AGivenPetIsFoundInThePetListViewedAndLocked()
	{
		// The GM commands of the client's test menu: the first stage's record opens the pet board, then a GM's gift of pet 1.
		RoleSystem role = Project1App.RoleSys();
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		JsonSlot_SystemCmd.SendGMCommand("/givepet 1");
		// Polls the role's pet list with a limit of 5, so the gift has landed before any screen
		// reads it.
		Assert.True(GameSession.RunUntil(() => role.GetPetData().Exists(p => p.iPetID == 1), 5), "the server's pet never reached the role");

		GameSession.OpenFunction("FunBtn_04");
		// The board's entries: hero 1's pet, hero 2's pet, all pets, the pet book.
		GameSession.Click(Board + "/PetBoardViewPlane(ClippedView)/PetBoardViewGrid/PetBoardViewSlot(Clone)#3");
		GameSession.RunFor(0.5f);
		Assert.Contains("幼龍", GameObject.Find(List + "/GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab").GetComponent<UILabel>().text);

		GameSession.Click(List + "/BtnGrid/ExecuteBtn");
		GameSession.RunFor(0.5f);
		Assert.Contains("幼龍", GameObject.Find(View + "/PetAttr/PetNameLab").GetComponent<UILabel>().text);
		// The pet is taken from the view itself, and it must start unlocked so the lock click has
		// something to change.
		S_PetData pet = UI_PetView.Instance.GetTargetPet();
		Assert.Equal(0, pet.bLocked);

		GameSession.Click(View + "/FunBtns/LockBtn");
		// Reads the pet again by its position, because only the role's refreshed data shows that
		// the server took the lock.
		Assert.True(GameSession.RunUntil(() => role.GetPetDataByPos(pet.iPos).bLocked == 1, 5), "the pet was not locked");
		GameSession.RunFor(0.5f);
		Assert.Equal(GameDataDB.StrID(925), GameObject.Find(View + "/FunBtns/LockBtn/Label").GetComponent<UILabel>().text);
		Assert.True(GameSession.Shown(View + "/PetInfoGUI(Clone)/RoleInfo/PetLockIconSprite"), "the lock mark is not shown");

		// Three steps back close the view, the list and the board in turn, and only then is the
		// map button used.
		GameSession.Back();
		GameSession.Back();
		GameSession.Back();
		GameSession.ToMap("FunBtn_04");
		Assert.False(GameSession.Shown(View) || GameSession.Shown(List) || GameSession.Shown(Board), "a pet screen stayed open");
		Assert.True(GameSession.Shown(Root + "DungeonMapGUI(Clone)"), "the map did not come back");
	}
}
