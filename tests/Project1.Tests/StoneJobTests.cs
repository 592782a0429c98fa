using System.Collections.Generic;
using System.Linq;
using Xunit;

// Stones: two of the same stone merged on the stone board's merge screen (its second entry); a stone taken off a weapon.
[Collection("Game")]
public class StoneJobTests
{
	const string Root = GameSession.Root, Base = Root + "PackageBaseGUI(Clone)/", List = Root + "PackageBaseNewGUI(Clone)/", Result = Root + "StoneLottoResultGUI(Clone)/";
	const string Slot = "PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)";

	public StoneJobTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The stone picked first takes the other's exp; of the same element a new stone is worth WeaponCardLv.txt row 0's exp (100),
	// which is level 2's total.
	[Fact]
	public void TwoStonesAreMergedIntoOne()
	{
		RoleSystem role = Project1App.RoleSys();
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		int stones = role.GetWeaponCardDatas().Count(c => !c.IsEmpty());
		JsonSlot_SystemCmd.SendGMCommand("/givestone 501");
		JsonSlot_SystemCmd.SendGMCommand("/givestone 501");
		Assert.True(GameSession.RunUntil(() => role.GetWeaponCardDatas().Count(c => !c.IsEmpty()) == stones + 2, 5), "the server's stones never reached the role");
		int[] levels = role.GetWeaponCardDatas().Where(c => !c.IsEmpty()).Select(c => c.iLv).ToArray();

		GameSession.OpenFunction("FunBtn_03");
		GameSession.Click(GameSession.Nth(Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)", 2));
		GameSession.RunFor(0.5f);
		// The stone to merge into (the first listed), then the first merge hole and the stone put in it.
		GameSession.Click(List + "PackageViewNewGUI(Clone)/" + Slot);
		GameSession.Click(List + "BtnGrid/ExecuteBtn");
		GameSession.RunFor(0.5f);
		GameSession.MergeFirstListed("火之石");

		// The server sends the taken stone's removal, then the target's new level.
		Assert.True(GameSession.RunUntil(() => role.GetWeaponCardDatas().Count(c => !c.IsEmpty()) == stones + 1 && role.GetWeaponCardDatas().Count(c => !c.IsEmpty() && c.iLv >= 2) > levels.Count(l => l >= 2), 5), "the stones were not merged");
		Assert.Equal(levels.Count(l => l >= 2) + 1, role.GetWeaponCardDatas().Count(c => !c.IsEmpty() && c.iLv >= 2));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "StoneMergerPerformGUI(Clone)"), 5), "the merge was not performed");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Result + "Infos/StoneNameLab"), 10), "the merged stone was not shown");
		Assert.Contains("火之石", GameSession.Text(Result + "Infos/StoneNameLab"));
		GameSession.Click(Result + "NextBtn");
		GameSession.RunFor(0.5f);
		Assert.True(GameSession.Shown(Base + "ExecuteBtn"), "the merge screen did not come back");
		GameSession.Back();
		GameSession.Back();
		GameSession.Back();
		GameSession.ToMap("FunBtn_03");
		Assert.False(GameSession.Shown(Base) || GameSession.Shown(List) || GameSession.Shown(Result) || GameSession.Shown(Root + "StoneMergerPerformGUI(Clone)"), "a stone screen stayed open");
	}

	// The stone board's first entry (鑲嵌魔法石), the weapon, then its first hole's button and OK: the stone goes back to the
	// stone bag's first free place, within the bag.
	[Fact]
	public void AStoneTakenOffTheWeaponFillsTheBagsFirstFreePlace()
	{
		RoleSystem role = Project1App.RoleSys();
		const string Hole = Base + "PackageViewGUI(Clone)/" + Slot;
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		int stones = role.GetWeaponCardCount();
		JsonSlot_SystemCmd.SendGMCommand("/givestone 501");
		Assert.True(GameSession.RunUntil(() => role.GetWeaponCardCount() == stones + 1, 5), "the server's stone never reached the role");

		GameSession.OpenFunction("FunBtn_03");
		GameSession.Click(Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)");
		GameSession.RunFor(0.5f);
		GameSession.Click(List + "BtnGrid/ExecuteBtn");
		GameSession.RunFor(0.5f);
		// Where the first hole holds no stone yet, the first one listed in the bag is set in it.
		if (!GameSession.Shown(Hole + "/Common/FunBtn"))
		{
			GameSession.Click(Hole);
			GameSession.RunFor(0.5f);
			GameSession.Click(List + "PackageViewNewGUI(Clone)/" + Slot);
			GameSession.Click(List + "BtnGrid/ExecuteBtn");
			GameSession.RunFor(0.5f);
			GameSession.Click(Root + "StoneCheckBoxGUI(Clone)/OkBtn");
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Hole + "/Common/FunBtn"), 5), "no stone was set in the first hole");
		}
		stones = role.GetWeaponCardCount();
		HashSet<int> held = new HashSet<int>(role.GetWeaponCardDatas().Where(c => !c.IsEmpty()).Select(c => c.CardPos));

		GameSession.Click(Hole + "/Common/FunBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
		Assert.True(GameSession.RunUntil(() => role.GetWeaponCardCount() == stones + 1, 5), "the stone did not come off the weapon");
		List<S_CardData> bag = role.GetWeaponCardDatas();
		int place = bag.FindIndex(c => !c.IsEmpty() && !held.Contains(c.CardPos));
		Assert.InRange(place, 0, role.GetMaxWeaponCard() - 1);
		Assert.DoesNotContain(bag.Take(place), c => c.IsEmpty());
		GameSession.RunFor(0.5f);
		Assert.False(GameSession.Shown(Hole + "/Common/FunBtn"), "the first hole still shows a stone");

		GameSession.Back();
		GameSession.Back();
		GameSession.Back();
		GameSession.ToMap("FunBtn_03");
		Assert.False(GameSession.Shown(Base) || GameSession.Shown(List), "a stone screen stayed open");
	}
}
