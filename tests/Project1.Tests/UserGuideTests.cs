using Xunit;

// The user guide (UserGuideGUI): the title bar's help button shows the open screen's guide, and a function's first-time guide
// follows its unlock notice. NextBtn shows a page's texts one a tap, then the page's next one, and after the last closes the guide.
[Collection("Game")]
public class UserGuideTests
{
	const string Root = GameSession.Root, Guide = GameSession.Guide + "/";
	const string Login = Root + "LoginTestGUI(Clone)/", Account = Root + "SystemAccountGUI(Clone)/";

	public UserGuideTests(GameSession game) { Assert.True(game.LobbyReached); }

	static S_UserGuide_Tmp Page(int id) { return GameDataDB.UserGuideDB.GetData(id); }

	// On the map the help button shows the map's guide (UserGuideUIMapping.txt: UI_DungeonMap, guide 17): its two texts, then its next
	// page (117) with that page's own guide object, then nothing.
	[Fact]
	public void TheHelpButtonShowsTheMapsGuideAndNextWalksItToItsEnd()
	{
		GameSession.ToMap();
		GameSession.Click(Root + "TitleBarGUI(Clone)/HelpBtn");
		Assert.Equal(Page(17).Desc1, GameSession.Text(Guide + "DescLab"));
		Assert.True(GameSession.Shown(Guide + "GuideRoot/UserGuideMapUI(Clone)") && GameSession.Shown(Guide + "BG"));
		GameSession.Click(Guide + "NextBtn");
		Assert.Equal(Page(17).Desc2, GameSession.Text(Guide + "DescLab"));
		GameSession.Click(Guide + "NextBtn");
		Assert.Equal(Page(117).Desc1, GameSession.Text(Guide + "DescLab"));
		Assert.True(GameSession.Shown(Guide + "GuideRoot/UserGuideFunctionBarUI(Clone)"));
		Assert.False(GameSession.Shown(Guide + "GuideRoot/UserGuideMapUI(Clone)") || GameSession.Shown(Guide + "BG"));
		GameSession.Click(Guide + "NextBtn");
		Assert.False(GameSession.Shown(GameSession.Guide));
	}

	// Signing out forgets which guides were shown; signed in again, the map's visits show the notices of the functions stage 101
	// opened, and OK on the lotto's shows its first-time guide (FunctionSwitch.txt StoneLotto: FirstOpenUserGuide 217) once.
	[Fact]
	public void TheLottosFirstTimeGuideFollowsItsUnlockNoticeOnce()
	{
		if (!UI_FunctionBar.CheckGameFunctionOpen("StoneLotto")) JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		Assert.True(GameSession.RunUntil(() => UI_FunctionBar.CheckGameFunctionOpen("StoneLotto"), 5));
		GameSession.OpenFunction("FunBtn_09");
		GameSession.Click(GameSession.BoardSlot(GameDataDB.StrID(711)));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Account + "LogoutBtn"), 5), "the account settings did not open");
		GameSession.Click(Account + "LogoutBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LoginState" && GameSession.Shown(Login + "RegisterLoginBtn"), 20));
		GameSession.Click(Login + "RegisterLoginBtn");
		GameSession.Type(Login + "NormalLogin/AccountInput", "tester@example.com");
		GameSession.Type(Login + "NormalLogin/PasswordInput", "secret1");
		GameSession.Click(Login + "NormalLogin/LoginBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");
		GameSession.RunFor(2);
		GameSession.FirstMapVisit();

		string notice = null, title = null;
		for (int i = 0; i < 30 && !GameSession.Shown(GameSession.Guide); i++)
		{
			if (GameSession.Shown(GameSession.Notify)) { notice = GameSession.Text(GameSession.Notify + "/ContentLab"); title = GameSession.Text(GameSession.Notify + "/TitleLab"); }
			GameSession.Click(GameSession.Shown(GameSession.Notify) ? GameSession.Notify + "/OkBtn" : GameSession.Bar + "FunBtn_01/FunBtn_01");
			GameSession.RunFor(0.5f);
		}
		Assert.True(GameSession.Shown(GameSession.Guide), "no first-time guide");
		Assert.Equal(string.Format(GameDataDB.StrID(71), UI_FunctionBar.GameFunctionSwitchTmp("StoneLotto").FuncName), notice);
		Assert.Equal("提示", title);   // over "…功能已開啟!"
		Assert.Equal(Page(217).Desc1, GameSession.Text(Guide + "DescLab"));
		Assert.True(GameSession.Shown(Guide + "GuideRoot/UserGuideLottoUI(Clone)"));
		GameSession.Click(Guide + "NextBtn");
		Assert.Equal(Page(217).Desc2, GameSession.Text(Guide + "DescLab"));
		GameSession.Click(Guide + "NextBtn");
		Assert.False(GameSession.Shown(GameSession.Guide));
		Assert.True(UI_UserGuide.Instance.CheckFunctionHasOpened_ForUserGuide("StoneLotto"));
		GameSession.ToMap();
	}
}
