// Part of the stand-in for the game's chat server (GameServer.cs): what reaches a friend's own chat connection, and the
// friends' pets a role has taken into its dungeons as helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using static PacketID;

public partial class GameServer
{
	// By role: the friends whose pet it has taken as a helper (SetUseFriendPet); a pet helps each friend once.
	readonly Dictionary<Role, HashSet<string>> m_PetsUsed = new Dictionary<Role, HashSet<string>>();

	HashSet<string> PetsUsed(Role role)
	{
		HashSet<string> used;
		if (!m_PetsUsed.TryGetValue(role, out used)) m_PetsUsed[role] = used = new HashSet<string>();
		return used;
	}

	// The pet a role has set for PVP (SetPVPPetPos) is the one it lends as a helper.
	static bool HasPVPPet(Role role) { return role != null && role.Pets.ContainsKey(role.PVPPetPos); }

	// Sends to each chat connection the role is signed in on (none while it is offline: it reads the lists when it signs in).
	void ToChat(Role role, Action<Conn> send)
	{
		foreach (Conn x in ChatConns().Where(x => x.Role == role)) send(x);
	}
}
