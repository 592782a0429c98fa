/// <summary>
/// UI fade styles numbered 1 to 6, with Null as 0.
/// </summary>
public enum ENUM_UIFadeType
{
	Null = 0,
	RightToLeft,
	LeftToRight,
	TopToBottom,
	BottomToTop,
	ScaleIn,
	ScaleOut
}
