// Part of the game server stand-in (GameServer.cs): pet evolution. A pet evolves by taking in another pet of its kind,
// paying and rolling its evolution row (PetEvolution.txt, GUID = the pet's stars) in the money the client chose.
using System.Text.Json.Nodes;
using static PacketID;

public partial class GameServer
{
	const int MaxEvolution = 10;   // the client's cap (cUIPetFunc, UI_PetView)

	void RegisterPets()
	{
		On(ENUM_JSONPG_CtoS_PetEvolution, (c, role, r) => EvolvePet(c, role, I(r, "EvoultionPetPos"), I(r, "TargetPetPos"), I(r, "emMoneyType")));
	}

	// The used pet goes whether the roll succeeds or not; nothing happens when the cost can't be paid.
	void EvolvePet(Conn c, Role role, int pos, int used, int money)
	{
		Pet p, other;
		JsonNode row = role.Pets.TryGetValue(pos, out p) && p.Evolution < MaxEvolution ? Row("PetEvolution", p.Evolution) : null;
		bool ok = row != null && pos != used && role.Pets.TryGetValue(used, out other) && other.Id == p.Id
			&& Pay(c, role, money, I(row, money == 1 ? "ItemMallCost" : "NormalCost"));   // ENUM_MoneyType ItemMallMoney 1, else NormalMoney
		if (ok)
		{
			role.Pets.Remove(used);
			ok = m_Rand.Next(1000) < I(row, money == 1 ? "ItemMallRate" : "NormalRate");   // rates in thousandths
			if (ok) p.Evolution++;
			SyncPet(c, role, used, Own);
			SyncPet(c, role, pos, Own);
		}
		Send(c, ENUM_JSONPG_StoC_PetEvolutionResult, new { PetPos = pos, Result = ok ? Ok : 0 });
	}
}
