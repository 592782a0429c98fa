using System.Linq;
using Xunit;

// Pets as a person works on them from the pet board's list of all pets and a pet's view.
[Collection("Game")]
public class PetJobTests
{
	const string Root = GameSession.Root, List = Root + "PackageBaseNewGUI(Clone)/", View = Root + "PetViewGUI(Clone)/", Refresh = Root + "PetAttrRefreshGUI(Clone)/";
	const string Board = Root + "PetBoardViewGUI(Clone)/PetBoardViewPlane(ClippedView)/PetBoardViewGrid/PetBoardViewSlot(Clone)";

	public PetJobTests(GameSession game) { Assert.True(game.LobbyReached); }

	static RoleSystem Role { get { return Project1App.RoleSys(); } }

	// The client's test-menu GM commands: the first stage's record opens the pet board, and the server gives a young dragon.
	internal static S_PetData GivePet()
	{
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		int before = Role.GetPetData().Count(p => !p.IsEmpty());
		JsonSlot_SystemCmd.SendGMCommand("/givepet 1");
		Assert.True(GameSession.RunUntil(() => Role.GetPetData().Count(p => !p.IsEmpty()) > before, 5), "the server's pet never reached the role");
		return Role.GetPetData().Where(p => !p.IsEmpty()).OrderBy(p => p.iPos).Last();
	}

	// The board's list of all pets (its third entry), the given pet picked in it, then its view (a closed view may still hold its last pet).
	internal static void ViewPet(S_PetData pet)
	{
		GameSession.OpenFunction("FunBtn_04");
		GameSession.Click(GameSession.Nth(Board, 3));
		GameSession.RunFor(0.5f);
		for (int n = 1; n == 1 || UI_PetView.Instance.GetTargetPet() == null || UI_PetView.Instance.GetTargetPet().iPos != pet.iPos; n++)
		{
			if (n > 1) { GameSession.Back(); }
			string slot = GameSession.Nth(List + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)", n);
			Assert.True(GameSession.Shown(slot), "the list holds no such pet");
			GameSession.Click(slot);
			GameSession.Click(List + "BtnGrid/ExecuteBtn");
			GameSession.RunFor(0.5f);
		}
	}

	internal static void BackToMap(int screens)
	{
		for (int i = 0; i < screens; i++) GameSession.Back();
		GameSession.ToMap("FunBtn_04");
	}

	// A refresh rolls the pet's attributes within its level row's ranges (PetLevelUp.txt 1001) for 50 gold; a strengthen then keeps them.
	[Fact]
	public void APetsAttributesAreRefreshedAndStrengthened()
	{
		S_PetData pet = GivePet();
		ViewPet(pet);
		GameSession.Click(View + "FunBtns/RefreshBtn");
		GameSession.RunFor(0.5f);
		int money = Role.GetRoleData().GetBodyMoney();
		Assert.Equal("50", GameSession.Text(Refresh + "MoneyCostLab"));
		GameSession.Click(Refresh + "ExecuteBtn");
		Assert.True(GameSession.RunUntil(() => Role.GetRoleData().GetBodyMoney() == money - 50 && Role.GetPetDataByPos(pet.iPos).iAttack_Last > 0, 5), "the refresh was not paid and rolled");
		S_PetData rolled = Role.GetPetDataByPos(pet.iPos);
		Assert.InRange(rolled.iAttack_Last, 1, 5);
		Assert.InRange(rolled.iFocus_Last, 1, 5);
		Assert.InRange(rolled.iExplosive_Last, 1, 5);

		GameSession.Click(Refresh + "StrengthenBtn");
		Assert.True(GameSession.RunUntil(() => Role.GetPetDataByPos(pet.iPos).iRefreshAttrCount == 0, 5), "the strengthen was not taken");
		S_PetData kept = Role.GetPetDataByPos(pet.iPos);
		Assert.Equal(new[] { rolled.iAttack_Last, rolled.iFocus_Last, rolled.iExplosive_Last }, new[] { kept.iAttack_Sum, kept.iFocus_Sum, kept.iExplosive_Sum });
		GameSession.Click(Refresh + "Title(Clone)(Clone)/BackBtn");
		GameSession.RunFor(0.5f);
		Assert.True(GameSession.Shown(View + "FunBtns/RefreshBtn"), "the pet's view did not come back");
		BackToMap(2);
		Assert.False(GameSession.Shown(Refresh) || GameSession.Shown(View) || GameSession.Shown(List), "a pet screen stayed open");
	}

	[Fact]
	public void TwoPetsAreMergedIntoOne()
	{
		GivePet();
		S_PetData pet = GivePet();
		JsonSlot_SystemCmd.SendGMCommand("/addbodymoney 2000");   // the merge's fee, as the GM item gives it
		ViewPet(pet);
		GameSession.Click(View + "FunBtns/PetMergerBtn");
		GameSession.RunFor(0.5f);
		const string Base = Root + "PackageBaseGUI(Clone)/";
		int pets = Role.GetPetData().Count(p => !p.IsEmpty());
		GameSession.MergeFirstListed("幼龍");
		Assert.True(GameSession.RunUntil(() => Role.GetPetData().Count(p => !p.IsEmpty()) == pets - 1, 5), "the pets were not merged");
		// The viewed pet takes the other's skill exp and what a young dragon is worth (PetStoneLevelUp.txt: its first skill level's
		// 100), its first skill level's whole.
		S_PetData merged = Role.GetPetDataByPos(pet.iPos);
		Assert.InRange(merged.iStoneExp, 100, int.MaxValue);
		Assert.InRange(merged.iStoneLv, 2, 3);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "StoneLottoResultGUI(Clone)/Infos/StoneNameLab"), 10), "the merged pet was not shown");
		Assert.Contains("幼龍", GameSession.Text(Root + "StoneLottoResultGUI(Clone)/Infos/StoneNameLab"));
		GameSession.Click(Root + "StoneLottoResultGUI(Clone)/NextBtn");
		GameSession.RunFor(0.5f);
		Assert.True(GameSession.Shown(Base + "ExecuteBtn"), "the merge screen did not come back");
		BackToMap(3);
		Assert.False(GameSession.Shown(Base) || GameSession.Shown(List) || GameSession.Shown(View) || GameSession.Shown(Root + "PetMergerPerformGUI(Clone)"), "a pet screen stayed open");
	}
}
