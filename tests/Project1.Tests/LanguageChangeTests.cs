using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

// The language change reloads the whole game (Project1App.ChangeLanguage), so it is played in a player of its own, as a person
// plays it: the player's process with its own saved data, against the "Game" collection's server, reading `ui` and clicking.
[Collection("Game")]
public class LanguageChangeTests
{
	const string Root = GameSession.Root, Bar = GameSession.Bar, Login = Root + "LoginTestGUI(Clone)/", Register = Root + "LoginAccountRegisterGUI(Clone)/";
	readonly List<string> m_Lines = new List<string>();
	Process m_Player;
	string[] m_Last = new string[0];

	public LanguageChangeTests(GameSession game) { Assert.True(game.LobbyReached); }

	void Send(string line) { m_Player.StandardInput.WriteLine(line); m_Player.StandardInput.Flush(); }

	// What `ui` prints now: two `ui` asked for, the first's lines once the second's begin.
	string[] Look()
	{
		int from;
		lock (m_Lines) from = m_Lines.Count;
		Send("ui");
		Send("ui");
		for (int i = 0; i < 100; i++)
		{
			lock (m_Lines)
			{
				int[] starts = Enumerable.Range(from, m_Lines.Count - from).Where(n => m_Lines[n] == "ui: UI Root (2D)").ToArray();
				if (starts.Length >= 2) return m_Last = m_Lines.GetRange(starts[0], starts[1] - starts[0]).ToArray();
			}
			Thread.Sleep(50);
		}
		return new string[0];
	}

	static bool Shown(string[] ui, string path) { return ui.Any(l => l == "ui: " + path || l.StartsWith("ui: " + path + " ")); }

	// Looks until one of the paths shows; the first shown, or null.
	string Until(float seconds, params string[] paths)
	{
		for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds; Thread.Sleep(200))
		{
			string[] ui = Look();
			string shown = paths.FirstOrDefault(p => Shown(ui, p));
			if (shown != null) return shown;
		}
		return null;
	}

	void Click(string path) { Send("click " + path); }

	[Fact]
	public void ALanguageChosenOnTheSystemBoardReloadsTheGameInIt()
	{
		string data = Path.Combine(Path.GetTempPath(), "project1-language-" + Guid.NewGuid().ToString("N"));
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
		start.Environment["PROJECT1_DATA"] = data;
		m_Player = Process.Start(start);
		try
		{
			m_Player.OutputDataReceived += (s, e) => { if (e.Data != null) lock (m_Lines) m_Lines.Add(e.Data); };
			m_Player.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (m_Lines) m_Lines.Add(e.Data); };
			m_Player.BeginOutputReadLine();
			m_Player.BeginErrorReadLine();
			try { Play(); }
			catch (Exception e) { throw new Exception(e.Message + "\n" + string.Join("\n", m_Last), e); }
			Send("quit");
			Assert.True(m_Player.WaitForExit(20000), "the player did not quit");
		}
		finally
		{
			if (!m_Player.HasExited) m_Player.Kill();
			m_Player.Dispose();
			if (Directory.Exists(data)) Directory.Delete(data, true);
		}
	}

	void Play()
	{
		// The opening's close button skips to the login screen.
		string opening = Root + "OpeningGUI(Clone)/CloseBtn";
		if (Until(60, opening, Login + "RegisterLoginBtn") == opening) Click(opening);
		Assert.NotNull(Until(60, Login + "RegisterLoginBtn"));
		Click(Login + "RegisterLoginBtn");
		Click(Login + "NormalLogin/RegisterBtn");
		Assert.NotNull(Until(10, Root + "GameRuleTWGUI(Clone)/OkBtn"));
		Click(Root + "GameRuleTWGUI(Clone)/OkBtn");
		Assert.NotNull(Until(10, Register + "AccountInput"));
		Send("type " + Register + "AccountInput language@example.com");
		Send("type " + Register + "PasswordInput secret1");
		Send("type " + Register + "PasswordCheckInput secret1");
		Click(Register + "OkBtn");
		Assert.NotNull(Until(10, Root + "LoginSetNameGUI(Clone)/NameInput"));
		Send("type " + Root + "LoginSetNameGUI(Clone)/NameInput Speaker");
		Click(Root + "LoginSetNameGUI(Clone)/OkButton");

		// The map, past the notice board, the commercials and the day's login rewards (GameSession.FirstMapVisit).
		const string Board = Root + "BillBoardGUI(Clone)", Next = Root + "CommercialGUI(Clone)/Title(Clone)(Clone)/NextBtn", Logins = Root + "QuestGUI(Clone)/Title(Clone)(Clone)/BackBtn";
		const string Map = Root + "DungeonMapGUI(Clone)", System = Bar + "FunBtn_09/FunBtn_09";
		Assert.NotNull(Until(30, Bar + "FunBtn_01/FunBtn_01"));
		Click(Bar + "FunBtn_01/FunBtn_01");
		for (int i = 0; i < 20; i++)
		{
			string shown = Until(5, Board, Next, Logins, GameSession.Notify, Map);
			if (shown == null || shown == Map) break;
			Click(shown == Board ? Root + "Title(Clone)(Clone)/BackBtn" : shown == GameSession.Notify ? shown + "/OkBtn" : shown);
		}
		Assert.NotNull(Until(5, System));

		// The system board's first entry (系統設定), its language button, English (the select box's third choice), OK.
		Click(System);
		const string Slot = Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)";
		Assert.NotNull(Until(5, Slot + "/NameLab \"系統設定\""));
		Click(Slot);
		const string Language = Root + "SystemSoundSettingGUI(Clone)/LanguageOptionBtn", Box = Root + "SelectBoxGUI(Clone)/";
		Assert.NotNull(Until(5, Language));
		Click(Language);
		Assert.NotNull(Until(5, Box + "SelectBoxPlane(ClippedView)/SelectBoxGrid/SelectBoxSlot(Clone)#3"));
		Click(Box + "SelectBoxPlane(ClippedView)/SelectBoxGrid/SelectBoxSlot(Clone)#3");
		Click(Box + "OkBtn");

		// The game loads again, signs in again and shows the lobby in English.
		Assert.NotNull(Until(60, Bar + "FunBtn_01/FunBtn_01/Label \"Map\""));
	}
}
