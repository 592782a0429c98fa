using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's start as the player runs it: the Start scene, then frames until the login screen shows.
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

	public static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 30)
		{
			EngineLoop.RunFrame(1f / 30);
			if (done()) return true;
		}
		return false;
	}

	[Fact]
	public void BootsThroughLoadingAndOpeningToTheLoginScreen()
	{
		Assert.True(RunUntil(() => UI_LoginTest.Instance.IsVisible(), 60), "the login screen never showed");
		Assert.True(Project1App.instance.InitializeOK);
		Assert.Equal("LoginState", Project1App.instance.GetCurrentGameState().name);
		Assert.NotNull(GameObject.Find("UI Root (2D)/LoginTestGUI(Clone)/RegisterLoginBtn"));

		UICamera.Click(GameObject.Find("UI Root (2D)/LoginTestGUI(Clone)/RegisterLoginBtn"));
		EngineLoop.RunFrame(1f / 30);
		Assert.NotNull(GameObject.Find("UI Root (2D)/LoginTestGUI(Clone)/NormalLogin/AccountInput").GetComponent<UIInput>());
		Assert.NotNull(GameObject.Find("UI Root (2D)/LoginTestGUI(Clone)/NormalLogin/PasswordInput").GetComponent<UIInput>());
	}
}
