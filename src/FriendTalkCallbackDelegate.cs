/// <summary>
/// 对话回调函数
/// </summary>
/// <param name="strTalk">对话数据</param>
public delegate void FriendTalkCallbackDelegate(string strTalk);
