using System.Linq;
using Xunit;

// A pet levelled up by a stage its hero takes it into: set on the hero from its view, then chapter 1's first elite stage (Dungeon.txt
// 114: 81 exp and the 40% of its three stars) cleared, and the pet level-up screen after the reward's screens.
[Collection("Game")]
public class PetLevelTests
{
	const string Root = GameSession.Root, View = Root + "PetViewGUI(Clone)/", Box = Root + "SelectBoxGUI(Clone)/";
	const string List = Root + "PackageBaseNewGUI(Clone)/PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)";
	const string Elite = Root + "DungeonMapGUI(Clone)/MapPlane(ClippedView)/ScaleController/DungeonInfos/a1/114(Clone)";
	const string Score = Root + "DungeonScoreGUI(Clone)/Page1/", Next = "Title(Clone)(Clone)/NextBtn", Info = Root + "PetLevelUpInfoGUI(Clone)/";

	public PetLevelTests(GameSession game) { Assert.True(game.LobbyReached); }

	static RoleSystem Role { get { return Project1App.RoleSys(); } }

	// A new young dragon (the client's test-menu GM command) goes into the stage with the hero: its exp, a running total as its views
	// read it, reaches level 2's 100 (PetLevelUp.txt 1002), no higher than its hero, and the pet level-up screen shows its values before and after.
	[Fact]
	public void APetTakenIntoAStageByItsHeroLevelsUp()
	{
		// Chapter 1 cleared (its elite stages open), and the pet, as a person has them (the client's test-menu GM commands).
		int heroLv = Role.GetNowHeroData().iLevel;
		int[] had = Role.GetPetData().Where(p => !p.IsEmpty()).Select(p => p.iPos).ToArray();
		foreach (int stage in new[] { 101, 102 }) JsonSlot_SystemCmd.SendGMCommand("/setdungeondata " + stage);
		JsonSlot_SystemCmd.SendGMCommand("/givepet 1");
		S_PetData pet = null;
		Assert.True(GameSession.RunUntil(() => (pet = Role.GetPetData().FirstOrDefault(p => !p.IsEmpty() && !had.Contains(p.iPos))) != null && Role.GetDungeonData_ByDungeonID(102) != null, 5), "the pet or the records never came");
		int petLv = pet.iExpLv;
		PetJobTests.ViewPet(pet);
		GameSession.Click(View + "FunBtns/EquipBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(GameSession.Nth(Box + "SelectBoxPlane(ClippedView)/SelectBoxGrid/SelectBoxSlot(Clone)", Role.GetNowHeroID()));
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => Role.GetPetDataByPos(pet.iPos).iUsedHeroID == Role.GetNowHeroID(), 5), "the pet was not set on the hero");
		PetJobTests.BackToMap(2);

		// The map's elite node, its hard (噩夢) list, the first stage's enter screen, the friend list's way in, the enter bar, OK.
		if (GameSession.Shown(List + "/DungeonInfo:SlotPos[0]")) GameSession.Back();   // the map's button opens the list last shown
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Elite), 5), "the map shows no elite node");
		GameSession.Click(Elite);
		GameSession.Click(Elite + "/ChoiceDungeonType/ChoiceDungeonHardBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(List + "/DungeonInfo:SlotPos[0]"), 5), "the elite list did not open");
		GameSession.Click(List);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonEnterGUI(Clone)/" + Next) || GameSession.Shown(Root + Next), 5), "the enter screen did not open");
		GameSession.Click(GameSession.Shown(Root + Next) ? Root + Next : Root + "DungeonEnterGUI(Clone)/" + Next);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonEnterBarGUI(Clone)/EnterBtn"), 5), "the friend list did not offer the way in");
		Assert.True(GameSession.EnterFrom(Root + "DungeonEnterBarGUI(Clone)/EnterBtn"), "the stage was not entered");

		// The score shows the pet's exp beside the hero's; the reward's screens, the hero's level-up if it levels too, then the pet's.
		const string PetExp = Score + "MoneyAndExp/PetExp/PetExpLabel";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(PetExp) && GameSession.Text(PetExp) == "81 + 32(40%)", 120), "the score screen never showed the pet's exp");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Score + "PressHereBtn"), 10), "the score screen never ended");
		GameSession.RunFor(3);
		// After the stars the pet's exp bar takes the label's place.
		Assert.False(GameSession.Shown(PetExp));
		Assert.True(GameSession.Shown(Score + "MoneyAndExp/PetExp/PetExpProgressBar"));
		GameSession.Click(Score + "PressHereBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonRewardUpgradeGUI(Clone)/PressHereBtn"), 10), "the reward level screen never showed");
		GameSession.RunFor(1);
		GameSession.Click(Root + "DungeonRewardUpgradeGUI(Clone)/PressHereBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PackageBaseGUI(Clone)/ExecuteBtn"), 10), "the drops never showed");
		GameSession.Click(Root + "PackageBaseGUI(Clone)/ExecuteBtn");
		if (GameSession.RunUntil(() => GameSession.Shown(Root + "LevelUpGUI(Clone)/" + Next) || GameSession.Shown(Info), 10) && !GameSession.Shown(Info))
			GameSession.Click(Root + "LevelUpGUI(Clone)/" + Next);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Info + "AttrAfterLab"), 10), "the pet level-up screen never showed");
		Assert.Equal(petLv + 1, Role.GetPetDataByPos(pet.iPos).iExpLv);
		Assert.Equal(113, Role.GetPetDataByPos(pet.iPos).iExp);
		Assert.NotEqual(GameSession.Text(Info + "AttrBeforeLab"), GameSession.Text(Info + "AttrAfterLab"));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + Next), 5), "the pet level-up screen has no way on");
		GameSession.Click(Root + Next);
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");
		GameSession.RunFor(3);

		// Put back for the other tests: the pet taken off the hero and locked, as a person keeps a pet from being merged away (its view),
		// and the hero's level as it was (the test-menu GM command).
		if (GameSession.Shown(List + "/DungeonInfo:SlotPos[0]")) GameSession.Back();
		PetJobTests.ViewPet(pet);
		GameSession.Click(View + "FunBtns/EquipBtn");
		Assert.True(GameSession.RunUntil(() => Role.GetPetDataByPos(pet.iPos).iUsedHeroID == 0, 5), "the pet was not taken off");
		GameSession.Click(View + "FunBtns/LockBtn");
		Assert.True(GameSession.RunUntil(() => Role.GetPetDataByPos(pet.iPos).IsLocked(), 5), "the pet was not locked");
		PetJobTests.BackToMap(2);
		JsonSlot_SystemCmd.SendGMCommand("/setherovalue " + Role.GetNowHeroID() + " lv " + heroLv);
		Assert.True(GameSession.RunUntil(() => Role.GetNowHeroData().iLevel == heroLv, 5), "the hero's level was not put back");
	}
}
