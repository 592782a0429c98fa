/*
 * Applies incoming HP and MP values to a game object, skipping objects that are unknown or dead.
 * It shows a floating number only for decreases and raises the hit warning when the local player
 * loses HP or MP. It then stores the value in the magic system and, for the player, in the role
 * system.
 */
using UnityEngine;

class RoleSyncSys
{
	/// <summary>
	/// 同步HP
	/// </summary>
	public static void RoleHP( int GameObjID, int HP, Color ShowColor )
	{
		C_GameObjData pData = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID( GameObjID );
		if( null == pData )
		{
			Debug.LogWarning( "RoleSyncSys.RoleHP:無法取得GameObjID[" + GameObjID + "]的物件"  );
			return;
		}

		if( pData.IsDead() )
		{
			return; //死亡不接收同步值
		}


		//顯示HP變動
		int OldHP = pData.GetHP();
		// The change is measured against the value read before the update below. For example,
		// going from 100 to 70 gives -30 and shows -30, while a gain or no change shows nothing.
		int ChangeHP = HP - OldHP;
		if( ChangeHP < 0 )
		{
			GameObjectSprite pSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID( GameObjID );
			if( null != pSprite )
			{
				pSprite.ShowTextHud( ChangeHP, ShowColor );
			}
			
			if( GameObjID == Project1App.RoleSys().GetPlayerGameObjID() )
			{
				UI_DungeonState.Instance.ShowHitWarning();
			}
		}
		
		//更新HP
		Project1App.instance.ClientMagicSys.UpdateRoleData_HP( GameObjID, HP );
		// Only the local player's value is mirrored into the role system.
		if( GameObjID == Project1App.RoleSys().GetPlayerGameObjID() )
		{
			Project1App.RoleSys().SyncHP( HP );
		}

	}


	/// <summary>
	/// 同步MP
	/// </summary>
	public static void RoleMP( int GameObjID, int MP  )
	{
		C_GameObjData pData = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID( GameObjID );
		if( null == pData )
		{
			Debug.LogWarning( "RoleSyncSys.RoleMP:無法取得GameObjID[" + GameObjID + "]的物件"  );
			return;
		}

		if( pData.IsDead() )
		{
			return; //死亡不接收同步值
		}


		//顯示MP變動
		int OldMP = pData.GetMP();
		// MP loss follows the same rule, but the number is drawn in blue.
		int ChangeMP = MP - OldMP;
		if( ChangeMP < 0 )
		{
			GameObjectSprite pSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID( GameObjID );
			if( null != pSprite )
			{
				pSprite.ShowTextHud( ChangeMP, Color.blue );
			}
			
			if( GameObjID == Project1App.RoleSys().GetPlayerGameObjID() )
			{
				UI_DungeonState.Instance.ShowHitWarning();
			}
		}
		
		//更新MP
		Project1App.instance.ClientMagicSys.UpdateRoleData_MP( GameObjID, MP );
		if( GameObjID == Project1App.RoleSys().GetPlayerGameObjID() )
		{
			Project1App.RoleSys().SyncMP( MP );
		}
	}


	/// <summary>
	/// RoleBuff
	/// </summary>
	public static void RoleBuff( int GameObjID, int BuffIndex )
	{
	}


	/// <summary>
	/// RoleAttr
	/// </summary>
	public static void RoleHeroAttr( C_RoleDataEx pRole, int HeroID, S_RoleAttr NewAttr )
	{
	}
}
