/*
 * Plain placement data for one mob or object, with no behaviour of its own; unless set, it sits at
 * the world origin facing +Z.
 */
using UnityEngine;

/// <summary>
/// 關卡中一隻怪物(或可破壞物件)的配置資料
/// </summary>
public class S_DungeonStageData_Mob
{
	public int GameObjID;
	public int MobDBFID;
	public bool bBoss;
	public int BossPhase;				// 0 非分階段Boss, 1 第一階段, 2 第二階段
	public bool bBossWarning;
	public bool bBossDeadCamera;
	public bool bDestoryObj;
	public bool bUnbreakableObj;
	public int Regular_MobPosIndex = -1;	// 固定站位的索引, -1 未指定
	public Vector3 Pos = Vector3.zero;
	public Vector3 Dir = Vector3.forward;
	public S_PlayerGraph MobGraph;
}
