/// <summary>
/// Collision categories spaced 10000 apart, from FLOOR at 0 up to LARGEOBJECT at 30000.
/// </summary>
public enum DungeonCollisionType
{
	FLOOR = 0,
	SMALLOBJECT = 10000,
	MEDIUMOBJECT = 20000,
	LARGEOBJECT = 30000
}
