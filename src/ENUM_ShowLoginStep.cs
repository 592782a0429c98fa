/// <summary>
/// Login progress steps in order, BeginLogin 0 to GameServer_RoleDataFinish 10, with Max 11
/// counting them.
/// </summary>
public enum ENUM_ShowLoginStep
{
	BeginLogin = 0,
	Policy_Connect,
	Policy_Success,
	Policy_Version,
	Policy_WorldInfo,
	GameServer_Connect,
	GameServer_Success,
	GameServer_AccountInfo,
	GameServer_GameObjID,
	GameServer_RoleBaseData,
	GameServer_RoleDataFinish,
	Max
}
