using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Friends and chat from the lobby, as a lone player can: look up a friend ID on the friend screens and ask to
// befriend it, and send a world message that comes back over the chat connection.
[Collection("Game")]
public class SocialTests
{
	const string Root = GameSession.Root;
	const string Board = Root + "BoardViewGUI(Clone)/", Query = Root + "FriendQueryBoxGUI(Clone)/", Info = Root + "FriendInfoBoxGUI(Clone)/";

	public SocialTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The friend screen lists its entries as copies of one slot: the n-th shown one, by the path that `ui` prints for it.
	static void ClickBoardSlot(int n)
	{
		string path = Board + "BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)" + (n > 1 ? "#" + n : "");
		Assert.Matches(new Regex("^ui: " + Regex.Escape(path) + "( |\r?$)", RegexOptions.Multiline), GameSession.UI());
		GameSession.Click(path);
		GameSession.RunFor(1);
	}

	// The back button of the title bar shown, which sits beside its screen once the screen has slid in.
	static void ClickBack()
	{
		foreach (Transform t in GameObject.Find("UI Root (2D)").GetComponentsInChildren<Transform>())
			if (t.name == "BackBtn" && t.parent.name == "Title(Clone)(Clone)" && t.gameObject.activeInHierarchy) { UICamera.Click(t.gameObject); break; }
		GameSession.RunFor(1);
	}

	[Fact]
	public void OwnFriendIDIsFoundButCannotBeBefriended()
	{
		// The friend button opens once the first dungeon has been played; unless an earlier test has, the client's
		// test-menu command gives the role that dungeon's data.
		if (!UI_FunctionBar.CheckGameFunctionOpen("FriendMain")) JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		GameSession.OpenFunction("FunBtn_08");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Board + "BoardViewPlane(ClippedView)"), 2));
		ClickBoardSlot(3);  // ID search
		string myId = GameSession.Text(Query + "PlayerIDLab");
		Assert.Matches("^[0-9]{3} [0-9]{3} [0-9]{3}$", myId);

		GameSession.Type(Query + "FriendIDInput", myId.Replace(" ", ""));
		GameSession.Click(Query + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Info + "FriendNameLab"), 5));
		Assert.Equal("Hero1", GameSession.Text(Info + "FriendNameLab"));

		GameSession.Click(Info + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "OkCancelBoxGUI(Clone)/ContentLab"), 5));
		Assert.EndsWith(GameDataDB.StrID(879), GameSession.Text(Root + "OkCancelBoxGUI(Clone)/ContentLab"));  // TargetIsSelf
		GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
		Assert.False(GameSession.Shown(Info + "OkBtn"));

		ClickBack();
		ClickBoardSlot(2);  // game friends
		Assert.Equal(GameDataDB.StrID(852), GameSession.Text(Root + "PackageBaseNewGUI(Clone)/PackageViewNewGUI(Clone)/NoItemLab"));
		Assert.Equal(0, Project1App.instance.FriendSys.GetGameFriendCount());

		GameSession.Click(Root + "Title/BackBtn");
		GameSession.RunFor(1);
		ClickBack();
		Assert.False(GameSession.Shown(Board + "BoardViewPlane(ClippedView)") || GameSession.Shown(Query + "OkBtn") || GameSession.Shown(Root + "PackageBaseNewGUI(Clone)"));
		Assert.Equal("LobbyState", GameSession.StateName);
	}

	// No screen of the client sends chat; the chat system's own call does, and keeps the last message it receives.
	[Fact]
	public void WorldMessageComesBackOverTheChatConnection()
	{
		Assert.True(GameSession.RunUntil(() => Project1App.instance.serverSevice.IsChatServerConnected(), 5));
		FieldInfo last = typeof(ChatSystem).GetField("chatData", BindingFlags.NonPublic | BindingFlags.Instance);
		Project1App.instance.chatSystem.sendChat(ChatType.Normal, "Hello world");
		Assert.True(GameSession.RunUntil(() => ((ChatData)last.GetValue(Project1App.instance.chatSystem)).msg == "Hello world", 5));
		ChatData chat = (ChatData)last.GetValue(Project1App.instance.chatSystem);
		Assert.Equal(ChatType.PlayerNormal, chat.chatType);
		Assert.Equal("Hero1", chat.roleName);
		Assert.Equal(Project1App.RoleSys().GetRoleDBID(), chat.roleDBID);
	}
}
