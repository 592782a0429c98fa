/*
 * Each frame in a dungeon, picks the nearest hostile role within 8 units of the player and hands
 * its position to the player sprite's automatic skill casting. When none is in range, it cancels
 * an automatic cast instead. Init reads the game state, the sprite and the object system once.
 * Update checks, in order, the dungeon state, the enable flag, both references, and that no manual
 * cast or skill effect is running before the search.
 */
using UnityEngine;
using System.Collections.Generic;

public class M_PlayerAutoAttack :  MonoBehaviour {

	
	/// <summary>
	/// Static, so SetEnable or Init on any instance switches the behaviour for every instance.
	/// </summary>
	private static bool m_Enable = true;
	
	/// <summary>
	/// 是否在副本中
	/// </summary>
	private bool m_DungeonState = false;
	
	/// <summary>
	/// 自己的Sprite
	/// </summary>
	private PlayerSprite m_PlayerSprite = null;
	
	/// <summary>
	/// 本次地圖上的GameObjSystem
	/// </summary>
	private GameObjectSystem m_GameObjectSystem = null;
	
	/// <summary>
	/// 由外部初始化
	/// </summary>
	public void Init(GameObjectSprite Sprite)
	{
		m_PlayerSprite = Sprite as PlayerSprite;
		
		if(m_PlayerSprite == null)
		{
			Debug.LogWarning("M_PlayerAutoAttack無法初始PlayerSprite成員");
		}
		
		if(Project1App.instance != null)
		{
			// The state name is read only here, so a later state change goes unseen until Init
			// runs again.
			if( Project1App.instance.GetCurrentGameState().name == "DungeonState" )
			{
				m_DungeonState = true;				
			}
			else
			{
				m_DungeonState = false;
			}
			
			m_GameObjectSystem = Project1App.instance.GameObjSystem;
		}
		else
		{
			//iTweenEvent測試時 Project1App.instance 會被移除
			m_Enable = false;
		}
	}	
	
	void Start()
	{				
	}
	
	void Update()
	{			
		//不在副本中
		if(!m_DungeonState)
		{
			return;
		}
		
		if(!m_Enable)
		{
			return;
		}
						
		if(m_PlayerSprite == null)
		{
			return;
		}
		
		if(m_GameObjectSystem == null)
		{
			return;
		}						
						
		//手動施放技能中
		if(m_PlayerSprite.GetOnManualCastSkill())
		{			
			return;
		}	
		
		if(m_PlayerSprite.IsPlaySkillEffect())
		{						
			return;
		}
				
		AutoAttackByMagicObj();				
	}
		
	/// <summary>
	/// 激進模式:自動攻擊找目標	
	/// </summary>
	private void AutoAttackByGameObjSprite()
	{
		Vector3 MyPos = m_PlayerSprite.GetPosition();
		int MyGameObjID = m_PlayerSprite.GetGameObjID();
		
		//索敵距離 近戰模式
		float FindRange = 8f;
		
		List<GameObjectSprite> GameObjSprites = m_GameObjectSystem.GetAllGameObjectSprites() as List<GameObjectSprite>;
		
		// 99999 only seeds the minimum; any distance inside the 8-unit range beats it.
		float Min_Distance = 99999;
		
		GameObjectSprite Target = null;
		
		foreach(GameObjectSprite gameObjSprite in GameObjSprites)
		{
			if( gameObjSprite.GetGameObjID() == MyGameObjID )
			{
				continue;
			}
			
			if(gameObjSprite.IsDead())
			{
				continue;
			}
			
			// Only objects whose graph type is Mob are candidates.
			if(gameObjSprite.GetPlayerGraph().emGameObjType != ENUM_ObjectType.Mob )
			{
				continue;
			}
			
			//偵測距離
			float Distance = Vector3.Distance(gameObjSprite.GetPosition() , MyPos );
			if( Distance <= FindRange )
			{
				if(Distance < Min_Distance )
				{
					Target = gameObjSprite;
					Min_Distance = Distance;
				}
			}
		}
		
		//找到可以打的對象
		if(Target != null)
		{								
			m_PlayerSprite.AutoCastSkill( Target.GetPosition() );
			m_PlayerSprite.AutoUpdateCastSkill( Target.GetPosition() );
		}
		else
		{
			if(m_PlayerSprite.GetOnAutoCastSkill() )
			{
				m_PlayerSprite.AutoCancelCastSkill();
			}
		}
	}
	
	/// <summary>
	/// PVP模式(搜尋對手)
	/// </summary>
	public void AutoAttackByMagicObj()
	{
		// Looks up the player's own role record by the sprite's object ID. With no record, nothing
		// is cast or cancelled this frame.
		C_MagicObj_Role myData = Project1App.instance.ClientMagicSys.GetMagicObj_ForRoleData(m_PlayerSprite.GetGameObjID());							
		if(myData == null)
		{
			return ;
		}
	
		int MyGameObjID = myData.GetMagicObjID();
		
		Vector3 MyPos = myData.GetPosition();						

		//索敵距離 近戰模式
		float FindRange = 8f;
		
		List<C_MagicObj_Role> MagicObjSprites = Project1App.instance.ClientMagicSys.GetAllMagicObj_Role();
		
		float Min_Distance = 99999;
		
		C_MagicObj_Role Target = null;
		
		foreach(C_MagicObj_Role magicObjData in MagicObjSprites)
		{
			if( magicObjData.GetMagicObjID() == MyGameObjID )
			{
				continue;
			}
			
			if(!magicObjData.GetEnable())
			{
				continue;
			}
			
			if(!magicObjData.GetAttackable())
			{
				continue;
			}
						
			// Roles that share the player's group ID count as allies and are skipped.
			if(magicObjData.GetGroupID() == myData.GetGroupID()) continue;
			
			//偵測距離
			float Distance = Vector3.Distance(magicObjData.GetPosition() , MyPos );
			if( Distance <= FindRange )
			{
				// Strict less-than keeps the first one found on ties: with two roles both at 5
				// units, the earlier one in the list stays the target.
				if(Distance < Min_Distance )
				{						
					Target = magicObjData ;
					Min_Distance = Distance;
				}
			}
		}
			
		//找到可以打的對象
		if(Target != null)
		{								
			// Both calls get the target's current position, which is recomputed every frame.
			m_PlayerSprite.AutoCastSkill( Target.GetPosition() );
			m_PlayerSprite.AutoUpdateCastSkill( Target.GetPosition() );
		}
		else
		{
			if(m_PlayerSprite.GetOnAutoCastSkill() )
			{
				m_PlayerSprite.AutoCancelCastSkill();
			}
		}
	}		
	
	#region 外部呼叫函式
	/// <summary>
	/// 是否開啟自動對人	
	/// </summary>
	/// <param name="bValue"></param>
	public void SetEnable( bool bValue )
	{
		Debug.Log("設定自動攻擊:" + bValue);
		
		m_Enable = bValue;
		
		// Turning the flag off also cancels any cast in progress through CancelCastSkill.
		if(!m_Enable)
		{
			m_PlayerSprite.CancelCastSkill();
		}
	}
	
	public bool GetEnable()
	{
		return m_Enable;
	}
	
	#endregion
}
