using UnityEngine;
using Xunit;

// The system board (the function bar's last button): the account settings and signing out, the language setting, the game rules.
[Collection("Game")]
public class SystemTests
{
	const string Root = GameSession.Root, Sound = Root + "SystemSoundSettingGUI(Clone)/", Select = Root + "SelectBoxGUI(Clone)/";
	const string Account = Root + "SystemAccountGUI(Clone)/", Login = Root + "LoginTestGUI(Clone)/";
	const string Option = Select + "SelectBoxPlane(ClippedView)/SelectBoxGrid/SelectBoxSlot(Clone)", Map = GameSession.Bar + "FunBtn_01/FunBtn_01/Label";

	readonly GameSession m_Game;

	public SystemTests(GameSession game) { Assert.True(game.LobbyReached); m_Game = game; }

	// The settings' language button, the option (1 繁體中文, 2 簡體中文, 3 English) and OK: the game reloads in that language and signs in again.
	static void ChooseLanguage(int option)
	{
		GameSession.OpenFunction("FunBtn_09");
		GameSession.Click(GameSession.BoardSlot(GameDataDB.StrID(710)));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Sound + "LanguageOptionBtn"), 5), "the settings did not open");
		GameSession.Click(Sound + "LanguageOptionBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(GameSession.Nth(Option, 3)), 5), "the languages were not offered");
		GameSession.Click(GameSession.Nth(Option, option));
		GameSession.Click(Select + "OkBtn");
		Assert.True(GameSession.RunUntil(() => Project1App.instance != null && Project1App.instance.GetCurrentGameState() != null && GameSession.StateName == "LobbyState" && GameSession.Shown(Map), 60), "the lobby did not come back");
		GameSession.RunFor(2);
		if (GameSession.Shown(Root + "BillBoardGUI(Clone)")) GameSession.Back();   // a sign-in opens the notice board
	}

	[Fact]
	public void TheLanguageChosenInTheSettingsReloadsTheGameInIt()
	{
		Assert.Equal("地圖", GameSession.Text(Map));
		ChooseLanguage(3);
		Assert.Equal(ENUM_LanguageType.English, Project1App.m_CurrentLanguage);
		Assert.Equal("Map", GameSession.Text(Map));
		Assert.Same(UI_OnLoadingEN.Instance, UI_IOnLoading.Instance);   // the loading screen of the language
		Assert.Equal("Hero1", GameSession.Text(Root + "TitleBarGUI(Clone)/AccountNameLab"));

		// Back to the first language, the same way.
		ChooseLanguage(1);
		Assert.Equal(ENUM_LanguageType.TraditionalChinese, Project1App.m_CurrentLanguage);
		Assert.Equal("地圖", GameSession.Text(Map));
		Assert.Same(UI_OnLoadingTW.Instance, UI_IOnLoading.Instance);
		Assert.False(GameSession.Shown(Root + "BillBoardGUI(Clone)") || GameSession.Shown(Select + "OkBtn"));
	}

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
