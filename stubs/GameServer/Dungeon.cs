// Part of the stand-in for the game's game server: a story dungeon's rewards (the killed mobs' money and exp, Mob.txt, raised by the
// stars the score reaches, Dungeon.txt StarScore_2..5), the kills' combo, the clear time less the pauses, the hero's level and exp (LevelUp.txt),
// the hero's revive, the reward level's upgrade, and the items carried into a dungeon.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static PacketID;

public partial class GameServer
{
	static readonly int[] StarRate = { 10, 25, 40, 65, 100 };   // the bonus (%) of 1..5 stars, as the score screen shows it
	const int MoneyRateVIP = 9, ReviveCostVIP = 205;   // VIPSetting.txt GUIDs of ENUM_VIPType.DungeonMoneyRate, DungeonReviveCost
	const int InDeadPlace = 1, ExitDungeon = 3;   // ENUM_ReviveType
	const int ComboMs = 3000, WarningComboMs = 5000, FeverCombo = 8;   // cUIComboInfo: a combo ends 3 s after its last kill; UI_DungeonState: a boss warning adds 5 s, 8 start the fever
	const int UpgradeCountVIP = 15, UpgradeCostVIP = 114, UpgradeEvent = 18, Energy = 1003100;   // ENUM_VIPType DungeonRewardUpgradeCount, _CostCount; ENUM_GameRefreshEvent; Item.txt

	readonly Dictionary<Run, List<int>> m_Deployed = new Dictionary<Run, List<int>>();   // a story dungeon's deployed mobs' Mob.txt GUIDs
	readonly Dictionary<Run, int[]> m_Rewards = new Dictionary<Run, int[]>();   // a won dungeon's rank, money and exp
	readonly Dictionary<Run, int> m_Deaths = new Dictionary<Run, int>();   // the hero's revives in a dungeon
	readonly HashSet<Run> m_Given = new HashSet<Run>();   // the won dungeons whose reward the role has had
	readonly Dictionary<Role, int[]> m_HeroExp = new Dictionary<Role, int[]>();   // each hero's exp, a running total as the client reads it
	readonly Dictionary<Pet, int> m_PetExp = new Dictionary<Pet, int>();   // each pet's exp, a running total as the client reads it
	const int ItemBuffSlots = 2;   // the role's item buff slots (C_RoleDataEx.ItemBuff)
	partial class Role { public int ItemBuffs; }   // the item buff slots filled by the items carried into its dungeon

	partial class Run { public DateTime ComboEnd; public int Combo, PausedMs, NextGain; public bool Fever; }

	void RegisterDungeon()
	{
		// The pause screen's length (ms) is left out of the clear time; a boss warning lengthens the combo's time as the client's does.
		On(ENUM_JSONPG_CtoS_DungeonPauseTime, (c, role, r) => { if (role.Run != null) role.Run.PausedMs += I(r, "PauseTime"); });
		On(ENUM_JSONPG_CtoS_DungeonBossWarringTime, (c, role, r) => { if (role.Run != null) role.Run.ComboEnd = role.Run.ComboEnd.AddMilliseconds(WarningComboMs); });
	}

	// A kill within the combo's time goes on with its combo, else begins one; the eighth starts the fever (UI_DungeonState) and the
	// next kill begins again. Its rate, shown over the mob, is its place in the combo from the second kill on.
	void ComboKill(Conn c, Run run, int mob)
	{
		DateTime now = DateTime.UtcNow;
		run.Combo = now <= run.ComboEnd && run.Combo < FeverCombo ? run.Combo + 1 : 1;
		run.Fever |= run.Combo == FeverCombo;
		run.ComboEnd = now.AddMilliseconds(ComboMs);
		Send(c, ENUM_JSONPG_StoC_DungeonScore_KillMob, new { MobGameObjID = mob, ComboRate = run.Combo > 1 ? run.Combo : 0, ComboCount = run.Combo, DungeonScore = run.Kills });
	}

	// The hero revived where it fell costs the gems of the dungeon's nth death (DungeonReviveCost VIP{n}, the last one set beyond
	// that), as the revive screen asks; leaving the dungeon (ExitDungeon) is free: the hero stands up, then the role is back in the lobby.
	void Revive(Conn c, Role role, int type)
	{
		if (type == InDeadPlace && role.Run != null)
		{
			int n = m_Deaths[role.Run] = m_Deaths.GetValueOrDefault(role.Run) + 1;
			JsonNode costs = Row("VIPSetting", ReviveCostVIP) ?? new JsonObject();
			while (n > 0 && I(costs, "VIP" + n) == 0) n--;
			role.Gems = Math.Max(0, role.Gems - I(costs, "VIP" + n));
			Value(c, ENUM_RoleSyncType.ItemMallMoney, role.Gems);
		}
		Send(c, ENUM_JSONPG_StoC_PlayerRevive, new { GameObjID = role.ObjId, emReviveType = type });
		if (type == ExitDungeon) BackToLobby(c, role);
	}

	// The reward level raised once (強化): one of the day's upgrades (DungeonRewardUpgradeCount at the role's VIP level), paid with energy
	// (Item.txt 1003100, DungeonRewardUpgrade_CostCount for the day's next one; no row: free) and 10 gems for each one missing; the gain is
	// the one told before (the first one drawn), and the next one's is drawn (ENUM_DungeonRewardExpGainType Normal, Combo, Critical; a stage
	// whose kills made a combo fever turns Normal into Combo). ENUM_DungeonRewardGainExpResult: 1 Success, 2 NoRewardItem,
	// 4 ItemMallMoneyLacking, 5 TimesLacking.
	void RewardGainExp(Conn c, Role role)
	{
		int used = Used(role)[UpgradeEvent], cost = Math.Max(0, VIPValue(UpgradeCostVIP, used + 1));
		int have = role.Items.Values.Where(x => x.Id == Energy).Sum(x => x.Count), gems = Math.Max(0, cost - have) * 10;
		int result = role.Run == null || role.Run.Drops.Count == 0 ? 2 : used >= VIPValue(UpgradeCountVIP, role.VIPLevel) ? 5 : gems > role.Gems ? 4 : 1;
		if (result != 1) { Send(c, ENUM_JSONPG_StoC_DungeonRewardGainExpResult, new { Result = result, emGainType = 0, emNextGainType = 0 }); return; }
		for (int left = Math.Min(cost, have); left > 0;)
		{
			KeyValuePair<int, Item> e = role.Items.First(x => x.Value.Id == Energy);
			int n = Math.Min(left, e.Value.Count);
			left -= n;
			if ((e.Value.Count -= n) <= 0) role.Items.Remove(e.Key);
			SyncItem(c, role, e.Key);
		}
		if (gems > 0) { role.Gems -= gems; Value(c, ENUM_RoleSyncType.ItemMallMoney, role.Gems); }
		Used(role)[UpgradeEvent]++;
		SyncUsed(c, role, UpgradeEvent);
		Run run = role.Run;
		int gain = run.NextGain > 0 ? run.NextGain : Gain(run);
		run.NextGain = Gain(run);
		Send(c, ENUM_JSONPG_StoC_DungeonRewardGainExpResult, new { Result = 1, emGainType = gain, emNextGainType = run.NextGain });
	}

	int Gain(Run run)
	{
		int gain = 1 + m_Rand.Next(3);
		return gain == 1 && run.Fever ? 2 : gain;
	}

	int[] HeroExp(Role role)
	{
		if (!m_HeroExp.TryGetValue(role, out int[] exp)) m_HeroExp[role] = exp = new int[role.HeroLv.Length];
		return exp;
	}

	// The stars a score reaches: one, and one more for each of the row's StarScore_2..5 it reaches.
	static int Rank(JsonNode dungeon, int score)
	{
		int rank = 1;
		for (int s = 2; s <= 5; s++) if (I(dungeon, "StarScore_" + s) > 0 && score >= I(dungeon, "StarScore_" + s)) rank = s;
		return rank;
	}

	List<int> Deployed(Run run)
	{
		if (!m_Deployed.TryGetValue(run, out List<int> mobs)) m_Deployed[run] = mobs = new List<int>();
		return mobs;
	}

	// A won story dungeon's rank, its money and exp (the sums of its mobs', all killed, iDropMoney and iExp), and these with the rank's
	// bonus (the money's also with the VIP level's whole 100%s), as the score screen shows them.
	int[] RunReward(Run run)
	{
		if (m_Rewards.TryGetValue(run, out int[] reward)) return reward;
		int rank = Rank(Row("Dungeon", run.Id) ?? new JsonObject(), run.Kills);
		int money = 0, exp = 0;
		foreach (int mob in Deployed(run))
		{
			JsonNode row = Row("Mob", mob);
			if (row != null) { money += I(row, "iDropMoney"); exp += I(row, "iExp"); }
		}
		int vip = I(Row("VIPSetting", MoneyRateVIP) ?? new JsonObject(), "VIP0");
		return m_Rewards[run] = new[] { rank, money, exp, money + money * (StarRate[rank - 1] + vip * 100) / 100, exp + exp * StarRate[rank - 1] / 100 };
	}

	// The reward reaches the role once: the money, then the playing hero's exp, which is a running total as the client shows it (a
	// level's LevelUp.txt iMaxExp is the exp it begins at): a level for each next level's row whose iMaxExp the exp reaches.
	void GiveReward(Conn c, Role role, Run run)
	{
		if (!m_Given.Add(run)) return;
		SyncUsed(c, role, UpgradeEvent);   // the day's reward upgrades, for the upgrade screen that follows
		int[] reward = RunReward(run);
		role.Money += reward[3];
		Value(c, ENUM_RoleSyncType.BodyMoney, role.Money);
		int h = role.Hero - 1;
		int[] exp = HeroExp(role);
		exp[h] += reward[4];
		JsonNode next;
		while ((next = Row("LevelUp", role.Hero * 1000 + role.HeroLv[h] + 1)) != null && exp[h] >= I(next, "iMaxExp"))
		{
			role.HeroLv[h]++;
			Send(c, ENUM_JSONPG_StoC_RoleSync_Hero_Value, new { emHeroSyncType = 1, HeroID = role.Hero, IntValue = role.HeroLv[h] });  // ENUM_HeroSyncType.Lv
		}
		Send(c, ENUM_JSONPG_StoC_RoleSync_Hero_Value, new { emHeroSyncType = 2, HeroID = role.Hero, IntValue = exp[h] });  // ENUM_HeroSyncType.Exp
		// The hero's pets in the stage get the same exp, up to the hero's level.
		foreach (KeyValuePair<int, Pet> e in role.Pets.Where(x => x.Value.Hero == role.Hero).ToList()) PetGainsExp(c, role, e.Key, reward[4], role.HeroLv[h]);
	}

	// The pet gets exp, a running total like the hero's: a level for each next level's PetLevelUp.txt row (the pet's iPetLvID row for
	// level 1 on) whose iMaxExp it reaches, up to maxLv.
	void PetGainsExp(Conn c, Role role, int pos, int exp, int maxLv)
	{
		Pet p = role.Pets[pos];
		m_PetExp[p] = m_PetExp.GetValueOrDefault(p) + exp;
		int lvID = I(Row("Pet", p.Id) ?? new JsonObject(), "iPetLvID");
		JsonNode next;
		while ((next = Row("PetLevelUp", lvID + p.Lv)) != null && p.Lv < maxLv && m_PetExp[p] >= I(next, "iMaxExp")) p.Lv++;
		SyncPet(c, role, pos, Own);
	}

	int PetExp(Pet p) { return p == null ? 0 : m_PetExp.GetValueOrDefault(p); }

	// The items ticked on the enter screen (BuffItemIDs) go into the story dungeon: one of each the role holds is used up, and its buff
	// (Item.txt BuffDBFID) fills the next item buff slot for the dungeon (StoC_RoleSync_ItemBuff), before the dungeon's data, as the client
	// casts them on the hero once its map is loaded (and again at a revive).
	void CarryItems(Conn c, Role role, int[] ids)
	{
		role.ItemBuffs = 0;
		foreach (int id in ids.Distinct())
		{
			JsonNode row = Row("Item", id);
			if (row == null || I(row, "BuffDBFID") <= 0 || role.ItemBuffs >= ItemBuffSlots || !UseItem(c, role, id)) continue;
			Send(c, ENUM_JSONPG_StoC_RoleSync_ItemBuff, new { iPos = role.ItemBuffs++, iBuffID = I(row, "BuffDBFID"), iCount = 1 });
		}
	}

	// The role leaves its dungeon for the lobby (BackToGameServer, or ExitDungeon from the revive screen): the dungeon's item buff slots
	// are emptied.
	void BackToLobby(Conn c, Role role)
	{
		for (; role.ItemBuffs > 0; role.ItemBuffs--) Send(c, ENUM_JSONPG_StoC_RoleSync_ItemBuff, new { iPos = role.ItemBuffs - 1, iBuffID = 0, iCount = 0 });
		role.Run = null;
		Send(c, ENUM_JSONPG_StoC_ReturnLobby);
	}
}
