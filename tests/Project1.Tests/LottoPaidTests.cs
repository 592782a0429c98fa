using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LottoPaidTests
{
	const string Root = GameSession.Root, Board = Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid", Box = Root + "OkCancelBoxGUI(Clone)/";
	const string Perform = Root + "StoneLottoPerformGUI(Clone)/DropStone(ClippedView)", Result = Root + "StoneLottoResultGUI(Clone)/";
	const string More = Root + "BoardViewMoreInfoGUI(Clone)/";

	public LottoPaidTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The board's n-th entry on show.
	static void ClickEntry(int n)
	{
		GameSession.Click(GameSession.Nth(Board + "/BoardViewSlot(Clone)", n + 1));
		GameSession.RunFor(0.5f);
	}

	// Opens the lotto's entry (0 stone by fame, 2 pet by fame) or, more, its view button and there the more-info board's draw
	// button; picks its draw (0 one, 1 ten), confirms the cost box if one comes, throws on the perform screen and steps through the results to the drawn list, then leaves it and the lotto's boards for the map.
	static void Draw(int lotto, int draw, bool more = false)
	{
		GameSession.OpenFunction("FunBtn_06");
		if (more)
		{
			GameSession.Click(GameSession.Nth(Board + "/BoardViewSlot(Clone)", lotto + 1) + "/ViewBtn");
			GameSession.RunFor(0.5f);
			Assert.Contains(lotto == 0 ? "火之石" : "幼龍", GameSession.Text(More + "InfoPlane(ClippedView)/ItemDescLab"));
			GameSession.Click(More + "BoardViewBtn");
			GameSession.RunFor(0.5f);
		}
		else ClickEntry(lotto);
		ClickEntry(draw);
		if (GameSession.Shown(Box + "OkBtn")) GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Perform), 5), "the perform screen did not show");
		UICamera.Drag(GameObject.Find(Perform), new Vector2(0, 200));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Result + "NextBtn"), 30), "no drawn result was shown");
		for (int i = 0; i < 20 && GameSession.Shown(Result + "NextBtn"); i++) { GameSession.Click(Result + "NextBtn"); GameSession.RunFor(0.5f); }
		GameSession.Click(Root + "PackageBaseGUI(Clone)/Title/BackBtn");
		GameSession.RunFor(0.5f);
		for (int i = 0; i < 3 && GameSession.Shown(Root + "BoardViewGUI(Clone)"); i++) Back();
		GameSession.ToMap("FunBtn_06");
	}

	// The board's title bar back button: under the board while it slides in, beside it under the UI root after.
	static void Back()
	{
		string under = Root + "BoardViewGUI(Clone)/Title(Clone)(Clone)/BackBtn";
		GameSession.Click(GameSession.Shown(under) ? under : Root + "Title(Clone)(Clone)/BackBtn");
		GameSession.RunFor(0.5f);
	}

	static int Stones(RoleSystem role) { return role.GetWeaponCardDatas().Count(c => !c.IsEmpty()); }
	static int Pets(RoleSystem role) { return role.GetPetData().Count(p => !p.IsEmpty()); }
	internal static int Held(RoleSystem role, int stone) { return role.GetWeaponCardDatas().Count(c => c.iCardDBFID == stone); }

	// Friendship points (the GM command) pay the stone lotto's ten draws (VIPSetting.txt 302 VIP2: 900), which draw both its stones
	// by their chances (Lotto.txt 116, WeaponCard.txt: the fire stone twice as often as the wind stone; ten more where the ten were
	// of one kind) and, after the pet lotto's free single draw, its paid one (VIP5: 100), this one from the board that lists the
	// lotto's prizes; each drawn stone or pet is in its bag.
	[Fact]
	public void FamePaysTenStonesAndAPetAfterTheFreeOne()
	{
		RoleSystem role = Project1App.RoleSys();
		int fame = role.GetFame(), stones = Stones(role), pets = Pets(role);
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		JsonSlot_SystemCmd.SendGMCommand("/addfame 1000");
		Assert.True(GameSession.RunUntil(() => role.GetFame() == fame + 1000, 5), "the friendship points never came");

		int fire = Held(role, 501), wind = Held(role, 502);
		Draw(0, 1);
		Assert.Equal(fame + 100, role.GetFame());
		Assert.Equal(stones + 10, Stones(role));
		for (int i = 0; i < 2 && (Held(role, 501) == fire || Held(role, 502) == wind); i++)
		{
			JsonSlot_SystemCmd.SendGMCommand("/addfame 900");
			Assert.True(GameSession.RunUntil(() => role.GetFame() == fame + 1000, 5), "the friendship points never came");
			Draw(0, 1);
		}
		Assert.True(Held(role, 501) > fire && Held(role, 502) > wind, "the draws gave one kind of stone");

		Draw(2, 0);
		Assert.Equal(fame + 100, role.GetFame());
		Assert.Equal(pets + 1, Pets(role));
		Draw(2, 0, true);
		Assert.Equal(fame, role.GetFame());
		Assert.Equal(pets + 2, Pets(role));
	}
}
