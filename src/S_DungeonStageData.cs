/*
 * Holds one stage's state, trigger settings and mobs. AddMobToStage sets bBoosStage once a boss is
 * added, and nothing here clears it; mobs added straight to MobDatas leave the flag as it was.
 */
using System.Collections.Generic;

/// <summary>
/// 副本中一個關卡(Stage)的狀態與怪物配置, 由 S_DungeonDeploy_Tmp 建立
/// </summary>
public class S_DungeonStageData
{
	public int StageID;
	public ENUM_DungeonStageState emState;
	public int PosGroupID;
	public int TriggerByKill;
	public int TriggerToGear;
	public int TriggerFromGear;
	public int RoadSignDegreesBegin;
	public int RoadSignDegreesEnd;
	public bool bBossDebutWarning;
	public bool bBoosStage;				// 關卡中有Boss
	public int MaxDestoryObjCount;

	public List<S_DungeonStageData_Mob> MobDatas = new List<S_DungeonStageData_Mob>();
	public List<int> NowMobGameObjID = new List<int>();	// 目前在場上的怪物
	public List<int> RegularMobIndexs = new List<int>();	// 已使用的固定站位

	public void AddMobToStage(S_DungeonStageData_Mob MobData)
	{
		MobDatas.Add(MobData);
		if (MobData.bBoss)
		{
			bBoosStage = true;
		}
	}
}
