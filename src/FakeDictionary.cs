/// <summary>
/// 不在樣版資料裡的固定編號
/// </summary>
public static class FakeDictionary
{
	public enum ENUM_StoryType
	{
		/// <summary>
		/// 故事清單中的遊戲劇情項目 (cUIStoryListSlot 以 -100 處理), 不是對話樣版
		/// </summary>
		Informations = -100
	}
}
