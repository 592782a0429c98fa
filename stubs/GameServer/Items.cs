// Part of the plain stand-in for the game's servers (GameServer.cs): items, pets and weapon stones as the client's
// screens use them, read from the game's data tables (Item, Weapon, Armor, GiftBox, RandGiftBox, Pet and the like).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static PacketID;

public partial class GameServer
{
	const int EnchanceRate = 203, EnchanceCost = 204;   // VIPSetting.txt: ItemEnchange_NormalRate, ItemEnchange_NormalCost by the next level
	const int WeaponComboSkill = 1014;   // WeaponSkill.txt: the combo skill a weapon carries in its iStone[4] (a costume keeps its enchant there)

	// The pet and stone books' flags each role has earned (PetBook.txt, WeaponCardBook.txt GUIDs): a pet or stone once held.
	readonly Dictionary<Role, HashSet<int>> m_PetBook = new Dictionary<Role, HashSet<int>>(), m_StoneBook = new Dictionary<Role, HashSet<int>>();
	const int BookFlags = 256;   // the client's flag array: 8 ints of 32 flags

	void RegisterItems()
	{
	}

	/// <summary>
	/// A stone merged into another gives it its exp, and of the same element (emCardAttr) also the exp a new stone of its
	/// quality is worth (WeaponCardLv.txt row 0); the target's level is the highest whose row's exp for its quality it has
	/// reached (the rows hold each level's total, by quality column).
	/// </summary>
	void Merge(Card target, Card from)
	{
		JsonNode to = Row("WeaponCard", target.Id) ?? new JsonObject(), src = Row("WeaponCard", from.Id) ?? new JsonObject();
		target.Exp += from.Exp + (I(to, "emCardAttr") == I(src, "emCardAttr") ? StoneLvExp(0, I(src, "emQuality")) : 0);
		for (int lv = target.Lv + 1; Row("WeaponCardLv", lv) != null && StoneLvExp(lv, I(to, "emQuality")) <= target.Exp; lv++) target.Lv = lv;
	}

	int StoneLvExp(int lv, int quality)
	{
		string[] columns = { "White", "Green", "Blue", "Purple", "Orange" };
		return I(Row("WeaponCardLv", lv) ?? new JsonObject(), quality >= 0 && quality < columns.Length ? columns[quality] : "Soul_" + (quality - 100));
	}

	// A pet's attribute rolls come from its level row (PetLevelUp.txt by iPetID and iLevel) at its refresh level: its level less the
	// strengthens it has left, plus one (S_PetData.GetRefreshAttrLv).
	JsonNode PetLvRow(Pet p) { return Rows("PetLevelUp").FirstOrDefault(n => I(n, "iPetID") == p.Id && I(n, "iLevel") == Math.Max(1, p.Lv - p.Refresh + 1)); }

	/// <summary>
	/// A refresh rolls again each attribute the client asks for (1; 0 is kept) between its least (30% of the most, at least 1: the
	/// pet's base step 0) and its row's _RandValue, for the price
	/// the client shows: 50 a refresh level, and a fifth of that for each kept attribute not yet at its most.
	/// </summary>
	void RefreshPetAttr(Conn c, Role role, int pos, int[] roll)
	{
		Pet p;
		JsonNode row = role.Pets.TryGetValue(pos, out p) ? PetLvRow(p) : null;
		if (row == null || p.Refresh <= 0) return;
		int[] max = { I(row, "iAttack_RandValue"), I(row, "iFocus_RandValue"), I(row, "iExplosive_RandValue") };
		int lv = Math.Max(1, p.Lv - p.Refresh + 1), cost = lv * 50 + Enumerable.Range(0, 3).Count(i => roll[i] == 0 && p.Last[i] < max[i]) * (lv * 50 / 5);
		if (cost > role.Money) return;
		role.Money -= cost;
		Value(c, ENUM_RoleSyncType.BodyMoney, role.Money);
		for (int i = 0; i < 3; i++) if (roll[i] == 1) p.Last[i] = m_Rand.Next(Math.Max(1, max[i] * 3 / 10), max[i] + 1);
	}

	// A strengthen adds the rolled values to the pet's lasting ones and uses one of its strengthens.
	static void StrengthenPet(Role role, int pos)
	{
		Pet p;
		if (!role.Pets.TryGetValue(pos, out p) || p.Refresh <= 0) return;
		for (int i = 0; i < 3; i++) { p.Sum[i] += p.Last[i]; p.Last[i] = 0; }
		p.Refresh--;
	}

	/// <summary>
	/// A pet merged into another gives its skill exp and what a new pet of its kind is worth (its first skill level's exp); the
	/// target's skill level rises past each level whose exp (PetStoneLevelUp.txt, the pet's iPetStoneLvID row for level 1 on) it
	/// has reached.
	/// </summary>
	void MergePet(Pet target, Pet from)
	{
		target.StoneExp += from.StoneExp + PetStoneLvExp(from.Id, 1);
		while (PetStoneLvExp(target.Id, target.StoneLv) > 0 && target.StoneExp >= PetStoneLvExp(target.Id, target.StoneLv) && PetStoneLvExp(target.Id, target.StoneLv + 1) > 0) target.StoneLv++;
	}

	int PetStoneLvExp(int pet, int lv) { return I(Row("PetStoneLevelUp", I(Row("Pet", pet) ?? new JsonObject(), "iPetStoneLvID") + lv - 1) ?? new JsonObject(), "iMaxExp"); }

	HashSet<int> Book(Role role, bool pet)
	{
		Dictionary<Role, HashSet<int>> books = pet ? m_PetBook : m_StoneBook;
		if (!books.ContainsKey(role)) books[role] = new HashSet<int>();
		return books[role];
	}

	// Both books' flags as the client reads them at sign-in: flag n is bit n % 32 of int n / 32.
	void SyncBooks(Conn c, Role role)
	{
		foreach (bool pet in new[] { true, false })
		{
			int[] bits = new int[BookFlags / 32];
			foreach (int flag in Book(role, pet).Where(f => f < BookFlags)) bits[flag / 32] |= 1 << (flag % 32);
			if (pet) Send(c, ENUM_JSONPG_StoC_RoleSyncPetBook, new { PetBook = bits });
			else Send(c, ENUM_JSONPG_StoC_RoleSyncWeaponCardBook, new { WeaponCardBook = bits });
		}
	}

	// A pet or stone the role now holds sets its book's flag, once.
	void BookFlag(Conn c, Role role, bool pet, int id)
	{
		foreach (JsonNode row in Rows(pet ? "PetBook" : "WeaponCardBook").Where(b => I(b, pet ? "PetGUID" : "WeaponCardGUID") == id))
			if (Book(role, pet).Add(I(row, "GUID")))
				Send(c, pet ? ENUM_JSONPG_StoC_RoleSyncPetBookFlag : ENUM_JSONPG_StoC_RoleSyncWeaponCardBookFlag, new { FlagID = I(row, "GUID"), Value = 1 });
	}

	// An item's row: items, weapons and armour share the id space (ItemType 0, 1, 2).
	JsonNode ItemRow(int id) { return Row("Item", id) ?? Row("Weapon", id) ?? Row("Armor", id); }

	// Where an item is worn: "w" for any weapon, "a" and the armour type for armour; null for what is not worn.
	string EquipPlace(int id)
	{
		JsonNode row = ItemRow(id);
		int type = row == null ? 0 : I(row, "ItemType");
		return type == 1 ? "w" : type == 2 ? "a" + I(row, "emArmorType") : null;
	}

	/// <summary>
	/// The hero puts on it in place of what it wore there. With moveStones the old weapon's stones go into the new one's
	/// holes (its own stones back to the stone bag first) for the fee the client showed: the new weapon's EquipLv * 50 and
	/// each moved stone's quality * 1000 + level * 100.
	/// </summary>
	void Equip(Conn c, Role role, int pos, int hero, bool moveStones)
	{
		Item it;
		if (!role.Items.TryGetValue(pos, out it) || EquipPlace(it.Id) == null) return;
		foreach (KeyValuePair<int, Item> worn in role.Items.Where(x => x.Value != it && x.Value.Hero == hero && EquipPlace(x.Value.Id) == EquipPlace(it.Id)).ToList())
		{
			worn.Value.Hero = 0;
			if (moveStones && worn.Value.Slots.Any(s => s != null))
			{
				int cost = I(ItemRow(it.Id), "EquipLv") * 50 + worn.Value.Slots.Where(s => s != null).Sum(s => StoneQuality(s.Id) * 1000 + s.Lv * 100);
				if (cost > role.Money) return;
				role.Money -= cost;
				Value(c, ENUM_RoleSyncType.BodyMoney, role.Money);
				for (int i = 0; i < it.Slots.Length; i++)
					if (it.Slots[i] != null) { int bag = FreePos(role.Cards); role.Cards[bag] = it.Slots[i]; it.Slots[i] = null; SyncCard(c, role, bag, false); }
				int holes = Math.Min(it.Slots.Length, I(ItemRow(it.Id), "SlotCount"));
				List<Card> moved = worn.Value.Slots.Where(s => s != null).ToList();
				worn.Value.Slots = new Card[worn.Value.Slots.Length];
				for (int i = 0; i < moved.Count; i++)
					if (i < holes) it.Slots[i] = moved[i];
					else { int bag = FreePos(role.Cards); role.Cards[bag] = moved[i]; SyncCard(c, role, bag, false); }
			}
			SyncItem(c, role, worn.Key);
		}
		it.Hero = hero;
		SyncItem(c, role, pos);
	}

	int StoneQuality(int id) { int q = I(Row("WeaponCard", id) ?? new JsonObject(), "emQuality"); return q >= 0 && q <= 4 ? q : 0; }   // ENUM_Quality Normal..Orange; souls count 0

	// The items at the bag positions are sold for their SellCost each (a stack for each of its items).
	void Sell(Conn c, Role role, int[] positions)
	{
		foreach (int pos in positions)
		{
			Item it;
			if (!role.Items.TryGetValue(pos, out it)) continue;
			role.Money += I(ItemRow(it.Id) ?? new JsonObject(), "SellCost") * it.Count;
			role.Items.Remove(pos);
			SyncItem(c, role, pos);
		}
		Value(c, ENUM_RoleSyncType.BodyMoney, role.Money);
	}

	/// <summary>
	/// A costume's enchant to its next level (0-8, kept in the item's iStone[4]), for game money: the next level's cost and
	/// success rate in percent come from VIPSetting (ItemEnchange_NormalCost, _NormalRate, VIP0 + level); without those rows it
	/// is free and sure. ItemEnchanceType: 0 Success, 1 NoItemPos, 2 Fail.
	/// </summary>
	int Enchance(Conn c, Role role, int pos)
	{
		Item it;
		if (!role.Items.TryGetValue(pos, out it) || it.Enchance >= 8) return 1;
		JsonNode costRow = Row("VIPSetting", EnchanceCost), rateRow = Row("VIPSetting", EnchanceRate);
		int cost = costRow == null ? 0 : I(costRow, "VIP" + (it.Enchance + 1)), rate = rateRow == null ? 100 : I(rateRow, "VIP" + (it.Enchance + 1));
		if (cost > role.Money) return 1;
		role.Money -= cost;
		Value(c, ENUM_RoleSyncType.BodyMoney, role.Money);
		if (m_Rand.Next(100) >= rate) return 2;
		it.Enchance++;
		SyncItem(c, role, pos);
		return 0;
	}

	/// <summary>
	/// One of the role's items by its id is used up (its CostItemCount) for what its row says (emNormalItemType): a pet (3,
	/// PetDBFID), a gift box (4, GiftBoxDBFID: OpenGiftBox), a random gift box (5, RandGiftBoxDBFID: Count items drawn by
	/// their rates, OpenRandGiftBox); other kinds are used (UseItemResult). False if it was not used.
	/// </summary>
	bool UseItem(Conn c, Role role, int id)
	{
		JsonNode row = Row("Item", id);
		int need = row == null ? 1 : Math.Max(1, I(row, "CostItemCount"));
		if (row == null || role.Items.Values.Where(x => x.Id == id).Sum(x => x.Count) < need) return false;
		int type = I(row, "emNormalItemType");
		List<int> drawn = new List<int>();
		if (type == 4 && !GiveGiftBox(c, role, I(row, "GiftBoxDBFID"))) return false;
		if (type == 5)
		{
			JsonNode box = Row("RandGiftBox", I(row, "RandGiftBoxDBFID"));
			if (box == null || role.Items.Count + I(box, "Count") > MaxBag) return false;
			int[] ids = Enumerable.Range(1, 10).Select(i => I(box, "ID" + i)).ToArray(), rates = Enumerable.Range(1, 10).Select(i => I(box, "Rate" + i)).ToArray();
			for (int n = 0; n < I(box, "Count") && rates.Sum() > 0; n++)
			{
				int roll = m_Rand.Next(rates.Sum()), i = 0;
				while (roll >= rates[i]) roll -= rates[i++];
				drawn.Add(ids[i]);
				GiveItem(c, role, ids[i], 1);
			}
		}
		if (type == 3) GivePet(c, role, I(row, "PetDBFID"), 3);   // ENUM_PetLogType.Item
		for (int left = need; left > 0;)
		{
			KeyValuePair<int, Item> e = role.Items.First(x => x.Value.Id == id);
			int n = Math.Min(left, e.Value.Count);
			left -= n;
			if ((e.Value.Count -= n) <= 0) role.Items.Remove(e.Key);
			SyncItem(c, role, e.Key);
		}
		if (type == 4) Send(c, ENUM_JSONPG_StoC_OpenGiftBox, new { OpenFromItemID = id, GiftBoxID = I(row, "GiftBoxDBFID") });
		else if (type == 5) Send(c, ENUM_JSONPG_StoC_OpenRandGiftBox, new { OpenFromItemID = id, RandGiftBoxID = I(row, "RandGiftBoxDBFID"), ItemIDs = drawn.ToArray() });
		else Send(c, ENUM_JSONPG_StoC_UseItemResult, new { GameObjID = role.ObjId, ItemDBFID = id });
		return true;
	}

	void GivePet(Conn c, Role role, int id, int logType)
	{
		if (Row("Pet", id) == null || role.Pets.Count >= MaxBag) return;
		int pos = FreePos(role.Pets);
		role.Pets[pos] = new Pet { Id = id };
		Send(c, ENUM_JSONPG_StoC_AddNewPet, new { PetID = id, emType = logType, FromID = 0 });
		SyncPet(c, role, pos, Own);
	}
}
