/*
 * Represents a game character on the client: GameObjectSprite owns a set of helper objects (model,
 * controller, arrival animation, hit-back, fear, effects, reference points, HUD, summons, buffs,
 * delayed animation, nav agent) and forwards most calls to them. A sprite built from create
 * parameters starts in BORN. Each Update counts down a delay, then calls CreateInstance to build
 * the model and switch to NORMAL. NORMAL frames drive the helpers, and SetDead starts a DEAD timer
 * that the subclasses turn into CAN_CLEAR after five seconds. A second constructor wraps an
 * existing GameObject, wires its controller components directly and starts in NORMAL.
 * MonsterSprite and PetSprite supply the prefab path and death timing, and monsters also play
 * spawn and death effects and sounds.
 */
using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// Lifecycle stage read by the switch in GameObjectSprite.Update; only BORN, NORMAL and DEAD get
/// per-frame work there, while CAN_CLEAR and NONE get none.
/// </summary>
public enum GameObjectState
{
	BORN = 0,	// 出生中
	NORMAL,		// 正常
	DEAD,		// 死亡状態
	CAN_CLEAR,	// 可清除的死亡狀態
	NONE = -1
};


/// <summary>
/// 遊戲中角色物件
/// </summary>
public class GameObjectSprite
{
	/// <summary>
	/// Stays -1 until SetMagicObjID assigns a value; GetMagicObjID returns it unchanged.
	/// </summary>
	private int m_MagicObjID = -1;			// 若是咒術角色,就指定咒術物編號
	/// <summary>
	/// Holds the ID, born position and direction, main-player flag and PlayerGraph; many methods
	/// branch on PlayerGraph.emGameObjType from here to treat players differently from other types.
	/// </summary>
	protected ClientGameObjData m_ClientGameObjData;
	/// <summary>
	/// BORN has value 0, so a sprite made with the parameter constructor is already in BORN before
	/// Generate is called; the shown code changes it only through ChangeState.
	/// </summary>
	public GameObjectState CurrentGameObjectState { get; protected set; }
	/// <summary>
	/// Seconds left before CreateInstance runs; Update subtracts Time.deltaTime from it while in
	/// BORN.
	/// </summary>
	protected float m_CreateDealyTimer;
	protected string m_GameObjectName = string.Empty;		// 物件名稱
	/// <summary>
	/// Handed to the model when CreateGameSprite builds it; the GameObject constructor picks
	/// PlayerGenerator or MonsterGenerator by object type.
	/// </summary>
	protected IResourceCenerator m_ModelGenerator;		// 產生模型器

	/// <summary>
	/// When false, AddSpriteEffect does nothing and SetPlayerAvatar hides the model again after an
	/// avatar change.
	/// </summary>
	protected bool m_bVisible = true;							// 角色是否要顯示

	// 角色移動速度
	protected float m_fMoveSpeed;

	// 擺放位置
	protected Vector3 m_DeployPos;
	// 擺放方向
	protected Vector3 m_DeployEulerAngles;

	// 死亡狀態用
	// 死亡更新用時間
	protected float m_Dead_UpdateTime;

	// 角色的位置是否使用G值
	protected static float m_FloorPosY = 0;				// 沒有使用G值時,指定的地板位置

	// 播放動畫時鎖定移動用
	private bool m_bCannotMoveWhenPlayAnim;
	/// <summary>
	/// Name of the clip that holds the movement lock; Update_LockMoveByAnim releases the lock once
	/// the controller stops playing it.
	/// </summary>
	private string m_strLockMoveAnim = string.Empty;

	/// <summary>
	/// GameObjectSprite建構子
	/// </summary>
	/// <param name="CreateParam"></param>
	public GameObjectSprite(GameObjectSprite_CreateParam CreateParam)
	{
		// 初始化各項功能
		m_BuffFunc.Reset();
		// Field initializers have already built every helper before this body runs, so m_BuffFunc
		// exists when Reset is called above; model creation waits for CreateInstance after the
		// delay timer.
		m_GameObjectName = CreateParam.GameObjectName;
		m_ModelGenerator = CreateParam.ModelGenerator;
		m_CreateDealyTimer = CreateParam.DelayCreateTimer;

		m_ClientGameObjData = new ClientGameObjData();
		m_ClientGameObjData.iGameObjID = CreateParam.GameObjID;
		m_ClientGameObjData.BornPosition = CreateParam.Position;
		m_ClientGameObjData.BornDirection = CreateParam.Direction;
		m_ClientGameObjData.isMainPlayer = CreateParam.IsMainPlayer;
		m_ClientGameObjData.PlayerGraph = CreateParam.PlayerGraph;
	}

	// 建立用GameObject建構子
	public GameObjectSprite(int GameObjID, GameObject TargetGameObject, S_PlayerGraph pPlayerGraph)
	{
		// 初始化各項功能
		m_Model.Init(this);

		// Wraps an existing GameObject instead of loading a prefab, so this path skips BORN and
		// the delay timer.
		m_Model.SetGameObject_ForUT(TargetGameObject);

		m_ClientGameObjData = new ClientGameObjData();
		m_ClientGameObjData.iGameObjID = GameObjID;
		m_ClientGameObjData.PlayerGraph = pPlayerGraph;
		m_BuffFunc.Reset();
		// Only Player and Mob get a generator here; any other type leaves m_ModelGenerator
		// unassigned.
		ENUM_ObjectType emObjectType = pPlayerGraph.emGameObjType;

		if (emObjectType == ENUM_ObjectType.Player)
		{
			m_ModelGenerator = new PlayerGenerator();
		}
		else if (emObjectType == ENUM_ObjectType.Mob)
		{
			m_ModelGenerator = new MonsterGenerator();
		}
		// Set before the component lookups because the positioning methods return early unless the
		// state is NORMAL.
		ChangeState(GameObjectState.NORMAL);

		// 鎖定3d模型
		if (emObjectType == ENUM_ObjectType.Player)
		{
			// 找出3d模型
			GameObject ActiveGameObject = null;
			// GetComponentsInChildren also returns the root's own Transform, so the first object
			// in that list whose name contains "motion" becomes the 3D model.
			Transform[] pChild = TargetGameObject.transform.GetComponentsInChildren<Transform>();
			foreach (var each in pChild)
			{
				if (each.name.IndexOf("motion") >= 0)
				{
					ActiveGameObject = each.gameObject;
					break;
				}
			}
			// This and each later missing-component check logs and returns, which leaves the
			// controller unbound and skips the nav agent, effect setup and InitFuncs.
			if (ActiveGameObject == null)
			{
				UnityEngine.Debug.LogWarning("無法取得3D成像模型motion");
				return;
			}

			m_Model.SetCharacter3dModel_ForUT(ActiveGameObject);
		}

		// 取得M_Controller元件
		M_Controller pMController = null;

		if (emObjectType == ENUM_ObjectType.Player)
		{
			// Players use M_PlayerController and every other type M_CharacterController; the
			// animation component chosen below follows the same split.
			pMController = TargetGameObject.GetComponent<M_PlayerController>();
		}
		else
		{
			pMController = TargetGameObject.GetComponent<M_CharacterController>();
		}
		if (pMController == null)
		{
			UnityEngine.Debug.LogWarning("GameObjectSprite中無法取得M_Controller");
			return;
		}

		pMController.m_GameObjectSprite = this;

		pMController.m_Motor = TargetGameObject.GetComponentInChildren<M_MovementMotor>();
		if (pMController.m_Motor == null)
		{
			UnityEngine.Debug.LogWarning("GameObjectSprite中無法取得M_MovementMotor");
			return;
		}

		if (emObjectType == ENUM_ObjectType.Player)
		{
			pMController.m_Animation = TargetGameObject.GetComponentInChildren<M_PlayerAnimation>();
		}
		else
		{
			pMController.m_Animation = TargetGameObject.GetComponentInChildren<M_MobAnimation>();
		}
		if (pMController.m_Animation == null )
		{
			UnityEngine.Debug.LogWarning("GameObjectSprite中無法取得M_Animation");
			return;
		}

		if (emObjectType == ENUM_ObjectType.Player)
		{
			// Only players look up the animation event component, and it receives this sprite
			// through SetGameObjectSprite.
			pMController.m_AnimationEvent = TargetGameObject.GetComponentInChildren<M_AnimationEvent>();
			if (pMController.m_AnimationEvent == null )
			{
				UnityEngine.Debug.LogWarning("GameObjectSprite中無法取得M_AnimationEvent");
				return;
			}
			pMController.m_AnimationEvent.SetGameObjectSprite(this);
		}

		// Binding happens only after every required component was found, so a sprite with a
		// partial rig never gets a controller here.
		m_SpriteController.SetController(pMController);

		// 建立NavMeshAgent
		CreateNavMeshAgent();

		// 建立取得模型特效比例
		m_Model.CreateProc_GetEffectScaleSize();

		// 建立模型顯示特效
		m_Model.CreateProc_AddModelShowEffect();

		InitFuncs();
	}

	// 功能區塊
	// 模型
	protected GameObjectSprite_Model m_Model = new GameObjectSprite_Model();
	// 移動控制
	protected GameObjectSprite_Controller m_SpriteController = new GameObjectSprite_Controller();
	// 出場動畫
	protected GameObjectSprite_ArrivalAnim m_ArrivalAnimFunc = new GameObjectSprite_ArrivalAnim();

	// 擊退功能
	protected GameObjectSprite_HitBack m_HitBackFunc = new GameObjectSprite_HitBack();
	// 恐懼功能
	protected GameObjectSprite_Fear m_FearFunc = new GameObjectSprite_Fear();
	// 角色頭上的特效
	protected GameObjectSprite_SpriteEffect m_SpriteEffectFunc = new GameObjectSprite_SpriteEffect();
	// 參考點
	protected GameObjectSprite_RefPoint m_RefPointFunc = new GameObjectSprite_RefPoint();
	// Hud功能
	protected GameObjectSprite_Hud m_Hud = new GameObjectSprite_Hud();
	// 召喚物功能＊
	protected GameObjectSprite_Summon m_SummonFunc = new GameObjectSprite_Summon();
	// 狀態功能
	protected GameObjectSprite_BuffState m_BuffFunc = new GameObjectSprite_BuffState();
	// 延遲播放新動作
	protected GameObjectSprite_DelayPlayAnim m_DealyPlayAnim = new GameObjectSprite_DelayPlayAnim();

	// 每單位更新-------------------------------------------
	public virtual void Update()
	{
		// BORN waits out the create delay, NORMAL drives the helper functions and DEAD accumulates
		// time for Update_Dead; other states do nothing.
		switch (CurrentGameObjectState)
		{
			case GameObjectState.BORN:			// 出生中
				// Example: with DelayCreateTimer 0.5 at about 60 frames per second, the timer
				// reaches zero after roughly 30 frames and CreateInstance runs on that frame.
				m_CreateDealyTimer -= Time.deltaTime;

				if (m_CreateDealyTimer > 0.0f)
				{
					break;
				}

				// CreateInstance runs on every BORN frame once the timer is spent, until the state
				// changes; CreateGameSprite sets NORMAL or CAN_CLEAR in both outcomes.
				CreateInstance();
				break;
			case GameObjectState.NORMAL:		// 正常
				// A fake placeholder is swapped for the real object first; the next check is
				// separate rather than an else, so the helpers already update on the frame the
				// real object appears.
				if (m_Model.IsFakeGameObject())
				{
					m_Model.CreateRealGameObject();
				}

				if (!m_Model.IsFakeGameObject())
				{
					// CreateGameSprite hid the renderer; it is shown here once the arrival helper
					// reports arrival.
					if (m_ArrivalAnimFunc.OnPlayerArrival())
					{
						m_Model.SetModelRenderActive(true);
					}
					m_ArrivalAnimFunc.Update();
					if (OnHitBack())
					{
						m_HitBackFunc.Update();
					}
					if (m_BuffFunc.IsOnFear())
					{
						m_FearFunc.Update();
					}
					// Polled each frame so the lock clears as soon as the locking clip ends.
					if (m_bCannotMoveWhenPlayAnim)
					{
						Update_LockMoveByAnim();
					}
					m_DealyPlayAnim.UpdateDelayPlayAnim();
				}
				break;
			case GameObjectState.DEAD:			// 死亡
				// SetDead resets this to 0, so it counts seconds since death.
				m_Dead_UpdateTime += Time.deltaTime;
				Update_Dead();
				break;
		}
	}

	// 鎖定移動中的更新
	private void Update_LockMoveByAnim()
	{
		if (m_bCannotMoveWhenPlayAnim == false)
		{
			return;
		}
		// Uses the name-based IsPlayAnim overload with the name saved by PlayAnim; once that clip
		// stops playing, movement unlocks.
		if (m_SpriteController.IsPlayAnim(m_strLockMoveAnim) == false)
		{
			m_bCannotMoveWhenPlayAnim = false;
		}
		return;
	}

	// 是否不能移動
	public bool CannotMove()
	{
		// True only between a PlayAnim call with bLockMove and the end of that named clip.
		return m_bCannotMoveWhenPlayAnim;
	}

	// 每單位更新:死亡模式----------------------------------
	protected virtual void Update_Dead()
	{
		// In the base class the five-second clear happens only when the app has a debug setting;
		// otherwise every dead frame logs a warning. MonsterSprite and PetSprite override this
		// with a plain five-second rule.
		if ( Project1App.instance.GetDebugSetting() != null )
		{
			if (m_Dead_UpdateTime >= 5.0f)
			{
				ChangeState(GameObjectState.CAN_CLEAR);
			}
		}
		else
		{
			UnityEngine.Debug.LogWarning("GameObjectSprite的子類別沒有過載Update_Dead");
		}
	}

	// 產生角色
	public void Generate()
	{
		// Only sets BORN; Update then counts the delay down and calls CreateInstance.
		ChangeState(GameObjectState.BORN);
	}

	// 角色產生
	public virtual bool CreateInstance()
	{
		// The shown subclasses override this and call CreateGameSprite with their prefab path.
		UnityEngine.Debug.LogWarning("未GameSprite實裝 CreateInstance");
		return false;
	}

	// 方便子類別生成模型
	protected bool CreateGameSprite(string PrefabName)
	{
		// 清除參考點
		m_RefPointFunc.Clear();
		// Reference points are cleared and the model is initialised again before a new model is
		// loaded into it.
		m_Model.Init(this);
		// On failure the state moves to CAN_CLEAR and the method returns false, so callers
		// can detect the failure from the result.
		bool bCreated = m_Model.CreateModel(PrefabName, m_GameObjectName, m_ModelGenerator);
		if (bCreated)
		{
			// The renderer starts hidden; Update turns it on when the arrival animation reports
			// arrival.
			m_Model.SetModelRenderActive(false);
			// NORMAL must be set before SetPositionAndDirection, which returns early in any other
			// state.
			ChangeState(GameObjectState.NORMAL);
			SetEnableMoveController(true);
			if (m_ClientGameObjData.PlayerGraph.emGameObjType != ENUM_ObjectType.Player)
			{
				// The stored born height for non-players becomes 0.5; the call below passes bAutoY
				// true, so the Y actually applied comes from the current model height under
				// gravity or from the floor height.
				m_ClientGameObjData.BornPosition.y = 0.5f;
			}
			SetPositionAndDirection(m_ClientGameObjData.BornPosition, m_ClientGameObjData.BornDirection, true);
			// Created after the move controller is enabled, because for Mob and PVP types
			// CreateNavMeshAgent switches that controller off again. It must also exist before
			// SetGameObjectMoveSpeed, which forwards the speed to it.
			CreateNavMeshAgent();
			SetGameObjectMoveSpeed(m_ClientGameObjData.PlayerGraph.dMoveSpeed);
		}
		else
		{
			UnityEngine.Debug.LogWarning("CreateGameSprite失敗");
			ChangeState(GameObjectState.CAN_CLEAR);
		}
		// Runs on both success and failure, so the helpers are initialised even for a sprite
		// marked CAN_CLEAR.
		InitFuncs();

		return bCreated;
	}

	// 更新功能型別
	private void InitFuncs()
	{
		// 初始化各項功能
		m_ArrivalAnimFunc.Init(this);
		// 擊退功能
		m_HitBackFunc.Init(this);
		// 恐懼功能
		m_FearFunc.Init(this);
		// 角色頭上的特效
		m_SpriteEffectFunc.Init(this);
		// 參考點
		m_RefPointFunc.Init(this);
		// Objects flagged bUnbreakableObj get no HUD initialisation.
		if (!GetPlayerGraph().bUnbreakableObj)
		{
			// Hud功能初始化
			m_Hud.Init(this);
		}
		// 召喚物功能初始化
		m_SummonFunc.Init(this);
		// 狀態功能初始化
		m_BuffFunc.Init(this);

		m_DealyPlayAnim.Init(this);
	}

	// 刪除角色
	// 使用本函數後,使用者,需從GameSpriteSys移除sprite
	public void DestroyGameObjectSprite()
	{
		// The touch trigger entry is removed using the model's GameObject, so this has to happen
		// before m_Model.Destroy.
		m_Hud.DestoryHud();
		// 從 Project1App.iTouchCount 中刪除該 GameObject
		if (Project1App.instance != null)
		{
			Project1App.instance.TouchTrigger.DelGameObject(m_Model.GetGameObject());
		}
		// 刪除本體GameObject
		m_Model.Destroy();
	}

	// 設定移動速度
	public void SetGameObjectMoveSpeed(float dMoveSpeed)
	{
		// Negative speeds clamp to 0, so -2 becomes 0. The value then goes to the controller and
		// to the nav helper, so m_NavFunc must already exist.
		if (dMoveSpeed < 0.0f)
		{
			dMoveSpeed = 0.0f;
		}
		m_fMoveSpeed = dMoveSpeed;
		m_SpriteController.SetMoveSpeed(dMoveSpeed);

		SetNavAgentParam(dMoveSpeed);
	}

	// 角色是否啟用移動控制
	void SetEnableMoveController(bool bValue)
	{
		m_SpriteController.SetControllerEnable(bValue);
	}

	// -------------------------------------------------
	// 方向
	// -------------------------------------------------
	public Vector3 GetDirection()
	{
		return m_Model.GetDirection();
	}

	// 設定方向
	public void SetDirection( Vector3 dir )
	{
		m_Model.SetDirection(dir);
	}


	// -------------------------------------------------
	// 位置
	// -------------------------------------------------
	// 傳回位置
	public Vector3 GetPosition()
	{
		return m_Model.GetPosition();
	}

	/// <summary>
	/// Deploy position and angles are only stored and returned by these accessors.
	/// </summary>
	public Vector3 GetDeployPos()
	{
		return m_DeployPos;
	}

	public void SetDeployPos( Vector3 Value)
	{
		m_DeployPos = Value;
	}

	public void SetDeployEulerAngles( Vector3 value)
	{
		m_DeployEulerAngles = value;
	}

	public Vector3 GetDeployEulerAngles()
	{
		return m_DeployEulerAngles;
	}

	// 移動到目的的位置與方向
	// targetPos:方位目的地
	// dir:方向
	public void MoveToPositionAndDirction(Vector3 targetPos, Vector3 dir)
	{
		// Ignored until the model exists, for the main player, while being hit back, and while the
		// move controller is off, which CreateNavMeshAgent arranges for Mob and PVP types.
		if (CurrentGameObjectState != GameObjectState.NORMAL)
		{
			UnityEngine.Debug.LogWarning("角色未建立");
			return;
		}
		if (m_ClientGameObjData.isMainPlayer)
		{
			return;
		}
		// 被打中不能移動
		if (OnHitBack())
		{
			return;
		}
		if (m_SpriteController.GetControllerEnalbe() == false)
		{
			return;
		}

		// 如果不是player,將方向的Y分量去掉
		if (m_ClientGameObjData.PlayerGraph.emGameObjType != ENUM_ObjectType.Player)
		{
			// Non-players move only in the horizontal plane: the direction loses its Y, and the
			// target keeps the current height under gravity or snaps to the shared static floor
			// height, initialised to 0.
			dir.y = 0;
			if (m_Model.IsUseGravity())
			{
				targetPos.y = m_Model.GetPosition().y;
			}
			else
			{
				targetPos.y = m_FloorPosY;
			}
		}
		m_SpriteController.MoveTo(targetPos, dir);
	}

	// 設定角色的位置與方向
	// pos:位置
	// dir:方向
	// bAutoY:Y軸自動
	public void SetPositionAndDirection(Vector3 pos, Vector3 dir, bool bAutoY)
	{
		if (CurrentGameObjectState != GameObjectState.NORMAL)
		{
			UnityEngine.Debug.LogWarning("角色未建立");
			return;
		}

		// With bAutoY, non-players take Y from the current model under gravity or from
		// m_FloorPosY; players keep the given Y, and with bAutoY false every type keeps it.
		if (bAutoY)
		{
			if (m_ClientGameObjData.PlayerGraph.emGameObjType != ENUM_ObjectType.Player)
			{
				if (m_Model.IsUseGravity())
				{
					pos.y = m_Model.GetPosition().y;
				}
				else
				{
					pos.y = m_FloorPosY;
				}
			}
		}
		m_SpriteController.SetPositionAndDir(pos, dir);
		SetDirection(dir);
		
	}

	/// <summary>
	/// 指定方向,推Distance的距離
	/// </summary>
	/// <param name="Distance"></param>
	/// <param name="HitBackDir"></param>
	public void HitBackTo(float Distance, Vector3 HitBackDir)
	{
		// While the hit-back helper reports OnHitBack, Update advances it and
		// MoveToPositionAndDirction ignores move requests.
		m_HitBackFunc.HitBackTo(Distance,HitBackDir);
	}
	// 是否有被其他人打到
	public bool OnHitBack()
	{
		return m_HitBackFunc.OnHitBack();
	}

	// 修正位置的Y值
	private void CorrectPositionY(ref Vector3 Pos)
	{
	}

	// 綁定角色表現遊戲物件到instance上
	public void AddEffectGameObjce(GameObject EffectObject)
	{
		if ( EffectObject == null )
		{
			return;
		}
		// Attached at the character's local origin.
		DoAttachEffectGameObject(EffectObject,Vector3.zero);
	}

	// 綁定角色表現遊戲物件到instance上使用參考點方式
	public void AddEffectGameObjce_UsingRefPosition(GameObject EffectObject, string RefPointName)
	{
		if (EffectObject == null)
		{
			return;
		}

		// Starts at the origin and is passed by ref for the reference-point lookup to fill; a null
		// or empty name keeps the origin.
		Vector3 Position = new Vector3(0,0,0);
		if ( RefPointName != null && RefPointName.Length > 0)
		{
			GetRefPoint_LocialPosition(RefPointName, ref Position);
		}

		DoAttachEffectGameObject(EffectObject, Position);
	}

	private void DoAttachEffectGameObject(GameObject EffectObject,Vector3 Position)
	{
		// 以角色目前的比例來乘
		float scale = m_Model.GetEffectScale();
		// Parents the effect to the model, aligns its forward axis, places it in model-local space
		// and scales it uniformly; for example, an effect scale of 1.5 gives localScale (1.5, 1.5,
		// 1.5).
		EffectObject.transform.parent = m_Model.GetGameObject().transform;
		EffectObject.transform.forward = m_Model.GetGameObject().transform.forward;
		EffectObject.transform.localPosition = Position;
		EffectObject.transform.localScale = new Vector3(scale, scale, scale);
	}

	// 角色身上特效處理--------------------------------------------------------
	// 產生角色身上的特效
	public void AddSpriteEffect(ENUM_SpriteEffect emSpriteEffect, int EffectID)
	{
		// Hidden sprites get no new effects, while deleting and querying effects still work.
		if (!m_bVisible)
		{
			return;
		}
		m_SpriteEffectFunc.AddSpriteEffect(emSpriteEffect, EffectID);
	}
	// 刪除角色身上的特效
	public void DelSpriteEffect(ENUM_SpriteEffect emSpriteEffect)
	{
		m_SpriteEffectFunc.DelSpriteEffect(emSpriteEffect);
	}
	// 取得角色身上的特效
	public GameObject GetSpriteEffect(ENUM_SpriteEffect emSpriteEffect)
	{
		return m_SpriteEffectFunc.GetSpriteEffect(emSpriteEffect);
	}

	//-----------------------------------------------------------------
	// 角色動畫
	public void PlayAnim(ENUM_Anim emAnim, string SkillAnimName = "", bool bLockMove = false)
	{

		// 如果正在播放死亡動畫時設定動畫是站立就跳掉
		if( m_SpriteController.IsPlayAnim(ENUM_Anim.Dead) && emAnim == ENUM_Anim.Stand )
		{
		}
		else
		{
			// Skipped only when Stand is requested while the Dead clip plays, so a dying character
			// keeps its death animation.
			m_SpriteController.PlayAnim(emAnim, SkillAnimName);
		}

		// 鎖定移動
		if (bLockMove)
		{
			// 鎖定移動就要傳動畫名稱
			if (SkillAnimName == null || SkillAnimName.Length == 0)
			{
				// Locking without a clip name logs and returns before the lock fields change, so
				// the previous lock state is kept.
				UnityEngine.Debug.LogWarning("GameObjectSprite.PlayAnim:有指定角色要鎖定移動,但是沒有指定動名稱");
				return;
			}
		}
		// Any call that reaches here replaces the lock, so a later PlayAnim without bLockMove
		// clears an existing lock.
		m_bCannotMoveWhenPlayAnim = bLockMove;
		m_strLockMoveAnim = SkillAnimName;
	}

	// 播放動作
	public bool IsPlayAnim(ENUM_Anim emAnim)
	{
		return m_SpriteController.IsPlayAnim(emAnim);
	}

	// 播放受攻擊特效
	public void PlayHitEffect()
	{
		// 主角受到攻擊不播放
		if (m_ClientGameObjData.PlayerGraph.emGameObjType != ENUM_ObjectType.Player)
		{
			// Hit effects play only for non-player types.
			m_Model.PlayHitEffect();
		}
	}

	// 播放受攻擊特效風車
	public void PlayerHitInvinclbieEffect()
	{
		m_Model.PlayerHitInvinclbieEffect();
	}

	// 設定延後播放動作
	public void SetDelayPlayAnim(ENUM_Anim emAnim, float DelayTime = 0)
	{
		m_DealyPlayAnim.SetDelayPlayAnim( emAnim , DelayTime);
	}

	// ------------------------------------------------------------
	// 參考點
	/// <summary>
	/// 傳回參考GameObject
	/// </summary>
	/// <param name="RefPointName"></param>
	/// <returns></returns>
	public Transform GetRefPoint(string RefPointName)
	{
		return m_RefPointFunc.GetRefPoint( RefPointName);
	}

	public bool GetRefPoint_LocialPosition(string RefPointName, ref Vector3 Position)
	{
		return m_RefPointFunc.GetRefPoint_LocialPosition(RefPointName, ref Position);
	}

	public bool GetRefPoint_Position(string RefPointName, ref Vector3 Position)
	{
		return m_RefPointFunc.GetRefPoint_Position(RefPointName, ref Position); 
	}

	// -----------------------------------------------------------------
	// 狀態
	// 改變狀態
	///	CurrentGameObjectState
	protected void ChangeState(GameObjectState state)
	{
		// The only write point for the state in the shown code; no transition checks are made.
		CurrentGameObjectState = state;
	}

	/// PlayerGraph
	public bool SetPlayerAvatar(S_PlayerAvatar PlayerAvatar, bool bForceUpdate, bool bWithWeapon)
	{
		// The stored graph is updated first and then the model applies the avatar; if the sprite
		// was hidden, SetVisible(false) runs again so the updated model stays hidden.
		m_ClientGameObjData.PlayerGraph.sAvatar = PlayerAvatar;
		
		bool bValue = m_Model.SetPlayerAvatar(PlayerAvatar, bForceUpdate, bWithWeapon);

		if (m_bVisible == false)
		{
			SetVisible(false);
		}
		return bValue;
	}

	// 目前player自己升級
	public void PlayLevelUpEffect()
	{

	}

	// 設定為死亡
	public virtual void SetDead()
	{
		// Plays Dead, enters DEAD, stops movement and restarts the death timer that Update
		// accumulates; mobs also lose gravity.
		m_SpriteController.PlayAnim(ENUM_Anim.Dead, string.Empty);
		ChangeState(GameObjectState.DEAD);
		SetGameObjectMoveSpeed(0.0f);
		m_Dead_UpdateTime = 0;
		// 如果是怪物就關閉重力
		if (m_ClientGameObjData.PlayerGraph.emGameObjType == ENUM_ObjectType.Mob)
		{
			m_Model.UseGravity(false);
		}
	}

	// 是否死亡
	public bool IsDead()
	{
		return CurrentGameObjectState == GameObjectState.DEAD;
	}


	public void SetGuildName(string GuildName)
	{
		m_ClientGameObjData.PlayerGraph.strGuildName = GuildName;
	}

	// 設定是否顯示
	public void SetVisible(bool bValue)
	{
		m_bVisible = bValue;
		m_Model.SetActive(bValue);
	}

	// 開關是否要顯示碰撞
	public void EnableCollider(bool bValue)
	{
		m_Model.EnableCollider(bValue);
	}

	// 取得角色物件GameObj編號
	public int GetGameObjID()
	{
		return m_ClientGameObjData.iGameObjID;
	}


	// 回傳是否為主角
	public bool IsMainPlayer()
	{
		return m_ClientGameObjData.isMainPlayer;
	}

	public S_PlayerGraph GetPlayerGraph()
	{
		return m_ClientGameObjData.PlayerGraph;
	}

	// 回傳客戶端的資料
	public ClientGameObjData GetClientGameObjData()
	{
		return m_ClientGameObjData;
	}

	// 取得角色物件GameObj
	public GameObject GetGameObject()
	{
		return m_Model.GetGameObject();
	}

	// 傳回是否為假模型或真模型
	// true:假模型
	// false:真模型
	public bool IsFakeGameObject()
	{
		return m_Model.IsFakeGameObject();
	}

	// 傳回角色控制器
	public GameObjectSprite_Controller GetGameSpriteController()
	{
		return m_SpriteController;
	}
	public M_Controller GetController()
	{
		return m_SpriteController.GetController();
	}

	public string GetRoleName()
	{
		// Falls back to m_GameObjectName when there is no client data or the graph has no role
		// name.
		if (m_ClientGameObjData == null)
		{
			return m_GameObjectName;
		}
		if (m_ClientGameObjData.PlayerGraph.strRoleName == null )
		{
			return m_GameObjectName;
		}
		return m_ClientGameObjData.PlayerGraph.strRoleName;
	}

	// 使用咒術物顯示咒術用-----------------------------------------------
	public float GetMagicObjSprite_LowPos()
	{
		// The low and high markers sit 0.1 and 0.3 above the object's world Y; at Y 2.0 they are
		// 2.1 and 2.3.
		return GetGameObject().transform.position.y + 0.1f;
	}

	public float GetMagicObjSprite_HeightPos()
	{
		return GetGameObject().transform.position.y + 0.3f;
	}

	public void SetMagicObjID(int Value)
	{
		m_MagicObjID = Value;
	}

	public int GetMagicObjID()
	{
		return m_MagicObjID;
	}

	public int GetParentGameObjID()
	{
		return m_ClientGameObjData.PlayerGraph.iParentGameObjID;
	}

	// 召喚物功能群-----------------------------------------------
	public void AddSummonRole(int iRoleTemplateID,int iGameObjID)
	{
		m_SummonFunc.AddSummonRole(iRoleTemplateID, iGameObjID);
	}

	public void DelSummonRole( int iGameObjID)
	{
		m_SummonFunc.DelSummonRole(iGameObjID);
	}

	//取得召喚物件數
	public int GetSummonRoleCount(int iRoleTemplateID)
	{
		return m_SummonFunc.GetSummonRoleCount(iRoleTemplateID);
	}

	// -------------------------------------------------------------
	// NavMeshAgent相關
	protected GameObjectSprite_NavAgent m_NavFunc;
	// 建立NavMeshAgent
	private void CreateNavMeshAgent()
	{
		// Each call replaces the helper; both CreateGameSprite and the GameObject constructor call
		// this after the model and controller are set up.
		m_NavFunc = new GameObjectSprite_NavAgent();
		m_NavFunc.Init(this);

		switch (m_ClientGameObjData.PlayerGraph.emGameObjType)
		{
			// 一般角色是自己控制
			case ENUM_ObjectType.Player:
			case ENUM_ObjectType.Pet:
			case ENUM_ObjectType.FriendPet:
				// Player and pet types keep their own controller and start with the nav agent off.
				m_NavFunc.SetEnable(false);
				break;
			case ENUM_ObjectType.Mob:
			case ENUM_ObjectType.PetPVP:
			case ENUM_ObjectType.PVPTargetHero:
			case ENUM_ObjectType.PVPTargetPet:
				// For Mob and the PVP types the move controller is switched off, which makes
				// MoveToPositionAndDirction ignore them.
				SetEnableMoveController(false);
				break;
			default:
				// Other types only log; neither the nav helper nor the controller is toggled.
				UnityEngine.Debug.LogWarning("CreateProc_NavMeshAgent類別[" + m_ClientGameObjData.PlayerGraph.emGameObjType + "]沒有指定是否要建立NavMeshAgent");
				break;
		}
	}

	// 開始自動尋路路徑搜尋至主角PlayerSprite的位置
	// 這函數只是一個使用範例
	public void StartPathcSearchToPlayer_ByNavAgent()
	{
		// Returns without searching when the nav agent is off, as for player and pet types, or
		// when there is no main player sprite.
		if (m_NavFunc.GetEnable() == false)
		{
			return;
		}
		PlayerSprite pPlayerSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
		if (pPlayerSprite == null)
		{
			return;
		}
		Vector3 PlayerPos = pPlayerSprite.GetPosition();
		StartPathcSearch_ByNavAgent(PlayerPos);
	}

	// 開始自動尋路路徑搜索至目標位置
	// true:目標位置有找到(成功產生路徑)
	// false:目標位置不可以到達(無法產生路徑)
	public bool StartPathcSearch_ByNavAgent(Vector3 TargetPos)
	{
		return m_NavFunc.StartPathcSearch_ByNavAgent(TargetPos);
	}

	// 停止NavAgnet移動
	public void StopNavAgentMove()
	{
		m_NavFunc.StopNavAgentMove();
	}

	// 傳回NavAgent離目標的位置的距離
	public float GetNavAgent_RemainingDistance()
	{
		return m_NavFunc.GetNavAgent_RemainingDistance();
	}

	// 是否已到達目標位置
	// true:到達
	// false:尚未到達
	public bool IsNavAgent_ReachTargetPos()
	{
		return m_NavFunc.IsNavAgent_ReachTargetPos();
	}

	// 傳回NavAgent控制的角色位置
	public Vector3 GetNavAgent_Position()
	{
		// Reads the GameObject transform directly instead of going through the nav helper.
		return GetGameObject().transform.position;
	}

	// 傳回NavAgent控制的角色方向
	public Vector3 GetNavAgent_Direction()
	{
		return m_NavFunc.GetNavAgent_Direction();
	}

	// 設定NavAgent的速度參數
	public void SetNavAgentParam(float MoveSpeed)
	{
		m_NavFunc.SetNavAgentParam(MoveSpeed);
	}

	// 計算在navMesh上是否到得了DestPos
	// 計算有兩種狀態
	// 一種是完整走完GetPathByNavAgent_ForHitBack,為true
	// 第二種,GetPathByNavAgent_ForHitBack回傳的不正常,會插入一個新的角度的向量,為false
	// return true 成功沒有被剪到
	// return false 失敗被剪到
	public bool GetPathByNavAgent_ForHitBack(Vector3 StartPos, Vector3 Dir, float Distance, ref Vector3 DestPos)
	{
		return m_NavFunc.GetPathByNavAgent_ForHitBack(StartPos,Dir,Distance,ref DestPos);
	}

	// 檢查位置是否可以到達
	// 回傳
	// true 可以到達
	// false 不能到達
	public bool CheckPosCanArrival_ByNavAgent(Vector3 CheckPos)
	{
		return m_NavFunc.CheckPosCanArrival_ByNavAgent(CheckPos);
	}

	// 開關玩家使用NavigationAgent控制
	public void EnablePlayerNavAgen(bool bValue)
	{
		// Only for players with a nav helper: turning nav on disables the motor and turning it off
		// does the reverse, so exactly one of the two moves the player.
		if( m_ClientGameObjData.PlayerGraph.emGameObjType == ENUM_ObjectType.Player )
		{
			if( m_NavFunc != null )
			{
				if (bValue)
				{
					m_SpriteController.SetMotorEnable(false);
					m_NavFunc.SetEnable(true);
				}
				else
				{
					m_SpriteController.SetMotorEnable(true);
					m_NavFunc.SetEnable(false);
				}
			}
		}
	}

	// ---------------------------------------
	// 效果狀態
	// 更新Buff狀態
	public void UpdateBuffState(S_Buff_State BuffState)
	{
		m_BuffFunc.UpdateBuffState(BuffState);
	}

	// 檢查角色是否可以移動
	// true 可以移動
	// false 不能移動
	public bool CheckCanMove_ByBuffState()
	{
		return m_BuffFunc.CheckCanMove();
	}

	// 檢查角色能否施展咒術(法術效果)
	// true 可以
	// false 不可以
	public bool CheckCanCastMagic_ByBuffState()
	{
		return m_BuffFunc.CheckCanCastMagic();
	}

	// 使角色陷入恐懼中
	public void StartFear()
	{
		m_FearFunc.StartFear();
	}

	// -------------------------------
	// Hud處理
	private static Camera m_Hud_PlayerCamera;
	// 設定角色人臉的鏡頭
	public static void SetPlayerCameraForHud(Camera playercamera)
	{
		// Static, so every sprite shares one HUD camera.
		m_Hud_PlayerCamera = playercamera;
	}

	public static Camera GetPlayerCameraForHud()
	{
		return m_Hud_PlayerCamera;
	}

	public void ShowTextHud(object obj, Color c, float stayDuration = 1f)
	{
		m_Hud.ShowTextHud(obj, c, stayDuration);
	}

	//----------------------------
	// 播放動畫使用圖檔表現
	public void PlayMagicEffect2D(ENUM_MagicEffect2D emType)
	{
		m_Hud.PlayMagicEffect2D(emType);
	}

	//----------------------------
	// 顯示Combo數
	public void ShowComboRate(int ComboRate)
	{
		m_Hud.ShowComboRate(ComboRate);
	}

	public void RefreshMagicDebugHud()
	{
		m_Hud.RefreshMagicDebugHud();
	}
}

/// <summary>
/// MonsterSprite
/// </summary>
public class MonsterSprite : GameObjectSprite
{
	/// <summary>
	/// Mob and pet sprites load the same controller prefab path.
	/// </summary>
	private const string MOB_CONTROLLER_PREFAB = "Characters/MobController";

	public MonsterSprite(GameObjectSprite_CreateParam CreateParam)
		: base(CreateParam)
	{
	}

	public override bool CreateInstance()
	{
		if (!CreateGameSprite(MOB_CONTROLLER_PREFAB))
		{
			return false;
		}

		// Gravity is off after creation, so positioning and movement take Y from m_FloorPosY.
		m_Model.UseGravity(false);

		PlayShowEffectAndSound();
		return true;
	}

	// 播放登成場效果
	public void PlayShowEffectAndSound()
	{
		// 取得GraphData
		int TemplateID = GetPlayerGraph().iRoleTemplateID;
		S_Mob_Tmp pMob = GameDataDB.MobDB.GetData(TemplateID);
		if (pMob == null)
		{
			UnityEngine.Debug.LogWarning("MonsterSprite.CreateInstance:無法取得MobID[" + TemplateID + "]的樣版");
			return;
		}

		// The show sound plays before the effect lookup, so it plays even without an effect
		// template; a missing template warns only for a positive ID, so 0 means no effect.
		SoundEffect.PlaySoundEffect(pMob.ShowSound, 0.0f);
		S_MagicSkillEffect_Tmp pEffectID = GameDataDB.MagicSkillEffectDB.GetData(pMob.ShowEffectID);
		if (pEffectID == null)
		{
			if (pMob.ShowEffectID > 0)
			{
				UnityEngine.Debug.LogWarning("Mob[" + pMob.Name + "]有指定登場特效[" + pMob.ShowEffectID + "]但無法取得特效樣版");
			}
			return;
		}
		C_EffectCreator.CreateEffect_GameObjectSprite(pMob.ShowEffectID, this, true);
	}

	public override void SetDead()
	{
		// The base death setup runs first, then the death sound and effect.
		base.SetDead();
		PlayDeadEffectAndSound();
	}

	public void PlayDeadEffectAndSound()
	{
		// 取得GraphData
		int TemplateID = GetPlayerGraph().iRoleTemplateID;
		S_Mob_Tmp pMob = GameDataDB.MobDB.GetData(TemplateID);
		if (pMob == null)
		{
			UnityEngine.Debug.LogWarning("MonsterSprite.SetDead:無法取得MobID[" + TemplateID + "]的樣版");
			return;
		}
		SoundEffect.PlaySoundEffect(pMob.DeadSound, 0.0f);
		S_MagicSkillEffect_Tmp pEffectID = GameDataDB.MagicSkillEffectDB.GetData(pMob.DeadEffectID);

		if (pEffectID == null)
		{
			if (pMob.DeadEffectID > 0)
			{
				UnityEngine.Debug.LogWarning("Mob[" + pMob.Name + "]有指定死亡特效[" + pMob.DeadEffectID + "]但無法取得特效樣版");
			}
			return;
		}
		C_EffectCreator.CreateEffect_GameObjectSprite(pMob.DeadEffectID, this, true);
	}

	protected override void Update_Dead()
	{
		// Unlike the base version, this clears after five seconds whatever the debug setting; at
		// 60 frames per second that is about 300 frames after SetDead.
		if (m_Dead_UpdateTime >= 5.0f)
		{
			ChangeState(GameObjectState.CAN_CLEAR);
		}
	}
}

/// <summary>
/// 寵物精靈
/// </summary>
public class PetSprite : GameObjectSprite
{
	private const string PET_CONTROLLER_PREFAB = "Characters/MobController";

	public PetSprite(GameObjectSprite_CreateParam CreateParam)
		: base(CreateParam)
	{
	}
	// 角色產生
	public override bool CreateInstance()
	{
		if (!CreateGameSprite(PET_CONTROLLER_PREFAB))
		{
			return false;
		}
		// Pets also run without gravity but play no spawn effect or sound.
		m_Model.UseGravity(false);
		return true;
	}

	// 設定為死亡
	public override void SetDead()
	{
		base.SetDead();
	}

	// 每單位更新:死亡模式----------------------------------
	protected override void Update_Dead()
	{
		// Same five-second clear rule as MonsterSprite.
		if (m_Dead_UpdateTime >= 5.0f)
		{
			ChangeState(GameObjectState.CAN_CLEAR);
		}
	}
}
