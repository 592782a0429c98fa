/*
 * Defines the store packets 1400 to 1410 and routes them. Static methods build client requests and
 * pass them to VeldavelServerService.send. initServerHandler registers five reply types, each with
 * its own handler. The buy-done reply is forwarded to Project1App's StoreSys, with its integer
 * Success turned into a bool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class JSONPG_CtoS_Store_BuyItem
{
    public int PKID = 1400;
    /// <summary>
    /// Several store item IDs can be bought in one request, all paid with emMoneyType.
    /// </summary>
    public int[] StoreItemDBFID;
    public ENUM_MoneyType emMoneyType;
};

public class JSONPG_StoC_Store_BuyItemDone
{
    public int PKID = 1401;
    public int StoreItemDBFID;
    /// <summary>
    /// Integer flag in which 0 means failure and any other value means success.
    /// </summary>
    public int Success;
};

public class JSONPG_CtoS_Store_RedeemDataRequest
{
    public int PKID = 1402;
};

public class JSONPG_CtoS_Store_RedeemItem
{
    public int PKID = 1404;
    public int ItemIdx;
};

public class JSONPG_StoC_Store_RedeemDataUpdateFlag // Server notify client redeem data was updated.
{
    public int PKID = 1405;
};

public class JSONPG_CtoS_Store_GetStoreItemList
{
    public int PKID = 1406;
    public int ItemCount;
};

public class JSONPG_StoC_Store_AllStoreItemList
{
    public int PKID = 1407;
    public int[] StoreItemIDs;
    public int[] StoreItemBuyCount;
};

public class JSONPG_StoC_Store_UpdateStoreItem
{
    public int PKID = 1408;
    public int StoreItemID;
    public int StoreItemBuyCount;
};

public class JSONPG_StoC_Store_ServerStoreItemUpdate
{
    public int PKID = 1409;
    public int StoreItemID;
};

public class JSONPG_CtoS_Store_SellBackpackItem
{
    public int PKID = 1410;
    /// <summary>
    /// Backpack positions of the items sold together in one request.
    /// </summary>
    public int[] ItemBodyPos;
};

public class JsonSlot_Store : BaseHandler
{
    public JsonSlot_Store(GameFramework.NetGameApplication gameApplication)
        : base(gameApplication)
    {
    }

    protected override void initServerHandler()
    {
        // Each registration pairs a packet ID with the class used to parse its payload and the
        // method that receives it.
        registerServerListener(PacketID.ENUM_JSONPG_StoC_Store_BuyItemDone, typeof(JSONPG_StoC_Store_BuyItemDone), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_Store_BuyItemDone));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_Store_RedeemDataUpdateFlag, typeof(JSONPG_StoC_Store_RedeemDataUpdateFlag), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_Store_RedeemDataUpdateFlag));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_Store_AllStoreItemList, typeof(JSONPG_StoC_Store_AllStoreItemList), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_Store_AllStoreItemList));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_Store_UpdateStoreItem, typeof(JSONPG_StoC_Store_UpdateStoreItem), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_Store_UpdateStoreItem));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_Store_ServerStoreItemUpdate, typeof(JSONPG_StoC_Store_ServerStoreItemUpdate), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_Store_ServerStoreItemUpdate));
    }

    void _JSONPG_StoC_Store_BuyItemDone(System.Object data)
    {
        JSONPG_StoC_Store_BuyItemDone result = data as JSONPG_StoC_Store_BuyItemDone;
        // Any nonzero Success, such as 1 or -1, is reported as true, and only 0 is reported as
        // false.
        Project1App.instance.StoreSys.BuyStoreItem_ServerRespone(result.StoreItemDBFID, result.Success == 0 ? false : true);
    }

    void _JSONPG_StoC_Store_RedeemDataUpdateFlag(System.Object data)
    {
        JSONPG_StoC_Store_RedeemDataUpdateFlag result = data as JSONPG_StoC_Store_RedeemDataUpdateFlag;
    }

    void _JSONPG_StoC_Store_AllStoreItemList(System.Object data)
    {
        JSONPG_StoC_Store_AllStoreItemList result = data as JSONPG_StoC_Store_AllStoreItemList;
    }

    void _JSONPG_StoC_Store_UpdateStoreItem(System.Object data)
    {
        JSONPG_StoC_Store_UpdateStoreItem result = data as JSONPG_StoC_Store_UpdateStoreItem;
    }

    void _JSONPG_StoC_Store_ServerStoreItemUpdate(System.Object data)
    {
        JSONPG_StoC_Store_ServerStoreItemUpdate result = data as JSONPG_StoC_Store_ServerStoreItemUpdate;
    }

    // Client To Server
    public static void BuyStoreItem(List<int> StoreItemDBFID, ENUM_MoneyType emMoneyType)
    {
        JSONPG_CtoS_Store_BuyItem request = new JSONPG_CtoS_Store_BuyItem();
        // ToArray copies the list, so later changes to the caller's list do not alter the request.
        // A null list throws here.
        request.StoreItemDBFID = StoreItemDBFID.ToArray();
        request.emMoneyType = emMoneyType;
        VeldavelServerService.send(request);
    }

    public static void SellBackpackItem(int[] ItemBodyPos)
    {
        JSONPG_CtoS_Store_SellBackpackItem request = new JSONPG_CtoS_Store_SellBackpackItem();
        // The caller's array is sent as given, with no null check.
        request.ItemBodyPos = ItemBodyPos;
        VeldavelServerService.send(request);
    }

    public static void GetStoreItemList()
    {
        // ItemCount is left at its default of 0.
        JSONPG_CtoS_Store_GetStoreItemList request = new JSONPG_CtoS_Store_GetStoreItemList();
        VeldavelServerService.send(request);
    }
};
