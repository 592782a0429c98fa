/*
 * Gives two pets, views the second and evolves it with the other as material, paying with body
 * money granted by a GM command. Evolution count, pet count and money are noted first. Once the
 * server answers, each must have moved by exactly one step or by the row's price.
 */
using System.Linq;
using Xunit;

// A pet's evolution, as a person reaches it from a pet's view.
[Collection("Game")]
public class PetTrainingTests
{
	const string Root = GameSession.Root, List = Root + "PackageBaseNewGUI(Clone)/", View = Root + "PetViewGUI(Clone)/", Check = Root + "PetEvolutionCheckGUI(Clone)/";
	const string Slot = List + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)";

	public PetTrainingTests(GameSession game) { Assert.True(game.LobbyReached); }

	/// <summary>
	/// Fetched anew on each use, so every poll reads the role's current data.
	/// </summary>
	static RoleSystem Role { get { return Project1App.RoleSys(); } }

	// The pet takes in another young dragon for its evolution row's gold (PetEvolution.txt 1: 1000 at a sure rate) and gains a star.
	[Fact]
	public void APetEvolvesByTakingInAnotherOfItsKind()
	{
		// This first pet is not kept, since it is there to be taken in; the second gift is the one
		// viewed and evolved.
		PetJobTests.GivePet();
		S_PetData pet = PetJobTests.GivePet();
		JsonSlot_SystemCmd.SendGMCommand("/addbodymoney 1000");
		GameSession.RunFor(0.5f);
		PetJobTests.ViewPet(pet);
		int evolution = pet.iEvolutionCount, pets = Role.GetPetData().Count(p => !p.IsEmpty()), money = Role.GetRoleData().GetBodyMoney();
		GameSession.Click(View + "FunBtns/EvolutionBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(Slot);
		GameSession.Click(List + "BtnGrid/ExecuteBtn");
		GameSession.RunFor(0.5f);
		Assert.Equal("1000", GameSession.Text(Check + "NormalMoneyLab"));
		GameSession.Click(Check + "NormalMoneyBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PetTrainingOnFindGUI(Clone)/InfoLabel"), 5), "the evolution's waiting screen did not show");
		Assert.Equal("寵物進化中…", GameSession.Text(Root + "PetTrainingOnFindGUI(Clone)/InfoLabel"));   // before its result
		// Polls by position with a limit of 10, since the pet's record changes only after the
		// server's result arrives.
		Assert.True(GameSession.RunUntil(() => Role.GetPetDataByPos(pet.iPos).iEvolutionCount == evolution + 1, 10), "the pet did not evolve");
		// One pet fewer shows the material was taken in, and 1000 less money shows the price was
		// paid exactly once.
		Assert.Equal(pets - 1, Role.GetPetData().Count(p => !p.IsEmpty()));
		Assert.Equal(money - 1000, Role.GetRoleData().GetBodyMoney());
		PetJobTests.BackToMap(2);
		Assert.False(GameSession.Shown(View) || GameSession.Shown(List) || GameSession.Shown(Check), "a pet screen stayed open");
	}
}
