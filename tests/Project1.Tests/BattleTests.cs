using System.Linq;
using UnityEngine;
using Xunit;

// A dungeon's battle as a person plays it: the chapter's elite stages (Dungeon.txt 114, 124, 134, 144) from the map's elite node, chapter 2's
// first stage (201) from the map, and the story list of the quest board.
[Collection("Game")]
public class BattleTests
{
	const string Root = GameSession.Root, Notify = Root + "FunctionBarNotifyGUI(Clone)/OkBtn";
	const string Chapter = Root + "DungeonMapGUI(Clone)/MapPlane(ClippedView)/ScaleController/DungeonInfos/a1/";
	const string State = Root + "DungeonStateGUI(Clone)/", Pause = Root + "DungeonPauseGUI(Clone)/";
	const string Story = Root + "StoryListGUI(Clone)/StoryListPlane(ClippedView)/StoryListGrid/";
	const string Dialogue = Root + "DialogueGUI(Clone)/";
	const string Lock = Root + "DungeonLockInfoGUI(Clone)/";
	const string EliteInfo = Root + "DungeonEliteInfoGUI(Clone)/";
	const string Revive = Root + "DungeonReviveGUI(Clone)/";
	const string LevelUp = Root + "LevelUpGUI(Clone)/";
	const string Score = Root + "DungeonScoreGUI(Clone)/Page1/", Upgrade = Root + "DungeonRewardUpgradeGUI(Clone)/";
	const string List = Root + "PackageBaseNewGUI(Clone)/PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)/";
	const int Bow = 2001;   // Weapon.txt
	const int Bomb = 1030012, Tonic = 1002019;   // Item.txt: the blast bomb (item skill 1) and the strength tonic (carried item 1, Buff.txt 1002019)

	public BattleTests(GameSession game) { Assert.True(game.LobbyReached); }

	static void CloseNotices() { for (int i = 0; i < 10 && GameSession.Shown(Notify); i++) { GameSession.Click(Notify); GameSession.RunFor(0.5f); } }

	// The hero armed and chapter 1 cleared, as a person has them after its two stages: where this run has neither yet, the client's
	// test-menu GM commands give a bow and record the stages, and the client's equip request puts the bow on.
	static void Ready()
	{
		RoleSystem role = Project1App.RoleSys();
		if (role.GetNowHeroData().GeWeaponItem() == null)
		{
			if (role.GetItemBodyCount_ByDBFID(Bow) == 0) JsonSlot_SystemCmd.SendGMCommand("/giveitem " + Bow);
			Assert.True(GameSession.RunUntil(() => role.GetItemBodyCount_ByDBFID(Bow) > 0, 5));
			JsonSlot_Equip.EquipItem(role.GetNowHeroID(), role.GetItemBodyDatas().Find(i => i.iItemDBFID == Bow).ItemPos, false);
			Assert.True(GameSession.RunUntil(() => role.GetNowHeroData().GeWeaponItem() != null, 5));
		}
		foreach (int stage in new[] { 101, 102 })
			if (role.GetDungeonData_ByDungeonID(stage) == null)
			{
				JsonSlot_SystemCmd.SendGMCommand("/setdungeondata " + stage);
				Assert.True(GameSession.RunUntil(() => role.GetDungeonData_ByDungeonID(stage) != null, 5));
			}
		GameSession.RunFor(1);
		CloseNotices();
	}

	// The chapter's elite list: the map's elite node, then its hard (噩夢) choice.
	static void ToEliteList()
	{
		Ready();
		if (!GameSession.Shown(Chapter + "114(Clone)"))
		{
			GameSession.Click(Root + "FunctionBarGUI(Clone)/Plane(ClippedView)/Grid/FunBtn_01/FunBtn_01");
			GameSession.RunFor(0.5f);
			if (GameSession.Shown(Root + "BillBoardGUI(Clone)")) GameSession.Click(Root + "Title(Clone)(Clone)/BackBtn");   // the first login's notice board comes first
			if (GameSession.Shown(List + "DungeonInfo:SlotPos[0]")) GameSession.Back();   // the map's button opens the list last shown
			CloseNotices();
		}
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Chapter + "114(Clone)"), 5), "the map shows no elite node");
		GameSession.Click(Chapter + "114(Clone)");
		GameSession.Click(Chapter + "114(Clone)/ChoiceDungeonType/ChoiceDungeonHardBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(List + "DungeonInfo:SlotPos[0]"), 5), "the elite list did not open");
		// The list asks the server to unlock the stages whose conditions are met (114 and 124 have none).
		Assert.True(GameSession.RunUntil(() => Project1App.RoleSys().GetDungeonData_ByDungeonID(124) != null, 5), "the elite stages were not unlocked");
		GameSession.RunFor(0.5f);
	}

	// The list's n-th slot clicked.
	static void ClickSlot(int n)
	{
		GameSession.Click(GameSession.Nth(List.TrimEnd('/'), n));
		GameSession.RunFor(0.5f);
	}

	// The elite list's n-th stage entered: its enter screen, the friend list's way in, the enter bar and its confirmation.
	static void EnterStage(int n)
	{
		ToEliteList();
		ClickSlot(n);
		Enter();
	}

	// The stage's enter screen on show: the friend list's way in, the enter bar and its confirmation.
	static void Enter()
	{
		// The friend list's way in (出發) sits on the enter screen's title bar, in it or beside it under the UI root.
		const string Bar = Root + "DungeonEnterBarGUI(Clone)/EnterBtn", Go = Root + "DungeonEnterGUI(Clone)/Title(Clone)(Clone)/NextBtn", Go2 = Root + "Title(Clone)(Clone)/NextBtn";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Bar) || GameSession.Shown(Go) || GameSession.Shown(Go2), 5), "the dungeon's enter screen did not open");
		if (!GameSession.Shown(Bar))
		{
			GameSession.Click(GameSession.Shown(Go) ? Go : Go2);
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Bar), 5), "the friend list did not offer the way in");
		}
		Assert.True(GameSession.EnterFrom(Bar), "the dungeon was not entered");
	}

	// The stage given up, then the map.
	static void GiveUp()
	{
		Assert.True(GameSession.GiveUp(), "the lobby did not come back");
		BackToMap();
	}

	// A stage left brings the elite list back; its back button leads to the map.
	static void BackToMap()
	{
		GameSession.RunFor(3);
		CloseNotices();
		if (GameSession.Shown(List + "DungeonInfo:SlotPos[0]")) GameSession.Back();
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Chapter + "114(Clone)"), 5), "the map did not come back");
	}

	static PlayerSprite Hero() { return Project1App.RoleSys().GetMainPlayerGameObjectSprite(); }

	static int HP(GameObjectSprite s) { C_GameObjData d = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(s.GetGameObjID()); return d == null ? 0 : d.GetHP(); }

	static GameObjectSprite[] Mobs()
	{
		return Project1App.instance.GameObjSystem.GetAllGameObjectSprites().Where(s => s.GetPlayerGraph().emGameObjType == ENUM_ObjectType.Mob && !s.IsDead()).ToArray();
	}

	[Fact]
	public void ABattleIsPausedAndGoesOn()
	{
		EnterStage(1);
		Assert.True(GameSession.RunUntil(() => Mobs().Sum(m => HP(m)) > 0, 10), "no mob was deployed");
		GameSession.Click(State + "PauseBtn");
		Assert.True(GameSession.Shown(Pause + "ContinueBtn"), "the pause screen did not show");
		// Paused, the battle stands still: no mob is hurt nor moves.
		int hp = Mobs().Sum(m => HP(m));
		GameSession.RunFor(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(hp, Mobs().Sum(m => HP(m)));
		GameSession.Click(Pause + "ContinueBtn");
		Assert.False(GameSession.Shown(Pause + "ContinueBtn"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameSession.RunUntil(() => Mobs().Sum(m => HP(m)) < hp, 10), "the battle did not go on");
		GiveUp();
	}

	// The elite stage 144's statue (Mob.txt 24, 30000 HP) stands while the bow's combo skill (its iStone[4], WeaponSkill 1014) cools
	// down; once its button shows it ready, clicked, the hero plays the skill on the statue and the cooldown starts again.
	[Fact]
	public void TheWeaponSkillIsCastOnceItHasCooledDown()
	{
		const string Skill = State + "WeaponSkillBtn";
		EnterStage(4);
		Assert.False(GameSession.Shown(Skill + "/CanCastSprite"));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Skill + "/CanCastSprite"), 35), "the weapon skill did not cool down");
		GameObjectSprite statue = Mobs().Single();
		int hp = HP(statue);
		GameSession.Click(Skill);
		Assert.True(Hero().IsPlaySkillEffect(), "the hero did not play the skill");
		Assert.False(GameSession.Shown(Skill + "/CanCastSprite"), "the cooldown did not start again");
		// The hero's own attacks rest while the skill plays: the statue's loss is the skill's.
		Assert.True(GameSession.RunUntil(() => HP(statue) < hp, 1.5f), "the skill did not hurt the statue");
		GiveUp();
	}

	// The MP charge (FunctionSwitch DungeonMPCharge, after 102): the hero's shots spend its MP, which the battle screen's MP bar shows;
	// the charge button held down adds a share of the hero's MP a tick each 0.5 s, and the bar rises while it is held.
	[Fact]
	public void TheMPChargeButtonHeldDownRaisesTheHerosMPBar()
	{
		const string Charge = State + "MPChargeBtn";
		EnterStage(4);
		UISlider bar = Program.Find(Root + "RoleInfoBarGUI(Clone)/MPProgressBar").GetComponent<UISlider>();
		Assert.True(GameSession.RunUntil(() => bar.sliderValue < 0.2f, 10), "the hero's shots spent no MP");
		float spent = bar.sliderValue;
		UICamera.Press(Program.Find(Charge), true);
		bool rose = GameSession.RunUntil(() => bar.sliderValue > spent + 0.2f, 3);
		UICamera.Press(Program.Find(Charge), false);
		Assert.True(rose, "the MP bar did not rise while the charge button was held");
		Assert.False(UI_DungeonState.Instance.OnMPCharge(), "the charge went on once the button was let go");
		GiveUp();
	}

	// The attack stick held to a side a while, then let go: where the hero faces.
	static Vector3 Aim(Vector2 side)
	{
		UICamera.Drag(GameObject.Find("joystick_attack"), side);
		GameSession.RunFor(0.5f);
		UICamera.Drag(GameObject.Find("joystick_attack"), Vector2.zero);
		return Hero().GetDirection();
	}

	// An item skill bought in the item store (Store.txt 105): in elite stage 144 its button (item skill 1) uses up the bomb, whose blast
	// hurts the statue ahead of the hero far more than the hero's own shots did in the second before.
	[Fact]
	public void AnItemSkillBoughtInTheStoreIsCastInAStage()
	{
		const string Skill = State + "DropItemSkill/DropItemSkillBtn1";
		RoleSystem role = Project1App.RoleSys();
		Ready();
		int bombs = role.GetItemBodyCount_ByDBFID(Bomb);
		StoreTests.Buy("爆裂彈", 100);
		Assert.Equal(bombs + 1, role.GetItemBodyCount_ByDBFID(Bomb));
		EnterStage(4);
		Assert.True(GameSession.RunUntil(() => Mobs().Length == 1, 10), "the statue did not stand");
		GameObjectSprite statue = Mobs().Single();
		int start = HP(statue);
		GameSession.RunFor(1);
		int hp = HP(statue);
		GameSession.Click(Skill);
		GameSession.RunFor(1);
		Assert.True(hp - HP(statue) > 2 * (start - hp), "the blast did not hurt the statue: " + start + ", " + hp + ", " + HP(statue));
		Assert.Equal(bombs, role.GetItemBodyCount_ByDBFID(Bomb));
		GiveUp();
	}

	// A carried item bought in the item store (Store.txt 107), ticked on the enter screen as it opens: entering elite stage 144 uses it
	// up, and its buff (RoleAttrPlus.txt 1002019: 20% more attack) is on the hero through the stage, until it is back in the lobby.
	[Fact]
	public void ACarriedItemsBuffIsOnTheHeroInAStage()
	{
		RoleSystem role = Project1App.RoleSys();
		Ready();
		int tonics = role.GetItemBodyCount_ByDBFID(Tonic);
		StoreTests.Buy("力量藥劑", 100);
		ToEliteList();
		ClickSlot(4);
		Assert.True(GameSession.Shown(Root + "DungeonEnterGUI(Clone)/UserItem/PackageViewSlot(Clone)/Common/Checkbox"), "the tonic cannot be ticked");
		Enter();
		Assert.Equal(tonics, role.GetItemBodyCount_ByDBFID(Tonic));
		// A while into the fight, the statue standing: the buff lasts.
		Assert.True(GameSession.RunUntil(() => Mobs().Length == 1, 10), "the statue did not stand");
		GameSession.RunFor(2);
		S_HeroData hero = role.GetNowHeroData();
		S_RoleAttr plain = new S_RoleAttr();
		C_RoleValueCal.CalAttr_Hero(hero.iHeroID, hero.iLevel, hero.GetEquipItem(false), null, ref plain);
		Assert.True(C_BuffSys.CheckBuffExist(Hero().GetGameObjID(), Tonic), "the tonic's buff is not on the hero");
		Assert.Equal(plain.sFinial.fAttack * 1.2f, Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(Hero().GetGameObjID()).GetRoleAttr().sFinial.fAttack, 3);
		GiveUp();
		Assert.Equal(0, role.GetItemBuff_MaxCount());
	}

	[Fact]
	public void TheMoveStickAndAClickWalkTheHeroAndTheAttackStickAims()
	{
		EnterStage(1);
		Assert.True(GameSession.RunUntil(() => Mobs().Sum(m => HP(m)) > 0, 10), "no mob was deployed");
		GameSession.Click(State + "PauseBtn");   // the mobs wait while the sticks are tried
		GameSession.Click(Pause + "ContinueBtn");
		// The move stick held to one side: the hero walks, and stands once it is let go.
		Vector3 start = Hero().GetPosition();
		UICamera.Drag(GameObject.Find("joystick_move"), new Vector2(-100, 0));
		GameSession.RunFor(0.5f);
		UICamera.Drag(GameObject.Find("joystick_move"), Vector2.zero);
		Vector3 moved = Hero().GetPosition();
		Assert.True(Vector3.Distance(start, moved) > 1, "the hero did not walk: " + start + " -> " + moved);
		GameSession.RunFor(0.5f);
		Assert.True(Vector3.Distance(moved, Hero().GetPosition()) < 0.5f, "the hero walked on with the stick let go");
		// With the sticks at rest, as on a PC, a left click on the ground walks the hero toward the clicked point.
		start = Hero().GetPosition();
		Input.SetMouseButtonDown(0);
		EngineLoop.RunFrame(1f / 30);
		Input.SetMouseButtonUp(0);
		GameSession.RunFor(0.5f);
		Assert.True(Vector3.Distance(start, Hero().GetPosition()) > 1, "the hero did not walk to the click: " + start + " -> " + Hero().GetPosition());
		// The F key shows the attack stick; held down, then up, the hero turns to shoot each way.
		Assert.False(GameObject.Find("joystick_attack").GetComponent<EasyJoystick>().enable);
		Input.SetKeyUp(KeyCode.F);
		GameSession.RunFor(0.1f);
		Assert.True(GameSession.Shown(State + "AttackAxisPosition"), "the attack stick did not show");
		Vector3 down = Aim(new Vector2(0, -100)), up = Aim(new Vector2(0, 100));
		Assert.True(Vector3.Dot(down, up) < -0.9f, "the hero did not turn with the attack stick: " + down + ", " + up);
		GiveUp();
	}

	static int Kind(GameObjectSprite s) { return s.GetPlayerGraph().iRoleTemplateID; }

	// Frames at the game's pace, as the player runs them: the server keeps a stage's time by the clock.
	static void RunInRealTime(float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 30) { EngineLoop.RunFrame(1f / 30); System.Threading.Thread.Sleep(33); }
	}

	[Fact]
	public void TwoWavesEndInABossTheClearTimeLeavesOutThePauseAndTheRewardRaisesTheHero()
	{
		Ready();
		RoleSystem role = Project1App.RoleSys();
		int level = role.GetNowHeroData().iLevel, exp = role.GetNowHeroData().iExp, money = role.GetRoleData().GetBodyMoney();
		ToEliteList();
		ClickSlot(1);
		// The enter screen's role info: the exp still needed for the next level, which the stage's 113 cover.
		string needed = GameSession.Text(Root + "RoleInfoGUI(Clone)/RoleInfo/ExpDescLab");
		Assert.StartsWith("還需:", needed);
		Assert.InRange(int.Parse(needed.Substring(3)), 0, 113);
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		Enter();
		// The first wave: a dummy and goblins (Mob.txt 1, 2; DungeonDeploy.txt 2); the second, when few of the first are left: goblins and
		// the goblin king, a boss (DungeonDeploy.txt 3).
		Assert.True(GameSession.RunUntil(() => Mobs().Select(Kind).Distinct().Count() == 2, 10), "the first wave did not come");
		Assert.DoesNotContain(3, Mobs().Select(Kind));
		// Paused three seconds on the way (the pause screen tells the server how long).
		GameSession.Click(State + "PauseBtn");
		RunInRealTime(3);
		GameSession.Click(Pause + "ContinueBtn");
		Assert.True(GameSession.RunUntil(() => Mobs().Any(m => m.GetPlayerGraph().bBossObj), 60), "the boss did not come");
		// The mobs' money and exp (Mob.txt iDropMoney, iExp: 4 goblins, the king) with the bonus of the stars reached (6 kills: 3 stars, 40%):
		// the exp climbs star by star on the score screen.
		const string HeroExp = Score + "MoneyAndExp/HeroExpLabel";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(HeroExp) && GameSession.Text(HeroExp) == "81 + 32(40%)", 120), "the score screen never showed the stage's exp");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Score + "PressHereBtn"), 10), "the score screen never ended");
		// The clear time (通關時間) leaves the pause out: no more than the stage's whole time less the pause.
		long whole = clock.ElapsedMilliseconds;
		GameSession.RunFor(3);
		int seconds = int.Parse(GameSession.Text(Score + "LevelTimeLabel").TrimEnd('秒'));
		Assert.InRange(seconds, 0, (whole - 3000) / 1000);
		Assert.Equal("$40 + 16(40%)", GameSession.Text(Score + "MoneyAndExp/MoneyLabel"));
		// After the stars the hero's exp bar takes the label's place: the exp the new level still needs for the next (LevelUp.txt).
		Assert.False(GameSession.Shown(HeroExp));
		int next = S_LevelUp_Tmp.GetHeroLevelupTmp(role.GetNowHeroID(), level + 2).iMaxExp;
		Assert.Equal("還需:" + (next - exp - 113), GameSession.Text(Score + "MoneyAndExp/HeroExpProgressBar/ExpDescLab"));
		GameSession.Click(Score + "PressHereBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Upgrade + "PressHereBtn"), 10), "the reward level screen never showed");
		GameSession.Click(Upgrade + "PressHereBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PackageBaseGUI(Clone)/ExecuteBtn"), 10), "the drops never showed");
		GameSession.Click(Root + "PackageBaseGUI(Clone)/ExecuteBtn");
		// 113 exp reach what was needed (LevelUp.txt: level 2 begins at a total of 100): the level-up screen shows the hero's values before and after.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(LevelUp + "Title(Clone)(Clone)/NextBtn"), 10), "the level-up screen never showed");
		Assert.Equal(level + 1, role.GetNowHeroData().iLevel);
		Assert.NotEqual(GameSession.Text(LevelUp + "AttrBeforeLab"), GameSession.Text(LevelUp + "AttrAfterLab"));
		GameSession.Click(LevelUp + "Title(Clone)(Clone)/NextBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");
		Assert.Equal(money + 56, role.GetRoleData().GetBodyMoney());
		Assert.Equal(exp + 113, role.GetNowHeroData().iExp);
		BackToMap();
	}

	[Fact]
	public void TheHeroFallsInTheHardStageRevivesForGemsAndLeaves()
	{
		// The revive costs gems (VIPSetting.txt DungeonReviveCost); a person buys them, the test has them from the client's test-menu GM command.
		RoleSystem role = Project1App.RoleSys();
		JsonSlot_SystemCmd.SendGMCommand("/additemmallmoney 100");
		Assert.True(GameSession.RunUntil(() => role.GetRoleData().GetItemMallMoney() >= 100, 5), "no gems came");
		int gems = role.GetRoleData().GetItemMallMoney();
		EnterStage(2);
		// The troll (Mob.txt 14) fells the hero; the revive screen offers to go on where it fell.
		Assert.True(GameSession.RunUntil(() => Hero().IsDead(), 60), "the hero did not fall");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Revive + "ContinueBtn"), 10), "the revive screen did not show");
		GameSession.Click(Revive + "ContinueBtn");
		GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
		Assert.True(GameSession.RunUntil(() => !Hero().IsDead(), 10), "the hero did not revive");
		Assert.False(GameSession.Shown(Revive + "ContinueBtn"));
		Assert.True(role.GetRoleData().GetItemMallMoney() < gems, "the revive cost no gems");
		// The revive's guard (Buff.txt 50) holds the troll's blows off for 3 s; then the fight goes on as before the fall, and the troll
		// fells the hero again.
		const string HPBar = Root + "RoleInfoBarGUI(Clone)/HPProgressBar";
		GameSession.RunFor(2);
		Assert.Equal(1f, Bar(HPBar));
		Assert.True(GameSession.RunUntil(() => Bar(HPBar) < 1, 20), "the troll no longer hits the revived hero");
		// Felled again, the hero leaves from the revive screen (離開, then OK), for free, back to the lobby.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Revive + "FinishBtn"), 20), "the revive screen did not show again");
		gems = role.GetRoleData().GetItemMallMoney();
		GameSession.Click(Revive + "FinishBtn");
		GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");
		Assert.False(GameSession.Shown(State + "PauseBtn"));
		Assert.Equal(gems, role.GetRoleData().GetItemMallMoney());
		BackToMap();
	}

	[Fact]
	public void TheEliteListShowsItsStagesAndALockedOnesCondition()
	{
		ToEliteList();
		// The list's focused stage shows beside it; its elite info (菁英資訊) lists the stage's drops (DungeonDropItem.txt 1), then OK comes back.
		GameSession.Click(Root + "PackageBaseNewGUI(Clone)/GameDataViewNewGUI(Clone)/DataViewSlot/DungeonInfo/DungeonEliteInfoBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(EliteInfo + "OkBtn"), 5), "the elite info did not show");
		Assert.EndsWith("(菁英)", GameSession.Text(EliteInfo + "TitleLab"));
		Assert.Contains("練習弓", GameSession.Text(EliteInfo + "DropInfoGrid/DropInfoSlot(Clone)/Common/NameLab"));
		GameSession.Click(EliteInfo + "OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(List + "DungeonInfo:SlotPos[0]"), 5), "the elite list did not come back");
		// The chapter's elite stages in table order (Dungeon.txt 114, 124, 134); the third opens once the second is cleared.
		Assert.True(GameSession.Shown(GameSession.Nth(List.TrimEnd('/'), 3) + "/DungeonInfo:SlotPos[2]/DungeonLockSprite"), "the third stage shows no lock");
		Assert.False(GameSession.Shown(List + "DungeonInfo:SlotPos[0]/DungeonLockSprite"));
		ClickSlot(3);
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Lock + "OkBtn"), 5), "the lock screen did not show");
		Assert.Contains("精英二", GameSession.Text(Lock + "DungeonContentLab"));
		GameSession.Click(Lock + "OkBtn");
		Assert.False(GameSession.Shown(Lock + "OkBtn"));
		BackToMap();
	}

	[Fact]
	public void TheStoryListReplaysACompletedStagesDialogue()
	{
		// Stage 101's end dialogue (Dungeon.txt EndDialogueID, Dialogue.txt 1014 then 1024) is listed once the stage is cleared.
		Ready();
		GameSession.OpenFunction("FunBtn_05");
		GameSession.Click(GameSession.BoardSlot(GameDataDB.StrID(564)));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Story + "StorySlot(Clone)#2/PlayStoryBtn"), 5), "the story list did not open");
		Assert.Equal("第一關結束", GameSession.Text(Story + "StorySlot(Clone)#2/NameLab"));
		GameSession.Click(Story + "StorySlot(Clone)#2/PlayStoryBtn");
		// Each line's label is named by its row as it shows.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Dialogue + "DialogueGUI(Clone)Label_GUID_1014"), 5), "the dialogue did not show");
		Assert.Equal("第一個對手倒下了。", GameSession.Text(Dialogue + "DialogueGUI(Clone)Label_GUID_1014"));
		GameSession.Click(Dialogue + "NextBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Dialogue + "DialogueGUI(Clone)Label_GUID_1024"), 5), "the second line did not show");
		Assert.Equal("前方還有更強的敵人。", GameSession.Text(Dialogue + "DialogueGUI(Clone)Label_GUID_1024"));
		GameSession.Click(Dialogue + "NextBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Story + "StorySlot(Clone)#2/PlayStoryBtn"), 5), "the story list did not come back");
		GameSession.Click(Root + "FunctionBarGUI(Clone)/Plane(ClippedView)/Grid/FunBtn_01/FunBtn_01");
		GameSession.RunFor(0.5f);
	}

	static float Bar(string path) { return GameObject.Find(path).GetComponent<UISlider>().sliderValue; }

	[Fact]
	public void AStagesFirstPlayHasItsDialoguesAFeverAndItsBossWarningThenItsRewardIsUpgraded()
	{
		// Chapter 2's first stage (Dungeon.txt 201, BeginDialogueID 2014, BossDialogueID 3014) from the map's enter button after chapter 1.
		// Its reward is upgraded for gems (10 an upgrade's missing energy); a person buys them, the test has them from the client's
		// test-menu GM command.
		Ready();
		RoleSystem role = Project1App.RoleSys();
		JsonSlot_SystemCmd.SendGMCommand("/additemmallmoney 30");
		Assert.True(GameSession.RunUntil(() => role.GetRoleData().GetItemMallMoney() >= 30, 5), "no gems came");
		GameSession.ToMap();
		if (GameSession.Shown(List + "DungeonInfo:SlotPos[0]")) GameSession.Back();
		CloseNotices();
		const string Stage = Root + "DungeonMapGUI(Clone)/MapPlane(ClippedView)/ScaleController/DungeonInfos/a2/201(Clone)/EnterDungeonBtn";
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Stage), 5), "the map shows no chapter 2");
		GameSession.Click(Stage);
		Enter();
		// Each line's label is named by its row as it shows.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Dialogue + "DialogueGUI(Clone)Label_GUID_2014"), 10), "the stage's dialogue did not show");
		Assert.Equal("新的土地，新的敵人。", GameSession.Text(Dialogue + "DialogueGUI(Clone)Label_GUID_2014"));
		Assert.Equal("英雄一", GameSession.Text(Dialogue + "NameLeftLab"));
		GameSession.Click(Dialogue + "NextBtn");
		Assert.True(GameSession.RunUntil(() => !GameSession.Shown(Dialogue + "NextBtn") && GameSession.Shown(State + "PauseBtn"), 5), "the dialogue did not give way to the battle");
		// Two waves of dummies (DungeonDeploy.txt 211, 212: five and three), felled each within the combo's 3 s of the last: the eighth starts the
		// combo fever, whose bar, empty on the stage's new battle screen, fills and runs down.
		Assert.True(GameSession.RunUntil(() => Bar(State + "ShowFeverSlot/FeverProgressBar") > 0, 30), "the kills in a row started no fever");
		// The dummies felled, the boss's wave (DungeonDeploy.txt 214, BossWarning) comes after the warning and the boss's own dialogue.
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Dialogue + "DialogueGUI(Clone)Label_GUID_3014"), 30), "the boss's dialogue did not show");
		Assert.Equal("誰敢闖進我的領地！", GameSession.Text(Dialogue + "DialogueGUI(Clone)Label_GUID_3014"));
		Assert.Equal("哥布林王", GameSession.Text(Dialogue + "NameRightLab"));
		Assert.DoesNotContain(Mobs(), m => m.GetPlayerGraph().bBossObj);
		GameSession.Click(Dialogue + "NextBtn");
		// The king comes before the map's boss camera, the hero hidden, until the camera gives the view back to the hero.
		Assert.True(GameSession.RunUntil(() => Mobs().Any(m => m.GetPlayerGraph().bBossObj), 10), "the boss did not come");
		Assert.Equal("BossCamera", Camera.main.name);
		Assert.False(Hero().GetGameObject().activeSelf, "the hero stayed in view");
		Assert.True(GameSession.RunUntil(() => Camera.main.name != "BossCamera", 10), "the boss camera stayed on");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Score + "PressHereBtn"), 60), "the score screen never showed");
		GameSession.Click(Score + "PressHereBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Upgrade + "PressHereBtn"), 10), "the reward level screen never showed");
		// The reward level upgraded twice (強化, confirmed), two of the day's three (VIPSetting.txt DungeonRewardUpgradeCount), each for its
		// energy (DungeonRewardUpgrade_CostCount), paid in gems without any: after a fever each gain is a combo or a critical one, which shows
		// its sign, and the second fills the reward level.
		Assert.EndsWith("3/3", GameSession.Text(Upgrade + "RefreshTimesLab"));
		foreach (string left in new[] { "2/3", "1/3" })
		{
			Assert.Equal(left == "2/3" ? "x1" : "x2", GameSession.Text(Upgrade + "RefreshCostLab"));
			GameSession.Click(Upgrade + "UpgradeBtn");
			GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
			Assert.True(GameSession.RunUntil(() => GameSession.Text(Upgrade + "RefreshTimesLab").EndsWith(left), 5), "the upgrade was not counted");
			UISprite sign = null;
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Upgrade + "UIEffectRoot") && (sign = GameObject.Find(Upgrade + "UIEffectRoot")
				.GetComponentsInChildren<UISprite>().FirstOrDefault(x => x.name != "ScoreUIEffect")) != null, 5), "the gain showed no sign");
			Assert.Contains(sign.spriteName, new[] { "dungeonscore_icon_combo", "dungeonscore_icon_critical" });
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Upgrade + "PressHereBtn"), 10), "the upgrade's gain did not end");
			GameSession.RunFor(5);
		}
		Assert.True(GameSession.Shown(Upgrade + "RewardLvMaxSprite"), "the reward level was not filled");
		GameSession.Click(Upgrade + "PressHereBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PackageBaseGUI(Clone)/ExecuteBtn"), 10), "the drops never showed");
		GameSession.Click(Root + "PackageBaseGUI(Clone)/ExecuteBtn");
		GameSession.RunFor(1);
		if (GameSession.Shown(LevelUp + "Title(Clone)(Clone)/NextBtn")) GameSession.Click(LevelUp + "Title(Clone)(Clone)/NextBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.StateName == "LobbyState", 30), "the lobby did not come back");
		BackToMap();
	}
}
