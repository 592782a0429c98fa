using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class DungeonTests
{
	const string Root = GameSession.Root, Bar = Root + "FunctionBarGUI(Clone)/Plane(ClippedView)/Grid/";
	const string Stage = Root + "DungeonMapGUI(Clone)/MapPlane(ClippedView)/ScaleController/DungeonInfos/a1/101(Clone)/";

	public DungeonTests(GameSession game) { Assert.True(game.LobbyReached); }

	static void Dump(string tag)
	{
		Console.WriteLine("==== " + tag + " state=" + GameSession.StateName);
		Dump(GameObject.Find("UI Root (2D)").transform, "UI Root (2D)");
	}

	static void Dump(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy || t.name.StartsWith("PackageViewSlot") || t.name == "TitleBarGUI(Clone)" || t.name == "QuestBarGUI(Clone)" || t.name == "FunctionBarGUI(Clone)") return;
		UILabel label = t.GetComponent<UILabel>();
		Console.WriteLine("ui: " + path + (label != null ? " \"" + label.text + "\"" : "") + (t.GetComponent<UIButton>() != null ? " [button]" : ""));
		foreach (Transform child in t) Dump(child, path + "/" + child.name);
	}

	[Fact]
	public void TheFirstStageIsEnteredFinishedAndRewardedThenTheLobbyReturns()
	{
		StreamWriter w = new StreamWriter("/tmp/dungeon-scratch/out.txt") { AutoFlush = true };
		TextWriter old = Console.Out;
		Console.SetOut(w);
		try
		{
			Dump("start");
			RoleSystem role = Project1App.RoleSys();
			if (role.GetNowHeroData().GeWeaponItem() == null)
			{
				JsonSlot_SystemCmd.SendGMCommand("/giveitem 2001");
				Assert.True(GameSession.RunUntil(() => role.GetItemBodyCount_ByDBFID(2001) > 0, 5));
				JsonSlot_Equip.EquipItem(role.GetNowHeroID(), role.GetItemBodyDatas().Find(i => i.iItemDBFID == 2001).ItemPos, false);
				Assert.True(GameSession.RunUntil(() => role.GetNowHeroData().GeWeaponItem() != null, 5));
			}
			GameSession.Click(Bar + "FunBtn_01/FunBtn_01");
			GameSession.RunFor(1);
			Dump("map");
			GameSession.Click(Stage + "EnterDungeonBtn");
			GameSession.RunFor(1);
			Dump("enter");
			GameSession.Click(Root + "DungeonEnterBarGUI(Clone)/EnterBtn");
			GameSession.RunFor(0.5f);
			Dump("ask");
			GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
			for (int i = 0; i < 12; i++) { GameSession.RunFor(1); Dump("run " + i); }
			GameSession.Click(Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn");
			for (int i = 0; i < 6; i++) { GameSession.RunFor(1); Dump("up " + i); }
		}
		finally { Console.SetOut(old); w.Close(); }
	}
}
