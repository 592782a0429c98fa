// Part of the game server stand-in (GameServer.cs): the role's gems (item-mall money) and fame, what they buy (AP and
// gold by the day's VIP counts, lotto draws, gem-priced goods), gift boxes' gifts, the reward list, reward codes,
// quests and their counting, the daily target treasure and the campaigns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static PacketID;

public partial class GameServer
{
	const int BuyMoneyGoods = 1, BuyAPGoods = 5;   // the Store.txt rows whose BuyCount a gem purchase of gold or AP gives (StoreSystem.DirectBuyMoneyID, DirectBuyAPID)
	const int BuyNormalMoneyEvent = 5, BuyAPEvent = 6;   // ENUM_GameRefreshEvent: the day's counts the client checks against its VIP maximum
	const int LoginEvent = 2, ExtensionEvent = 15, TreasureEvent = 19;          // ENUM_GameRefreshEvent DailyQuest (days logged in, the last login quest paid), ExtensionCount (none taken beyond those given), DailyTargetQuest (the day's treasures taken, a bit each)
	const int MainQuest = 0, Extension = 1, Achievement = 2, LoginQuest = 3, Active = 4, DailyTargetQuest = 6;   // ENUM_QuestType

	const int MaxRewards = 200;   // the client's reward list (RoleData.RewardDatas)
	// The reward codes this server has been given, each with the gift box it pays; a role redeems each once.
	static readonly Dictionary<string, int> SerialCodes = new Dictionary<string, int> { ["WELCOME16"] = 9016, ["PETFRIEND16"] = 9116, ["GEMS16"] = 9216 };

	class Reward { public int Type, GiftBox; public string Name, Added; }
	partial class Role
	{
		public int Gems, Fame;
		public int[] Used = new int[20]; public DateTime UsedDay;   // the day's uses by ENUM_GameRefreshEvent
		public int Treasures;   // the day's daily target treasures taken, a bit by index
		public SortedDictionary<int, Reward> Rewards = new SortedDictionary<int, Reward>();
		public HashSet<string> Serials = new HashSet<string>();
		public int LoginDays, LoginClaimed; public DateTime LoginDay, QuestDay;   // days logged in and the last login quest paid; the day the daily targets are for
	}

	void RegisterStore()
	{
		// A reward code puts its gift box in the role's reward list (ENUM_RewardType.Serial) for the role to claim there;
		// ENUM_GetSerialRewardResult: Success 1, SerialNotExist 5, HasReceived 6, RewardPackageFull 9.
		On(ENUM_JSONPG_CtoS_ReceiveSerialReward, (c, role, r) =>
		{
			string code = S(r, "SerialNo");
			int box;
			int result = !SerialCodes.TryGetValue(code, out box) ? 5 : role.Serials.Contains(code) ? 6 : role.Rewards.Count >= MaxRewards ? 9 : Ok;
			if (result == Ok)
			{
				role.Serials.Add(code);
				AddReward(c, role, 2, box, code);
			}
			Send(c, ENUM_JSONPG_StoC_ReceiveSerialReward_Result, new { SerialNo = code, GiftBoxID = result == Ok ? box : 0, Result = result });
		});
		// A reward in the list pays its gift box and leaves the list; -1 for none there or no room for its items.
		On(ENUM_JSONPG_CtoS_ReceiveReward, (c, role, r) =>
		{
			int pos = I(r, "RewardPos");
			Reward w;
			bool ok = role.Rewards.TryGetValue(pos, out w) && GiveGiftBox(c, role, w.GiftBox);
			Send(c, ENUM_JSONPG_StoC_ReceiveReward_Result, new { RewardPos = pos, GiftBoxID = ok ? w.GiftBox : -1 });
			if (!ok) return;
			role.Rewards.Remove(pos);
			SyncReward(c, role, pos);
		});

		// A main quest (Dungeon.txt QuestID) pays once its stage is cleared and records the payment on the stage (RewardID);
		// an extension or daily target quest pays when its count is reached and leaves the role's quests.
		On(ENUM_JSONPG_CtoS_GetQuestReward, (c, role, r) =>
		{
			int id = I(r, "QuestID");
			JsonNode row = Row("Quest", id);
			KeyValuePair<int, Dungeon> stage = role.Dungeons.FirstOrDefault(d => d.Value.Reward == 0 && I(Row("Dungeon", d.Key) ?? new JsonObject(), "QuestID") == id);
			KeyValuePair<int, Quest> pack = role.Quests.FirstOrDefault(q => q.Value.Id == id && q.Value.Finish);
			int type = row == null ? -1 : I(row, "emQuestType");
			bool ok = row != null && (type == MainQuest ? stage.Value != null : (type == Extension || type == DailyTargetQuest) && pack.Value != null) && GiveGiftBox(c, role, I(row, "RewardGiftBoxID"));
			if (ok && type == MainQuest) { stage.Value.Reward = id; SyncDungeon(c, role, stage.Key); }
			else if (ok)
			{
				role.Quests.Remove(pack.Key);
				role.Claimed.Add("quest " + id);
				Send(c, ENUM_JSONPG_StoC_QuestPackUpdate, new { QuestID = 0, QuestPos = pack.Key, Count = 0, Finish = 0 });
			}
			Send(c, ENUM_JSONPG_StoC_GetQuestRewardFinish, new { QuestID = id, GiftCount = ok ? 1 : 0 });
		});
		// A login quest (LoginDays n) pays on the role's n-th day of login, in order: day 1 first, then the quest after the last one paid.
		On(ENUM_JSONPG_CtoS_GetDailyQuestReward, (c, role, r) =>
		{
			int n = I(r, "QuestCount");
			JsonNode row = Rows("Quest").FirstOrDefault(q => I(q, "emQuestType") == LoginQuest && I(q, "LoginDays") == n);
			bool ok = row != null && n <= role.LoginDays && (role.LoginClaimed == 0 ? n == 1 : I(row, "GUID") == role.LoginClaimed + 1) && GiveGiftBox(c, role, I(row, "RewardGiftBoxID"));
			if (ok) { role.LoginClaimed = I(row, "GUID"); SyncLogin(c, role); }
			Send(c, ENUM_JSONPG_StoC_GetDailyQuestRewardFinish, new { QuestID = ok ? role.LoginClaimed : -1 });
		});
		// The daily target treasure at iIndex (DailyTargetTreasure.txt in order) pays once a day when the day's targets done
		// reach its Percent of their weights.
		On(ENUM_JSONPG_CtoS_GetDailyTargetTreasure, (c, role, r) =>
		{
			int index = I(r, "iIndex");
			JsonNode treasure = Rows("DailyTargetTreasure").ElementAtOrDefault(index);
			Used(role);
			if (treasure == null || index < 0 || (role.Treasures & (1 << index)) != 0 || DailyTargetPercent(role) < I(treasure, "Percent") || !GiveGiftBox(c, role, I(treasure, "GiftBoxID"))) return;
			role.Treasures |= 1 << index;
			SyncUsed(c, role, TreasureEvent);
			Send(c, ENUM_JSONPG_StoC_GetDailyTargetTreasureFinish, new { index });
		});
	}

	// At login: a new day of login counts, and the day's daily targets start again; the role holds each extension,
	// achievement, event and daily target quest (Quest.txt) it has not been paid for.
	void Login(Conn c, Role role)
	{
		if (role.LoginDay != DateTime.Today) { role.LoginDay = DateTime.Today; role.LoginDays++; }
		SyncLogin(c, role);
		if (role.QuestDay != DateTime.Today)
		{
			role.QuestDay = DateTime.Today;
			role.Claimed.RemoveWhere(k => Rows("Quest").Any(q => I(q, "emQuestType") == DailyTargetQuest && k == "quest " + I(q, "GUID")));
			foreach (KeyValuePair<int, Quest> q in role.Quests.Where(q => I(Row("Quest", q.Value.Id) ?? new JsonObject(), "emQuestType") == DailyTargetQuest).ToList())
				role.Quests.Remove(q.Key);
		}
		foreach (JsonNode row in Rows("Quest").Where(q => new[] { Extension, Achievement, Active, DailyTargetQuest }.Contains(I(q, "emQuestType"))))
		{
			int id = I(row, "GUID");
			if (role.Quests.Values.Any(q => q.Id == id) || role.Claimed.Contains("quest " + id)) continue;
			int pos = FreePos(role.Quests);
			role.Quests[pos] = new Quest { Id = id };
			SyncQuest(c, role, pos);
		}
	}

	// The campaigns (DungeonCompaign.txt) open now: the week's of today (emType Week 0, emWeekDay as DayOfWeek) and the
	// limited-time ones (Day 1) between their BeginDate and the end of their EndData, on their weekday (-1 every day) and
	// within their daily BeginTime-EndTime (HHMM, -1 for none).
	IEnumerable<JsonNode> OpenCompaigns(int type)
	{
		DateTime now = DateTime.Now;
		Func<int, DateTime> at = hhmm => now.Date.AddHours(hhmm / 100).AddMinutes(hhmm % 100);
		return Rows("DungeonCompaign").Where(q => I(q, "emType") == type && (type == 0 ? I(q, "emWeekDay") == (int)now.DayOfWeek
			: S(q, "BeginDate").Length > 0 && S(q, "EndData").Length > 0 && DateTime.Parse(S(q, "BeginDate")) <= now && now < DateTime.Parse(S(q, "EndData")).AddDays(1)
				&& (I(q, "emWeekDay") == -1 || I(q, "emWeekDay") == (int)now.DayOfWeek) && (I(q, "BeginTime") == -1 || I(q, "EndTime") == -1 || (at(I(q, "BeginTime")) <= now && now <= at(I(q, "EndTime"))))));
	}

	void SyncCompaigns(Conn c)
	{
		Send(c, ENUM_JSONPG_StoC_WeekCompaignList, new { CompaignIDs = OpenCompaigns(0).Select(q => I(q, "GUID")).ToArray() });
		Send(c, ENUM_JSONPG_StoC_DayCompaignList, new { CompaignIDs = OpenCompaigns(1).Select(q => I(q, "GUID")).ToArray() });
	}

	// An open campaign's stage is entered as a story stage, while the role's clears of it are under the day's count (VIPSetting
	// ActiveDungeon 5), and counts for the achievements and event quests of joining a campaign (ENUM_QuestAchievementType
	// Active_Join 60); else the client is answered that the campaign did not begin.
	void BeginCompaign(Conn c, Role role, int id)
	{
		JsonNode q = OpenCompaigns(0).Concat(OpenCompaigns(1)).FirstOrDefault(x => I(x, "GUID") == id);
		Dungeon d;
		if (q == null || (role.Dungeons.TryGetValue(I(q, "DungeonDBFID"), out d) && d.Times >= VIPValue(5, role.VIPLevel))) { Send(c, ENUM_JSONPG_StoC_BeginCompaignResult, new { iResult = 0 }); return; }
		EnterDungeon(c, role, I(q, "DungeonDBFID"), null, -1);
		CountQuests(c, role, x => (I(x, "emQuestType") == Achievement || I(x, "emQuestType") == Active) && I(x, "emAchievementType") == 60);
	}

	void SyncLogin(Conn c, Role role)
	{
		Send(c, ENUM_JSONPG_StoC_RoleSyncGameRefreshEvent, new { Pos = LoginEvent, emType = LoginEvent, ParamID = role.LoginClaimed, ParamCount = role.LoginDays });
	}

	static bool DailyTarget(JsonNode q, int type) { return I(q, "emQuestType") == DailyTargetQuest && I(q, "emDailyTargetType") == type; }

	// One more of what the quest rows that match count, for each of the role's quests not yet done: an extension quest is done
	// at its QuestCount, a daily target at its TargetQuestCount (both then wait for their claim), an achievement or event quest
	// counts to its AchievementCount and is marked done when paid.
	void CountQuests(Conn c, Role role, Func<JsonNode, bool> matches)
	{
		foreach (KeyValuePair<int, Quest> e in role.Quests.ToList())
		{
			JsonNode row = Row("Quest", e.Value.Id);
			if (row == null || e.Value.Finish || !matches(row)) continue;
			int type = I(row, "emQuestType");
			int target = type == Extension ? I(row, "QuestCount") : type == DailyTargetQuest ? I(row, "TargetQuestCount") : I(row, "AchievementCount");
			if (e.Value.Count >= target) continue;
			e.Value.Count++;
			if (type == Extension || type == DailyTargetQuest) e.Value.Finish = e.Value.Count >= target;
			SyncQuest(c, role, e.Key);
		}
	}

	// A story stage cleared: extension quests to finish it (ENUM_QuestExtensionType FinishDungeon 12, FinishDungeon_Normal 25;
	// QuestTargetID the stage or 0 for any), the achievement of stages entered (ENUM_QuestAchievementType Dungeon_Enter 3)
	// and the daily stage target (ENUM_QuestDailyTargetType DungeonCount 4).
	void StageCleared(Conn c, Role role, int dungeon)
	{
		CountQuests(c, role, q => (I(q, "emQuestType") == Extension && (I(q, "emExtensionType") == 12 || I(q, "emExtensionType") == 25) && (I(q, "QuestTargetID") == 0 || I(q, "QuestTargetID") == dungeon))
			|| ((I(q, "emQuestType") == Achievement || I(q, "emQuestType") == Active) && I(q, "emAchievementType") == 3) || DailyTarget(q, 4));
	}

	// A mob killed in a story stage: extension quests to kill mobs (ENUM_QuestExtensionType KillMob 2) and the achievements of
	// mobs killed (ENUM_QuestAchievementType Fight_KillMob 12).
	void MobKilled(Conn c, Role role)
	{
		CountQuests(c, role, q => (I(q, "emQuestType") == Extension && I(q, "emExtensionType") == 2)
			|| ((I(q, "emQuestType") == Achievement || I(q, "emQuestType") == Active) && I(q, "emAchievementType") == 12));
	}

	// The day's targets done, in percent of their weights as the client reckons it: a target is done once paid (it has left
	// the role's quests).
	int DailyTargetPercent(Role role)
	{
		JsonNode[] targets = Rows("Quest").Where(q => I(q, "emQuestType") == DailyTargetQuest).ToArray();
		int total = targets.Sum(q => I(q, "DailyTargetWeight"));
		int done = targets.Where(q => !role.Quests.Values.Any(x => x.Id == I(q, "GUID"))).Sum(q => I(q, "DailyTargetWeight"));
		return total == 0 ? 0 : (int)Math.Round(100.0 * done / total, MidpointRounding.AwayFromZero);
	}

	void AddReward(Conn c, Role role, int type, int box, string name)
	{
		int pos = FreePos(role.Rewards);
		role.Rewards[pos] = new Reward { Type = type, GiftBox = box, Name = name, Added = Now() };
		SyncReward(c, role, pos);
	}

	void SyncReward(Conn c, Role role, int pos)
	{
		Reward w;
		role.Rewards.TryGetValue(pos, out w);
		Send(c, ENUM_JSONPG_StoC_RoleSync_RewardData, new { Pos = pos, Name = w == null ? string.Empty : w.Name, AddTime = w == null ? Now() : w.Added, Type = w == null ? 0 : w.Type, GiftBoxID = w == null ? 0 : w.GiftBox });
	}

	// The role's value at its VIP level (a GM command sets it) in a VIPSetting.txt row, as the client reads it: a level
	// past the row's last positive one takes that one's value; -1 for no row.
	int VIPValue(int guid, int level)
	{
		JsonNode row = Row("VIPSetting", guid);
		if (row == null) return -1;
		int max = Enumerable.Range(0, 16).LastOrDefault(i => I(row, "VIP" + i) > 0);
		return I(row, "VIP" + Math.Min(level, max));
	}

	int[] Used(Role role)
	{
		if (role.UsedDay != DateTime.Today) { role.UsedDay = DateTime.Today; role.Used = new int[20]; role.Treasures = 0; }
		return role.Used;
	}

	void SyncUsed(Conn c, Role role, int ev)
	{
		Send(c, ENUM_JSONPG_StoC_RoleSyncGameRefreshEvent, new { Pos = ev, emType = ev, ParamID = ev == TreasureEvent ? role.Treasures : 0, ParamCount = Used(role)[ev] });
	}

	// The day's counts of this file's uses, at login.
	void SyncStore(Conn c, Role role)
	{
		Login(c, role);
		SyncCompaigns(c);
		foreach (int ev in new[] { BuyNormalMoneyEvent, BuyAPEvent, ExtensionEvent, TreasureEvent }) SyncUsed(c, role, ev);
		foreach (int pos in role.Rewards.Keys) SyncReward(c, role, pos);
	}

	// Takes cost of the money (ENUM_MoneyType NormalMoney 0, ItemMallMoney 1, Fame 4) if the role has that much.
	bool Pay(Conn c, Role role, int money, int cost)
	{
		if (cost <= 0) return true;
		if (money == 0 && role.Money >= cost) { role.Money -= cost; Value(c, ENUM_RoleSyncType.BodyMoney, role.Money); return true; }
		if (money == 1 && role.Gems >= cost) { role.Gems -= cost; Value(c, ENUM_RoleSyncType.ItemMallMoney, role.Gems); return true; }
		if (money == 4 && role.Fame >= cost) { role.Fame -= cost; Value(c, ENUM_RoleSyncType.Fame, role.Fame); return true; }
		return false;
	}

	// A gift other than an item (ENUM_GiftType): WeaponCard 2, Money1 3 (gems), Money2 4 (gold), AP 5, Fame 7, Pet 8.
	void Gift(Conn c, Role role, int type, int id, int count)
	{
		if (type == 3) { role.Gems += count; Value(c, ENUM_RoleSyncType.ItemMallMoney, role.Gems); }
		else if (type == 4) { role.Money += count; Value(c, ENUM_RoleSyncType.BodyMoney, role.Money); }
		else if (type == 5) { role.AP += count; Value(c, ENUM_RoleSyncType.AP, role.AP); }
		else if (type == 7) { role.Fame += count; Value(c, ENUM_RoleSyncType.Fame, role.Fame); }
		else if (type == 2)
			for (int i = 0; i < count && role.Cards.Count < MaxBag; i++)
			{
				int pos = FreePos(role.Cards);
				role.Cards[pos] = new Card { Id = id, Serial = m_NextId++, Created = Now() };
				SyncCard(c, role, pos, true);
			}
		else if (type == 8)
			for (int i = 0; i < count && role.Pets.Count < MaxBag; i++)
			{
				int pos = FreePos(role.Pets);
				role.Pets[pos] = new Pet { Id = id };
				Send(c, ENUM_JSONPG_StoC_AddNewPet, new { PetID = id, emType = 2, FromID = 0 });  // ENUM_PetLogType.GiftBox
				SyncPet(c, role, pos, Own);
			}
	}

	// Gems spent on the day's AP or gold (ENUM_UseMoney BuyAP 7, BuyMoney 8): while the day's uses are under the VIP count
	// (VIPSetting BuyAPCount 2, BuyNormalMoneyCount 1), the next use's cost (BuyAP_CostCount 102, BuyNormalMoney_CostCount 101,
	// indexed by uses + 1) buys the goods row's BuyCount; the reply is the goods row's purchase result. A PVP refresh is
	// PVPRefresh's; other uses and the query answer the balance.
	void UseItemMallMoney(Conn c, Role role, JsonNode r)
	{
		int type = I(r, "emType");
		if (type != 7 && type != 8) { PVPRefresh(c, role, type); Value(c, ENUM_RoleSyncType.ItemMallMoney, role.Gems); return; }
		bool ap = type == 7;
		int ev = ap ? BuyAPEvent : BuyNormalMoneyEvent, goods = ap ? BuyAPGoods : BuyMoneyGoods;
		int used = Used(role)[ev];
		bool ok = used < VIPValue(ap ? 2 : 1, role.VIPLevel) && Pay(c, role, 1, VIPValue(ap ? 102 : 101, used + 1));
		if (ok)
		{
			Used(role)[ev]++;
			SyncUsed(c, role, ev);
			CountQuests(c, role, q => DailyTarget(q, ap ? 2 : 3));   // ENUM_QuestDailyTargetType BuyAP, BuyMoney
			Gift(c, role, ap ? 5 : 4, 0, I(Row("Store", goods) ?? new JsonObject(), "BuyCount"));
		}
		Send(c, ENUM_JSONPG_StoC_Store_BuyItemDone, new { StoreItemDBFID = goods, Success = ok ? Ok : 0 });
	}

	// A lotto's prizes (Lotto.txt rows of its content, ENUM_LottoContentType Pet 1 or WeaponCard 2, and cost, ENUM_LottoCostType
	// Friend 1 for fame or ItemMall 2, open now), each id as many times as its chance for that cost (Pet.txt, WeaponCard.txt
	// Friend_Probability or Store_Probability), so a pick at random from it draws by those chances. A draw by fame counts
	// for the day's friendship-draw target.
	int[] LottoPool(Conn c, Role role, JsonNode r, bool pet)
	{
		bool fame = I(r, "emMoneyType") == 4;
		if (fame) CountQuests(c, role, q => DailyTarget(q, 9));   // ENUM_QuestDailyTargetType.FriendLotto
		return Rows("Lotto").Where(l => I(l, "ContentType") == (pet ? 1 : 2) && I(l, "CostType") == (fame ? 1 : 2)
				&& !(S(l, "BeginDate").Length > 0 && DateTime.Parse(S(l, "BeginDate")) >= DateTime.Now) && !(S(l, "EndData").Length > 0 && DateTime.Parse(S(l, "EndData")) <= DateTime.Now))
			.SelectMany(l => Enumerable.Range(0, 50).Select(i => I(l, "ID_" + i)))
			.SelectMany(id => Enumerable.Repeat(id, id > 0 ? Math.Max(0, I(Row(pet ? "Pet" : "WeaponCard", id) ?? new JsonObject(), fame ? "Friend_Probability" : "Store_Probability")) : 0)).ToArray();
	}

	// The GM commands of this part: /additemmallmoney <n> (the client's GM item sends it) and /addfame <n>.
	bool StoreGMCommand(Conn c, Role role, string[] a)
	{
		int n;
		if (a.Length != 2 || !int.TryParse(a[1], out n) || n <= 0) return false;
		if (a[0] == "additemmallmoney") Gift(c, role, 3, 0, n);
		else if (a[0] == "addfame") Gift(c, role, 7, 0, n);
		else return false;
		return true;
	}
}
