using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StoreTests
{
	const string Root = GameSession.Root, Bar = Root + "FunctionBarGUI(Clone)/Plane(ClippedView)/Grid/", Notify = Root + "FunctionBarNotifyGUI(Clone)";

	public StoreTests(GameSession game) { Assert.True(game.LobbyReached); }

	static void Dump(string tag)
	{
		Console.WriteLine("==== " + tag + " state=" + GameSession.StateName + " fn=" + UI_FunctionBar.Instance.GetNowFunction());
		Dump(GameObject.Find("UI Root (2D)").transform, "UI Root (2D)");
	}

	static void Dump(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy || t.name == "TitleBarGUI(Clone)" || t.name == "QuestBarGUI(Clone)" || t.name == "FunctionBarGUI(Clone)" || t.name == "DungeonMapGUI(Clone)") return;
		UILabel label = t.GetComponent<UILabel>();
		Console.WriteLine("ui: " + path + (label != null ? " \"" + label.text + "\"" : "") + (t.GetComponent<UIButton>() != null ? " [button]" : ""));
		foreach (Transform child in t) Dump(child, path + "/" + child.name);
	}

	[Fact]
	public void Explore()
	{
		StreamWriter w = new StreamWriter("/tmp/store-w/test.txt") { AutoFlush = true };
		TextWriter old = Console.Out;
		Console.SetOut(w);
		try
		{
			JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
			GameSession.RunFor(1);
			Dump("start");
			for (int i = 0; i < 10 && !(GameSession.Shown(Bar + "FunBtn_07/FunBtn_07") && !GameSession.Shown(Notify)); i++)
			{
				GameSession.Click(GameSession.Shown(Notify) ? Notify + "/OkBtn" : Bar + "FunBtn_01/FunBtn_01");
				GameSession.RunFor(0.5f);
			}
			GameSession.Click(Bar + "FunBtn_07/FunBtn_07");
			GameSession.RunFor(1);
			Dump("storemain");
		}
		finally { Console.SetOut(old); w.Close(); }
	}
}
