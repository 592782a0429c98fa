/*
 * Sends two mall-money packets. One is a money use of a given ENUM_UseMoney kind with up to three
 * integer arguments. The other is an in-app purchase ID with its receipt.
 */
using UnityEngine;

public class JSONPG_CtoS_UseItemMallMoney
{
    public int PKID = 1701;
    public ENUM_UseMoney emType;
    /// <summary>
    /// Three generic integer arguments, each defaulting to 0 when the caller omits it.
    /// </summary>
    public int IntValue1;
    public int IntValue2;
    public int IntValue3;
};

public class JSONPG_CtoS_CheckPurchase
{
    public int PKID = 1702;
    public string IAP_ID;
    public string Receipt;
};


public class JsonSlot_UseItemMallMoney : BaseHandler
{
    public JsonSlot_UseItemMallMoney(GameFramework.NetGameApplication gameApplication)
        : base(gameApplication)
    {
    }

    /// <summary>
    /// Registers no listeners, because both packets here go from client to server only.
    /// </summary>
    protected override void initServerHandler()
    {
    }

    public static void UseItemMallMoney(ENUM_UseMoney emType, int Value1 = 0, int Value2 = 0, int Value3 = 0)
    {
        JSONPG_CtoS_UseItemMallMoney request = new JSONPG_CtoS_UseItemMallMoney();
        request.PKID = 1701;
        request.emType = emType;
        request.IntValue1 = Value1;
        request.IntValue2 = Value2;
        request.IntValue3 = Value3;
        VeldavelServerService.send(request);
    }

    public static void CheckPurchase( string IAP_ID , string Receipt )
    {
        JSONPG_CtoS_CheckPurchase request = new JSONPG_CtoS_CheckPurchase();
        request.IAP_ID = IAP_ID;
        // The receipt string is sent as given, for the server to check.
        request.Receipt = Receipt;
        VeldavelServerService.send(request);
    }

};
