using System;
using System.IO;
using UnityEngine;
using Xunit;

// One run of the game as the player runs it, against the server stand-in: the Start scene, frames until the
// login screen shows, then a person's clicks and typing through account and role creation into the lobby.
// The game keeps its screens and systems in statics, so every test of the "Game" collection shares this
// run and leaves the game in the lobby.
public class GameSession : IDisposable
{
	public const string Root = "UI Root (2D)/", Bar = Root + "FunctionBarGUI(Clone)/Plane(ClippedView)/Grid/", Notify = Root + "FunctionBarNotifyGUI(Clone)", Guide = Root + "UserGuideGUI(Clone)";
	readonly string m_Data = Path.Combine(Path.GetTempPath(), "project1-game-" + Guid.NewGuid().ToString("N"));
	readonly GameServer m_Server;
	public readonly bool LoginScreenShown, LoginInputsShown, GameRulesShown, RoleNameScreenShown, LobbyReached;

	public GameSession()
	{
		Environment.SetEnvironmentVariable("PROJECT1_DATA", m_Data);
		// The server's setting of GM accounts: the test's account is one (the GM tool, the magic debug panel).
		Environment.SetEnvironmentVariable("PROJECT1_GM", "tester@example.com");
		m_Server = GameServer.Start(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Resources", "Project1Config.xml"));
		// Tests of other collections may have filled the tables' static caches: cleared as the game clears them before it
		// loads again (Project1App.ChangeLanguage).
		S_LevelUp_Tmp.ClearStaitcData();
		S_PetLevelUp_Tmp.ClearStaitcData();
		S_PetBook_Tmp.ClearStaitcData();
		S_WeaponCardBook_Tmp.ClearStaitcData();
		S_Quest_Tmp.ClearStaitcData();
		S_AvatarCombine_Tmp.ClearStaitcData();
		Program.RegisterScenes();
		EngineLoop.LoadScene("Start");

		const string Login = Root + "LoginTestGUI(Clone)", Register = Root + "LoginAccountRegisterGUI(Clone)", SetName = Root + "LoginSetNameGUI(Clone)";
		LoginScreenShown = RunUntil(() => UI_LoginTest.Instance.IsVisible(), 60);
		if (!LoginScreenShown) return;
		Click(Login + "/RegisterLoginBtn");
		LoginInputsShown = Shown(Login + "/NormalLogin/AccountInput") && Shown(Login + "/NormalLogin/PasswordInput");
		Click(Login + "/NormalLogin/RegisterBtn");
		GameRulesShown = RunUntil(() => Shown(Root + "GameRuleTWGUI(Clone)/OkBtn"), 5);   // the game rules come first; OK goes on
		if (GameRulesShown) Click(Root + "GameRuleTWGUI(Clone)/OkBtn");
		if (!RunUntil(() => Shown(Register + "/AccountInput"), 5)) return;
		Type(Register + "/AccountInput", "tester@example.com");
		Type(Register + "/PasswordInput", "secret1");
		Type(Register + "/PasswordCheckInput", "secret1");
		Click(Register + "/OkBtn");
		RoleNameScreenShown = RunUntil(() => Shown(SetName + "/NameInput"), 10);
		if (!RoleNameScreenShown) return;
		Type(SetName + "/NameInput", "Hero1");
		Click(SetName + "/OkButton");
		LobbyReached = RunUntil(() => StateName == "LobbyState", 20);
		RunFor(2);
		if (LobbyReached) FirstMapVisit();
	}

	// The first login's first visit to the map, as a person passes it: the notice board (back), then the commercials (next, past
	// the last), the day's login rewards (back), then the map.
	public static void FirstMapVisit()
	{
		const string Board = Root + "BillBoardGUI(Clone)", Next = Root + "CommercialGUI(Clone)/Title(Clone)(Clone)/NextBtn", Logins = Root + "QuestGUI(Clone)";
		Click(Bar + "FunBtn_01/FunBtn_01");
		for (int i = 0; i < 20 && !(Shown(Root + "DungeonMapGUI(Clone)") && !Shown(Logins)); i++)
		{
			RunUntil(() => Shown(Board) || Shown(Next) || Shown(Notify) || Shown(Logins) || Shown(Root + "DungeonMapGUI(Clone)"), 5);
			if (Shown(Notify)) Click(Notify + "/OkBtn");
			else if (Shown(Board)) Click(Root + "Title(Clone)(Clone)/BackBtn");
			else if (Shown(Next)) Click(Next);
			else if (Shown(Logins)) Click(Shown(Logins + "/Title(Clone)(Clone)/BackBtn") ? Logins + "/Title(Clone)(Clone)/BackBtn" : Root + "Title(Clone)(Clone)/BackBtn");
			RunFor(0.5f);
		}
	}

	public void Dispose()
	{
		EngineLoop.Quit();
		m_Server.Stop();
		Environment.SetEnvironmentVariable("PROJECT1_DATA", null);
		Environment.SetEnvironmentVariable("PROJECT1_GM", null);
		if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
	}

	public static string StateName { get { return Project1App.instance.GetCurrentGameState().name; } }

	// The frames run faster than the clock, while the server stand-in answers on its own threads: a wait lets at least a tenth
	// of its game time pass on the clock, so that a reply has time to come.
	public static bool RunUntil(Func<bool> done, float seconds)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		for (float t = 0; t < seconds; t += 1f / 30)
		{
			EngineLoop.RunFrame(1f / 30);
			if (done()) return true;
			while (clock.Elapsed.TotalSeconds < t / 10) System.Threading.Thread.Sleep(1);
		}
		return false;
	}

	public static void RunFor(float seconds) { RunUntil(() => false, seconds); }

	// Paths as the player takes them (Program.Find): "Name#n" for the n-th shown one of a name, as `ui` prints it.
	public static void Click(string path) { UICamera.Click(Program.Find(path)); EngineLoop.RunFrame(1f / 30); }

	public static void Type(string path, string text)
	{
		UIInput input = Program.Find(path).GetComponent<UIInput>();
		input.text = text;
		input.Submit();
	}

	public static bool Shown(string path) { return Program.Find(path) != null; }

	public static string Text(string path) { return Program.Find(path).GetComponent<UILabel>().text; }

	// What the player's `ui` prints.
	public static string UI()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Program.PrintUI(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	// The map (opened at least once: the bar's buttons open with it), with its function bar shown, the notices of newly
	// opened functions closed, their first-time guides read to the end and the commercials passed, as a person would.
	public static void ToMap(string button = "FunBtn_01")
	{
		const string Next = Root + "CommercialGUI(Clone)/Title(Clone)(Clone)/NextBtn";
		for (int i = 0; i < 40 && (i == 0 || !(Shown(Bar + button + "/" + button) && !Shown(Notify) && !Shown(Guide) && !Shown(Next))); i++)
		{
			Click(Shown(Notify) ? Notify + "/OkBtn" : Shown(Guide) ? Guide + "/NextBtn" : Shown(Next) ? Next : Bar + "FunBtn_01/FunBtn_01");
			RunFor(0.5f);
		}
	}

	// A stage entered from its enter bar's button: the confirmation OK'd (always, or where the stage asks one), then its battle
	// screen on show, and the notice of a function that opens in a stage (FunctionSwitch DungeonWeaponSkill…), which stops the
	// battle's time until its OK, closed as a person would.
	public static bool EnterFrom(string button, bool alwaysAsked = true)
	{
		const string Ok = Root + "OkCancelBoxGUI(Clone)/OkBtn";
		Click(button);
		RunFor(0.5f);
		if (alwaysAsked || Shown(Ok)) Click(Ok);
		bool entered = RunUntil(() => StateName == "DungeonState" && Shown(Root + "DungeonStateGUI(Clone)/PauseBtn"), 10);
		if (entered && Shown(Notify)) Click(Notify + "/OkBtn");
		return entered;
	}

	// A stage entered from a list's entry, as today's trial from the campaigns' list: its enter screen, whose 出發 (the friend
	// list's way in) comes first where the stage offers friends' helpers, then the enter bar.
	public static bool EnterListed(string entry)
	{
		const string Bar = Root + "DungeonEnterBarGUI(Clone)/EnterBtn", Go = Root + "DungeonEnterGUI(Clone)/Title(Clone)(Clone)/NextBtn";
		Click(entry);
		if (!RunUntil(() => Shown(Bar) || Shown(Go), 5)) return false;
		if (!Shown(Bar))
		{
			Click(Go);
			if (!RunUntil(() => Shown(Bar), 5)) return false;
		}
		return EnterFrom(Bar, false);
	}

	// The stage given up from the pause screen (結束, then OK): back in the lobby.
	public static bool GiveUp()
	{
		if (!Shown(Root + "DungeonPauseGUI(Clone)/FinishBtn")) Click(Root + "DungeonStateGUI(Clone)/PauseBtn");
		Click(Root + "DungeonPauseGUI(Clone)/FinishBtn");
		Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
		return RunUntil(() => StateName == "LobbyState", 30);
	}

	// The function bar's button (FunBtn_0N) from the map.
	public static void OpenFunction(string button)
	{
		ToMap(button);
		Click(Bar + button + "/" + button);
		RunFor(0.5f);
	}

	// The path `ui` prints for the n-th shown copy of a slot (from 1): "Name#n" after the first.
	public static string Nth(string path, int n) { return n > 1 ? path + "#" + n : path; }

	// A board screen lists its entries as copies of one slot (one name): the path of the shown one whose name reads name.
	public static string BoardSlot(string name)
	{
		string slot = Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)";
		for (int n = 1; Shown(Nth(slot, n)); n++)
			if (Text(Nth(slot, n) + "/NameLab") == name) return Nth(slot, n);
		return null;
	}

	// The merge screen, the stones' and the pets' alike: its first hole, the first listed item put in it (its name reads name),
	// then the merge confirmed.
	public static void MergeFirstListed(string name)
	{
		const string Base = Root + "PackageBaseGUI(Clone)/", List = Root + "PackageBaseNewGUI(Clone)/", Slot = "PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)";
		Click(Base + "PackageViewGUI(Clone)/" + Slot);
		RunFor(0.5f);
		Click(List + "PackageViewNewGUI(Clone)/" + Slot);
		Click(List + "BtnGrid/ExecuteBtn");
		RunFor(0.5f);
		Assert.Contains(name, Text(Base + "PackageViewGUI(Clone)/" + Slot + "/Common/NameLab"));
		Click(Base + "ExecuteBtn");
		RunFor(0.5f);
		Click(Root + "StoneCheckBoxGUI(Clone)/OkBtn");
	}

	// The role screen's bag of one kind (EquipBtnNN), then the entry a person picks by the name the bag shows for it.
	public static void OpenBag(string button)
	{
		OpenFunction("FunBtn_02");
		Click(Root + "RoleGUI(Clone)/EquipSelectBtns/" + button);
		RunFor(0.5f);
	}

	// The first entry not worn (the slot shows no hero's mark) whose name reads name, as the bag's detail shows it once picked.
	public static void PickFromBag(string name)
	{
		const string Package = Root + "PackageBaseNewGUI(Clone)/", Slot = Package + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)";
		for (int n = 1; Shown(Nth(Slot, n)); n++)
		{
			Click(Nth(Slot, n));
			RunFor(0.2f);
			bool worn = false;
			foreach (Transform part in Program.Find(Nth(Slot, n)).transform) { Transform mark = part.Find("OnEquipHeroSprite"); worn |= mark != null && mark.gameObject.activeInHierarchy; }
			if (Text(Package + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab").Contains(name) && !worn) return;
		}
		Assert.Fail("the bag lists no " + name + " to pick");
	}

	// The back button of the title bar on show, which sits beside its screen under the UI root.
	public static void Back()
	{
		Transform shown = null;
		foreach (Transform t in GameObject.Find("UI Root (2D)").transform)
			if (t.gameObject.activeInHierarchy && t.name.StartsWith("Title") && t.Find("BackBtn") != null) shown = t;
		UICamera.Click(shown.Find("BackBtn").gameObject);
		RunFor(0.5f);
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameSession> { }
