/// <summary>
/// 按鈕音效的種類
/// </summary>
public enum SOUND_TYPE
{
	Button
}
