/// <summary>
/// Friend-request results: Null 0, Success 1, then eight other results numbered 2 to 9.
/// </summary>
public enum ENUM_ApplyFriend_Result
{
	Null,
	Success,
	MyNotExist,
	TargetNotExist,
	MyListFull,
	TargetListFull,
	TargetApplyListFull,
	AlreadyInApplyList,
	HavsBeenFriend,
	TargetIsSelf
}
