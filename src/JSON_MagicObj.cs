/// <summary>
/// Packet shapes for creating, moving, pushing and deleting magic objects. JSON_StoC_CreateMagicObj
/// holds the fields every create packet shares (ids, position, direction, speed, collision radius,
/// type) and has no PKID of its own. Each subclass adds its shape-specific values and a PKID from
/// 700 to 715, so a create packet carries the base fields plus its own. The delete, position update
/// and effect force packets stand alone, with PKIDs 750 to 752.
/// </summary>
public class JSON_StoC_CreateMagicObj
{
    public float MagicObjCollisionRadius;
    public int MagicObjCreatorMagicObjID;
    public int MagicObjFirstCast;
    public int MagicObjDBFID;
    public float MagicObjDirectionX;
    public float MagicObjDirectionY;
    public float MagicObjDirectionZ;
    public int MagicObjMagicObjID;
    public float MagicObjPositionX;
    public float MagicObjPositionY;
    public float MagicObjPositionZ;
    public float MagicObjSpeed;
    /// <summary>
    /// MagicObjemType is a plain int rather than an enum, unlike the enum-typed fields in some
    /// other packets.
    /// </summary>
    public int MagicObjemType;
}
public class JSONPG_StoC_CreateMagicObj_Role : JSON_StoC_CreateMagicObj
{
    public int MagicObjRoleGameObjID;

    public int PKID = 700;
}

public class JSONPG_StoC_CreateMagicObj_Fire : JSON_StoC_CreateMagicObj
{
    public float MagicObjFireMaxDistance;

    public int PKID = 701;
}

public class JSONPG_StoC_CreateMagicObj_Thunder : JSON_StoC_CreateMagicObj
{
    public float MagicObjThunderFarDistance;
    public float MagicObjThunderNearDistance;
    public float MagicObjThunderViewAngle;

    public int PKID = 702;
}

public class JSONPG_StoC_CreateMagicObj_Ice : JSON_StoC_CreateMagicObj
{
    public float MagicObjIceFarDistance;
    public float MagicObjIceNearDistance;
    public float MagicObjIceViewAngle;

    public int PKID = 703;
}

public class JSONPG_StoC_CreateMagicObj_FireThunder : JSON_StoC_CreateMagicObj
{
    public float MagicObjFireThunderFarDistance;
    public float MagicObjFireThunderNearDistance;
    public float MagicObjFireThunderViewAngle;

    public int PKID = 704;
}

/// <summary>
/// MultiBullet and Track add no fields, so they differ from the base class only by PKID.
/// </summary>
public class JSONPG_StoC_CreateMagicObj_MultiBullet : JSON_StoC_CreateMagicObj
{

    public int PKID = 705;
}

public class JSONPG_StoC_CreateMagicObj_Moon : JSON_StoC_CreateMagicObj
{
    public float MagicObjMoonAttackZoneSpeed;
    public float MagicObjMoonMoonSize;
    public float MagicObjMoonViewAngle;

    public int PKID = 706;
}
public class JSONPG_StoC_CreateMagicObj_Explode : JSON_StoC_CreateMagicObj
{
    public float MagicObjExplodeAttackZoneSpeed;
    public float MagicObjExplodeRingSize;

    public int PKID = 707;
}

public class JSONPG_StoC_CreateMagicObj_Track : JSON_StoC_CreateMagicObj
{

    public int PKID = 708;
}
public class JSONPG_StoC_CreateMagicObj_Radar : JSON_StoC_CreateMagicObj
{
    public float MagicObjRadarMaxAngle;
    public float MagicObjRadarRadarLength;
    public float MagicObjRadarRotateSpeed;
    public float MagicObjRadarViewAngle;

    public int PKID = 709;
}

public class JSONPG_StoC_CreateMagicObj_Timer : JSON_StoC_CreateMagicObj
{
    public float MagicObjTimerMaxTime;

    public int PKID = 710;
}

public class JSONPG_StoC_CreateMagicObj_Trap : JSON_StoC_CreateMagicObj
{
    public float MagicObjTrapMaxTime;

    public int PKID = 711;
}

/// <summary>
/// Ground reuses the Trap prefix in its field names, so MagicObjTrapMaxTime appears both here and
/// in JSONPG_StoC_CreateMagicObj_Trap, as separate fields on separate classes.
/// </summary>
public class JSONPG_StoC_CreateMagicObj_Ground : JSON_StoC_CreateMagicObj
{
    public float MagicObjTrapLength_x;
    public float MagicObjTrapLength_z;
    public float MagicObjTrapMaxTime;

    public int PKID = 712;
}

public class JSONPG_StoC_CreateMagicObj_Shell : JSON_StoC_CreateMagicObj
{
    /// <summary>
    /// Shell and Vortex carry their max time as int, while Timer, Trap and Ground carry theirs as
    /// float.
    /// </summary>
    public int MagicObjShellMaxTime;

    public int PKID = 713;
}

public class JSONPG_StoC_CreateMagicObj_Vortex : JSON_StoC_CreateMagicObj
{
    public int MagicObjVortexMaxTime;
    public float MagicObjVortexPullSpeed;
    public float MagicObjVortexVortexRange;

    public int PKID = 714;
}

public class JSONPG_StoC_CreateMagicObj_Link : JSON_StoC_CreateMagicObj
{
    public float MagicObjLinkFarDistance;

    public int PKID = 715;
}

/// <summary>
/// These three classes do not derive from the create base, so they carry only MagicObjID plus their
/// own values.
/// </summary>
public class JSONPG_StoC_DeleteMagicObj
{
    public int MagicObjID;

    public int PKID = 750;

}

/// <summary>
/// Unlike the healing ball create handler, which zeroes Y, this packet's shape keeps full
/// three-component direction and position.
/// </summary>
public class JSONPG_StoC_UpdateMagicObj_Position
{
    public float DirectionX;
    public float DirectionY;
    public float DirectionZ;
    public int MagicObjID;
    public float PositionX;
    public float PositionY;
    public float PositionZ;

    public int PKID = 751;

}
public class JSONPG_StoC_UpdateMagicObj_EffectForce
{
    public float EffectForceX;
    public float EffectForceY;
    public float EffectForceZ;
    public int MagicObjID;

    public int PKID = 752;

}
