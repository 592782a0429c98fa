/*
 * Builds the weapon card packets for three actions: equipping or removing a card, merging cards
 * into a target, and a card lotto draw. Each packet is sent through VeldavelServerService. The
 * lotto reply listener is registered in initServerHandler. Its card IDs go to the result UI, and
 * their count goes to the performance UI. Equip and merge requests are dropped without sending
 * when their position array is null.
 */
using UnityEngine;
using System;

public class JSONPG_CtoS_EquipCardToWeapon
{
    public int PKID = 1100;
    public int[] WeaponBagPos;      // 武器裝個卡片的背包位置
    public int ItemBodyPos;         // 卡片背包位置
    public int WeaponCardPos;       // 卡片裝的的位置
    public int OpType;              // 0 = Set , 1 = Remove
    public int bCalWeaponCost;      // 是否計算武器的價格(在購物時使用)
};

public class JSONPG_CtoS_MergerWeaponCard
{
    public int PKID = 1101;
    public int[] FromCardPos;
    public int TargetCardPos;
};

public class JSONPG_CtoS_WeaponCardLotto
{
    public int PKID = 1102;
    public int LottoCount;
	public ENUM_MoneyType emMoneyType;
    public int bFree;
}

public class JSONPG_StoC_WeaponCardLottoResult
{
    public int PKID = 1103;
    /// <summary>
    /// Card IDs drawn, one per lotto result.
    /// </summary>
    public int[] WeaponCardIDs;
};

public class JsonSlot_WeaponCard : BaseHandler
{
    public JsonSlot_WeaponCard(GameFramework.NetGameApplication gameApplication)
        : base(gameApplication)
    {
    }

    protected override void initServerHandler()
    {
        registerServerListener(PacketID.ENUM_JSONPG_StoC_WeaponCardLottoResult, typeof(JSONPG_StoC_WeaponCardLottoResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_WeaponCardLottoResult));
    }

    void _JSONPG_StoC_WeaponCardLottoResult(System.Object data)
    {
        JSONPG_StoC_WeaponCardLottoResult res = data as JSONPG_StoC_WeaponCardLottoResult;

		// The full ID list goes to the result panel, while the performance UI receives only the
		// count.
		UI_LottoResult.Instance.SetStoneLottoResult (res.WeaponCardIDs);
        UI_LottoPerform.Instance.SetLottoResult(res.WeaponCardIDs.Length);
    }

    // Client To Server
    public static void EquipCardToWeapon(int[] WeaponBagPos,int ItemBodyPos, int WeaponCardPos, int OpType, bool bCalWeaponCost = true)
    {
        // A null position array sends nothing and leaves any skill cast untouched.
        if (WeaponBagPos == null)
        {
            return;
        }
        JSONPG_CtoS_EquipCardToWeapon request = new JSONPG_CtoS_EquipCardToWeapon();
        request.WeaponBagPos = WeaponBagPos;
        request.ItemBodyPos = ItemBodyPos;
        request.WeaponCardPos = WeaponCardPos;
        request.OpType = OpType;
        // The packet carries flags as integers, so true becomes 1 and false becomes 0.
        request.bCalWeaponCost = bCalWeaponCost ? 1 : 0;
        VeldavelServerService.send(request);

        // After the request is sent, the main player's skill cast is cancelled if the player
        // sprite exists.
        PlayerSprite player = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        if (player != null)
        {
            player.CancelCastSkill();
        }
    }

    public static void MergerWeaponCard(int[] FromCardPos, int TargetCardPos)
    {
        // With no source cards the merge request is not sent.
        if (FromCardPos == null)
        {
            return;
        }
        JSONPG_CtoS_MergerWeaponCard request = new JSONPG_CtoS_MergerWeaponCard();
        request.FromCardPos = FromCardPos;
        request.TargetCardPos = TargetCardPos;
        VeldavelServerService.send(request);
    }

    public static void WeaponCardLotto(int Count, ENUM_MoneyType emMoneyType, bool bFree)
    {
        JSONPG_CtoS_WeaponCardLotto request = new JSONPG_CtoS_WeaponCardLotto();
        request.LottoCount = Count;
        request.emMoneyType = emMoneyType;
        // Same bool-to-integer mapping as bCalWeaponCost: a free draw is 1.
        request.bFree = bFree ? 1 : 0;
        VeldavelServerService.send(request);
    }
};
