using System.Linq;
using UnityEngine;
using Xunit;

// The notice board and the commercials, as the web server stand-in serves them from its data file (stubs/GameServer/WebServer.json).
[Collection("Game")]
public class BillBoardTests
{
	const string Root = GameSession.Root, Board = Root + "BillBoardGUI(Clone)/", Detail = Root + "BillBoardDetailGUI(Clone)/", Commercial = Root + "CommercialGUI(Clone)/";
	const string Notice1 = "歡迎來到遊戲！新手請先完成第一關，開啟更多功能。", Notice2 = "PVP競技場開放：每日挑戰五次，排名前百名可領取排名獎勵。";

	public BillBoardTests(GameSession game) { Assert.True(game.LobbyReached); }

	static Transform[] Shown(string grid) { return GameObject.Find(grid).transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).ToArray(); }

	[Fact]
	public void TheSystemMenusNoticeBoardListsTheNoticesAndOneOpensWithItsPicture()
	{
		// The system menu's third entry is the notice board.
		GameSession.OpenFunction("FunBtn_09");
		GameSession.Click(GameSession.BoardSlot(GameDataDB.StrID(712)));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Board + "BillBoardListPlane(ClippedView)/BillBoardListGrid/BillBoardSlot(Clone)"), 5), "the notice board did not open");
		Transform[] notices = Shown(Board + "BillBoardListPlane(ClippedView)/BillBoardListGrid");
		Assert.Equal(new[] { Notice1, Notice2 }, notices.Select(t => t.Find("DescLab").GetComponent<UILabel>().text));

		// The second notice's detail: its text, and its picture loaded from the web server.
		UICamera.Click(notices[1].Find("DetailBtn").gameObject);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Detail + "BillBoardDetail(ClippedView)/DescLab"), 5), "the notice did not open");
		Assert.Equal(Notice2, GameSession.Text(Detail + "BillBoardDetail(ClippedView)/DescLab"));
		Assert.True(GameSession.RunUntil(() => GameObject.Find(Detail + "BillBoardDetail(ClippedView)/BillBoardDetailTexture").GetComponent<UITexture>().mainTexture != null, 5), "the notice's picture did not load");
		Assert.False(GameSession.Shown(Root + "OkCancelBoxGUI(Clone)"));

		GameSession.Click(Detail + "Title(Clone)(Clone)/BackBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Board + "MoreBtn"), 5), "the notice board did not come back");
		GameSession.RunFor(0.5f);
		GameSession.Back();
		Assert.True(GameSession.RunUntil(() => GameSession.BoardSlot(GameDataDB.StrID(712)) != null, 5), "the system menu did not come back");
		GameSession.ToMap();
	}

	[Fact]
	public void TheMapsCommercialButtonShowsEachCommercialInTurnThenTheMap()
	{
		// The reward bar's commercial button shows on the map once the commercials are loaded (the first login's map visit loads them).
		GameSession.ToMap();
		const string Button = Root + "RewardBarGUI(Clone)/BtnGrid/4CommercialBtn";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Button), 15), "the commercial button did not show");
		GameSession.Click(Button);

		// The first is an advertisement: its picture and the time left, no buy button.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Commercial + "Commercial(ClippedView)/CommercialTexture"), 5), "the commercial did not show");
		Assert.StartsWith(GameDataDB.StrID(739), GameSession.Text(Commercial + "Commercial(ClippedView)/DescLab"));
		Assert.False(GameSession.Shown(Commercial + "BuyBtn"));
		// The next sells the store's stamina potion (Store.txt 101): its button leads to the store.
		GameSession.Click(Commercial + "Title(Clone)(Clone)/NextBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Commercial + "BuyBtn") && GameSession.Shown(Commercial + "Commercial(ClippedView)/CommercialTexture"), 5), "the second commercial did not show");
		Assert.Equal(GameDataDB.StrID(745), GameObject.Find(Commercial + "BuyBtn/Label").GetComponent<UILabel>().text);
		// Past the last one, the map.
		GameSession.Click(Commercial + "Title(Clone)(Clone)/NextBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonMapGUI(Clone)") && !GameSession.Shown(Root + "CommercialGUI(Clone)"), 5), "the map did not come back");
	}
}
