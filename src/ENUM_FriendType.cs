/// <summary>
/// Friend kinds: Null is 0, Game through Helper are 1 to 5, and Facebook is set to 10.
/// </summary>
public enum ENUM_FriendType
{
	Null,
	Game,
	Npc,
	MySelf,
	Apply,
	Helper,
	Facebook = 10
}
