using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class DungeonTests
{
	const string Root = GameSession.Root, Notify = Root + "FunctionBarNotifyGUI(Clone)/OkBtn", Chapter = Root + "DungeonMapGUI(Clone)/MapPlane(ClippedView)/ScaleController/DungeonInfos/";
	const string Score = Root + "DungeonScoreGUI(Clone)/Page1/PressHereBtn", Upgrade = Root + "DungeonRewardUpgradeGUI(Clone)/PressHereBtn", Reward = Root + "PackageBaseGUI(Clone)/";
	const int Bow = 2001;   // Weapon.txt; the drop of stages 101, 102 and 201 (Dungeon.txt DungeonDropID 1, DungeonDropItem.txt)

	public DungeonTests(GameSession game) { Assert.True(game.LobbyReached); }

	// Function-unlock notices that a cleared stage brings are closed as a person would.
	static void CloseNotices() { for (int i = 0; i < 10 && GameSession.Shown(Notify); i++) { GameSession.Click(Notify); GameSession.RunFor(0.5f); } }

	[Fact]
	public void TheMapsNextStageIsEnteredClearedAndItsDropTakenIntoTheBagBackInTheLobby()
	{
		RoleSystem role = Project1App.RoleSys();
		if (role.GetNowHeroData().GeWeaponItem() == null)
		{
			// A hero enters armed: the client's test-menu GM command gives a bow, and the client's equip request puts it on.
			JsonSlot_SystemCmd.SendGMCommand("/giveitem " + Bow);
			Assert.True(GameSession.RunUntil(() => role.GetItemBodyCount_ByDBFID(Bow) > 0, 5));
			JsonSlot_Equip.EquipItem(role.GetNowHeroID(), role.GetItemBodyDatas().Find(i => i.iItemDBFID == Bow).ItemPos, false);
			Assert.True(GameSession.RunUntil(() => role.GetNowHeroData().GeWeaponItem() != null, 5));
		}
		int bows = role.GetItemBodyCount_ByDBFID(Bow);

		CloseNotices();
		GameSession.Click(Root + "FunctionBarGUI(Clone)/Plane(ClippedView)/Grid/FunBtn_01/FunBtn_01");
		// The "進入" button sits on the stage after the last one cleared (101 first, then 102). Once chapter 1 is cleared (other tests record
		// it for its elite stages) it sits on chapter 2's 201, whose first play BattleTests keeps: 102 is played again from the chapter's list.
		string[] stages = { "a1/101", "a1/102" };
		const string Elite = Chapter + "a1/114(Clone)", Replay = Root + "PackageBaseNewGUI(Clone)/PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)#2";
		Assert.True(GameSession.RunUntil(() => stages.Any(s => GameSession.Shown(Chapter + s + "(Clone)/EnterDungeonBtn")) || GameSession.Shown(Elite), 5), "the map shows no stage to enter");
		CloseNotices();
		string slot = stages.FirstOrDefault(s => GameSession.Shown(Chapter + s + "(Clone)/EnterDungeonBtn"));
		int stage = slot == null ? 102 : int.Parse(slot.Substring(3));
		if (slot != null) GameSession.Click(Chapter + slot + "(Clone)/EnterDungeonBtn");
		else
		{
			GameSession.Click(Elite);
			GameSession.Click(Elite + "/ChoiceDungeonType/ChoiceDungeonNormalBtn");
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Replay), 5), "the chapter's list did not open");
			GameSession.Click(Replay);
		}
		const string Bar = Root + "DungeonEnterBarGUI(Clone)/EnterBtn", Go = Root + "DungeonEnterGUI(Clone)/Title(Clone)(Clone)/NextBtn";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Bar) || GameSession.Shown(Go), 5), "the dungeon's enter screen did not open");
		// Once friends can assist (FunctionSwitch FriendAssist, after stage 101) the way in passes the friend list; no helper is picked there.
		if (!GameSession.Shown(Bar))
		{
			GameSession.Click(Go);
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Bar), 5), "the friend list did not offer the way in");
		}
		Assert.True(GameSession.EnterFrom(Bar), "the dungeon was not entered");

		// Each of these stages deploys one mob (Dungeon.txt MobDeployID1, DungeonDeploy.txt); the hero's auto attack kills it, the client reports it and the server
		// clears the stage: the victory effect, then the score, the reward level and the drops.
		GameObjectSprite mob = null;
		Assert.True(GameSession.RunUntil(() => (mob = Project1App.instance.GameObjSystem.GetAllGameObjectSprites().FirstOrDefault(
			s => s.GetPlayerGraph().emGameObjType == ENUM_ObjectType.Mob)) != null, 10), "no mob was deployed");
		Assert.True(GameSession.RunUntil(() => mob.IsDead(), 30), "the hero did not kill the mob");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "DungeonEffectGUI(Clone)"), 10), "the victory effect never showed");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Score), 120), "the score screen never showed");
		GameSession.Click(Score);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Upgrade), 10), "the reward level screen never showed");
		GameSession.Click(Upgrade);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Reward + "ExecuteBtn"), 10), "the drops never showed");
		Assert.Contains("練習弓", GameObject.Find(Reward + "GameDataViewGUI(Clone)/DataViewSlot/CommonInfo/NameLab").GetComponent<UILabel>().text);
		GameSession.Click(Reward + "ExecuteBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");
		GameSession.RunFor(6);
		CloseNotices();
		if (GameSession.Shown(Replay)) GameSession.Back();   // a list the stage came from

		Assert.Equal(bows + 1, role.GetItemBodyCount_ByDBFID(Bow));
		Assert.NotNull(role.GetDungeonData_ByDungeonID(stage));
		foreach (string screen in new[] { "DungeonEnterGUI", "DungeonStateGUI", "DungeonScoreGUI", "DungeonRewardUpgradeGUI", "PackageBaseGUI", "PackageBaseNewGUI", "FunctionBarNotifyGUI" })
			Assert.False(GameSession.Shown(Root + screen + "(Clone)"), screen + " stayed open");
	}
}
