using Xunit;

// The pet book (the pet board's last entry) and the stone book (the stone board's last entry): a pet or stone the role has held
// is marked collected (its icon without the "not yet" overlay), one it never held is not.
[Collection("Game")]
public class BookJobTests
{
	const string Root = GameSession.Root, Book = Root + "BookGUI(Clone)", Icon = Book + "/BookInfoPlane/BookSlotGrid/BookSlot(Clone)/IconGrid/";

	public BookJobTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The book's back button leads to its board, and the map is a click away.
	static void Close(string board, string button)
	{
		if (GameSession.Shown(Book + "/Title(Clone)(Clone)/BackBtn")) GameSession.Click(Book + "/Title(Clone)(Clone)/BackBtn");
		else GameSession.Back();   // the title bar sits beside the book once a screen has opened over it
		GameSession.RunFor(0.5f);
		Assert.True(GameSession.Shown(board), "the book did not lead back to its board");
		GameSession.ToMap(button);
		Assert.False(GameSession.Shown(Book) || GameSession.Shown(board), "a book screen stayed open");
	}

	[Fact]
	public void TheStoneBookMarksAStoneTheRoleHasHeld()
	{
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		JsonSlot_SystemCmd.SendGMCommand("/givestone 501");   // WeaponCardBook.txt group 1: the fire stone
		Assert.True(GameSession.RunUntil(() => S_WeaponCardBook_Tmp.GetWeaponCardFlagValue(501), 5), "the stone's book flag never came");
		GameSession.OpenFunction("FunBtn_03");
		GameSession.Click(GameSession.Nth(Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)", 4));
		GameSession.RunFor(0.5f);
		Assert.Equal("1/2", GameSession.Text(Book + "/PageLeftLab"));
		Assert.False(GameSession.Shown(Icon + "StoneIcon(Clone)#1/IconOnSelected"), "the held stone is not marked collected");
		Assert.True(GameSession.Shown(GameSession.Nth(Icon + "StoneIcon(Clone)", 2) + "/IconOnSelected"), "an empty place is marked collected");

		// A stone's icon shows what it is.
		GameSession.Click(Icon + "StoneIcon(Clone)");
		GameSession.RunFor(0.5f);
		Assert.Contains("火之石", GameSession.Text(Root + "ItemMoreInfoGUI(Clone)/InfoPlane(ClippedView)/ItemInfo/NameLab"));
		GameSession.Back();
		Assert.True(GameSession.Shown(Book), "the stone's info did not lead back to the book");
		Close(Root + "BoardViewGUI(Clone)", "FunBtn_03");
	}

	[Fact]
	public void ThePetBookMarksAPetTheRoleHasHeld()
	{
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		JsonSlot_SystemCmd.SendGMCommand("/givepet 1");   // PetBook.txt group 1: the young dragon
		Assert.True(GameSession.RunUntil(() => S_PetBook_Tmp.GetPetFlagValue(1), 5), "the pet's book flag never came");
		GameSession.OpenFunction("FunBtn_04");
		GameSession.Click(GameSession.Nth(Root + "PetBoardViewGUI(Clone)/PetBoardViewPlane(ClippedView)/PetBoardViewGrid/PetBoardViewSlot(Clone)", 4));
		GameSession.RunFor(0.5f);
		Assert.False(GameSession.Shown(Icon + "PetIcon(Clone)#1/IconOnSelected"), "the held pet is not marked collected");
		Assert.True(GameSession.Shown(GameSession.Nth(Icon + "PetIcon(Clone)", 2) + "/IconOnSelected"), "an empty place is marked collected");
		Close(Root + "PetBoardViewGUI(Clone)", "FunBtn_04");
	}
}
