/// <summary>
/// 大頭貼特效類型: Shark 震動 (參數為秒數), Color 變色 (參數為色名)
/// </summary>
public enum ENUM_DialogueEffect
{
	Null = 0,
	ImageIcon_Shark,
	ImageIcon_Color,
	Screen_Shark,
	Screen_Color
}
