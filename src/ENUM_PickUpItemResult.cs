/// <summary>
/// Pick-up results: Null 0, Success 1, two others, Max 4.
/// </summary>
public enum ENUM_PickUpItemResult
{
	ENUM_PickUpItemResult_Null = 0,
	ENUM_PickUpItemResult_Success,
	ENUM_PickUpItemResult_ItemNotExist,
	ENUM_PickUpItemResult_ItemTooFar,
	ENUM_PickUpItemResult_Max
}
