/// <summary>
/// UI_OkCancelBox 按鈕的字串編號 (其他呼叫處直接傳 50)
/// </summary>
public static class ShowLevel
{
	public const int Show_50 = 50;
}
