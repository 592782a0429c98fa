/*
 * Handles dungeon drop packets and sends pick-up requests. A create packet becomes an
 * S_DropItemObjGrpahic that is handed to DropItemSys, and a delete packet removes an object by its
 * DropItemObjID. The drop totals and the full-combo signal update UI_DungeonState. The pick-up
 * result is only cast to ENUM_PickUpItemResult. PickUpItem builds its request from a drop object
 * ID and a pet ID.
 */
using UnityEngine;
using GameFramework;

public class JsonSlot_DropItem : BaseHandler
{
    #region Init
    public JsonSlot_DropItem(NetGameApplication gameApplication)
        : base(gameApplication)
    { }

    protected override void initServerHandler()
    {
        registerServerListener(PacketID.ENUM_JSONPG_StoC_CreateDropItem, typeof(JSONPG_StoC_CreateDropItem), _JSONPG_StoC_CreateDropItem);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_DeleteDropItem, typeof(JSONPG_StoC_DeleteDropItem), _JSONPG_StoC_DeleteDropItem);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_PickUpItemResult, typeof(JSONPG_StoC_PickUpItemResult), _JSONPG_StoC_PickUpItemResult);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_DungeonDropInfo, typeof(JSONPG_StoC_DungeonDropInfo), _JSONPG_StoC_DungeonDropInfo);
        registerServerListener(PacketID.ENUM_JSONPG_StoC_SetFullCombeSkill, typeof(JSONPG_StoC_SetFullCombeSkill), _JSONPG_StoC_SetFullCombeSkill);
    }

    void _JSONPG_StoC_CreateDropItem(object data)
    {
        var res = data as JSONPG_StoC_CreateDropItem;

        S_DropItemObjGrpahic dropItem = new S_DropItemObjGrpahic();
        dropItem.DropItemObjID = res.DropItemObjID;
        // The int type value is cast directly to ENUM_DropItemObjType.
        dropItem.emType = (ENUM_DropItemObjType)res.emType;
        dropItem.ItemDBFID = res.ItemDBFID;
        // Only X and Z come from the packet; PosY is never read.
        dropItem.Position.x = res.PosX;
        dropItem.Position.y = 0.0f;//預設掉地面上
        dropItem.Position.z = res.PosZ;
        // Any nonzero DropFromBoss counts as true.
        dropItem.bDropFromBoss = (res.DropFromBoss != 0) ? true : false;
        Project1App.instance.DropItemSys.CreateDropItem(dropItem);
    }

    void _JSONPG_StoC_DeleteDropItem(object data)
    {
        var res = data as JSONPG_StoC_DeleteDropItem;
        Project1App.instance.DropItemSys.DeleteDropItem(res.DropItemObjID, false);
    }

    void _JSONPG_StoC_PickUpItemResult(object data)
    {
        var res = data as JSONPG_StoC_PickUpItemResult;
        var pickUpResult = (ENUM_PickUpItemResult)res.PickUpResult;
    }

    void _JSONPG_StoC_DungeonDropInfo(object data)
    {
        var res = data as JSONPG_StoC_DungeonDropInfo;
        // ExpCount and PetExpCount are not passed to the UI.
        UI_DungeonState.Instance.Update_DropItemInfo(res.ItemCount, res.StoneCount, res.MoneyCount);
    }

    void _JSONPG_StoC_SetFullCombeSkill(object data)
    {
        var res = data as JSONPG_StoC_SetFullCombeSkill;
        // The target world and role IDs are not read; receiving the packet is enough.
        UI_DungeonState.Instance.SetFullCombo();
    }
    #endregion

    #region SendPacket

    public static void PickUpItem(int DropItemObjID, int PetID)
    {
        VeldavelServerService.send(new JSONPG_CtoS_PickUpItem()
        {
            DropItemObjID = DropItemObjID,
            PetID = PetID
        });
    }
    #endregion
}
