// Part of the server stand-in for the game's servers (GameServer.cs): the role and pet PVP ladders, their rank rewards,
// the paid refreshes of the day's challenges, and the rounds of a pet fight.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using static PacketID;

public partial class GameServer
{
	const int PetRoundMs = 4000;   // how long a pet fight's round with an empty team waits (the client reaching it, its effects) before it goes to the other side

	partial class Role
	{
		public int PetPVPWins;   // pet fights won
		public int[] PVPRefreshed = new int[2]; public Role[] Picked = new Role[2];   // role and pet PVP: paid refreshes on PVPDay; the target last picked
	}
	partial class Run { public bool Ranked; }   // a challenge (not practice): its win counts on the ladder

	// A ladder (pvpType 0 role fights, 1 pet fights): the roles with a win of its kind, most wins first, equal wins in the order
	// the roles were made. A role's place is its rank; before its first win it has none (-1, the client's unranked).
	List<Role> Ladder(int pvpType) { return Roles().Where(x => Wins(x, pvpType) > 0).OrderByDescending(x => Wins(x, pvpType)).ThenBy(x => x.Id).ToList(); }
	static int Wins(Role r, int pvpType) { return pvpType == 1 ? r.PetPVPWins : r.PVPWins; }
	int RankOf(Role r, int pvpType) { int i = Ladder(pvpType).IndexOf(r); return i < 0 ? -1 : i + 1; }

	// A won challenge moves the ladder: the role's score, and every role on line gets its own PVP data (Self) with its place again.
	void PVPWon(Conn c, Role role, int pvpType)
	{
		if (pvpType == 1) role.PetPVPWins++;
		else { role.PVPWins++; Value(c, ENUM_RoleSyncType.PVPScore, role.PVPWins); }
		foreach (Conn x in ChatConns()) PVPData(x, x.Role, 5, 0);
	}

	// A challenge's target (pvpType 0 role, 1 pet): another role, not the one picked last where there are others.
	Role PickTarget(Role role, int pvpType)
	{
		Role[] others = Roles().Where(x => x != role).ToArray();
		Role[] fresh = others.Where(x => x != role.Picked[pvpType]).ToArray();
		if (fresh.Length > 0) others = fresh;
		return others.Length == 0 ? null : role.Picked[pvpType] = others[m_Rand.Next(others.Length)];
	}

	// A paid refresh (ENUM_UseMoney RefreshPVPChallengeCount 1, RefreshPetPVPChallengeCount 9): while the day's refreshes last
	// (VIPSetting PVPRefreshCount 11, PetPVPRefreshCount 14, at the role's VIP level) and the role has the gems for it (PVPRefresh_CostCount
	// 112, PetPVPRefresh_CostCount 113: VIP<n> the n-th refresh of the day, the last one set for any after), the day's challenges come
	// back and another target is picked.
	void PVPRefresh(Conn c, Role role, int useType)
	{
		int type = useType == 1 ? 0 : useType == 9 ? 1 : -1;
		if (type < 0) return;
		SyncPVPCounts(c, role, -1);
		if (role.PVPRefreshed[type] >= VIPValue(type == 0 ? 11 : 14, role.VIPLevel) || !Pay(c, role, 1, VIPValue(type == 0 ? 112 : 113, role.PVPRefreshed[type] + 1))) return;
		role.PVPRefreshed[type]++;
		role.PVPUsed[type] = 0;
		SyncPVPCounts(c, role, -1);
		Role t = PickTarget(role, type);
		if (t != null) PVPData(c, t, type == 1 ? 7 : 0, 0);
	}

	// A page of 20 of the ladder asked for (emGameSystem PVPRank 1 or PetPVPRank 6), the role's own row if it is not on it, then the
	// end mark (WorldID, RoleDBID and the rank all -100).
	void PVPRankPage(Conn c, Role role, int pvpType, int page)
	{
		int system = pvpType == 1 ? 6 : 1;
		List<Role> rows = Ladder(pvpType).Skip(20 * page).Take(20).ToList();
		foreach (Role x in rows) PVPData(c, x, system, 0);
		if (!rows.Contains(role)) PVPData(c, role, system, 0);
		Send(c, ENUM_JSONPG_ChStoC_RolePVPData, new { WorldID = -100, RoleDBID = -100, Rank = -100, PetPVPRank = -100, emGameSystem = system });
	}

	// The role ladder's reward: the first PVPReward.txt row, in file order, whose GUID (the lowest place it covers) reaches the role's
	// place; its gift box is paid once. The reply names the box paid (0 none), then the role's own data tells the client it is taken.
	void PVPRankReward(Conn c, Role role)
	{
		int rank = RankOf(role, 0);
		JsonNode row = rank < 0 ? null : Rows("PVPReward").FirstOrDefault(n => rank <= I(n, "GUID"));
		int box = row != null && !role.Claimed.Contains("pvprank 0") && GiveGiftBox(GameConn(c), role, I(row, "GiftBoxID")) && Claim(role, "pvprank", 0) ? I(row, "GiftBoxID") : 0;
		Send(c, ENUM_JSONPG_StoC_GetPVPRankReward, new { PVPRank = rank, GiftBoxID = box });
		PVPData(c, role, 5, 0);
	}

	// A pet fight's round begins: the player's attack team n against the opponent's defend team n. A round with no pet on a side
	// goes to the other side (both empty: to the opponent) once the client has had time to reach it.
	void StartRound(Conn c, Role role, Run run)
	{
		NextRound(role, run);
		if (run.PVPType != 1 || (run.MyAlive > 0 && run.TargetAlive > 0)) return;
		int stage = run.Stage;
		Task.Delay(PetRoundMs).ContinueWith(_ => { lock (this) if (role.Run == run && !run.Done && run.Stage == stage) EndRound(c, role, run, run.MyAlive > 0); });
	}

	// The round's result; the fight ends when one side has two rounds, and the client is sent back once its end effects have played.
	void EndRound(Conn c, Role role, Run run, bool won)
	{
		if (won) run.MyWins++; else run.TargetWins++;
		Send(c, ENUM_JSONPG_StoC_PetPVP_StageFinish, new { StageID = run.Stage, MyWinCount = run.MyWins, TargetWinCount = run.TargetWins, WinnerRoleDBID = won ? role.Id : run.Target.Id });
		if (run.MyWins < 2 && run.TargetWins < 2) { StartRound(c, role, run); return; }
		run.Done = true;
		if (run.MyWins >= 2 && run.Ranked) PVPWon(c, role, 1);
		Task.Delay(PetPVPEndMs).ContinueWith(_ => { lock (this) if (role.Run == run) { role.Run = null; Send(c, ENUM_JSONPG_StoC_ReturnLobby); } });
	}

	// A PVP fight's time limit: a role fight still on is lost, a pet fight still on goes to the opponent.
	void PVPTimeUp(Conn c, Role role, Run run)
	{
		if (run.PVPType != 1) { FinishDungeon(c, role, false); return; }
		run.TargetWins = Math.Max(run.TargetWins, 1);
		EndRound(c, role, run, false);
	}
}
