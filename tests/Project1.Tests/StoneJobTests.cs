using System.Linq;
using Xunit;

// Stones: two of the same stone merged on the stone board's merge screen (its second entry).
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

		Assert.True(GameSession.RunUntil(() => role.GetWeaponCardDatas().Count(c => !c.IsEmpty()) == stones + 1, 5), "the stones were not merged");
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
}
