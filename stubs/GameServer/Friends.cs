// Part of the stand-in for the game's chat server (GameServer.cs): what reaches a friend's own chat connection.
using System;
using System.Linq;
using static PacketID;

public partial class GameServer
{
	// Sends to each chat connection the role is signed in on (none while it is offline: it reads the lists when it signs in).
	void ToChat(Role role, Action<Conn> send)
	{
		foreach (Conn x in ChatConns().Where(x => x.Role == role)) send(x);
	}
}
