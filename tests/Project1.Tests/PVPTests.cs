using System;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class PVPTests
{
	const string Root = GameSession.Root, Notify = Root + "FunctionBarNotifyGUI(Clone)/OkBtn", PVPBtn = Root + "DungeonMapGUI(Clone)/PVPBtn";
	const string Board = Root + "BoardViewGUI(Clone)/", Slot = Board + "BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)", Box = Root + "OkCancelBoxGUI(Clone)/";

	public PVPTests(GameSession game) { Assert.True(game.LobbyReached); }

	static void CloseNotices() { for (int i = 0; i < 10 && GameSession.Shown(Notify); i++) { GameSession.Click(Notify); GameSession.RunFor(0.5f); } }

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	// Frames at the game's pace, for what the server times by the clock.
	static bool RunUntilInRealTime(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 30) { if (GameSession.RunUntil(done, 1f / 30)) return true; Thread.Sleep(33); }
		return false;
	}

	[Fact]
	public void APracticeFightAgainstTheRolesOwnCopyIsLostAtTheTimeLimitAndTheArenaReturnsToTheMap()
	{
		// The arena opens with the first stage (FunctionSwitch PVPMain); without it cleared, the client's test-menu GM command records it.
		if (!UI_FunctionBar.CheckGameFunctionOpen("PVPMain"))
		{
			JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
			Assert.True(GameSession.RunUntil(() => UI_FunctionBar.CheckGameFunctionOpen("PVPMain"), 5));
		}
		CloseNotices();
		GameSession.Click(Root + "FunctionBarGUI(Clone)/Plane(ClippedView)/Grid/FunBtn_01/FunBtn_01");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(PVPBtn) || GameSession.Shown(Root + "BillBoardGUI(Clone)"), 5), "the map did not open");
		if (GameSession.Shown(Root + "BillBoardGUI(Clone)")) GameSession.Click(Root + "Title(Clone)(Clone)/BackBtn");   // the first login's notice board comes first
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(PVPBtn), 5), "the map did not open");
		CloseNotices();

		// The arena's board: its first entry is the role battle, whose first entry is practice against the role's own copy.
		GameSession.Click(PVPBtn);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Slot), 5), "the arena's board did not open");
		GameSession.Click(Slot);
		GameSession.RunFor(0.5f);
		GameSession.Click(Slot);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PVPTargetGUI(Clone)/FuncBtn"), 5), "the practice opponent did not show");
		Assert.Equal("Hero1", Text(Root + "PVPTargetGUI(Clone)/TargetInfo/TargetNameLab"));
		GameSession.Click(Root + "PVPTargetGUI(Clone)/FuncBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonEnterBarGUI(Clone)/EnterBtn"), 5), "the enter screen did not open");
		GameSession.Click(Root + "DungeonEnterBarGUI(Clone)/EnterBtn");
		GameSession.RunFor(0.5f);
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "DungeonState" && Project1App.instance.DungeonSystem.IsPVPMode(), 10), "the arena was not entered");

		// The copy is not beaten within the server's time limit: the server ends the fight lost, the client plays the defeat and says so.
		Assert.True(RunUntilInRealTime(() => GameSession.Shown(Box + "ContentLab") && Text(Box + "ContentLab") == GameDataDB.StrID(649), 60), "no defeat notice");
		GameSession.Click(Box + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");

		// Back from the arena the lobby opens the challenge screen; its back buttons lead through the boards to the map.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PVPChallengeGUI(Clone)"), 20), "the challenge screen did not open after the fight");
		for (int i = 0; i < 5 && !GameSession.Shown(PVPBtn); i++)
		{
			GameSession.Click(GameSession.Shown(Board + "Title(Clone)(Clone)/BackBtn") ? Board + "Title(Clone)(Clone)/BackBtn" : Root + "Title(Clone)(Clone)/BackBtn");
			GameSession.RunFor(0.5f);
		}
		Assert.True(GameSession.Shown(PVPBtn), "the map did not come back");
		foreach (string screen in new[] { "PVPChallengeGUI", "PVPTargetGUI", "BoardViewGUI", "DungeonEnterGUI", "DungeonStateGUI", "OkCancelBoxGUI" })
			Assert.False(GameSession.Shown(Root + screen + "(Clone)"), screen + " stayed open");
	}
}
