using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's start as the player runs it, against the server stand-in: the Start scene, frames until the
// login screen shows, then a person's clicks and typing through account and role creation into the lobby.
// The game keeps its screens and systems in statics, so the whole path is one test.
public class BootTests : IDisposable
{
	readonly string m_Data = Path.Combine(Path.GetTempPath(), "project1-boot-" + Guid.NewGuid().ToString("N"));

	public BootTests()
	{
		Environment.SetEnvironmentVariable("PROJECT1_DATA", m_Data);
		Program.RegisterScenes();
		EngineLoop.LoadScene("Start");
	}

	public void Dispose()
	{
		EngineLoop.Quit();
		Environment.SetEnvironmentVariable("PROJECT1_DATA", null);
		if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
	}

	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 30)
		{
			EngineLoop.RunFrame(1f / 30);
			if (done()) return true;
		}
		return false;
	}

	static void Click(string path) { UICamera.Click(GameObject.Find(path)); EngineLoop.RunFrame(1f / 30); }

	static void Type(string path, string text)
	{
		UIInput input = GameObject.Find(path).GetComponent<UIInput>();
		input.text = text;
		input.Submit();
	}

	static bool Shown(string path) { return GameObject.Find(path) != null; }

	[Fact]
	public void BootsToTheLoginScreenThenCreatesAnAccountAndARoleAndEntersTheLobby()
	{
		const string Login = "UI Root (2D)/LoginTestGUI(Clone)", Register = "UI Root (2D)/LoginAccountRegisterGUI(Clone)", SetName = "UI Root (2D)/LoginSetNameGUI(Clone)";
		GameServer server = GameServer.Start(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Resources", "Project1Config.xml"));
		try
		{
			Assert.True(RunUntil(() => UI_LoginTest.Instance.IsVisible(), 60), "the login screen never showed");
			Assert.True(Project1App.instance.InitializeOK);
			Assert.Equal("LoginState", Project1App.instance.GetCurrentGameState().name);
			Click(Login + "/RegisterLoginBtn");
			Assert.True(Shown(Login + "/NormalLogin/AccountInput") && Shown(Login + "/NormalLogin/PasswordInput"));

			Click(Login + "/NormalLogin/RegisterBtn");
			Assert.True(RunUntil(() => Shown(Register + "/AccountInput"), 5), "the account screen never showed");
			Type(Register + "/AccountInput", "tester@example.com");
			Type(Register + "/PasswordInput", "secret1");
			Type(Register + "/PasswordCheckInput", "secret1");
			Click(Register + "/OkBtn");
			Assert.True(RunUntil(() => Shown(SetName + "/NameInput"), 10), "the role-name screen never showed");
			Type(SetName + "/NameInput", "Hero1");
			Click(SetName + "/OkButton");
			Assert.True(RunUntil(() => Project1App.instance.GetCurrentGameState().name == "LobbyState", 20), "the lobby was never reached");
			Assert.Equal("Hero1", Project1App.RoleSys().GetRoleName());
		}
		finally
		{
			server.Stop();
		}
	}
}
