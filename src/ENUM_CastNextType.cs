/// <summary>
/// CastNextType values: Null is 0, then Shut, Hit, Kill and Finish as 1 to 4.
/// </summary>
public enum ENUM_CastNextType
{
	Null,
	Shut,
	Hit,
	Kill,
	Finish
}
