/// <summary>
/// Five stage room kinds numbered 0 to 4, Null first and EndRoom last.
/// </summary>
public enum ENUM_DungeonStageType
{
	ENUM_DungeonStageType_Null,
	ENUM_DungeonStageType_NormalRoom,
	ENUM_DungeonStageType_StartRoom,
	ENUM_DungeonStageType_BossRoom,
	ENUM_DungeonStageType_EndRoom
}
