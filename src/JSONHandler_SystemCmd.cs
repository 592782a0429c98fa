/*
 * Handles system commands and server time. A GM command string and a time request go out through
 * VeldavelServerService. System message replies go into the chat system, and time replies become a
 * correction offset stored on Project1App. The reply handler relies on the request time that
 * GetServerNowTime records.
 */
using UnityEngine;
using System;

public class JSONPG_CtoS_GMCommand
{
    public int PKID = 20;
    public String CMCommand;
};

public class JSONPG_StoC_SystemMsg
{
    public int PKID = 21;
    public string SystemMsg;		//系統訊息
};

public class JSONPG_CtoS_GetServerNowTime
{
    public int PKID = 22;
};

public class JSONPG_StoC_ServerNowTime
{
    public int PKID = 23;
    public int iNowTime;    // ServerTime
};

public class JsonSlot_SystemCmd : BaseHandler
{
    public JsonSlot_SystemCmd(GameFramework.NetGameApplication gameApplication)
        : base(gameApplication)
    {
    }

    protected override void initServerHandler()
    {
        registerServerListener(PacketID.ENUM_JSONPG_StoC_SystemMsg, typeof(JSONPG_StoC_SystemMsg), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_SystemMsg));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_ServerNowTime, typeof(JSONPG_StoC_ServerNowTime), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_ServerNowTime));
    }

    void _JSONPG_StoC_SystemMsg(System.Object data)
    {
        JSONPG_StoC_SystemMsg Res = data as JSONPG_StoC_SystemMsg;

        // Each message is added to chat as a system line.
        Project1App.instance.chatSystem.addNewSystemChat(Res.SystemMsg);
    }

    void _JSONPG_StoC_ServerNowTime(System.Object data)
    {
        JSONPG_StoC_ServerNowTime Res = data as JSONPG_StoC_ServerNowTime;

        // iNowTime counts seconds from 1970-01-01.
        DateTime responseUtcTime = new DateTime(1970, 1, 1).AddSeconds(Res.iNowTime);
        DateTime responseArrivalUtcTime = DateTime.UtcNow;
        // Round trip from the recorded request time to this arrival. For example, a request at 100
        // s and an arrival at 104 s give 4 s.
        TimeSpan totalTimespan = responseArrivalUtcTime - Project1App.instance.requestNowTime;
        // The offset is the server stamp minus the request time minus the round trip. With a
        // server stamp of 130 s and the numbers above, 130 - 100 - 4 gives 26 s.
        TimeSpan RealBasicTimeSpan = responseUtcTime - Project1App.instance.requestNowTime - (totalTimespan);

        Project1App.instance.SetCorrectionTime(RealBasicTimeSpan);
    }

    public static void SendGMCommand(string command)
    {
        JSONPG_CtoS_GMCommand request = new JSONPG_CtoS_GMCommand();
        request.CMCommand = command;
        VeldavelServerService.send(request);
    }

    public static void GetServerNowTime()
    {
        JSONPG_CtoS_GetServerNowTime request = new JSONPG_CtoS_GetServerNowTime();
        VeldavelServerService.send(request);
        // The time is recorded right after sending, and the reply handler subtracts it. A second
        // call made before the reply arrives overwrites the earlier time.
        Project1App.instance.SetRequestNowTime(DateTime.UtcNow);
    }
};
