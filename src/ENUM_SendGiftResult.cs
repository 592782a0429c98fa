/// <summary>
/// Gift send outcomes: Null 0, Success 1, other results 2 to 8.
/// </summary>
public enum ENUM_SendGiftResult
{
	Null = 0,
	Success,
	DataError,
	FriendNotExist,
	FriendIDError ,
	HasSendInToday,
	OldGiftNotReceive,
	UpdateDBError,
	ApGiftCountEmpty
}
