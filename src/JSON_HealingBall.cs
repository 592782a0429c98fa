/// <summary>
/// Defines the JSON packet shapes for healing balls and a handler that forwards server packets to
/// Project1App.instance.HealingBallSys. initServerHandler, an override from BaseHandler, pairs each
/// server-to-client packet id with its class and a callback. Each callback receives the decoded
/// object, casts it back and hands the ball id and data to the healing ball system. The one
/// client-to-server message goes out through the static GetHealingBall, which wraps a ball id and
/// passes it to VeldavelServerService.send. Each packet class starts with a fixed PKID that no
/// other packet class here shares.
/// </summary>
public class JSONPG_StoC_CreateHealingBall
{
    public int Graphic_BallObjID;
    public float Graphic_CollisionRadius;
    public float Graphic_DirectionX;
    public float Graphic_DirectionY;
    public float Graphic_DirectionZ;
    public float Graphic_PositionX;
    public float Graphic_PositionY;
    public float Graphic_PositionZ;
    public float Graphic_Speed;
    public float Graphic_MovingRange;
    public int Graphic_HealingAmount;
    public int Graphic_emType;

    /// <summary>
    /// PKID is a plain public instance field with an initializer, so every object built with new
    /// starts with this value; the healing ball packets use 1000 through 1004 in sequence.
    /// </summary>
    public int PKID = 1000;

}

public class JSONPG_StoC_DeleteHealingBall
{

    public int BallObjID;

    public int PKID = 1001;

}

public class JSONPG_StoC_UpdateHealingBall_Position
{
    public int BallObjID;
    public float DirectionX;
    public float DirectionY;
    public float DirectionZ;
    public float PositionX;
    public float PositionY;
    public float PositionZ;

    public int PKID = 1002;
}


public class JSONPG_CtoS_StoryMode_GetHealing
{

    public int BallObjID;

    public int PKID = 1003;

}

public class JSONPG_StoC_GetHealingBall
{
    public int BallObjID;
    public ENUM_BallObjType emType;

    public int PKID = 1004;

}

public class JsonSlot_HealingBall : BaseHandler
{
    public JsonSlot_HealingBall(GameFramework.NetGameApplication gameApplication)
        : base(gameApplication)
    {
    }

    protected override void initServerHandler()
    {
        // Each registration ties a PacketID member to the class the payload is read into and to
        // its callback; the cast inside the callback depends on the type given here matching the
        // class it casts to.
        registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateHealingBall, typeof(JSONPG_StoC_CreateHealingBall), _JSONPG_StoC_CreateHealingBall);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_DeleteHealingBall, typeof(JSONPG_StoC_DeleteHealingBall), _JSONPG_StoC_DeleteHealingBall);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_UpdateHealingBall_Position, typeof(JSONPG_StoC_UpdateHealingBall_Position), _JSONPG_StoC_UpdateHealingBall_Position);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_GetHealingBall, typeof(JSONPG_StoC_GetHealingBall), _JSONPG_StoC_GetHealingBall);
    }

    void _JSONPG_StoC_CreateHealingBall(object data)
    {
        // `as` yields null when data is some other type, and the first field read would then
        // throw, so this callback relies on the registration passing a
        // JSONPG_StoC_CreateHealingBall.
        JSONPG_StoC_CreateHealingBall aPacket = data as JSONPG_StoC_CreateHealingBall;

       S_HealingBallObjGrpahic aData = new S_HealingBallObjGrpahic();

        aData.BallObjID = aPacket.Graphic_BallObjID;
        aData.emType = (ENUM_BallObjType)aPacket.Graphic_emType;
        aData.CollisionRadius = aPacket.Graphic_CollisionRadius;
        aData.Speed = aPacket.Graphic_Speed;
        aData.Position.x = aPacket.Graphic_PositionX;
        // Both Y components are set to 0 instead of copied, so the ball sits on the horizontal
        // plane: a packet with position (3, 5, 7) and direction (0.6, 0.2, 0.8) gives position (3,
        // 0, 7) and direction (0.6, 0, 0.8); Graphic_PositionY and Graphic_DirectionY are never
        // read.
        aData.Position.y = 0;
        aData.Position.z = aPacket.Graphic_PositionZ;
        aData.Direction.x = aPacket.Graphic_DirectionX;
        aData.Direction.y = 0;
        aData.Direction.z = aPacket.Graphic_DirectionZ;
        aData.MovingRange = aPacket.Graphic_MovingRange;
        aData.HealingAmount = aPacket.Graphic_HealingAmount;

        Project1App.instance.HealingBallSys.CreateHealingBall(aData);
    }

    void _JSONPG_StoC_DeleteHealingBall(object data)
    {
        JSONPG_StoC_DeleteHealingBall aPacket = data as JSONPG_StoC_DeleteHealingBall;
        Project1App.instance.HealingBallSys.DeleteHealingBall(aPacket.BallObjID);
    }

    void _JSONPG_StoC_UpdateHealingBall_Position(object data)
    {

    }


    void _JSONPG_StoC_GetHealingBall(object data)
    {
        JSONPG_StoC_GetHealingBall aPacket = data as JSONPG_StoC_GetHealingBall;
        Project1App.instance.HealingBallSys.GetHealingBallandDoRecovery(aPacket.BallObjID, aPacket.emType);
    }

    /// <summary>
    /// Static, so callers need no JsonSlot_HealingBall instance; PKID is not set in the initializer
    /// and keeps its default of 1003.
    /// </summary>
    public static void GetHealingBall(int BallObjID)
    {

        JSONPG_CtoS_StoryMode_GetHealing aPacket = new JSONPG_CtoS_StoryMode_GetHealing
        {

            BallObjID = BallObjID,

        };

        VeldavelServerService.send(aPacket);
    }
}
