/*
 * Routes magic-related server packets to callbacks and builds the outgoing packets that start,
 * cancel and retarget a spell cast. initServerHandler, an override of BaseHandler, registers each
 * PacketID value together with the payload type and the private callback that receives that
 * payload as an object. The static helpers need no handler instance. Each one fills a fresh packet
 * object from its arguments and passes it to VeldavelServerService.send. Callers decide the order
 * of cast, update and cancel packets. Nothing here records whether a cast is in progress.
 */
using GameFramework;
using UnityEngine;

public class JsonSlot_Magic : BaseHandler
{
    /// <summary>
    /// Passes the application object straight to BaseHandler. This class keeps no fields of its
    /// own.
    /// </summary>
    public JsonSlot_Magic( NetGameApplication gameApplication  )
		: base(gameApplication)
	{
        
	}
    /// <summary>
    /// Each registration ties together three things: a PacketID value, the type the payload is read
    /// as, and a callback taking object. A callback that casts data to a different type than the
    /// one registered would get null from an as-cast, the pattern JsonSlot_Moving uses.
    /// </summary>
    protected override void initServerHandler()
    {
		// Sixteen create registrations follow, one per magic object kind, and each kind has its
		// own payload type and callback.
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Role, typeof(JSONPG_StoC_CreateMagicObj_Role), this._JSONPG_StoC_CreateMagicObj_Role);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Fire, typeof(JSONPG_StoC_CreateMagicObj_Fire), this._JSONPG_StoC_CreateMagicObj_Fire);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Thunder, typeof(JSONPG_StoC_CreateMagicObj_Thunder), this._JSONPG_StoC_CreateMagicObj_Thunder);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Ice, typeof(JSONPG_StoC_CreateMagicObj_Ice), this._JSONPG_StoC_CreateMagicObj_Ice);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_FireThunder, typeof(JSONPG_StoC_CreateMagicObj_FireThunder), this._JSONPG_StoC_CreateMagicObj_FireThunder);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_MultiBullet, typeof(JSONPG_StoC_CreateMagicObj_MultiBullet), this._JSONPG_StoC_CreateMagicObj_MultiBullet);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Moon, typeof(JSONPG_StoC_CreateMagicObj_Moon), this._JSONPG_StoC_CreateMagicObj_Moon);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Explode, typeof(JSONPG_StoC_CreateMagicObj_Explode), this._JSONPG_StoC_CreateMagicObj_Explode);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Track, typeof(JSONPG_StoC_CreateMagicObj_Track), this._JSONPG_StoC_CreateMagicObj_Track);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Radar, typeof(JSONPG_StoC_CreateMagicObj_Radar), this._JSONPG_StoC_CreateMagicObj_Radar);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Timer, typeof(JSONPG_StoC_CreateMagicObj_Timer), this._JSONPG_StoC_CreateMagicObj_Timer);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Trap, typeof(JSONPG_StoC_CreateMagicObj_Trap), this._JSONPG_StoC_CreateMagicObj_Trap);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Ground, typeof(JSONPG_StoC_CreateMagicObj_Ground), this._JSONPG_StoC_CreateMagicObj_Ground);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Shell, typeof(JSONPG_StoC_CreateMagicObj_Shell), this._JSONPG_StoC_CreateMagicObj_Shell);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Vortex, typeof(JSONPG_StoC_CreateMagicObj_Vortex), this._JSONPG_StoC_CreateMagicObj_Vortex);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateMagicObj_Link, typeof(JSONPG_StoC_CreateMagicObj_Link), this._JSONPG_StoC_CreateMagicObj_Link);
		// Deletion uses a single packet type, whereas creation uses one per kind.
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_DeleteMagicObj, typeof(JSONPG_StoC_DeleteMagicObj), this._JSONPG_StoC_DeleteMagicObj);
		// Updates are split by what changes: position and effect force here, then the moon radius,
		// explode ring radius and timer payloads declared in PG_CtoS.cs.
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_UpdateMagicObj_Position, typeof(JSONPG_StoC_UpdateMagicObj_Position), this._JSONPG_StoC_UpdateMagicObj_Position);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_UpdateMagicObj_EffectForce, typeof(JSONPG_StoC_UpdateMagicObj_EffectForce), this._JSONPG_StoC_UpdateMagicObj_EffectForce);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_UpdateMagicObj_Moon, typeof(JSONPG_StoC_UpdateMagicObj_Moon), this._JSONPG_StoC_UpdateMagicObj_Moon);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_UpdateMagicObj_Explode, typeof(JSONPG_StoC_UpdateMagicObj_Explode), this._JSONPG_StoC_UpdateMagicObj_Explode);
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_UpdateMagicObj_Timer, typeof(JSONPG_StoC_UpdateMagicObj_Timer), this._JSONPG_StoC_UpdateMagicObj_Timer);
		// AttackInfo pairs one attacking magic object with lists of affected objects and their
		// values.
		this.registerServerListener(PacketID.ENUM_JSONPG_StoC_AttackInfo, typeof(JSONPG_StoC_AttackInfo), this._JSONPG_StoC_AttackInfo);
    }

	private void _JSONPG_StoC_CreateMagicObj_Role(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Fire(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Thunder(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Ice(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_FireThunder(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_MultiBullet(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Moon(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Explode(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Track(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Radar(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Timer(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Trap(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Ground(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Shell(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Vortex(object data)
	{
	}
	private void _JSONPG_StoC_CreateMagicObj_Link(object data)
	{
	}
	private void _JSONPG_StoC_DeleteMagicObj(object data)
	{
	}
	private void _JSONPG_StoC_UpdateMagicObj_Position(object data)
	{
	}
	private void _JSONPG_StoC_UpdateMagicObj_EffectForce(object data)
	{
	}
	private void _JSONPG_StoC_UpdateMagicObj_Moon(object data)
	{
	}
	private void _JSONPG_StoC_UpdateMagicObj_Explode(object data)
	{
	}
	private void _JSONPG_StoC_UpdateMagicObj_Timer(object data)
	{
	}
	private void _JSONPG_StoC_AttackInfo(object data)
	{
	}

    /// <summary>
    /// Sends a cast request for MagicDBFID aimed at a point given only by X and Z, with no height.
    /// emDebugType is copied through as a plain int. The warning log is written on every call,
    /// before the packet is built.
    /// </summary>
    public static void CastMagic(int MagicDBFID,float Target_X,float Target_Z,int emDebugType)
    {
        Debug.LogWarning("發送法術封包給Server CastMagic");
		JSONPG_CtoS_CastMagic pg = new JSONPG_CtoS_CastMagic ();
		pg.MagicDBFID = MagicDBFID;
		pg.Target_X = Target_X;
		pg.Target_Z = Target_Z;
		pg.emDebugType = emDebugType;
		// The packet's PKID, 790, comes from the field initializer in JSONPG_CtoS_CastMagic, so
		// only the data fields are set here.
		VeldavelServerService.send (pg);
    }

	/// <summary>
	/// The packet names no spell and no target. Only its type and its PKID initializer of 791
	/// distinguish it.
	/// </summary>
	public static void CancelCastMagic()
	{
        Debug.LogWarning("發送法術封包給Server CancelCastMagic");
		JSONPG_CtoS_CancelCastMagic pg = new JSONPG_CtoS_CancelCastMagic ();
		VeldavelServerService.send (pg);
	}

	/// <summary>
	/// Moves the cast target to a new X and Z without naming the spell again. Unlike CastMagic, it
	/// carries no MagicDBFID or debug type.
	/// </summary>
	public static void UpdateCastMagic(float Target_X,float Target_Z)
	{
        Debug.LogWarning("發送法術封包給Server UpdateCastMagic");
		JSONPG_CtoS_UpdateCastMagic pg = new JSONPG_CtoS_UpdateCastMagic ();
		pg.Target_X = Target_X;
		pg.Target_Z = Target_Z;
		VeldavelServerService.send (pg);
	}
}
