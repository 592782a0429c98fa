// Part of the stand-in for the game's game server: a story dungeon's rewards (the killed mobs' money and exp, Mob.txt), the hero's
// level and exp (LevelUp.txt), the reward level's upgrade, and the requests of the dungeon's revive screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static PacketID;

public partial class GameServer
{
	readonly Dictionary<int, int> m_MobOf = new Dictionary<int, int>();   // a deployed mob's GameObjID -> its Mob.txt GUID

	void RegisterDungeon()
	{
	}
}
