/// <summary>
/// Friend list kinds numbered 0 to 5, with Max at 6 following them.
/// </summary>
public enum ENUM_FriendListType
{
	All,
	Game,
	ApplyToFriend,
	SocialFriend,
	PvpNpc,
	FriendForAssist,
	Max
}
