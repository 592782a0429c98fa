/// <summary>
/// UI effect kinds: Text 0, Sprite 1, Max 2 counting them.
/// </summary>
public enum ENUM_UIEFFECT
{
	Text = 0,
	Sprite,
	Max
}
