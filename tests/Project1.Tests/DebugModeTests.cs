using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The debug test modes, each in its own run of the player started with the mode's flag on its command line (the Application object's
// Project1App_DebugSetting, which the engine's inspector sets): the mode's state begins in the mode's scene and runs its frames,
// with what it loads there (the hero, the mobs, the A* floor), through a key or a mouse button of its own, without an exception.
public class DebugModeTests
{
	static string Play(string flag, string input)
	{
		string data = Path.Combine(Path.GetTempPath(), "project1-debug-" + Guid.NewGuid().ToString("N"));
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
		foreach (string arg in flag.Split(' ')) start.ArgumentList.Add(arg);
		start.Environment["PROJECT1_DATA"] = data;
		try
		{
			using (Process player = Process.Start(start))
			{
				player.StandardInput.Write(input + "quit\n");
				player.StandardInput.Close();
				System.Threading.Tasks.Task<string> err = player.StandardError.ReadToEndAsync();
				string output = player.StandardOutput.ReadToEnd();
				Assert.True(player.WaitForExit(60000), "the player did not quit");
				return output + err.Result;
			}
		}
		finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
	}

	[Theory]
	[InlineData("MagicUnitTest", "UTMagicState", "MagicSystemTest", "key Keypad1\nkey Keypad6\n", "一共建立1個Mob")]   // the hero and the scene's mob Mob1
	[InlineData("AvatarUnitTest", "UTAvatarState", "AvatarSystemTest", "key Alpha1\nmouse 1\n", null)]
	[InlineData("AStarUnitTest", "UTAStarState", "AStarSystemTest", "", null)]
	[InlineData("NpcSkillUnitTest", "UTNpcSkillState", "NpcSkillSystemTest", "key Alpha1\nmouse 0\n", "法術[501]類別[Bullet]")]   // the mob's skill 501 cast on the click
	[InlineData("DownLoadUnitTest", "UTDownLoadState", "DownLoadTest", "mouse 0\n", null)]   // the click looks up effect 1010
	public void EachDebugFlagRunsItsTestMode(string flag, string state, string scene, string keys, string shown)
	{
		string output = Play(flag, "wait 2\n" + keys + "wait 1\n");
		Assert.Contains(state + ".begin scene:" + scene, output);
		Assert.DoesNotContain("[Exception]", output);
		if (shown != null) Assert.Contains(shown, output);
		// What each mode looks for: the hero's template, the A* floor, the NPC skill mode's mob and skill, the magic mode's mob in its
		// scene, the download mode's effect.
		foreach (string missing in new[] { "樣版不存在", "找不到地板物件", "沒有指定要載入的MobDBID", "無法取得測試用怪物樣版", "無法產生", "GameObjectSprite中無法取得", "無法取得技能", "無法取得特效樣版" })
			Assert.DoesNotContain(missing, output);
	}

	// The NPC skill mode with no mob to load (MobDBID 0): a click finds no mob to cast and is let be.
	[Fact]
	public void AClickInTheNpcSkillModeWithNoMobIsLetBe()
	{
		string output = Play("NpcSkillUnitTest NpcSkillSetting.MobDBID=0", "wait 2\nmouse 0\nwait 1\n");
		Assert.Contains("沒有指定要載入的MobDBID", output);
		Assert.DoesNotContain("[Exception]", output);
	}
}
