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
	public const string Root = "UI Root (2D)/";
	readonly string m_Data = Path.Combine(Path.GetTempPath(), "project1-game-" + Guid.NewGuid().ToString("N"));
	readonly GameServer m_Server;
	public readonly bool LoginScreenShown, LoginInputsShown, RoleNameScreenShown, LobbyReached;

	public GameSession()
	{
		Environment.SetEnvironmentVariable("PROJECT1_DATA", m_Data);
		m_Server = GameServer.Start(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Resources", "Project1Config.xml"));
		Program.RegisterScenes();
		EngineLoop.LoadScene("Start");

		const string Login = Root + "LoginTestGUI(Clone)", Register = Root + "LoginAccountRegisterGUI(Clone)", SetName = Root + "LoginSetNameGUI(Clone)";
		LoginScreenShown = RunUntil(() => UI_LoginTest.Instance.IsVisible(), 60);
		if (!LoginScreenShown) return;
		Click(Login + "/RegisterLoginBtn");
		LoginInputsShown = Shown(Login + "/NormalLogin/AccountInput") && Shown(Login + "/NormalLogin/PasswordInput");
		Click(Login + "/NormalLogin/RegisterBtn");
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
	}

	public void Dispose()
	{
		EngineLoop.Quit();
		m_Server.Stop();
		Environment.SetEnvironmentVariable("PROJECT1_DATA", null);
		if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
	}

	public static string StateName { get { return Project1App.instance.GetCurrentGameState().name; } }

	public static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 30)
		{
			EngineLoop.RunFrame(1f / 30);
			if (done()) return true;
		}
		return false;
	}

	public static void RunFor(float seconds) { RunUntil(() => false, seconds); }

	public static void Click(string path) { UICamera.Click(GameObject.Find(path)); EngineLoop.RunFrame(1f / 30); }

	public static void Type(string path, string text)
	{
		UIInput input = GameObject.Find(path).GetComponent<UIInput>();
		input.text = text;
		input.Submit();
	}

	public static bool Shown(string path) { return GameObject.Find(path) != null; }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameSession> { }
