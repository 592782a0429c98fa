/*
 * Runs a dungeon's phase machine once per Update call. It waits for the main player, plays an
 * optional opening dialogue, then runs the stage. Outside callers switch phases through
 * PlayWarning and PlayVictory, which lead to the boss dialogue or the end dialogue and then
 * Finish. Init must run before Update, since the Stage phase calls into the stage object given
 * there. Each dialogue ID is cleared once shown, so each dialogue plays at most once per Init.
 */
using UnityEngine;


public class DungeonSystem_State
{
	ENUM_DungeonState		m_emDungeonState = ENUM_DungeonState.CreateDungeon;
	/// <summary>
	/// Countdown in seconds; in CreateDungeon a value of zero means the wait for the player has not
	/// started yet.
	/// </summary>
	float					m_StateTimer = 0;
	bool					m_bPlayVictory = false;
	/// <summary>
	/// Ensures the function bar call runs only on the first Stage frame after Init.
	/// </summary>
	bool					m_bStageStateHasFun = false;
	bool					m_bPlayWarningEffect = false;
	bool					m_bPVPTargetCreated = false;
	int						m_BeginDialogueID = 0;
	int						m_BossDialogueID = 0;
	int						m_EndDialogueID = 0;
	float					m_EndDialogueStartTime = 0;
	DungeonStage			m_DungeonStage = null;
	DungeonPVPTarget		m_DungeonPVPTarget = null;
	bool					m_bPVPMode = false;

	public DungeonSystem_State()
	{
	}	
	public void Init(int DungeonDBFID, DungeonStage pDungeonStage, DungeonPVPTarget pDungeonPVPTarget, bool bPVPMode)
	{
		S_Dungeon_Tmp temp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
		if (temp == null)
		{
			Debug.LogWarning("無法取得開啟副本[" + DungeonDBFID + "]的樣版");
			return ;
		}
		m_DungeonStage = pDungeonStage;
		m_DungeonPVPTarget = pDungeonPVPTarget;
		m_bPVPMode = bPVPMode;
		m_BeginDialogueID = 0;
		m_BossDialogueID = 0;
		m_EndDialogueID = 0;
		// Dialogue IDs come from the template only when the role has no data for this dungeon;
		// otherwise they stay 0 and every dialogue is skipped.
		var roleData = Project1App.RoleSys().GetDungeonData_ByDungeonID(DungeonDBFID);
		if (roleData == null)
		{
			m_BeginDialogueID = temp.BeginDialogueID;
			m_BossDialogueID = temp.BossDialogueID;
			m_EndDialogueID = temp.EndDialogueID;
		}
		m_bPlayWarningEffect = false;
		m_bStageStateHasFun = false;
		m_emDungeonState = ENUM_DungeonState.CreateDungeon;
		m_StateTimer = 0;
	}
	public void Release()
	{
		m_emDungeonState = ENUM_DungeonState.Null;
		m_bPVPTargetCreated = false;
		m_bPVPMode = false;
	}
	public void Update()
	{
		switch (m_emDungeonState)
		{
		case ENUM_DungeonState.CreateDungeon:
			// Once the main player is in the NORMAL state, a 2-second countdown starts; the else
			// branch then spends it.
			if (m_StateTimer == 0)
			{
				PlayerSprite mainPlayer = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
				if (mainPlayer != null && 
					mainPlayer.CurrentGameObjectState == GameObjectState.NORMAL)
				{
					// 取得RoleSprite之後再等兩秒
					m_StateTimer = 2;
				}
			}
			else
			{	// 等待
				m_StateTimer -= Time.deltaTime;
				if (m_StateTimer > 0)
					break;
				m_StateTimer = 0;
				if (m_BeginDialogueID != 0)
				{
					UI_Dialogue.Instance.ShowDialogue(m_BeginDialogueID, false);
					m_emDungeonState = ENUM_DungeonState.BeginDialogue;
					m_BeginDialogueID = 0;
				}
				else
				{	// 因為沒有等待開場劇情可以播，所以多等一秒再下一張副本
					// With no opening dialogue, the Stage phase still holds off stage updates for
					// 1 second, because it only updates once the timer reaches 0.
					m_StateTimer = 1;
					m_emDungeonState = ENUM_DungeonState.Stage;
				}						
			}
			break;
		case ENUM_DungeonState.Stage:
			if (!m_bStageStateHasFun)
			{
				m_bStageStateHasFun = true;
				// 讓副本藥水開啟
				UI_FunctionBar.CheckGameFunctionOpen("Dungeon", true);
			}				
				
			// The PVP target is created on the first Stage frame even while the timer is running,
			// and it is updated from the next frame on.
			if (m_StateTimer <= 0)
			{
				m_DungeonStage.Update();
			}
			else
			{	// 等待
				m_StateTimer -= Time.deltaTime;
			}
			if (m_bPVPMode)
			{
				if (!m_bPVPTargetCreated)
				{
					m_DungeonPVPTarget.CreateAllGameObjSprite();
					m_bPVPTargetCreated = true;
				}
				else
				{
					m_DungeonPVPTarget.Update();
				}
			}
			break;
		case ENUM_DungeonState.Finish:
			break;
		case ENUM_DungeonState.BeginDialogue:
			if (!UI_Dialogue.Instance.IsVisible())
			{
				// 劇情播完後，多等三秒再下一張副本
				m_StateTimer = 3;
				m_emDungeonState = ENUM_DungeonState.Stage;
			}
			break;
		case ENUM_DungeonState.WarningEffect:
			// After the warning effect hides, the boss dialogue plays if one is set; otherwise
			// play returns to Stage with no delay.
			if (!UI_DungeonEffect.Instance.IsVisible())
			{
				if (!PlayBossDialogue())
				{
					m_emDungeonState = ENUM_DungeonState.Stage;	// 沒有劇情，ㄧ律回到戰鬥
				}
			}
			break;
		case ENUM_DungeonState.BossDialogue:
			if (!UI_Dialogue.Instance.IsVisible())
			{
				// 劇情播完後，多等一秒再下一張副本
				m_StateTimer = 1;
				m_emDungeonState = ENUM_DungeonState.Stage;
			}
			break;
		case ENUM_DungeonState.VictoryEffect:

			// Victory waits while the boss camera is active.
			if (Project1App.instance.DungeonSystem.IsBossCameraEnable())
				break;

			// The effect is shown on the first frame; later frames wait for it to hide before
			// moving on.
			if (!m_bPlayVictory)
			{
				UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.Victory);
				m_bPlayVictory = true;					
			}
			else
			{
				if (!UI_DungeonEffect.Instance.IsVisible())
				{
					if (!PlayEndDialogue())
					{	// 沒有劇情，ㄧ律回到結束狀態
						m_emDungeonState = ENUM_DungeonState.Finish;
						UI_DungeonFinishWait.Instance.ShowWaitFinish(true, false);
					}
				}
			}
			break;
		case ENUM_DungeonState.EndDialogoue:
			if (!UI_Dialogue.Instance.IsVisible())
			{
				// 劇情播完後，多等一秒再結束副本
				m_StateTimer = 1;
				m_emDungeonState = ENUM_DungeonState.Finish;
				UI_DungeonFinishWait.Instance.ShowWaitFinish(true, false);
			}
			break;
		default:
			Debug.LogWarning("Update:沒有針對[" + m_emDungeonState + "]要更新的方式");
			break;
		}
	}
	bool PlayBossDialogue()
	{
		// An ID of zero or below counts as no dialogue.
		if (m_BossDialogueID <= 0)
		{
			return false;
		}
		UI_Dialogue.Instance.ShowDialogue(m_BossDialogueID, false);
		m_emDungeonState = ENUM_DungeonState.BossDialogue;
		m_BossDialogueID = 0;
		return true;		
	}
	bool PlayEndDialogue()
	{
		if (m_EndDialogueID <= 0)
		{
			m_emDungeonState = ENUM_DungeonState.Finish;
			return false;
		}
		UI_Dialogue.Instance.ShowDialogue(m_EndDialogueID, false);
		m_emDungeonState = ENUM_DungeonState.EndDialogoue;
		m_EndDialogueID = 0;
		m_EndDialogueStartTime = Time.realtimeSinceStartup;
		return true;		
	}
	public void SetPlayWarningEffect(bool value)
	{
		m_bPlayWarningEffect = value;
	}
	/// <summary>
	/// Plays at most once until SetPlayWarningEffect(false) or Init clears the flag; a repeat call
	/// returns false and leaves the phase unchanged.
	/// </summary>
	public bool PlayWarning()
	{
		if (m_bPlayWarningEffect)
			return false;
		m_bPlayWarningEffect = true;
		UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.Warning);
		m_emDungeonState = ENUM_DungeonState.WarningEffect;
		SoundEffect.PlaySoundEffect("sound010", 0);
		return true;
	}
	public bool PlayVictory()
	{
		// Clearing the flag makes the next VictoryEffect update show the effect; this method
		// always returns true.
		m_bPlayVictory = false;
		m_emDungeonState = ENUM_DungeonState.VictoryEffect;		
		return true;
	}
}
