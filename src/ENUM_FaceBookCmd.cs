/// <summary>
/// Facebook 指令, 完成時以 FBFunctionFinish 回報
/// </summary>
public enum ENUM_FaceBookCmd
{
	Init = 0,
	Login,
	GetPlayerInfo,
	GetPlayerPicture,
	GetFriendList,
	GetFriendPicture,
	GetAppInstalledFriend,
	AppRequest
}
