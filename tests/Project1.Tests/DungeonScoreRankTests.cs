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

// The friends' score rank on a stage's enter screen (UI_DungeonScoreRank, from the web server's dungeon score page): a second
// person, signed up on the game and chat servers' own connections as its client would, befriends the role and clears its next stage.
[Collection("Game")]
public class DungeonScoreRankTests
{
	const string Root = GameSession.Root, Board = Root + "BoardViewGUI(Clone)/", List = Root + "PackageBaseNewGUI(Clone)/", Box = Root + "OkCancelBoxGUI(Clone)/";
	const string Rank = Root + "DungeonScoreRankGUI(Clone)/DungeonScoreInfoPlane(ClippedView)/DungeonScoreInfoGrid";

	public DungeonScoreRankTests(GameSession game) { Assert.True(game.LobbyReached); }

	// A stage played by the other person: each mob the server deploys reported down, to the stage's score.
	static int Clear(OtherPerson scorer, int dungeon)
	{
		scorer.Game(OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_CreateDungeon) + ",\"DungeonDBFID\":" + dungeon);
		scorer.WaitFor(OtherPerson.Pk(PacketID.ENUM_JSONPG_StoC_StoryModeDataFinish));
		foreach (Match mob in scorer.WaitFor(OtherPerson.Pk(PacketID.ENUM_JSONPG_StoC_DungeonMobData) + ",.*\"GameObjID\":(\\d+)", 1))
			scorer.Game(OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_StoryMode_DelGameObjID) + ",\"GameObjID\":" + mob.Groups[1].Value);
		int score = int.Parse(scorer.WaitFor(OtherPerson.Pk(PacketID.ENUM_JSONPG_StoC_DungeonScore) + ",\"DungeonDBFID\":" + dungeon + ",\"Score\":(\\d+)").Groups[1].Value);
		scorer.Game(OtherPerson.Pk(PacketID.ENUM_JSONPG_CtoS_BackToGameServer));
		return score;
	}

	[Fact]
	public void AFriendsScoreOnAStageShowsOnItsRankBesideTheRoles()
	{
		if (!UI_FunctionBar.CheckGameFunctionOpen("FriendMain")) JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		FriendSystem friends = Project1App.instance.FriendSys;
		using (OtherPerson scorer = new OtherPerson("scorer19@example.com", "Scorer19"))
		{
			// The scorer applies; the role accepts on the friend screen's applications.
			scorer.Chat("\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoChS_ApplyToBeAFriend + ",\"AccountName\":\"tester@example.com\"");
			Assert.True(GameSession.RunUntil(() => friends.GetApplyFriendData().Exists(f => f.GetAccountName() == "scorer19@example.com"), 5), "the application did not arrive");
			GameSession.OpenFunction("FunBtn_08");
			Assert.True(GameSession.RunUntil(() => GameSession.BoardSlot(GameDataDB.StrID(816)) != null, 5), "the friend screen did not open");
			GameSession.Click(GameSession.BoardSlot(GameDataDB.StrID(816)));
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(List + "BtnGrid/ExecuteBtn"), 5), "the application was not listed");
			GameSession.Click(List + "BtnGrid/ExecuteBtn");
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn"), 5), "the acceptance was not answered");
			GameSession.Click(Box + "OkBtn");
			Assert.True(GameSession.RunUntil(() => friends.IsGameFriend("scorer19@example.com"), 5), "the scorer did not become a friend");

			// The map's next stage (its 進入 button), which the scorer clears; its enter screen lists the friends' scores, best first.
			GameSession.ToMap();
			Transform enter = GameObject.Find(Root + "DungeonMapGUI(Clone)/MapPlane(ClippedView)/ScaleController/DungeonInfos").GetComponentsInChildren<Transform>().First(t => t.name == "EnterDungeonBtn" && t.gameObject.activeInHierarchy);
			int score = Clear(scorer, int.Parse(enter.parent.name.Replace("(Clone)", "")));
			UICamera.Click(enter.gameObject);
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Rank + "/DungeonScoreInfoSlot(Clone)"), 10), "the stage's rank did not show");
			Transform row = GameObject.Find(Rank).transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.Find("RoleNameLab").GetComponent<UILabel>().text == "Scorer19");
			Assert.NotNull(row);
			Assert.Equal(score.ToString(), row.Find("ScoreLab").GetComponent<UILabel>().text);

			// Back to the map; the scorer ends the friendship.
			GameSession.ToMap();
			Assert.True(GameSession.RunUntil(() => !GameSession.Shown(Root + "DungeonScoreRankGUI(Clone)"), 5), "the rank stayed open");
			scorer.Chat("\"PKID\":" + (int)PacketID.ENUM_JSONPG_CtoChS_DelGameFriend + ",\"AccountName\":\"tester@example.com\"");
			Assert.True(GameSession.RunUntil(() => !friends.IsGameFriend("scorer19@example.com"), 5), "the friendship did not end");
		}
	}
}
