/*
 * Runs a dungeon's waves of enemies, called stages here, from spawn data to clear-out. AddStageMob
 * groups each monster under a stage ID, creating that stage in the Ready state and copying its
 * trigger, road-sign and boss-warning settings from the deploy template. One of three drivers
 * (Update, Update_30PerStarge or Update_OneByOne) is polled to spawn Ready stages through
 * CreateStage and move them to Fighting, then Finished once no living, breakable monster remains.
 * All three judge progress from the game-object IDs that CreateStage_Mob and CreateMob_Boss store
 * in each stage's NowMobGameObjID. OnBossDead chains later boss phases by spawning the next phase
 * where the last one died.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonStage
{
	/// <summary>
	/// Stages keyed by StageID. Update and OpenNextStage treat keys as consecutive from 0, opening
	/// stage N+1 after stage N.
	/// </summary>
	private Dictionary<int, S_DungeonStageData> m_StageData = new Dictionary<int, S_DungeonStageData>();

	/// <summary>
	/// ID of the latest stage opened by Update or OpenNextStage; -1 means none has opened yet. The
	/// other two drivers never change it.
	/// </summary>
	private int m_NowStageID = -1;

	/// <summary>
	/// Number of living, breakable monsters across all stages, recounted each time a stage is
	/// created. It is the denominator of the life rate from MobClearCheck_AllStage.
	/// </summary>
	private int m_StageMobCount;

	private float m_StartTime;

	private float m_Timer;

	private bool m_bOpenBossRoom;

	private bool m_bActive = true;

	/// <summary>
	/// IDs of spawned destroyable objects from every stage, shared so that CreateStage_DestoryObj
	/// can cap how many are alive at once.
	/// </summary>
	private List<int> m_NowDestoryGameObjID = new List<int>();

	private const int DEFAULT_MOB_DBFID = 1;

	public DungeonStage()
	{
	}

	/// <summary>
	/// Returns to the pre-dungeon state: no stage open, no stage data and the driver active again.
	/// Stages must be added again through AddStageMob.
	/// </summary>
	public void Reset()
	{
		this.m_NowStageID = -1;
		this.m_StageMobCount = 0;
		this.m_StageData.Clear();
		this.m_NowDestoryGameObjID.Clear();
		this.m_StartTime = Time.time;
		this.m_Timer = Time.time;
		this.m_bOpenBossRoom = false;
		this.m_bActive = true;
	}

	/// <summary>
	/// Stops Update from doing anything. Update_30PerStarge and Update_OneByOne do not check this
	/// flag.
	/// </summary>
	public void SetFinish()
	{
		this.m_bActive = false;
	}

	public void SetStartTime(float StartTime)
	{
		this.m_StartTime = StartTime;
	}

	/// <summary>
	/// Spawns the next boss phase, if one exists, at the position of the boss that just died. The
	/// first mob in the stage with BossPhase one higher than the dead boss is used. For example, a
	/// phase-1 boss dying brings in the stage's phase-2 boss. The call returns early when the dead
	/// boss's sprite can no longer be found, because its position is needed.
	/// </summary>
	public void OnBossDead(int GameObjID, S_DungeonStageData StageData, S_DungeonStageData_Mob MobData)
	{
		GameObjectSprite gameObjectSpriteByID = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
		if (gameObjectSpriteByID == null)
		{
			return;
		}
		S_DungeonStageData_Mob s_DungeonStageData_Mob = null;
		int NextBossPhase = MobData.BossPhase + 1;
		int num = StageData.MobDatas.FindIndex((S_DungeonStageData_Mob r) => r.BossPhase.Equals(NextBossPhase));
		if (num != -1)
		{
			s_DungeonStageData_Mob = StageData.MobDatas[num];
		}
		if (s_DungeonStageData_Mob != null)
		{
			this.CreateMob_Boss(StageData, s_DungeonStageData_Mob, gameObjectSpriteByID.GetPosition());
		}
	}

	/// <summary>
	/// Searches every stage's spawned IDs in turn and returns the first stage that holds GameObjID,
	/// or null if none does.
	/// </summary>
	public S_DungeonStageData GetDungeonStageData(int GameObjID)
	{
		foreach (KeyValuePair<int, S_DungeonStageData> keyValuePair in this.m_StageData)
		{
			int num = keyValuePair.Value.NowMobGameObjID.FindIndex((int r) => r.Equals(GameObjID));
			if (num >= 0)
			{
				return keyValuePair.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// Registers one monster or destroyable object under a stage before that stage spawns. A bad
	/// GameObjID or deploy template only logs a warning, and the mob is still added. The first mob
	/// for a StageID creates that stage as Ready.
	/// </summary>
	public void AddStageMob(int DungeonDeployDBFID, int GameObjID, int MobDBFID, int StageID, bool bBoss)
	{
		if (GameObjID < 0)
		{
			Debug.LogWarning("AddStageMob:加入的Mob GameObjID不正確[" + GameObjID + "]");
		}
		S_DungeonDeploy_Tmp s_DungeonDeploy_Tmp = GameDataDB.DungeonDeployDB.GetData(DungeonDeployDBFID);
		if (s_DungeonDeploy_Tmp == null)
		{
			Debug.LogWarning("AddStageMob:加入的樣板 DungeonDeployDBFID不正確[" + DungeonDeployDBFID + "]");
		}
		// The deploy template's settings are copied only when the stage is first created, so later
		// calls with another DungeonDeployDBFID do not change them.
		if (!this.m_StageData.ContainsKey(StageID))
		{
			S_DungeonStageData s_DungeonStageData = new S_DungeonStageData();
			s_DungeonStageData.StageID = StageID;
			s_DungeonStageData.emState = ENUM_DungeonStageState.Ready;
			if (s_DungeonDeploy_Tmp != null)
			{
				s_DungeonStageData.PosGroupID = s_DungeonDeploy_Tmp.PosGroupID;
				s_DungeonStageData.TriggerByKill = s_DungeonDeploy_Tmp.TriggerByKill;
				s_DungeonStageData.TriggerToGear = s_DungeonDeploy_Tmp.TriggerToGear;
				s_DungeonStageData.TriggerFromGear = s_DungeonDeploy_Tmp.TriggerFromGear;
				s_DungeonStageData.RoadSignDegreesBegin = s_DungeonDeploy_Tmp.RoadSignDegreesBegin;
				s_DungeonStageData.RoadSignDegreesEnd = s_DungeonDeploy_Tmp.RoadSignDegreesEnd;
				s_DungeonStageData.bBossDebutWarning = (s_DungeonDeploy_Tmp.BossWarning == 1);
			}
			this.m_StageData.Add(StageID, s_DungeonStageData);
			Debug.Log("加入一個Stage:" + StageID);
		}
		if (bBoss)
		{
			Debug.Log(string.Concat(new object[]
			{
				"加入Boss:GameObjID[",
				GameObjID,
				"] MobDBFID[",
				MobDBFID,
				"] StageID[",
				StageID,
				"]"
			}));
		}
		string text = "NULL";
		S_Mob_Tmp s_Mob_Tmp = GameDataDB.MobDB.GetData(MobDBFID);
		// A missing mob template falls back to template 1. MobDBFID and iRoleTemplateID still keep
		// the requested ID. If the fallback is also missing, nothing is added, though the stage
		// itself may already have been created above.
		if (s_Mob_Tmp == null)
		{
			Debug.LogWarning("DungeonStage.AddMob:指定加入的Mob[" + MobDBFID + "]樣版不存在,採用預的Mob樣版");
			s_Mob_Tmp = GameDataDB.MobDB.GetData(1);
			if (s_Mob_Tmp == null)
			{
				Debug.LogWarning("DungeonStage.AddMob:預設的怪物樣版[" + 1 + "]不存在");
				return;
			}
		}
		if (s_Mob_Tmp.Name != null && s_Mob_Tmp.Name.Length > 0)
		{
			text = s_Mob_Tmp.Name;
		}
		S_DungeonStageData_Mob s_DungeonStageData_Mob = new S_DungeonStageData_Mob();
		s_DungeonStageData_Mob.GameObjID = GameObjID;
		s_DungeonStageData_Mob.MobDBFID = MobDBFID;
		s_DungeonStageData_Mob.bBoss = bBoss;
		if (bBoss)
		{
			if (s_DungeonDeploy_Tmp != null)
			{
				// Phase rules: a mob in BossDBFID is phase 1 and takes the template's debut
				// warning. A mob in Boss2ndDBFID is phase 2 and uses that setting for the death
				// camera instead. A boss in neither list keeps its default phase and still takes
				// the debut warning.
				bool flag = true;
				bool flag2 = true;
				if (s_DungeonDeploy_Tmp != null)
				{
					if (s_DungeonDeploy_Tmp.BossDBFID.FindIndex((int r) => r.Equals(MobDBFID)) != -1)
					{
						s_DungeonStageData_Mob.BossPhase = 1;
						flag2 = false;
					}
					else if (s_DungeonDeploy_Tmp.Boss2ndDBFID.FindIndex((int r) => r.Equals(MobDBFID)) != -1)
					{
						s_DungeonStageData_Mob.BossPhase = 2;
						flag = false;
					}
				}
				if (flag)
				{
					s_DungeonStageData_Mob.bBossWarning = (s_DungeonDeploy_Tmp.BossWarning == 1);
					s_DungeonStageData_Mob.bBossDeadCamera = false;
				}
				else if (flag2)
				{
					s_DungeonStageData_Mob.bBossWarning = false;
					s_DungeonStageData_Mob.bBossDeadCamera = (s_DungeonDeploy_Tmp.BossWarning == 1);
				}
				else
				{
					s_DungeonStageData_Mob.bBossWarning = false;
					s_DungeonStageData_Mob.bBossDeadCamera = false;
				}
			}
		}
		else if (s_DungeonDeploy_Tmp != null)
		{
			// Regular mobs get a fixed slot among the stage's regular positions. The slots already
			// taken are passed in, and each slot found is added to that list so the taken set
			// grows with every regular mob. A result of -1 leaves the mob on random placement.
			int regular_MobDBFIndex = s_DungeonDeploy_Tmp.GetRegular_MobDBFIndex(this.m_StageData[StageID].RegularMobIndexs, MobDBFID);
			if (regular_MobDBFIndex != -1)
			{
				s_DungeonStageData_Mob.Regular_MobPosIndex = regular_MobDBFIndex;
				this.m_StageData[StageID].RegularMobIndexs.Add(regular_MobDBFIndex);
			}
		}
		s_DungeonStageData_Mob.bDestoryObj = (s_Mob_Tmp.emType == ENUM_MobType.DestoryObj);
		s_DungeonStageData_Mob.bUnbreakableObj = (s_Mob_Tmp.emType == ENUM_MobType.Unbreakable);
		s_DungeonStageData_Mob.Dir = Vector3.forward;
		s_DungeonStageData_Mob.Pos = Vector3.zero;
		s_DungeonStageData_Mob.MobGraph = new S_PlayerGraph();
		s_DungeonStageData_Mob.MobGraph.emGameObjType = ENUM_ObjectType.Mob;
		s_DungeonStageData_Mob.MobGraph.iRoleTemplateID = MobDBFID;
		s_DungeonStageData_Mob.MobGraph.strRoleName = text;
		s_DungeonStageData_Mob.MobGraph.bBossObj = s_DungeonStageData_Mob.bBoss;
		s_DungeonStageData_Mob.MobGraph.bDestoryObj = s_DungeonStageData_Mob.bDestoryObj;
		s_DungeonStageData_Mob.MobGraph.bUnbreakableObj = s_DungeonStageData_Mob.bUnbreakableObj;
		this.m_StageData[StageID].AddMobToStage(s_DungeonStageData_Mob);
		// The stage's cap on destroyable objects is set once, from the first destroyable mob
		// added. It comes from the template's ObjectCount.
		if (s_DungeonStageData_Mob.bDestoryObj && this.m_StageData[StageID].MaxDestoryObjCount == 0)
		{
			if (s_DungeonDeploy_Tmp != null)
			{
				this.m_StageData[StageID].MaxDestoryObjCount = s_DungeonDeploy_Tmp.ObjectCount;
			}
			else
			{
				Debug.LogWarning("AddStageMob:本關卡有加入可破壞物件,但是指定的佈置設定資料DungeonDeployDBFID[" + DungeonDeployDBFID + "]無法取得樣版");
			}
		}
	}

	/// <summary>
	/// Main sequential driver. It opens stage 0 first, then opens the next stage either when its
	/// gear trigger is on or when the life rate falls below 0.3. After that it marks cleared stages
	/// Finished and fires their gear triggers.
	/// </summary>
	public void Update()
	{
		if (!this.m_bActive)
		{
			return;
		}
		if (this.m_NowStageID == -1)
		{
			// This looks up key 0 directly, so stage 0 must exist whenever any stage does.
			if (this.m_StageData.Count > 0 && this.m_StageData[0].emState == ENUM_DungeonStageState.Ready)
			{
				this.CreateStage(this.m_StageData[0]);
				this.m_StageData[0].emState = ENUM_DungeonStageState.Fighting;
				this.m_NowStageID = 0;
				if (this.m_StageData[0].RoadSignDegreesBegin != 0)
				{
					UI_DungeonState.Instance.SetRoadSignIconDegrees(this.m_StageData[0].RoadSignDegreesBegin);
				}
			}
			return;
		}
		// Life rate is living, breakable monsters over m_StageMobCount. For example, 2 alive out
		// of a baseline of 10 gives 0.2, which opens the next stage. A baseline of 0 gives 1, so
		// nothing opens.
		float num = 0f;
		int num2 = this.MobClearCheck_AllStage(ref num);
		int num3 = this.m_NowStageID + 1;
		// A next stage with TriggerFromGear set waits only for that gear trigger, whatever the
		// life rate is.
		if (num3 < this.m_StageData.Count && this.m_StageData[num3].TriggerFromGear > 0)
		{
			M_TriggerController trigger = Project1App.instance.DungeonSystem.GetTrigger(ENUM_TriggerType.TriggerFromGear, this.m_StageData[num3].TriggerFromGear);
			if (trigger != null && trigger.GetOn())
			{
				this.OpenNextStage();
			}
		}
		else if ((double)num < 0.3)
		{
			this.OpenNextStage();
		}
		// A stage finishes when none of its spawned IDs is a living, breakable object. Unbreakable
		// objects never hold a stage open.
		foreach (S_DungeonStageData s_DungeonStageData in this.m_StageData.Values)
		{
			if (s_DungeonStageData.emState == ENUM_DungeonStageState.Fighting && this.MobClearCheck_PerStage(s_DungeonStageData.NowMobGameObjID, ref num))
			{
				s_DungeonStageData.emState = ENUM_DungeonStageState.Finished;
			}
		}
		foreach (S_DungeonStageData s_DungeonStageData2 in this.m_StageData.Values)
		{
			if (s_DungeonStageData2.emState == ENUM_DungeonStageState.Finished)
			{
				// TriggerByKill 1 turns the gear trigger on as soon as this stage finishes.
				// TriggerByKill 2 waits until no stage with an ID up to this one is still
				// Fighting. Setting TriggerByKill to 0 stops it firing again. If the trigger is
				// not found, it is retried on every later Update.
				if (s_DungeonStageData2.TriggerByKill > 0 && s_DungeonStageData2.TriggerToGear > 0)
				{
					if (s_DungeonStageData2.TriggerByKill == 1)
					{
						M_TriggerController trigger2 = Project1App.instance.DungeonSystem.GetTrigger(ENUM_TriggerType.TriggerToGear, s_DungeonStageData2.TriggerToGear);
						if (trigger2 != null)
						{
							trigger2.SetOn(true);
							s_DungeonStageData2.TriggerByKill = 0;
						}
						if (s_DungeonStageData2.RoadSignDegreesEnd != 0)
						{
							UI_DungeonState.Instance.SetRoadSignIconDegrees(s_DungeonStageData2.RoadSignDegreesEnd);
						}
					}
					else if (s_DungeonStageData2.TriggerByKill == 2)
					{
						bool flag = true;
						foreach (S_DungeonStageData s_DungeonStageData3 in this.m_StageData.Values)
						{
							// The break assumes the stages come in ascending StageID order, so
							// every stage at or below this one has been checked first.
							if (s_DungeonStageData3.StageID > s_DungeonStageData2.StageID)
							{
								break;
							}
							if (s_DungeonStageData3.emState == ENUM_DungeonStageState.Fighting)
							{
								flag = false;
							}
						}
						if (flag)
						{
							M_TriggerController trigger3 = Project1App.instance.DungeonSystem.GetTrigger(ENUM_TriggerType.TriggerToGear, s_DungeonStageData2.TriggerToGear);
							if (trigger3 != null)
							{
								trigger3.SetOn(true);
								s_DungeonStageData2.TriggerByKill = 0;
							}
							if (s_DungeonStageData2.RoadSignDegreesEnd != 0)
							{
								UI_DungeonState.Instance.SetRoadSignIconDegrees(s_DungeonStageData2.RoadSignDegreesEnd);
							}
						}
					}
					else
					{
						Debug.LogWarning("未定義此類型的處理 TriggerByKill:" + s_DungeonStageData2.TriggerByKill);
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens stage m_NowStageID + 1 if it is still Ready. A boss stage with a debut warning waits
	/// while PlayWarning returns true, and a later call retries it. Any other stage resets the
	/// warning first.
	/// </summary>
	public void OpenNextStage()
	{
		float num = 0f;
		int mobCount = this.MobClearCheck_AllStage(ref num);
		int num2 = this.m_NowStageID + 1;
		if (this.m_StageData.ContainsKey(num2))
		{
			S_DungeonStageData s_DungeonStageData = this.m_StageData[num2];
			if (s_DungeonStageData.emState == ENUM_DungeonStageState.Ready)
			{
				if (s_DungeonStageData.bBoosStage && s_DungeonStageData.bBossDebutWarning)
				{
					if (Project1App.instance.DungeonSystem.PlayWarning())
					{
						return;
					}
				}
				else
				{
					Project1App.instance.DungeonSystem.ResetWarning();
				}
				Debug.Log(string.Concat(new object[]
				{
					"Now LifeMobCount[",
					mobCount,
					"] LifeRate[",
					num,
					"] Need To Create New Stage"
				}));
				this.CreateStage(s_DungeonStageData);
				s_DungeonStageData.emState = ENUM_DungeonStageState.Fighting;
				this.m_NowStageID = num2;
			}
		}
	}

	/// <summary>
	/// Overlapping driver. Any Fighting stage whose own life rate drops below 0.3 opens the stage
	/// after it. At most one stage is opened per call because of the break. Stage 0 is opened only
	/// when no stage was Fighting.
	/// </summary>
	public void Update_30PerStarge()
	{
		bool flag = true;
		foreach (S_DungeonStageData s_DungeonStageData in this.m_StageData.Values)
		{
			int num = -1;
			if (s_DungeonStageData.emState == ENUM_DungeonStageState.Fighting)
			{
				flag = false;
				float num2 = 0f;
				if (this.MobClearCheck_PerStage(s_DungeonStageData.NowMobGameObjID, ref num2))
				{
					s_DungeonStageData.emState = ENUM_DungeonStageState.Finished;
				}
				num = -1;
				// This rate is per stage: living, breakable objects over all IDs spawned in that
				// stage. For example, 1 of 4 gives 0.25, which targets the next StageID.
				if ((double)num2 < 0.3)
				{
					num = s_DungeonStageData.StageID + 1;
				}
			}
			if (num > -1 && !this.m_StageData.ContainsKey(num))
			{
				Debug.LogWarning("打算開啟的Stage[" + num + "]不存在");
			}
			if (num > -1 && this.m_StageData.ContainsKey(num))
			{
				S_DungeonStageData s_DungeonStageData2 = this.m_StageData[num];
				if (s_DungeonStageData2.emState == ENUM_DungeonStageState.Ready)
				{
					if (s_DungeonStageData2.bBoosStage && s_DungeonStageData2.bBossDebutWarning)
					{
						// Unlike the other drivers, this path creates the boss stage even while
						// the warning plays.
						Project1App.instance.DungeonSystem.PlayWarning();
					}
					this.CreateStage(s_DungeonStageData2);
					s_DungeonStageData2.emState = ENUM_DungeonStageState.Fighting;
					break;
				}
			}
		}
		if (flag && this.m_StageData.Count > 0 && this.m_StageData[0].emState == ENUM_DungeonStageState.Ready)
		{
			this.CreateStage(this.m_StageData[0]);
			this.m_StageData[0].emState = ENUM_DungeonStageState.Fighting;
		}
	}

	/// <summary>
	/// Strict one-at-a-time driver. It walks the stages in order, skipping Finished ones. It stops
	/// at the first Fighting stage, marking it Finished once cleared, or opens the first Ready
	/// stage. A later call then moves on.
	/// </summary>
	public void Update_OneByOne()
	{
		foreach (S_DungeonStageData s_DungeonStageData in this.m_StageData.Values)
		{
			if (s_DungeonStageData.emState == ENUM_DungeonStageState.Fighting)
			{
				float num = 0f;
				if (this.MobClearCheck_PerStage(s_DungeonStageData.NowMobGameObjID, ref num))
				{
					s_DungeonStageData.emState = ENUM_DungeonStageState.Finished;
				}
				break;
			}
			if (s_DungeonStageData.emState == ENUM_DungeonStageState.Ready)
			{
				if (s_DungeonStageData.bBoosStage && s_DungeonStageData.bBossDebutWarning)
				{
					if (Project1App.instance.DungeonSystem.PlayWarning())
					{
						break;
					}
				}
				this.CreateStage(s_DungeonStageData);
				s_DungeonStageData.emState = ENUM_DungeonStageState.Fighting;
				break;
			}
		}
	}

	/// <summary>
	/// Spawns a stage's mobs and destroyables, then resets m_StageMobCount to all living, breakable
	/// monsters. Later life rates in Update are therefore measured against this new baseline.
	/// </summary>
	private void CreateStage(S_DungeonStageData StageData)
	{
		Debug.Log("CreateStage ID[" + StageData.StageID + "]");
		this.CreateStage_Mob(StageData);
		this.CreateStage_DestoryObj(StageData);
		float num = 0f;
		this.m_StageMobCount = this.MobClearCheck_AllStage(ref num);
		if (StageData.RoadSignDegreesBegin != 0)
		{
			UI_DungeonState.Instance.SetRoadSignIconDegrees(StageData.RoadSignDegreesBegin);
		}
	}

	private void CreateStage_Mob(S_DungeonStageData StageData)
	{
		// Non-boss mobs face the main player's position, or the origin when there is no main
		// player.
		GameObjectSystem gameObjSystem = Project1App.instance.GameObjSystem;
		Vector3 v = Vector3.zero;
		PlayerSprite mainPlayerGameObjectSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
		if (mainPlayerGameObjectSprite != null)
		{
			v = mainPlayerGameObjectSprite.GetPosition();
		}
		DungeonSystem_DeployPosHandler dungeonSystem_DeployPosHandler = new DungeonSystem_DeployPosHandler();
		// Random positions are requested for as many slots as the stage has mob entries. Fixed
		// regular positions use 5 slots and are only set up when some regular mob claimed an
		// index.
		dungeonSystem_DeployPosHandler.CreateDeployPos("MobPos", StageData.MobDatas.Count, "CreateStage_Mob", StageData.PosGroupID, true);
		DungeonSystem_DeployPosHandler dungeonSystem_DeployPosHandler2 = new DungeonSystem_DeployPosHandler();
		if (StageData.RegularMobIndexs.Count > 0)
		{
			dungeonSystem_DeployPosHandler2.CreateDeployPos("Regular_MobPos", 5, "CreateStage_Regular_Mob", StageData.PosGroupID, false);
		}
		foreach (S_DungeonStageData_Mob s_DungeonStageData_Mob in StageData.MobDatas)
		{
			if (!s_DungeonStageData_Mob.bDestoryObj)
			{
				Vector3 vector = Vector3.zero;
				Vector3 forward = Vector3.forward;
				Vector3 vector2 = Vector3.zero;
				if (!s_DungeonStageData_Mob.bBoss)
				{
					if (s_DungeonStageData_Mob.Regular_MobPosIndex < 0)
					{
						vector = dungeonSystem_DeployPosHandler.GetDeployPos();
					}
					else
					{
						vector = dungeonSystem_DeployPosHandler2.GetDeployPosByIndex(s_DungeonStageData_Mob.Regular_MobPosIndex);
					}
					// Each non-boss position is shifted by 0.3 to 0.8 units on x and z.
					vector.x += UnityEngine.Random.Range(0.3f, 0.8f);
					vector.z += UnityEngine.Random.Range(0.3f, 0.8f);
					forward = v - vector;
					forward.y = v.y;
				}
				else
				{
					// Only phase-1 bosses spawn with the stage. Later phases are spawned by
					// OnBossDead through CreateMob_Boss.
					if (s_DungeonStageData_Mob.BossPhase != 1)
					{
						continue;
					}
					Project1App.instance.DungeonSystem.GetBossDeployPosAndDir(ref vector, ref forward, ref vector2, StageData.PosGroupID);
				}
				// A random fraction from 0 to 0.999, in steps of 0.001, is passed when the object
				// is created.
				float num = (float)UnityEngine.Random.Range(0, 1000) / 1000f;
				GameObjectSprite gameObjectSprite = gameObjSystem.AddNewGameObjectData(s_DungeonStageData_Mob.GameObjID, s_DungeonStageData_Mob.MobGraph, vector, forward, num);
				if (gameObjectSprite == null)
				{
					Debug.LogError("CreateStage時無法順利產生Mob[" + s_DungeonStageData_Mob.MobGraph.strRoleName + "]");
				}
				else
				{
					// The ID kept here is the one the clear checks and GetDungeonStageData search,
					// so a failed spawn never counts toward a stage's progress.
					StageData.NowMobGameObjID.Add(gameObjectSprite.GetGameObjID());
					gameObjectSprite.SetDeployPos(vector);
					gameObjectSprite.SetDeployEulerAngles(vector2);
					if (s_DungeonStageData_Mob.bBoss)
					{
						if (s_DungeonStageData_Mob.bBossWarning)
						{
							Project1App.instance.DungeonSystem.StartBossCamera(gameObjectSprite, StageData.PosGroupID);
						}
						UI_DungeonState.Instance.SetBossGameObjID(s_DungeonStageData_Mob.GameObjID);
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns one boss outside CreateStage. Phase 1 appears at the standard boss position. Later
	/// phases appear at PreBossPos, but their deploy position is still the standard boss position.
	/// Destroyable and non-boss entries are ignored.
	/// </summary>
	public void CreateMob_Boss(S_DungeonStageData StageData, S_DungeonStageData_Mob MobData, Vector3 PreBossPos)
	{
		GameObjectSystem gameObjSystem = Project1App.instance.GameObjSystem;
		if (MobData.bDestoryObj)
		{
			return;
		}
		if (!MobData.bBoss)
		{
			return;
		}
		Vector3 vector = Vector3.zero;
		Vector3 v = Vector3.zero;
		Vector3 forward = Vector3.forward;
		Vector3 vector2 = Vector3.zero;
		Project1App.instance.DungeonSystem.GetBossDeployPosAndDir(ref vector, ref forward, ref vector2, StageData.PosGroupID);
		v = vector;
		if (MobData.BossPhase > 1)
		{
			v = PreBossPos;
		}
		float num = (float)UnityEngine.Random.Range(0, 1000) / 1000f;
		GameObjectSprite gameObjectSprite = gameObjSystem.AddNewGameObjectData(MobData.GameObjID, MobData.MobGraph, v, forward, num);
		if (gameObjectSprite == null)
		{
			Debug.LogError("CreateStage時無法順利產生Mob[" + MobData.MobGraph.strRoleName + "]");
		}
		else
		{
			StageData.NowMobGameObjID.Add(gameObjectSprite.GetGameObjID());
			gameObjectSprite.SetDeployPos(vector);
			gameObjectSprite.SetDeployEulerAngles(vector2);
			if (MobData.bBoss)
			{
				if (MobData.bBossWarning)
				{
					Project1App.instance.DungeonSystem.StartBossCamera(gameObjectSprite, StageData.PosGroupID);
				}
				UI_DungeonState.Instance.SetBossGameObjID(MobData.GameObjID);
			}
		}
	}

	/// <summary>
	/// Tops destroyable objects up to the stage's cap, counting live ones left from earlier stages.
	/// For example, a cap of 5 with 3 still standing spawns at most 2. Entries beyond that number
	/// are skipped.
	/// </summary>
	private void CreateStage_DestoryObj(S_DungeonStageData StageData)
	{
		GameObjectSystem gameObjSystem = Project1App.instance.GameObjSystem;
		Vector3 v = Vector3.zero;
		PlayerSprite mainPlayerGameObjectSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
		if (mainPlayerGameObjectSprite != null)
		{
			v = mainPlayerGameObjectSprite.GetPosition();
		}
		if (StageData.MaxDestoryObjCount == 0)
		{
			Debug.LogWarning("CreateStage_DestoryObj:本關卡有可破壞數件產生,但是沒有指定最高可破壞物件存在數量,所以無法產生,可能是改完佈怪表後沒有下reload");
			return;
		}
		// Dead or missing IDs stay in the list but are not counted as live.
		int num = this.DestoryObjClearCheck(this.m_NowDestoryGameObjID);
		int num2 = StageData.MaxDestoryObjCount - num;
		if (num2 <= 0)
		{
			return;
		}
		DungeonSystem_DeployPosHandler dungeonSystem_DeployPosHandler = new DungeonSystem_DeployPosHandler();
		dungeonSystem_DeployPosHandler.CreateDeployPos("DestoryObjPos", num2, "CreateStage_DestoryObj", StageData.PosGroupID, true);
		int num3 = 0;
		foreach (S_DungeonStageData_Mob s_DungeonStageData_Mob in StageData.MobDatas)
		{
			if (s_DungeonStageData_Mob.bDestoryObj)
			{
				Vector3 vector = Vector3.zero;
				Vector3 forward = Vector3.forward;
				vector = dungeonSystem_DeployPosHandler.GetDeployPos();
				vector.x += UnityEngine.Random.Range(0.3f, 0.8f);
				vector.z += UnityEngine.Random.Range(0.3f, 0.8f);
				GameObjectSprite gameObjectSprite = gameObjSystem.AddNewGameObjectData(s_DungeonStageData_Mob.GameObjID, s_DungeonStageData_Mob.MobGraph, vector, forward, 0f);
				if (gameObjectSprite == null)
				{
					Debug.LogError("CreateStage時無法順利產生可破壞物件[" + s_DungeonStageData_Mob.MobGraph.strRoleName + "]");
				}
				else
				{
					num3++;
					this.m_NowDestoryGameObjID.Add(gameObjectSprite.GetGameObjID());
				}
				// Only successful spawns count toward the limit, so a failed spawn lets a later
				// entry take its place.
				if (num3 >= num2)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns true when no ID in the list is a living, breakable object, including when the list
	/// is empty. LifeRate is set to the living share of all listed IDs, or to 0 for an empty list.
	/// </summary>
	private bool MobClearCheck_PerStage(List<int> NowMobGameObjID, ref float LifeRate)
	{
		float num = 0f;
		foreach (int iD in NowMobGameObjID)
		{
			GameObjectSprite gameObjectSpriteByID = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(iD);
			if (gameObjectSpriteByID != null && !gameObjectSpriteByID.IsDead())
			{
				if (!gameObjectSpriteByID.GetPlayerGraph().bUnbreakableObj)
				{
					num += 1f;
				}
			}
		}
		LifeRate = 0f;
		float num2 = (float)NowMobGameObjID.Count;
		if (num2 > 0f)
		{
			LifeRate = num / num2;
		}
		return (double)num <= 0.0;
	}

	/// <summary>
	/// Counts living, breakable objects across every stage and returns that count. LifeRate is the
	/// count over m_StageMobCount, or 1 when that baseline is 0.
	/// </summary>
	private int MobClearCheck_AllStage(ref float LifeRate)
	{
		float num = 0f;
		foreach (S_DungeonStageData s_DungeonStageData in this.m_StageData.Values)
		{
			if (s_DungeonStageData.NowMobGameObjID.Count != 0)
			{
				foreach (int iD in s_DungeonStageData.NowMobGameObjID)
				{
					GameObjectSprite gameObjectSpriteByID = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(iD);
					if (gameObjectSpriteByID != null && !gameObjectSpriteByID.IsDead())
					{
						if (!gameObjectSpriteByID.GetPlayerGraph().bUnbreakableObj)
						{
							num += 1f;
						}
					}
				}
			}
		}
		LifeRate = 0f;
		float num2 = (float)this.m_StageMobCount;
		if (num2 > 0f)
		{
			LifeRate = num / num2;
		}
		else
		{
			LifeRate = 1f;
		}
		return (int)num;
	}

	/// <summary>
	/// Counts the listed IDs whose sprite still exists and is not dead.
	/// </summary>
	private int DestoryObjClearCheck(List<int> NowDestoryGameObjID)
	{
		int num = 0;
		foreach (int iD in NowDestoryGameObjID)
		{
			GameObjectSprite gameObjectSpriteByID = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(iD);
			if (gameObjectSpriteByID != null && !gameObjectSpriteByID.IsDead())
			{
				num++;
			}
		}
		return num;
	}
}
