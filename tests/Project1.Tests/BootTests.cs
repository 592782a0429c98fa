/*
 * Checks what the shared game session recorded while booting: the login screen and its inputs, the
 * role-name screen and the lobby, then that the new role is named Hero1.
 */
using Xunit;

[Collection("Game")]
public class BootTests
{
	readonly GameSession m_Game;

	public BootTests(GameSession game) { m_Game = game; }

	[Fact]
	public void BootsToTheLoginScreenThenCreatesAnAccountAndARoleAndEntersTheLobby()
	{
		Assert.True(m_Game.LoginScreenShown, "the login screen never showed");
		Assert.True(m_Game.LoginInputsShown, "the account and password inputs never showed");
		Assert.True(m_Game.RoleNameScreenShown, "the role-name screen never showed");
		Assert.True(m_Game.LobbyReached, "the lobby was never reached");
		Assert.Equal("Hero1", Project1App.RoleSys().GetRoleName());
	}
}
