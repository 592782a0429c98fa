using UnityEngine;
using Xunit;

[Collection("Game")]
public class RewardTests
{
	const string Root = GameSession.Root, RewardBtn = Root + "RewardBarGUI(Clone)/BtnGrid/1RewardBtn", Box = Root + "OkCancelBoxGUI(Clone)/";
	const string Input = Root + "RewardIDInputGUI(Clone)/", Slot = Root + "RewardListGUI(Clone)/RewardPackagePlane(ClippedView)/RewardPackageGrid/RewardSlot(Clone)/", Gift = Root + "ShowGiftBoxGUI(Clone)/";

	public RewardTests(GameSession game) { Assert.True(game.LobbyReached); }

	// The reward bar's board entry that reads name (序號 opens after stage 101, FunctionSwitch SerialReward).
	static void OpenEntry(string name)
	{
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		GameSession.RunFor(0.5f);
		GameSession.ToMap();
		GameSession.Click(RewardBtn);
		GameSession.RunFor(0.5f);
		GameSession.Click(GameSession.BoardSlot(name));
		GameSession.RunFor(0.5f);
	}

	// The back button of the screen's title bar: under the screen while it slides in, beside it under the UI root after.
	static void Back(string screen)
	{
		string under = Root + screen + "/Title(Clone)(Clone)/BackBtn";
		GameSession.Click(GameSession.Shown(under) ? under : Root + "Title(Clone)(Clone)/BackBtn");
		GameSession.RunFor(0.5f);
	}

	// Types a code and sends it, then waits out the client's ten seconds between tries; the box the answer brings is closed.
	static string Redeem(string code)
	{
		GameSession.RunFor(10);
		GameSession.Type(Input + "RewardIDInput", code);
		GameSession.Click(Input + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box + "OkBtn"), 5), "no answer to the code");
		string answer = GameSession.Text(Box + "ContentLab");
		GameSession.Click(Box + "OkBtn");
		return answer;
	}

	// A code the server has not been given is refused; its welcome code (any case) puts its gift box in the reward list, once;
	// claimed there, the box's friendship points and gold reach the role and the reward leaves the list.
	[Fact]
	public void ARewardCodeFillsTheRewardListOnceAndTheClaimedRewardPays()
	{
		RoleSystem role = Project1App.RoleSys();
		int money = role.GetRoleData().GetBodyMoney(), fame = role.GetFame(), rewards = role.GetRewardCount();
		OpenEntry("序號");
		Assert.EndsWith("序號不存在", Redeem("NOSUCHCODE"));
		Assert.Equal(rewards, role.GetRewardCount());
		Assert.Equal("序號WELCOME16領取成功", Redeem("welcome16"));
		Assert.True(GameSession.RunUntil(() => role.GetRewardCount() == rewards + 1, 5), "the code's reward never reached the list");
		Assert.EndsWith("序號已經使用過了", Redeem("WELCOME16"));
		GameSession.RunFor(1);
		Assert.Equal(rewards + 1, role.GetRewardCount());

		Back("RewardIDInputGUI(Clone)");
		GameSession.Click(GameSession.BoardSlot("獎勵單"));
		GameSession.RunFor(0.5f);
		Assert.Equal("WELCOME16", GameSession.Text(Slot + "NameLab"));
		GameSession.Click(Slot + "GetRewardBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Gift + "InfoPlane(ClippedView)/ItemDescLab"), 5), "the reward was not shown");
		Assert.Contains("x 1000", GameSession.Text(Gift + "InfoPlane(ClippedView)/ItemDescLab"));
		Assert.Equal(money + 500, role.GetRoleData().GetBodyMoney());
		Assert.Equal(fame + 1000, role.GetFame());
		Assert.True(GameSession.RunUntil(() => role.GetRewardCount() == rewards && !GameSession.Shown(Slot + "GetRewardBtn"), 5), "a claimed reward is still listed");

		GameSession.Click(Gift + "BackBtn");
		GameSession.RunFor(0.5f);
		Back("RewardListGUI(Clone)");
		Back("BoardViewGUI(Clone)");
		GameSession.ToMap();
		Assert.False(GameSession.Shown(Root + "RewardListGUI(Clone)") || GameSession.Shown(Root + "BoardViewGUI(Clone)") || GameSession.Shown(Gift), "a reward screen stayed open");
	}
}
