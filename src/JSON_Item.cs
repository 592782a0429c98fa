/// <summary>
/// Item and pet packet classes, plus JsonSlot_Item, which both sends item requests and handles item
/// results. Static helpers build the client-to-server packets for moving, splitting, deleting and
/// using items and send them through VeldavelServerService.send; ExchangeEquip also plays a sound
/// effect right after sending. initServerHandler registers the server-to-client packets with their
/// callbacks. New-pet notices go to GameLog.PetGet, and the two gift box callbacks drive
/// UI_ShowGiftBox and UI_ItemBatchUse together, following one shared batch-use sequence.
/// </summary>
public class JSONPG_CtoS_ItemExchange
{
    public int BagFrom;
    public int BagTo;
    public int PosFrom;
    public int PosTo;

    public int PKID = 900;

}

public class JSONPG_CtoS_EquipExchange
{
    public int PosFrom;
    public int PosTo;

    public int PKID = 901;

}

public class JSONPG_CtoS_ItemBodyApart
{
    public int PosFrom;
    public int Count;
    public int PosTo;

    public int PKID = 902;

}

public class JSONPG_CtoS_ItemBankApart
{
    public int PosFrom;
    public int Count;
    public int PosTo;

    public int PKID = 903;

}

public class JSONPG_CtoS_DeleteItemBody
{
    public int ItemBodyPos;

    public int PKID = 904;

}

public class JSONPG_CtoS_UseItemByDBFID
{
    public int ItemDBFID;
    public int Param1;

    public int PKID = 905;

}

public class JSONPG_StoC_UseItemResult
{
    public int GameObjID;
    public int ItemDBFID;

    public int PKID = 906;

}

public class JSONPG_StoC_OpenGiftBox
{
    public int OpenFromItemID;
    public int GiftBoxID;

    public int PKID = 907;

}

public class JSONPG_StoC_OpenRandGiftBox
{
    public int OpenFromItemID;
    public int RandGiftBoxID;
    /// <summary>
    /// ItemIDs is handed as-is to ShowRandGiftBox_ForUseItem; this file neither copies it nor
    /// checks it for null or length.
    /// </summary>
    public int[] ItemIDs;

    public int PKID = 908;

}

public class JSONPG_StoC_AddNewPet
{
    public int PetID;
    public ENUM_PetLogType emType;
    public int FromID;

    public int PKID = 1600;

}

public class JSONPG_StoC_SummonPet
{
    public int PetID;

    public int PKID = 1601;

}
/// <summary>
/// Has no payload field besides PKID, so the packet's arrival is the whole message.
/// </summary>
public class JSONPG_StoC_DeSummonPet
{

    public int PKID = 1602;

}

public class JsonSlot_Item : BaseHandler
{
    public JsonSlot_Item(GameFramework.NetGameApplication gameApplication)
        : base(gameApplication)
    {

    }

    //------------------------------------------------------------------------------------------------------------
    protected override void initServerHandler()
    {
        // Registers only server-to-client packets; the client-to-server classes are sent by the
        // static helpers below and need no listener.
        registerServerListener(PacketID.ENUM_JSONPG_StoC_AddNewPet, typeof(JSONPG_StoC_AddNewPet), _JSONPG_StoC_AddNewPet);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_UseItemResult, typeof(JSONPG_StoC_UseItemResult), _JSONPG_StoC_UseItemResult);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_SummonPet, typeof(JSONPG_StoC_SummonPet), _JSONPG_StoC_SummonPet);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_DeSummonPet, typeof(JSONPG_StoC_DeSummonPet), _JSONPG_StoC_DeSummonPet);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_OpenGiftBox, typeof(JSONPG_StoC_OpenGiftBox), _JSONPG_StoC_OpenGiftBox);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_OpenRandGiftBox, typeof(JSONPG_StoC_OpenRandGiftBox), _JSONPG_StoC_OpenRandGiftBox);
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_StoC_AddNewPet(object data)
    {
        JSONPG_StoC_AddNewPet aPacket = data as JSONPG_StoC_AddNewPet;

        // The pet id, the ENUM_PetLogType and FromID are passed straight to GameLog.PetGet in that
        // order, with no check on any of them.
        GameLog.PetGet(aPacket.emType, aPacket.PetID, aPacket.FromID);
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_StoC_UseItemResult(object data)
    {
        JSONPG_StoC_UseItemResult aPacket = data as JSONPG_StoC_UseItemResult;

        // The checks run in sequence and each returns early on null: the item template lookup runs
        // only when the game object exists, and the ItemType test runs only when both lookups
        // succeed.
        GameObjectSprite aGameObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(aPacket.GameObjID);
        if (aGameObj == null)
            return;
        S_Item_Tmp aItemTmp = GameDataDB.ItemDB.GetData(aPacket.ItemDBFID);
        if (aItemTmp == null)
            return;

        if (aItemTmp.ItemType != ENUM_ItemType.Item)
            return;
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_StoC_SummonPet(object data)
    {
        JSONPG_StoC_SummonPet aPacket = data as JSONPG_StoC_SummonPet;
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_StoC_DeSummonPet(object data)
    {
        JSONPG_StoC_DeSummonPet aPacket = data as JSONPG_StoC_DeSummonPet;
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_StoC_OpenGiftBox(object data)
    {
        JSONPG_StoC_OpenGiftBox aPacket = data as JSONPG_StoC_OpenGiftBox;

        int OpenFromItemID = aPacket.OpenFromItemID;
        // bCanBatch is read before the gift box is shown, so the decision reflects the batch-use
        // state when the packet arrived, not the state after ShowGiftBox_ForUseItem runs.
        bool bCanBatch = UI_ItemBatchUse.Instance.CanBatchItem(OpenFromItemID);
        UI_ShowGiftBox.Instance.ShowGiftBox_ForUseItem(OpenFromItemID, aPacket.GiftBoxID);
        // Three outcomes: batchable with the batch panel initialized calls AutoBatchItem(false);
        // not batchable resets batch data and enables the close button; batchable but not
        // initialized runs neither branch, and this callback leaves the close button untouched.
        if ( UI_ItemBatchUse.Instance.IsInitialize() && bCanBatch )
        {
            UI_ItemBatchUse.Instance.AutoBatchItem(false );
        }
        // This test does not depend on IsInitialize, so a non-batchable item resets the batch
        // state and enables the close button every time.
        if ( !bCanBatch)
        {
            UI_ItemBatchUse.Instance.InitData();
            UI_ShowGiftBox.Instance.SetCloseBtnEnable(true);
        }
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_StoC_OpenRandGiftBox(object data)
    {

        // Same sequence as _JSONPG_StoC_OpenGiftBox; only the display call differs, taking the
        // random box id and the array of item ids.
        JSONPG_StoC_OpenRandGiftBox aPacket = data as JSONPG_StoC_OpenRandGiftBox;

        int OpenFromItemID = aPacket.OpenFromItemID;
        bool bCanBatch = UI_ItemBatchUse.Instance.CanBatchItem(OpenFromItemID);
        UI_ShowGiftBox.Instance.ShowRandGiftBox_ForUseItem(aPacket.OpenFromItemID, aPacket.RandGiftBoxID, aPacket.ItemIDs);
        if (UI_ItemBatchUse.Instance.IsInitialize() && bCanBatch)
        {
            UI_ItemBatchUse.Instance.AutoBatchItem(false);
        }
        if (!bCanBatch)
        {
            UI_ItemBatchUse.Instance.InitData();
            UI_ShowGiftBox.Instance.SetCloseBtnEnable(true);
        }
    }

    //------------------------------------------------------------------------------------------------------------
    public static void ExchangeItem(int BagFrom, int BagTo, int PosFrom, int PosTo)
    {
        // Packs the four values with no range or equality check on bags or positions; any
        // validation happens outside this helper.
        JSONPG_CtoS_ItemExchange aPacket = new JSONPG_CtoS_ItemExchange
        {
            BagFrom = BagFrom,
            BagTo = BagTo,
            PosFrom = PosFrom,
            PosTo = PosTo,
        };

        VeldavelServerService.send(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void ExchangeEquip(int PosFrom, int PosTo)
    {
        JSONPG_CtoS_EquipExchange aPacket = new JSONPG_CtoS_EquipExchange
        {
            PosFrom = PosFrom,
            PosTo = PosTo,
        };

        VeldavelServerService.send(aPacket);

        // The sound plays as soon as send returns, without waiting for any server reply to the
        // exchange.
        SoundEffect.PlaySoundEffect("Sound_9", 0.0f);

    }

    //------------------------------------------------------------------------------------------------------------
    public static void DeleteItemBody(int ItemBodyPos)
    {

        JSONPG_CtoS_DeleteItemBody aPacket = new JSONPG_CtoS_DeleteItemBody
        {
            ItemBodyPos = ItemBodyPos,

        };

        VeldavelServerService.send(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void ItemBodyApart(int PosFrom, int Count, int PosTo)
    {
        // ItemBodyApart and ItemBankApart send identical fields; only the packet class, and so its
        // PKID (902 versus 903), tells them apart.
        JSONPG_CtoS_ItemBodyApart aPacket = new JSONPG_CtoS_ItemBodyApart()
        {
            PosFrom = PosFrom,
            Count = Count,
            PosTo = PosTo
        };

        VeldavelServerService.send(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void ItemBankApart(int PosFrom, int Count, int PosTo)
    {
        JSONPG_CtoS_ItemBankApart aPacket = new JSONPG_CtoS_ItemBankApart()
        {
            PosFrom = PosFrom,
            Count = Count,
            PosTo = PosTo
        };

        VeldavelServerService.send(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void UseItemByDBFID(int ItemDBFID, int Param1)
    {
        // Param1 is forwarded unchanged; this helper gives it no meaning of its own.
        JSONPG_CtoS_UseItemByDBFID aPacket = new JSONPG_CtoS_UseItemByDBFID()
        {
            ItemDBFID = ItemDBFID,
            Param1 = Param1,
        };

        VeldavelServerService.send(aPacket);
    }
}
