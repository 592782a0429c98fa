using UnityEngine;
using Xunit;

// The system board (the function bar's last button): the account settings and signing out, the game rules. (The language
// setting reloads the whole game, which the other tests of this shared run do not survive: it is played by hand, see README.)
[Collection("Game")]
public class SystemTests
{
	const string Root = GameSession.Root;
	const string Account = Root + "SystemAccountGUI(Clone)/", Login = Root + "LoginTestGUI(Clone)/";
	const string Map = GameSession.Bar + "FunBtn_01/FunBtn_01/Label";

	readonly GameSession m_Game;

	public SystemTests(GameSession game) { Assert.True(game.LobbyReached); m_Game = game; }

	[Fact]
	public void TheAccountSettingsShowTheAccountAndSignOutToTheLoginScreen()
	{
		GameSession.OpenFunction("FunBtn_09");
		GameSession.Click(GameSession.BoardSlot(GameDataDB.StrID(711)));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Account + "LogoutBtn"), 5), "the account settings did not open");
		Assert.Equal("tester@example.com", GameSession.Text(Account + "AccountNameLab"));
		GameSession.Click(Account + "LogoutBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LoginState" && GameSession.Shown(Login + "RegisterLoginBtn"), 20), "the login screen did not come back");
		Assert.False(Project1App.instance.serverSevice.IsConnectToGameServer());

		// Signed in again, as a person would, back to the lobby.
		GameSession.Click(Login + "RegisterLoginBtn");
		GameSession.Type(Login + "NormalLogin/AccountInput", "tester@example.com");
		GameSession.Type(Login + "NormalLogin/PasswordInput", "secret1");
		GameSession.Click(Login + "NormalLogin/LoginBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState" && GameSession.Shown(Map), 30), "the lobby did not come back");
		GameSession.RunFor(2);
		if (GameSession.Shown(Root + "BillBoardGUI(Clone)")) GameSession.Back();
		Assert.False(GameSession.Shown(Root + "BillBoardGUI(Clone)") || GameSession.Shown(Account + "LogoutBtn"));
	}

	// The push settings (系統設定 → 推播設定) start on, push being on; a switch's one click turns its push off, which is saved as the
	// screen closes and read back as the game's saved settings load at its next start (GameDataManager), and it shows off again.
	[Fact]
	public void APushSwitchTurnsOffWithOneClickAndStaysOff()
	{
		const string Sound = Root + "SystemSoundSettingGUI(Clone)/", Push = Root + "PushNotificationSettingGUI(Clone)/", Switch = Push + "PNListPlane(ClippedView)/PNListGrid/PNSlot(Clone)";
		GameSession.OpenFunction("FunBtn_09");
		GameSession.Click(GameSession.BoardSlot(GameDataDB.StrID(710)));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Sound + "APNBtn"), 5), "the system settings did not open");
		Assert.Contains("ui: " + Sound + "APNOnOffBtn [button] [on]", GameSession.UI());
		GameSession.Click(Sound + "APNBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Switch + "/OnOffBtn"), 5), "the push settings did not open");
		Assert.Equal("體力回滿", GameSession.Text(Switch + "/DescLab"));
		Assert.Contains("ui: " + Switch + "/OnOffBtn [on]", GameSession.UI());
		GameSession.Click(Switch + "/OnOffBtn");
		Assert.Contains("ui: " + Switch + "/OnOffBtn [off]", GameSession.UI());
		GameSession.Click(Push + "Title(Clone)(Clone)/BackBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Sound + "APNBtn"), 5), "the system settings did not come back");
		Assert.False(new GameDataManager().m_GameSystemData.PushNotificationTypeOn["0"]);

		GameSession.Click(Sound + "APNBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Switch + "/OnOffBtn"), 5), "the push settings did not open again");
		Assert.Contains("ui: " + Switch + "/OnOffBtn [off]", GameSession.UI());
		GameSession.Click(Switch + "/OnOffBtn");
		Assert.Contains("ui: " + Switch + "/OnOffBtn [on]", GameSession.UI());
		GameSession.Click(Push + "Title(Clone)(Clone)/BackBtn");
		GameSession.RunFor(0.5f);
		GameSession.Back();
	}

	// The rules come before an account is made (the session's boot reads them) and from the system board's rules entry.
	[Fact]
	public void TheGameRulesAreReadBeforeSigningUpAndFromTheSystemBoard()
	{
		Assert.True(m_Game.GameRulesShown);
		const string Rules = Root + "GameRuleTWGUI(Clone)/";
		GameSession.OpenFunction("FunBtn_09");
		GameSession.Click(GameSession.BoardSlot(GameDataDB.StrID(713)));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Rules + "OkBtn"), 5), "the rules did not open");
		Assert.Equal(GameDataDB.StrID(713), GameSession.Text(Rules + "Title(Clone)(Clone)/TitleLab"));
		Assert.False(GameSession.Shown(GameSession.Bar + "FunBtn_01/FunBtn_01"));
		GameSession.Click(Rules + "OkBtn");
		GameSession.RunFor(0.5f);
		Assert.False(GameSession.Shown(Rules + "OkBtn"));
		Assert.NotNull(GameSession.BoardSlot(GameDataDB.StrID(713)));
		Assert.True(GameSession.Shown(GameSession.Bar + "FunBtn_01/FunBtn_01"));
		GameSession.Back();
	}
}
