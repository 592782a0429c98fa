using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using UnityEngine;
using Xunit;

// Friends between two players: the game's own player (Hero1) on its screens, and a second person signed up over the game
// and chat servers' own connections as its client would, who applies, gives and takes back over its chat connection.
[Collection("Game")]
public class FriendTests
{
	const string Root = GameSession.Root, Board = Root + "BoardViewGUI(Clone)/", List = Root + "PackageBaseNewGUI(Clone)/", Box = Root + "OkCancelBoxGUI(Clone)/";
	const string Grid = List + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid";

	public FriendTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The friend board's entry of that name (string id).
	static void ClickBoardSlot(int nameId)
	{
		GameSession.Click(GameSession.BoardSlot(GameDataDB.StrID(nameId)));
		GameSession.RunFor(1);
	}

	// The other applies; the player accepts on the friend screen's applications and closes the answer.
	static void ApplyAndAccept(OtherPerson other, string roleName)
	{
		other.Chat("\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoChS_ApplyToBeAFriend + ",\"AccountName\":\"tester@example.com\"");
		Assert.True(GameSession.RunUntil(() => Project1App.instance.FriendSys.GetApplyFriendData().Exists(f => f.GetAccountName() == other.Account), 5), "the application did not arrive");
		ClickBoardSlot(816);  // the applications
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(List + "BtnGrid/ExecuteBtn") && GameSession.Text(List + "GameDataViewNewGUI(Clone)/DataViewSlot/CommonInfo/NameLab") == roleName, 5), "the application was not listed");
		GameSession.Click(List + "BtnGrid/ExecuteBtn");  // 同意
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn"), 5), "the acceptance was not answered");
		Assert.Equal(string.Format(GameDataDB.StrID(826), roleName), GameSession.Text(Box + "ContentLab"));
		GameSession.Click(Box + "OkBtn");
	}

	[Fact]
	public void AnApplicationIsSeenAtOnceAcceptedOnBothSidesAGiftClaimedAndADeleteSeen()
	{
		if (!UI_FunctionBar.CheckGameFunctionOpen("FriendMain")) JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		FriendSystem friends = Project1App.instance.FriendSys;
		using (OtherPerson other = new OtherPerson("friend17@example.com", "Friend17"))
		{
			GameSession.OpenFunction("FunBtn_08");
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Board + "BoardViewPlane(ClippedView)"), 2));
			ApplyAndAccept(other, "Friend17");
			// Both game friend lists gain the other without signing in again.
			other.WaitFor("\"PKID\":" + (int)PacketID.ENUM_JSONPG_ChStoC_GameFriendList + ",\"emFriendType\":1,\"size\":1,\"FriendAccountNameList\":\\[\"tester@example.com\"\\]");
			Assert.True(GameSession.RunUntil(() => friends.IsGameFriend(other.Account), 5), "the friend did not join the game friend list");

			// The friend gives one AP before the list opens again; a click on the friend's entry claims it.
			other.Chat("\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoChS_SendGiftToFriend + ",\"AccountName\":\"tester@example.com\"");
			other.WaitFor("\"PKID\":" + (int)PacketID.ENUM_JSONPG_ChStoC_SendGiftToFriendResult + ",\"AccountName\":\"tester@example.com\",\"Result\":1");
			GameSession.Back();
			ClickBoardSlot(814);  // the game friends
			string slot = Grid + "/PackageViewSlot(Clone)";
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(slot) && friends.CheckGiveMeGift(other.Account), 5), "the friend's gift was not listed");
			int ap = Project1App.RoleSys().GetRoleAPSP();
			GameSession.Click(slot);
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn"), 5), "the claim was not answered");
			Assert.StartsWith(string.Format(GameDataDB.StrID(881), "Friend17"), GameSession.Text(Box + "ContentLab"));
			GameSession.Click(Box + "OkBtn");
			Assert.True(GameSession.RunUntil(() => Project1App.RoleSys().GetRoleAPSP() == ap + 1, 5), "the gift's AP did not come");

			// A gift back with the list's give button; the friend claims it.
			GameSession.Click(List + "BtnGrid/ExecuteBtn");  // 贈送
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn"), 5), "the gift was not answered");
			Assert.Equal(string.Format(GameDataDB.StrID(798), "Friend17"), GameSession.Text(Box + "ContentLab"));
			GameSession.Click(Box + "OkBtn");
			other.Chat("\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoChS_ReceiveGiftFromFriend + ",\"AccountName\":\"tester@example.com\"");
			other.WaitFor("\"PKID\":" + (int)PacketID.ENUM_JSONPG_ChStoC_ReceiveGiftFromFriendResult + ",\"AccountName\":\"tester@example.com\",\"Result\":1");

			// The friend deletes the friendship: the entry leaves the list on show.
			other.Chat("\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoChS_DelGameFriend + ",\"AccountName\":\"tester@example.com\"");
			Assert.True(GameSession.RunUntil(() => !friends.IsGameFriend(other.Account) && !GameSession.Shown(slot), 5), "the deleted friend stayed");
			Assert.Equal(GameDataDB.StrID(852), GameSession.Text(List + "PackageViewNewGUI(Clone)/NoItemLab"));

			for (int i = 0; i < 3 && GameSession.StateName == "LobbyState" && (GameSession.Shown(List) || GameSession.Shown(Board + "BoardViewPlane(ClippedView)")); i++) GameSession.Back();
			Assert.False(GameSession.Shown(List) || GameSession.Shown(Board + "BoardViewPlane(ClippedView)"));
		}
	}

	// A friend lends its PVP pet: the friend befriends the role, then, given a pet (the client's test-menu GM command), sets it for PVP,
	// which the role sees at once; the role enters today's trial (a stage outside the chapters' record) from the map's event board, picks the friend on the way in,
	// and the pet fights beside the hero to the score screen.
	[Fact]
	public void AFriendsPetHelpsInAStageToItsScoreScreen()
	{
		const string Trial = Root + "BoardViewGUI(Clone)/BoardViewPlane(ClippedView)/BoardViewGrid/BoardViewSlot(Clone)", Go = Root + "DungeonEnterGUI(Clone)/Title(Clone)(Clone)/NextBtn";
		const string Slot = Root + "PackageBaseNewGUI(Clone)/PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)", Bar = Root + "DungeonEnterBarGUI(Clone)/EnterBtn";
		const string Score = Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn", Reward = Root + "PackageBaseGUI(Clone)/ExecuteBtn";
		if (!UI_FunctionBar.CheckGameFunctionOpen("FriendAssist")) JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		FriendSystem friends = Project1App.instance.FriendSys;
		LobbySystem lobby = Project1App.instance.LobbySystem;
		using (OtherPerson other = new OtherPerson("lender17@example.com", "Lender17"))
		{
			GameSession.OpenFunction("FunBtn_08");
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Board + "BoardViewPlane(ClippedView)"), 2));
			ApplyAndAccept(other, "Lender17");
			Assert.True(GameSession.RunUntil(() => friends.GetFriendData_ByAccountName(other.Account) is S_FriendData f && f.GetPVPPetData() != null, 5), "the friend's data did not come");
			other.Game("\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoS_GMCommand + ",\"CMCommand\":\"/givepet 1\"");
			other.WaitFor("\"PKID\":" + (int)PacketID.ENUM_JSONPG_StoC_AddNewPet + ",");
			other.Game("\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoS_SetPVPPetPos + ",\"iPetPos\":0");
			Assert.True(GameSession.RunUntil(() => !friends.GetFriendData_ByAccountName(other.Account).GetPVPPetData().IsEmpty(), 5), "the friend's pet did not come");
			for (int i = 0; i < 3 && (GameSession.Shown(List) || GameSession.Shown(Board + "BoardViewPlane(ClippedView)")); i++) GameSession.Back();

			// Today's trial on the event board, then the friend list on the way in: the friend's entry checked. What the game logs on the
			// way is kept: a fault in a message handler drops the rest of its frame's messages, the score's among them.
			GameSession.ToMap();
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				GameSession.Click(Root + "DungeonMapGUI(Clone)/ActiveBtn");
				GameSession.RunFor(0.5f);
				GameSession.Click(Trial);
				GameSession.RunFor(0.5f);
				GameSession.Click(Trial);
				Assert.True(GameSession.RunUntil(() => GameSession.Shown(Go), 5), "the enter screen did not open");
				GameSession.Click(Go);
				Assert.True(GameSession.RunUntil(() => GameSession.Shown(Bar) && GameSession.Shown(Slot), 5), "the friend list did not open");
				for (int n = 1; GameSession.Shown(GameSession.Nth(Slot, n)) && lobby.GetFriendPetData() == null; n++)
				{
					GameSession.Click(GameSession.Nth(Slot, n));
					if (GameSession.RunUntil(() => lobby.GetFriendPetData() != null, 2) && lobby.GetFriendData().GetAccountName() != other.Account)
						GameSession.Click(GameSession.Nth(Slot, n));   // another helper: unchecked again
				}
				Assert.Equal(other.Account, lobby.GetFriendData().GetAccountName());
				Assert.True(GameSession.EnterFrom(Bar, false), "the stage was not entered");

				// The friend's pet is summoned beside the hero; the stage is cleared to its score screen.
				Assert.True(GameSession.RunUntil(() => Project1App.instance.GameObjSystem.GetAllGameObjectSprites().Any(x => x.GetPlayerGraph().emGameObjType == ENUM_ObjectType.FriendPet), 10), "the friend's pet did not come into the stage");
				Assert.True(GameSession.RunUntil(() => GameSession.Shown(Score), 60), "the score screen never showed");
				GameSession.Click(Score);
				Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonRewardUpgradeGUI(Clone)/PressHereBtn"), 10), "the reward level screen never showed");
				GameSession.RunFor(3);   // the reward level's count runs first
				GameSession.Click(Root + "DungeonRewardUpgradeGUI(Clone)/PressHereBtn");
				Assert.True(GameSession.RunUntil(() => GameSession.Shown(Reward), 10), "the drops never showed");
				GameSession.Click(Reward);
				Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");
				GameSession.RunFor(6);
			}
			finally { Console.SetOut(console); console.Write(log); }
			Assert.DoesNotContain("[Exception]", log.ToString());

			for (int i = 0; i < 10 && GameSession.Shown(GameSession.Notify); i++) { GameSession.Click(GameSession.Notify + "/OkBtn"); GameSession.RunFor(0.5f); }
			GameSession.ToMap();
			other.Chat("\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoChS_DelGameFriend + ",\"AccountName\":\"tester@example.com\"");
			Assert.True(GameSession.RunUntil(() => !friends.IsGameFriend(other.Account), 5), "the friendship did not end");
		}
	}
}
