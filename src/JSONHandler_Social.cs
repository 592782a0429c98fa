/*
 * Carries the open-ID bind exchange. RequestBindOpenID fills packet 801 and sends it through
 * VeldavelServerService. The listener registered in initServerHandler turns reply packet 802 into
 * a call on UI_SystemAccountSetting with the result code.
 */
using UnityEngine;
using System;

public class JSONPG_CtoS_RequestBindOpenID
{
    public int PKID = 801;
    public ENUM_LoginType emLoginType;
    public ENUM_AgentsType emAgentsType;
    public string BindOpenID;
};

public class JSONPG_StoC_RequestBindOpenIDResult
{
    public int PKID = 802;
    public ENUM_BindOpenIDResult emResult;
};

public class JsonSlot_Social : BaseHandler
{
    public JsonSlot_Social(GameFramework.NetGameApplication gameApplication)
        : base(gameApplication)
    {
    }

    protected override void initServerHandler()
    {
        // Ties the reply packet ID to the class its payload is parsed into and to the method that
        // receives it.
        registerServerListener(PacketID.ENUM_JSONPG_StoC_RequestBindOpenIDResult, typeof(JSONPG_StoC_RequestBindOpenIDResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RequestBindOpenIDResult));
    }

    void _JSONPG_StoC_RequestBindOpenIDResult(System.Object data)
    {
        JSONPG_StoC_RequestBindOpenIDResult result = data as JSONPG_StoC_RequestBindOpenIDResult;
        // Hands only the result enum to the account settings UI singleton.
        UI_SystemAccountSetting.Instance.RequestBindOpenIDResult(result.emResult);
    }

    // Client To Server
    public static void RequestBindOpenID(ENUM_LoginType emLoginType, ENUM_AgentsType emAgentsType, string BindOpenID)
    {
        JSONPG_CtoS_RequestBindOpenID request = new JSONPG_CtoS_RequestBindOpenID();
        request.BindOpenID = BindOpenID;
        request.emLoginType = emLoginType;
        request.emAgentsType = emAgentsType;
        VeldavelServerService.send(request);
    }
};
