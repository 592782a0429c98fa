/// <summary>
/// Dungeon start outcomes, numbered implicitly by order from Null 0 and Success 1. The results from
/// GetRoleErr 2 to GetDungeonError 10 follow, and Max 11 sits past the last.
/// </summary>
public enum ENUM_StartDungeonResult
{
	ENUM_StartDungeonResult_Null = 0,
	ENUM_StartDungeonResult_Success,
	ENUM_StartDungeonResult_GetRoleErr,
	ENUM_StartDungeonResult_NotInParty,
	ENUM_StartDungeonResult_PartyNotExist,
	ENUM_StartDungeonResult_NotLeader,
	ENUM_StartDungeonResult_InvalidDungeon,
	ENUM_StartDungeonResult_RoleInOtherRoom,
	ENUM_StartDungeonResult_DungeonFull,
	ENUM_StartDungeonResult_RoleFull,
	ENUM_StartDungeonResult_GetDungeonError,
	ENUM_StartDungeonResult_Max
}
