using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LottoTests
{
	const string Root = GameSession.Root, Board = Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/", Result = Root + "StoneLottoResultGUI(Clone)/";

	public LottoTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The board's n-th entry on show.
	static void ClickEntry(int n)
	{
		GameSession.Click(GameSession.Nth(Board + "BoardViewSlot(Clone)", n + 1));
		GameSession.RunFor(0.5f);
	}

	// The role has no fame or gems, so it draws the stone lotto by fame for free (once a day): the lotto's first entry, the single
	// draw, then the stone dragged on the perform screen; the drawn stone (either of the lotto's two) is shown with its skill on the
	// hero's bow (WeaponCard.txt, WeaponSkill.txt), then listed, and it is in the stone bag.
	[Fact]
	public void TheFreeStoneDrawGivesAStoneAndStartsTheNextFreeTime()
	{
		RoleSystem role = Project1App.RoleSys();
		int stones = role.GetWeaponCardDatas().Count(c => !c.IsEmpty());   // a merged or used stone leaves its place empty
		int[] held = { LottoPaidTests.Held(role, 501), LottoPaidTests.Held(role, 502) };
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		GameSession.OpenFunction("FunBtn_06");
		ClickEntry(0);
		Assert.Equal("免費祈願", GameSession.Text(Board + "BoardViewSlot(Clone)/TitleLab"));
		ClickEntry(0);

		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "StoneLottoPerformGUI(Clone)/DropStone(ClippedView)"), 5), "the perform screen did not show");
		UICamera.Drag(GameObject.Find(Root + "StoneLottoPerformGUI(Clone)/DropStone(ClippedView)"), new Vector2(0, 200));
		Assert.True(GameSession.RunUntil(() => role.GetWeaponCardDatas().Count(c => !c.IsEmpty()) > stones, 30), "no stone was drawn");
		bool fire = LottoPaidTests.Held(role, 501) > held[0];
		Assert.True(fire || LottoPaidTests.Held(role, 502) > held[1], "the drawn stone is not the lotto's");
		string name = fire ? "火之石" : "風之石";
		// The result screen keeps the last result's text (a merge's too) until the drawn stone's is put in.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Result + "Infos/StoneNameLab") && GameSession.Text(Result + "Infos/StoneNameLab").Contains(name), 30), "the drawn stone was not shown");
		Assert.Equal(fire ? "箭帶著火焰，傷害加1。" : "箭飛得更快。", GameSession.Text(Result + "Infos/StoneDescLab"));
		Assert.Equal(stones + 1, role.GetWeaponCardDatas().Count(c => !c.IsEmpty()));

		GameSession.Click(Result + "NextBtn");
		GameSession.RunFor(0.5f);
		Assert.Contains(name, GameSession.Text(Root + "PackageBaseGUI(Clone)/GameDataViewGUI(Clone)/DataViewSlot/CommonInfo/NameLab"));
		// The list's title bar sits in it while it slides in, beside it once a slide has ended (as after a stone merge).
		GameSession.Click(GameSession.Shown(Root + "Title/BackBtn") ? Root + "Title/BackBtn" : Root + "PackageBaseGUI(Clone)/Title/BackBtn");
		GameSession.RunFor(0.5f);
		ClickEntry(0);
		Assert.StartsWith("免費祈願倒數0:23:59:", GameSession.Text(Board + "BoardViewSlot(Clone)/TitleLab"));   // the next free draw is a day later

		GameSession.Back();
		GameSession.Back();
		GameSession.ToMap("FunBtn_06");
		Assert.False(GameSession.Shown(Root + "StoneLottoPerformGUI(Clone)") || GameSession.Shown(Result) || GameSession.Shown(Root + "BoardViewGUI(Clone)"), "a lotto screen stayed open");
		Assert.True(GameSession.Shown(Root + "DungeonMapGUI(Clone)"), "the map did not come back");
	}
}
