// Part of the game server stand-in (GameServer.cs): pet training. A role has three training places, the VIP level's
// PetTrainingBarCount (VIPSetting.txt 8) of them open. A place finds a training ground (an ENUM_PetTrainingType at random) for
// gold, takes the role's pets into its pet slots (the first open, the second opened for gold, the third for gems), and trains
// them for a time by how many they are, as the client reckons it (S_PetTraining.GetMaxTrainingTime). Each third of the time is
// a step that pays a gift box of the ground's PetTrainingReward.txt row (GUID = the type, GiftBox1..3); once the three are
// taken, the pets gain the row's AddValue (twice as much at DoubleRate, in percent) in the ground's attribute, up to MaxValue,
// or as exp, and the place looks for a ground again. Gems finish the steps left at once. Three trainings begin a day; gems buy
// the day's trainings back (VIPSetting PetTrainingRefreshCount 6, its cost row 106).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static PacketID;

public partial class GameServer
{
	const int Training = 1, SettingPet = 3, WaitFinish = 4, FindGround = 5;   // ENUM_PetTrainingState (Lock: no ground yet)
	const int ExpTraining = 4, GroundTypes = 5;                              // ENUM_PetTrainingType Exp, Max
	const int SlotNotOpen = -2, SlotNone = -1;                               // Config.c_TrainingPetSlotNotOpen, c_TrainingPetSlotNone
	const int DayTrainings = 3, TrainingRefreshEvent = 9, TrainingDayEvent = 10;   // the client's day count (RoleSystem.GetPetTrainingDayCount); ENUM_GameRefreshEvent
	const int TrainingBarVIP = 8, TrainingRefreshVIP = 6, TrainingRefreshCostVIP = 106;   // ENUM_VIPType

	class Place { public int Type = -1, State = FindGround, GiftBox, Refresh, Seconds; public int[] Pets = { SlotNone, SlotNotOpen, SlotNotOpen }; public DateTime Start; }
	partial class Role { public Place[] Places = { new Place(), new Place(), new Place() }; }

	readonly Dictionary<Pet, int[]> m_Trained = new Dictionary<Pet, int[]>();   // each pet's trained stamina, agility, defense, toughness

	void RegisterPetTraining()
	{
		// A ground is found where the place has none or has no pet set, for 500 gold and 300 more for each search since its last training.
		OnPlace(ENUM_JSONPG_CtoS_PetTrainingFindPath, (c, role, r, pos, t) =>
		{
			if ((t.State == FindGround || (t.State == SettingPet && !t.Pets.Any(p => p >= 0))) && Used(role)[TrainingDayEvent] < DayTrainings
				&& Pay(c, role, 0, Math.Min(500 + 300 * t.Refresh, 3500)))
			{
				t.Type = m_Rand.Next(GroundTypes);
				t.State = SettingPet;
				t.Refresh++;
			}
			SyncPlace(c, role, pos);
			Send(c, ENUM_JSONPG_StoC_PetTrainingFindPathResult, new { PetTrainingPos = pos, t.Type });
		});
		// The chosen pets fill the open pet slots in order; a pet not the role's or in another place is left out.
		OnPlace(ENUM_JSONPG_CtoS_PetTrainingSetPet, (c, role, r, pos, t) =>
		{
			int[] chosen = A(r, "PetPos");
			for (int i = 0; t.State == SettingPet && i < t.Pets.Length; i++)
			{
				if (t.Pets[i] == SlotNotOpen) continue;
				int p = i < chosen.Length ? chosen[i] : SlotNone;
				bool free = role.Pets.ContainsKey(p) && !chosen.Take(i).Contains(p) && !role.Places.Any(x => x != t && x.Pets.Contains(p));
				t.Pets[i] = free ? p : SlotNone;
			}
			SyncPlace(c, role, pos);
		});
		OnPlace(ENUM_JSONPG_CtoS_PetTrainingUnlockPetSlot, (c, role, r, pos, t) =>
		{
			int i = Array.IndexOf(t.Pets, SlotNotOpen);
			if (i > 0 && Pay(c, role, i == 1 ? 0 : 1, i == 1 ? 200000 : 200)) t.Pets[i] = SlotNone;   // ENUM_MoneyType NormalMoney, ItemMallMoney
			SyncPlace(c, role, pos);
		});
		// A training with its pets set begins, one of the day's: 6 hours for one pet, 4.5 for two, 3 for three.
		OnPlace(ENUM_JSONPG_CtoS_PetTrainingBeing, (c, role, r, pos, t) =>
		{
			int pets = t.Pets.Count(p => role.Pets.ContainsKey(p));
			if (t.State == SettingPet && pets > 0 && Used(role)[TrainingDayEvent] < DayTrainings)
			{
				Used(role)[TrainingDayEvent]++;
				SyncUsed(c, role, TrainingDayEvent);
				t.State = Training;
				t.Start = DateTime.UtcNow;
				t.Seconds = pets == 3 ? 3 * 3600 : pets == 2 ? 4 * 3600 + 1800 : 6 * 3600;
				t.GiftBox = 0;
			}
			SyncPlace(c, role, pos);
			foreach (int p in t.Pets.Where(p => role.Pets.ContainsKey(p))) SyncPet(c, role, p, Own);
		});
		// The steps not yet reached are finished for 60 gems each.
		OnPlace(ENUM_JSONPG_CtoS_PetTrainingFinishNow, (c, role, r, pos, t) =>
		{
			if (t.State == Training && Step(t) < 3 && Pay(c, role, 1, (3 - Step(t)) * 60)) t.State = WaitFinish;
			SyncPlace(c, role, pos);
		});
		OnPlace(ENUM_JSONPG_CtoS_GetPetTrainingStepReward, (c, role, r, pos, t) => StepReward(c, role, pos, t));
		// The day's trainings come back for gems, as many times a day as the VIP level gives.
		On(ENUM_JSONPG_CtoS_PetTrainingRefreshCount, (c, role, r) =>
		{
			int used = Used(role)[TrainingRefreshEvent];
			if (used < VIPValue(TrainingRefreshVIP, role.VIPLevel) && Pay(c, role, 1, VIPValue(TrainingRefreshCostVIP, used + 1)))
			{
				Used(role)[TrainingRefreshEvent]++;
				Used(role)[TrainingDayEvent] = 0;
				SyncUsed(c, role, TrainingDayEvent);
			}
			SyncUsed(c, role, TrainingRefreshEvent);
		});
		// Only a pet resting after its training is reset, and no pet rests here.
		Quiet(ENUM_JSONPG_CtoS_PetTrainingResetAllPet);
	}

	// A request about one place: handled with the place at its PetTrainingPos, if the role's VIP level opens it.
	void OnPlace(PacketID id, Action<Conn, Role, JsonNode, int, Place> h)
	{
		On(id, (c, role, r) => { int pos = I(r, "PetTrainingPos"); Place t = PlaceOf(role, pos); if (t != null) h(c, role, r, pos, t); });
	}

	// The place at pos, if the role's VIP level opens it.
	Place PlaceOf(Role role, int pos) { return pos >= 0 && pos < role.Places.Length && pos < VIPValue(TrainingBarVIP, role.VIPLevel) ? role.Places[pos] : null; }

	// The steps reached: a third of the training time each, all three once finished.
	static int Step(Place t) { return t.State == WaitFinish ? 3 : t.State != Training ? 0 : Math.Min(3, (int)(DateTime.UtcNow - t.Start).TotalSeconds / (t.Seconds / 3)); }

	// A step reached and not yet paid pays its gift box; after the third, the pets gain the ground's reward and the place is free.
	void StepReward(Conn c, Role role, int pos, Place t)
	{
		JsonNode row = Row("PetTrainingReward", t.Type) ?? new JsonObject();
		int type = t.Type, box = 0, add = 0;
		bool twice = false;
		if ((t.State == Training || t.State == WaitFinish) && t.GiftBox < Step(t))
		{
			box = I(row, "GiftBox" + (t.GiftBox + 1));
			if (GiveGiftBox(c, role, box)) t.GiftBox++;
			else box = 0;
			SyncPlace(c, role, pos);
		}
		else if (Step(t) == 3 && t.GiftBox >= 3)
		{
			twice = m_Rand.Next(100) < I(row, "DoubleRate");
			add = I(row, "AddValue") * (twice ? 2 : 1);
			int[] pets = t.Pets.Where(p => role.Pets.ContainsKey(p)).ToArray();
			role.Places[pos] = new Place { Pets = t.Pets.Select(p => p == SlotNotOpen ? SlotNotOpen : SlotNone).ToArray() };
			SyncPlace(c, role, pos);
			foreach (int p in pets)
			{
				Pet pet = role.Pets[p];
				if (type == ExpTraining) { PetGainsExp(c, role, p, add, pet.Hero > 0 ? role.HeroLv[pet.Hero - 1] : role.HeroLv.Max()); continue; }
				if (!m_Trained.ContainsKey(pet)) m_Trained[pet] = new int[4];
				m_Trained[pet][type] = Math.Min(I(row, "MaxValue"), m_Trained[pet][type] + add);
				SyncPet(c, role, p, Own);
			}
		}
		else SyncPlace(c, role, pos);
		Send(c, ENUM_JSONPG_StoC_GetPetTrainingStepReward, new { PetTrainingPos = pos, GiftBoxID = box, emType = type, PetAddValue = add, bDouble = twice ? 1 : 0 });
	}

	void SyncPlace(Conn c, Role role, int pos)
	{
		Place t = role.Places[pos];
		int left = t.State == Training ? Math.Max(0, t.Seconds - (int)(DateTime.UtcNow - t.Start).TotalSeconds) : 0;
		Send(c, ENUM_JSONPG_StoC_RoleSyncPetTraining, new { Pos = pos, t.Type, t.State, PetPos = t.Pets, FinishTime = left, GiftBoxID = t.GiftBox, RefreshCount = t.Refresh });
	}

	// At login: the places and the day's trainings begun and bought back.
	void SyncPetTrainings(Conn c, Role role)
	{
		for (int pos = 0; pos < role.Places.Length; pos++) SyncPlace(c, role, pos);
		SyncUsed(c, role, TrainingDayEvent);
		SyncUsed(c, role, TrainingRefreshEvent);
	}

	int[] Trained(Pet p) { return p != null && m_Trained.ContainsKey(p) ? m_Trained[p] : new int[4]; }

	// ENUM_PetTrainingState of a pet: Training while a place trains it.
	static int PetTrainingState(Role role, int pos) { return role.Places.Any(t => (t.State == Training || t.State == WaitFinish) && t.Pets.Contains(pos)) ? Training : 0; }
}
