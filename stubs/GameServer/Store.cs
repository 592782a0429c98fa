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

	const int MaxRewards = 200;   // the client's reward list (RoleData.RewardDatas)
	// The reward codes this server has been given, each with the gift box it pays; a role redeems each once.
	static readonly Dictionary<string, int> SerialCodes = new Dictionary<string, int> { ["WELCOME16"] = 16001, ["PETFRIEND16"] = 16002 };

	class Reward { public int Type, GiftBox; public string Name, Added; }
	partial class Role
	{
		public int Gems, Fame;
		public int[] Used = new int[20]; public DateTime UsedDay;   // the day's uses by ENUM_GameRefreshEvent
		public SortedDictionary<int, Reward> Rewards = new SortedDictionary<int, Reward>();
		public HashSet<string> Serials = new HashSet<string>();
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
		if (role.UsedDay != DateTime.Today) { role.UsedDay = DateTime.Today; role.Used = new int[20]; }
		return role.Used;
	}

	void SyncUsed(Conn c, Role role, int ev)
	{
		Send(c, ENUM_JSONPG_StoC_RoleSyncGameRefreshEvent, new { Pos = ev, emType = ev, ParamID = 0, ParamCount = Used(role)[ev] });
	}

	// The day's counts of this file's uses, at login.
	void SyncStore(Conn c, Role role)
	{
		foreach (int ev in new[] { BuyNormalMoneyEvent, BuyAPEvent }) SyncUsed(c, role, ev);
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
	// indexed by uses + 1) buys the goods row's BuyCount; the reply is the goods row's purchase result. Other uses and the
	// query answer the balance.
	void UseItemMallMoney(Conn c, Role role, JsonNode r)
	{
		int type = I(r, "emType");
		if (type != 7 && type != 8) { Value(c, ENUM_RoleSyncType.ItemMallMoney, role.Gems); return; }
		bool ap = type == 7;
		int ev = ap ? BuyAPEvent : BuyNormalMoneyEvent, goods = ap ? BuyAPGoods : BuyMoneyGoods;
		int used = Used(role)[ev];
		bool ok = used < VIPValue(ap ? 2 : 1, role.VIPLevel) && Pay(c, role, 1, VIPValue(ap ? 102 : 101, used + 1));
		if (ok)
		{
			Used(role)[ev]++;
			SyncUsed(c, role, ev);
			Gift(c, role, ap ? 5 : 4, 0, I(Row("Store", goods) ?? new JsonObject(), "BuyCount"));
		}
		Send(c, ENUM_JSONPG_StoC_Store_BuyItemDone, new { StoreItemDBFID = goods, Success = ok ? Ok : 0 });
	}

	// A lotto's prizes (Lotto.txt rows of its content, ENUM_LottoContentType Pet 1 or WeaponCard 2, and cost, ENUM_LottoCostType
	// Friend 1 for fame or ItemMall 2, open now), each id as many times as its chance for that cost (Pet.txt, WeaponCard.txt
	// Friend_Probability or Store_Probability), so a pick at random from it draws by those chances.
	int[] LottoPool(JsonNode r, bool pet)
	{
		bool fame = I(r, "emMoneyType") == 4;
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
