/*
 * At Init, looks up the player sprite, whether the current game state is named DungeonState, and
 * the map's drop item system. Start and Update have empty bodies, so nothing happens per frame.
 */
using UnityEngine;

public class M_PlayerAutoPickItem : MonoBehaviour {

	/// <summary>
	/// Static, so Init without an app instance disables this for every instance.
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
	/// 本次地圖上的DropItemSystem
	/// </summary>
	private DropItemSystem m_DropItemSystem = null;
	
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
			if( Project1App.instance.GetCurrentGameState().name == "DungeonState" )
			{
				m_DungeonState = true;				
			}
			else
			{
				m_DungeonState = false;
			}
			
			m_DropItemSystem = Project1App.instance.DropItemSys;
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
	}
}
