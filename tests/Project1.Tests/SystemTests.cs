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
