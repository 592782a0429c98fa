/*
 * Handles server packets about role game objects and sends the local player's position back.
 * initServerHandler maps six packet IDs to callbacks. Each callback recovers its packet with an
 * as-cast and forwards IDs and coordinates to Project1App's GameObjSystem, RoleSys or
 * ClientMagicSystem. The SetPosition handler compares each incoming ID against
 * RoleSys().GetPlayerGameObjID(), and the PlayerRoleGameObjID handler sets that value through
 * SetPlayerGameObjID. RoleDataSetPosition is the static outgoing path.
 */
using GameFramework;
using UnityEngine;

public class JsonSlot_Moving : BaseHandler
{
    public JsonSlot_Moving( NetGameApplication gameApplication  )
		: base(gameApplication)
	{
        
	}
    protected override void initServerHandler()
    {
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_PlayerRoleGameObjID, typeof(JSONPG_StoC_PlayerRoleGameObjID), this._JSONPG_StoC_PlayerRoleGameObjID);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_NewRoleData, typeof(JSONPG_StoC_NewRoleData), this._JSONPG_StoC_NewRoleData);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_DelRoleData, typeof(JSONPG_StoC_DelRoleData), this._JSONPG_StoC_DelRoleData);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleDataSetPosition, typeof(JSONPG_StoC_RoleDataSetPosition), this._JSONPG_StoC_RoleDataSetPosition);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleDataMoveTo, typeof(JSONPG_StoC_RoleDataMoveTo), this._JSONPG_StoC_RoleDataMoveTo);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleDead, typeof(JSONPG_StoC_RoleDead), this._JSONPG_StoC_RoleDead);
    }
	private void _JSONPG_StoC_PlayerRoleGameObjID(object data)
	{
		// The payload must be this packet type. Otherwise as returns null, and reading pg's field
		// on the next line raises a NullReferenceException. The same holds in every handler below.
		JSONPG_StoC_PlayerRoleGameObjID pg = data as JSONPG_StoC_PlayerRoleGameObjID;
		// 记录玩家所控制的游戏对象GameObjID
		Project1App.instance.GameObjSystem.SetMainPlayerGameObjID( pg.PlayerRoleGameObjID );

		// The same ID goes to three places: GameObjSystem, RoleSys and the static
		// ClientMagicSystem.MainPlayerGameObjID. A later packet of this type simply overwrites the
		// static field.
		Project1App.RoleSys().SetPlayerGameObjID(pg.PlayerRoleGameObjID);

		ClientMagicSystem.MainPlayerGameObjID = pg.PlayerRoleGameObjID;

		Debug.Log("主玩家使用的GameObjID[" + pg.PlayerRoleGameObjID + "]" );

        // Reports the GameServer_GameObjID step to the loading screen, passing null as the second
        // argument. This happens only after the ID has been stored.
        UI_IOnLoading.Instance.ShowForLoginServer(ENUM_ShowLoginStep.GameServer_GameObjID, null);

	}

	private void _JSONPG_StoC_NewRoleData(object data)
	{
		JSONPG_StoC_NewRoleData pg = data as JSONPG_StoC_NewRoleData;

		// Copies the flat PlayerGraph_ fields into an S_PlayerGraph, with the avatar fields going
		// into its nested sAvatar.
		S_PlayerGraph sActor = new S_PlayerGraph();
		// The int type code is cast to ENUM_ObjectType as it is, so a value outside the enum still
		// converts without error.
		sActor.emGameObjType = ( ENUM_ObjectType ) pg.PlayerGraph_emGameObjType;
		sActor.iRoleTemplateID = pg.PlayerGraph_iRoleTemplateID;
		sActor.iRoleDBID = pg.PlayerGraph_iRoleDBID;
		sActor.strRoleName = pg.PlayerGraph_strRoleName;
		sActor.strGuildName = pg.PlayerGraph_strGuildName;
		sActor.iLv = pg.PlayerGraph_iLv;
		sActor.iMaxHP = pg.PlayerGraph_iMaxHP;
		sActor.iHP = pg.PlayerGraph_iHP;
		sActor.iMaxMP = pg.PlayerGraph_iMaxMP;
		sActor.iMP = pg.PlayerGraph_iMP;
		sActor.dMoveSpeed = pg.PlayerGraph_dMoveSpeed;
		sActor.iAttackabled = pg.PlayerGraph_iAttackabled;
		sActor.iPVP = pg.PlayerGraph_iPVP;
		sActor.sAvatar.iFaceType = pg.PlayerGraph_iFaceType;
		sActor.sAvatar.iHeadItemDBID = pg.PlayerGraph_iHeadItemDBID;
		sActor.sAvatar.iBodyItemDBID = pg.PlayerGraph_iBodyItemDBID;
		sActor.sAvatar.iWeaponItemDBID = pg.PlayerGraph_iWeaponItemDBID;

		// Position and direction are rebuilt as Vector3 values from the packet's separate float
		// fields.
		Vector3 vPos = new Vector3( pg.PosX, pg.PosY, pg.PosZ );
		Vector3 vDir = new Vector3( pg.DirX, pg.DirY, pg.DirZ );
		if( pg.ServerType == 1 )
		{
		}
		if( pg.ServerType == 0 )
		{
		}
	}

	private void _JSONPG_StoC_DelRoleData(object data)
	{
		JSONPG_StoC_DelRoleData pg = data as JSONPG_StoC_DelRoleData;

		// Removal is keyed by GameObjID alone, the only data field this packet carries.
		Project1App.instance.GameObjSystem.RemoveGameObjectSprite(pg.GameObjID);
	}
	
	private void _JSONPG_StoC_RoleDataSetPosition(object data)
	{
		JSONPG_StoC_RoleDataSetPosition pg = data as JSONPG_StoC_RoleDataSetPosition;

		// Every object, the main player included, first gets its new position and direction in
		// GameObjSystem.
		Project1App.instance.GameObjSystem.SetPosition(pg.GameObjID, 
		                                               pg.PosX, pg.PosY, pg.PosZ, 
		                                               pg.DirX, pg.DirY, pg.DirZ);

		//這個位置進行矯正
		if (pg.GameObjID == Project1App.RoleSys().GetPlayerGameObjID())
		{
			// RoleSys also receives the position, but not the direction, and only when the ID is
			// the main player's. For example, with a player ID of 12, a packet for ID 12 triggers
			// both calls, while one for ID 13 triggers only the first.
			Project1App.RoleSys().SyncPosition( new UnityEngine.Vector3(pg.PosX, pg.PosY, pg.PosZ));
		}
	}

	private void _JSONPG_StoC_RoleDataMoveTo(object data)
	{
		JSONPG_StoC_RoleDataMoveTo pg = data as JSONPG_StoC_RoleDataMoveTo;

		// Passes the target position and direction. The packet's MoveSpeed field is not part of
		// this call.
		Project1App.instance.GameObjSystem.SetMoveTo( pg.GameObjID, 
		                                             pg.PosX, pg.PosY, pg.PosZ, 
		                                             pg.DirX, pg.DirY, pg.DirZ );
	}

	private void _JSONPG_StoC_RoleDead(object data)
	{
		JSONPG_StoC_RoleDead pg = data as JSONPG_StoC_RoleDead;

		Project1App.instance.GameObjSystem.RoleDead( pg.GameObjID );
	}


    /// <summary>
    /// Parameters take direction first, then position. All six are floats, so a caller passing
    /// position first would swap the two without any compile error.
    /// </summary>
    public static void RoleDataSetPosition( float DirX , float DirY , float DirZ , float PosX , float PosY , float PosZ)
    {
        JSONPG_CtoS_RoleDataSetPosition pg = new JSONPG_CtoS_RoleDataSetPosition();
        pg.DirX = DirX;
        pg.DirY = DirY;
        pg.DirZ = DirZ;
        pg.PosX = PosX;
        pg.PosY = PosY;
        pg.PosZ = PosZ;
        VeldavelServerService.send(pg);
    }
}
