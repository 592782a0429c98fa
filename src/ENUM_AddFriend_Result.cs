/// <summary>
/// Add-friend results: Null 0, Success 1, then six other results numbered 2 to 7.
/// </summary>
public enum ENUM_AddFriend_Result
{
	Null,
	Success,
	MyNotExist,
	TargetNotExist,
	MyListFull,
	TargetListFull,
	HavsBeenFriend,
	NotInApplyList
}
