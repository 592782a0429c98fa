/*
 * Validates and carries out item use for the player. UseItem screens the item for a blocking UI,
 * its template, usability, held count and cost, then dispatches on its normal item type to a
 * CheckUse helper. A true result makes UseItem send the use request, while false means the use was
 * refused or already handled. Buff replacement and experience items wait for a confirm box whose
 * callback sends the request, reading the item ID and experience value stored in fields. Update
 * only ticks two cooldown timers, and the GM tool item opens a command menu whose choice runs
 * locally or goes to the server.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;
using System.IO;

public class ItemSystem
{
    const float HP_HEALITEM_CDSEC = 15;
    const float MP_HEALITEM_CDSEC = 10;

    public const int GM_TOOL_ID = 1000007;

    /// <summary>
    /// Remaining cooldown seconds; Update counts each one down and holds it at zero.
    /// </summary>
    private float m_fHPItemCDSec;
    private float m_fMPItemCDSec;

    /// <summary>
    /// Item being used and its experience amount, kept between UseItem and the later confirm
    /// callbacks CB_AddExp and CB_AddPetExp, which read them; a new use before confirming
    /// overwrites both.
    /// </summary>
    private int m_NowItemDBFID;
    private int m_AddExpValue;

    /// <summary>
    /// Built on the first UseGMTool call and reused afterwards.
    /// </summary>
    private List<cSelectOption> m_GMToolsOption;

    public ItemSystem()
    {
    }

    public void Initialize()
    {
    }

    public void Update()
    {
        float fDeltaTime = Time.deltaTime;
        // Example: 0.3 seconds left and a 0.5 second frame gives -0.2, which the clamp below sets
        // to 0.
        if (m_fHPItemCDSec > 0)
        {
            m_fHPItemCDSec -= fDeltaTime;
        }

        if (m_fMPItemCDSec > 0)
        {
            m_fMPItemCDSec -= fDeltaTime;
        }

        if(m_fHPItemCDSec < 0)
            m_fHPItemCDSec = 0;

        if(m_fMPItemCDSec < 0)
            m_fMPItemCDSec = 0;

    }

    public void UseItem( int ItemDBFID )
	{
        // No item can be used while the dungeon revive or pause window is shown.
        if (UI_DungeonRevive.Instance.IsVisible() || UI_DungeonPause.Instance.IsVisible())
        {
            return;
        }

		S_Item_Tmp pItemTmp = GameDataDB.ItemDB.GetData( ItemDBFID );
		if( pItemTmp == null )
        {
            return;
        }

		if (!pItemTmp.IsUsable(false))
		{
			return;
		}

		int iCount = Project1App.RoleSys().GetItemBodyCount_ByDBFID(ItemDBFID);
		if (iCount <= 0)
		{
			return;
		}

		// Only multi-cost items reach this test; single-cost ones are already covered by the count
		// check above. Example: cost 3 with 2 held shows the notice and stops.
		if (pItemTmp.NormalTmp.GetCostItemCount() > 1 && iCount < pItemTmp.NormalTmp.GetCostItemCount())
		{
			string sStr = string.Format(GameDataDB.StrID(119), pItemTmp.NormalTmp.GetCostItemCount(), pItemTmp.Name);
			UI_OkCancelBox.Instance.SetNotifyBox(sStr);
			return;
		}

        //Retrieve the role
        m_NowItemDBFID = ItemDBFID;
        // m_NowItemDBFID is assigned before this check, so it changes even when no role data is
        // found.
        C_RoleDataEx pRoleData = Project1App.RoleSys().GetRoleData();
        if (pRoleData == null)
            return;

        // bIsUse true means the request is sent at the end of this method; a helper returning
        // false either refused or handled sending itself.
        bool bIsUse = true;
        switch (pItemTmp.NormalTmp.emNormalItemType)
        {
            case ENUM_NormalItemType.Normal:
                {
                    // Normal items never send a use request here; the GM tool only opens its
                    // command menu.
                    if (ItemDBFID == GM_TOOL_ID)
                        UseGMTool();

                    bIsUse = false;
                }
                break;
            case ENUM_NormalItemType.CastBuff:
                {
                    bIsUse = CheckUse_CastBuff(pRoleData, pItemTmp);
                }
                break;
            case ENUM_NormalItemType.Pet:
                {
                    bIsUse = CheckUse_Pet(pRoleData, pItemTmp);
                }
                break;
            case ENUM_NormalItemType.GiftBox:
                {
                    bIsUse = CheckUse_GiftBox(pItemTmp);
                }
                break;
            case ENUM_NormalItemType.RandGiftBox:
                {
                    bIsUse = CheckUse_RandGiftBox(pRoleData, pItemTmp);
                }
                break;
            case ENUM_NormalItemType.CastSkill:
                {
                    bIsUse = CheckUse_CastSkill(pRoleData, pItemTmp);
                }
                break;
            case ENUM_NormalItemType.AddExp:
                {
                    // Experience items return at once; the request is sent later by CB_AddExp or
                    // CB_AddPetExp after a target is confirmed.
                    CheckUse_AddExp(pItemTmp);
                    return;
                }
            case ENUM_NormalItemType.AddPetExp:
                {
                    CheckUse_AddPetExp(pItemTmp);
                    return;
                }
            default:
                {
                    bIsUse = false;
                }
                break;
        }

        if (bIsUse == false)
        {
            return;
        }

        // Skill items also cast locally before the request, at one direction step in front of the
        // main player, or at the origin when no player sprite exists.
        if (pItemTmp.NormalTmp.emNormalItemType == ENUM_NormalItemType.CastSkill)
        {
            Vector3 ppos = Vector3.zero;
            PlayerSprite mainPlayer = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
            if (mainPlayer != null)
            {
                ppos = mainPlayer.GetPosition() + mainPlayer.GetDirection();
            }
            C_MagicRoleSkill.PlayerCastMagic(ppos, ENUM_PlayerCastType.ItemSkill, false, pItemTmp.NormalTmp.CastSkillID);
        }

        //Sending the things to use. 
        JsonSlot_Item.UseItemByDBFID(ItemDBFID,0);

    }
    
    /// <summary>
    /// Returns true only when the caller should send the request itself. Empty-slot and
    /// confirmation paths send their own request and return false.
    /// </summary>
    private bool CheckUse_CastBuff( C_RoleDataEx pRole, S_Item_Tmp pItemTmp )
    {
        if (pRole == null || pItemTmp == null)
            return false;

        S_Buff_Tmp pNewBuffData = GameDataDB.BuffDB.GetData(pItemTmp.NormalTmp.BuffDBFID);
        if (pNewBuffData == null)
        {
            Debug.LogWarning("CheckUse_CastBuff:無法取得BuffID[" + pItemTmp.NormalTmp.BuffDBFID + "]的樣版");
            return false;
        }

        // Slot choice: the slot already holding a buff of the same group, else an empty slot, else
        // slot 0, which is offered for replacement when at least two slots exist.
        S_ItemBuff pOldItemBuff = Project1App.RoleSys().GetItemBuff_ByGroudID(pNewBuffData.GroupID);
        if (pOldItemBuff == null)
        {
            pOldItemBuff = Project1App.RoleSys().GetItemBuff_Empty();
        }

        if (pOldItemBuff == null)
        {
            int iBuffMaxCount = Project1App.RoleSys().GetItemBuff_MaxCount();
            // With fewer than two buff slots and none found, the caller sends the request directly
            // with no confirmation.
            if (iBuffMaxCount < 2)
            {
                return true;
            }

            pOldItemBuff = Project1App.RoleSys().GetItemBuff_ByPos(0);
        }


        // An empty slot needs no confirmation, so the request is sent here with the template GUID,
        // and false stops the caller from sending it again.
        if (pOldItemBuff.IsEmpty())
        {
            JsonSlot_Item.UseItemByDBFID(pItemTmp.GUID, 0);
            return false;
        }

        S_Buff_Tmp pOldBuffData = GameDataDB.BuffDB.GetData(pOldItemBuff.BuffDBFID);
        if (pOldBuffData == null)
        {
            Debug.LogWarning("CheckUse_CastBuff:無法取得要被取得的BuffID[" + pOldItemBuff.BuffDBFID + "]的樣版");
            return false;
        }

        // Otherwise the player is asked before the old buff, named in the message, is overwritten;
        // the GUID travels as button user data to CB_UseItemBuff.
        string sStr = string.Format(GameDataDB.StrID(131), pOldBuffData.BuffName);
        UI_OkCancelBox.Instance.SetOkCancelBox(sStr, 50, 51, new MouseEventCallbackDelegate(CB_UseItemBuff), pItemTmp.GUID);
        return false;
    }

    void CB_UseItemBuff( NGUIButton btn )
    {
        // Reads back the id stored as user data by CheckUse_CastBuff and sends the use request.
        int iItemDBID = (int)btn.GetUserData();
        JsonSlot_Item.UseItemByDBFID(iItemDBID, 0);
    }

    private bool CheckUse_Pet( C_RoleDataEx pRole, S_Item_Tmp pItemTmp )
    {
        if (pRole == null || pItemTmp == null)
            return false;

        // Use is refused with a notice when the pet package has no free slot.
        if (pRole.GetPetPackageEmptyCount() <= 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(114));
            return false;
        }
        
        return true;
    }

    public static bool CheckUse_GiftBox(S_Item_Tmp pItemTmp)
    {
        if (pItemTmp == null)
            return false;

        S_GiftBox_Tmp pGiftBoxTmp = GameDataDB.GiftBoxDB.GetData(pItemTmp.NormalTmp.GiftBoxDBFID) ;
		if( pGiftBoxTmp == null )
		{
			Debug.LogWarning("ItemSystem.CheckUse_GiftBox:無法取得禮盒樣版["+pItemTmp.NormalTmp.GiftBoxDBFID+"]");
			return false ;
		}

        // The result comes entirely from the gift-box template's own GiftBoxNeedSize check.
        return pGiftBoxTmp.GiftBoxNeedSize( 112,113,114 ) ;
	}

    public static bool CheckUse_RandGiftBox(C_RoleDataEx pRole, S_Item_Tmp pItemTmp)
	{
        if (pRole == null || pItemTmp == null)
            return false;

        S_RandGiftBox_Tmp pRandGiftBoxTmp = GameDataDB.RandGiftBoxDB.GetData(pItemTmp.NormalTmp.RandGiftBoxDBFID);
		if( pRandGiftBoxTmp == null )
		{
            Debug.LogWarning("ItemSystem.CheckUse_GiftBox:無法取得隨機禮盒樣版[" + pItemTmp.NormalTmp.RandGiftBoxDBFID + "]");
			return false ;
		}

        int iNeedEmptyCount = 0;
        // GiftBoxNeedSize reports the needed empty slot count through the ref argument. On failure
        // the buy-more prompt appears only when body slots are actually short, and use is refused
        // either way.
        if (!pRandGiftBoxTmp.GiftBoxNeedSize(pRole, ref iNeedEmptyCount))
        {

            if (pRole.GetItemBodyEmptyCount() < iNeedEmptyCount)
            {
                Project1App.instance.StoreSys.ShowBuyMoreItemBody(GameDataDB.StrID(112));
            }

            return false;
        }
        return true;
    }

    private bool CheckUse_CastSkill(C_RoleDataEx pRole, S_Item_Tmp pItemTmp)
    {
        if (pRole == null || pItemTmp == null)
            return false;

        // Looks up the item's skill at level 1; a missing template or being in LobbyState refuses
        // use.
        S_WeaponSkill_Tmp pSkillTemp = S_WeaponSkill_Tmp.GetDataWithLvMapping(pItemTmp.NormalTmp.CastSkillID, 1,true);
        if( pSkillTemp == null )
        {
			Debug.LogWarning("CheckUse_CastSkill:無法取得道具上指的施展法術[" + pItemTmp.NormalTmp.CastSkillID + "]的樣版");
            return false;
        }

        if (Project1App.instance.GetCurrentGameState().name == "LobbyState")
        {
            return false;
        }

        return true;
    }

    private void CheckUse_AddExp(S_Item_Tmp pItemTmp)
    {
        // Opens hero selection with CB_OnSelectHero as handler and keeps the item's experience
        // amount for it.
        Project1App.RoleSys().ShowHeroSelectBox(new OnSelectedOptionCallback(CB_OnSelectHero));
        m_AddExpValue = pItemTmp.NormalTmp.ExpValues;
    }

    private void CheckUse_AddPetExp(S_Item_Tmp pItemTmp)
    {
        // Pets follow the same pattern; CB_OnSelectPet builds its confirmation from the stored
        // m_AddExpValue.
        UI_PetPickup.Instance.SetShowPickupPet_ForUseAddPetExp(UI_ItemPackage.Instance.GetFunction());
        m_AddExpValue = pItemTmp.NormalTmp.ExpValues;
    }

    private void CB_OnSelectHero(cSelectOption Option)
    {
        if (Option == null)
        {
            Debug.LogWarning("沒有任何Hero被選到 ");
            return;
        }

        if (Option.UserData == null)
        {
            Debug.LogWarning("選到的選項沒有指定代表的Hero");
            return;
        }

        int iHeroID = (int)Option.UserData;

        S_HeroData mHeroData = Project1App.RoleSys().GetHeroData(iHeroID);
        if (mHeroData == null)
        {
            Debug.LogWarning("CB_OnSelectHero:無法取得HeroID[" + iHeroID + "]的資料");
            return;
        }
        
        S_Hero_Tmp pHeroTmp = mHeroData.GetHeroTmp();
        if (pHeroTmp == null)
        {
            Debug.LogWarning("CB_OnSelectHero:無法取得HeroID[" + iHeroID + "]的樣版");
            return;
        }

        string sHeroName = string.Empty;

        // Heroes at level 100 or above get a notice and no confirmation box.
        if (mHeroData.iLevel >= 100)
        {
            sHeroName = string.Format(GameDataDB.StrID(178), pHeroTmp.Name);
            UI_OkCancelBox.Instance.SetNotifyBox(sHeroName);
            return;
        }


        sHeroName = string.Format(GameDataDB.StrID(176), pHeroTmp.Name, m_AddExpValue);

        // Example: exp 900 plus 200 gives 1100; if the level table maps 1100 above the current
        // level, a second line shows the old and new level.
        int iNewExp = mHeroData.iExp + m_AddExpValue;
        int iUpLv = S_LevelUp_Tmp.GetHeroLv_ByExp(iHeroID,iNewExp);
        if (iUpLv > mHeroData.iLevel)
        {
            sHeroName += "\n";
            sHeroName += string.Format(GameDataDB.StrID(177), mHeroData.iLevel, iUpLv);
        }

        // Confirming calls CB_AddExp with the hero ID as user data.
        UI_OkCancelBox.Instance.SetOkCancelBox(sHeroName, 50, 51, new MouseEventCallbackDelegate(CB_AddExp), iHeroID);
        
    }

    public void CB_OnSelectPet(S_PetData pPetData)
    {
        if (pPetData == null)
        {
            return;
        }

        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            Debug.LogWarning("CB_OnSelectPet:無法取得PetID[" + pPetData.iPetID + "]的樣版");
            return;
        }


        string sPetName = string.Empty;

        // Pets at iExpLv 100 or above get the same notice and stop here.
        if (pPetData.iExpLv >= 100)
        {
            sPetName = string.Format(GameDataDB.StrID(178), pPetTmp.GetName_WithColor());
            UI_OkCancelBox.Instance.SetNotifyBox(sPetName);
            return;
        }


        sPetName = string.Format(GameDataDB.StrID(176), pPetTmp.GetName_WithColor(), m_AddExpValue);

        int iNewExp = pPetData.iExp + m_AddExpValue;
        int iUpLv = S_PetLevelUp_Tmp.GetPetLv_ByExp(pPetTmp.iPetLvID,iNewExp);

		// The predicted level is capped by GetPetCanUpgradeMaxLv; for example, a table result of
		// 12 with a cap of 10 shows 10. Unlike for heroes, the level line is added even when there
		// is no gain.
		int iCanUpgradeMaxLv = UI_PetPickup.GetPetCanUpgradeMaxLv(pPetData);
		iUpLv = Mathf.Min(iUpLv, iCanUpgradeMaxLv);


        sPetName += "\n";
        sPetName += string.Format(GameDataDB.StrID(177),pPetData.iExpLv, iUpLv);

        // The pet's iPos is passed as user data and becomes the second argument of the use request
        // in CB_AddPetExp.
        UI_OkCancelBox.Instance.SetOkCancelBox(sPetName, 50, 51, new MouseEventCallbackDelegate(CB_AddPetExp), pPetData.iPos);
        

    }

    public void CB_AddExp(NGUIButton btn)
    {
        // Sends the item recorded by UseItem, with the hero ID chosen in the confirm box.
        JsonSlot_Item.UseItemByDBFID(m_NowItemDBFID, (int)btn.GetUserData());
    }

    public void CB_AddPetExp(NGUIButton btn)
    {
        JsonSlot_Item.UseItemByDBFID(m_NowItemDBFID, (int)btn.GetUserData());
    }

    #region GM工具

    /// <summary>
    /// Values start at 1, and VIPLv1 to VIPLv15 are contiguous, which the loop in UseGMTool and the
    /// level arithmetic in CB_OnSelect rely on.
    /// </summary>
    enum ENUM_GSetting
    {
        Hero1_Lv = 1,
        Hero2_Lv,
        GetMoney,
        GetItemMallMoney,
        GetHero1_Equip,
        GetHero2_Equip,
        GetStone1,
        GetStone2,
        GetStone3,
        GetPet,
        OpenDungeon,
        VIPLv1,
        VIPLv2,
        VIPLv3,
        VIPLv4,
        VIPLv5,
        VIPLv6,
        VIPLv7,
        VIPLv8,
        VIPLv9,
        VIPLv10,
        VIPLv11,
        VIPLv12,
        VIPLv13,
        VIPLv14,
        VIPLv15
     }


    private void UseGMTool()
    {
        if (m_GMToolsOption == null)
        {
            m_GMToolsOption = new List<cSelectOption>();
            cSelectOption.Create(m_GMToolsOption, "設定巴爾德等級", ENUM_GSetting.Hero1_Lv);
            cSelectOption.Create(m_GMToolsOption, "設定依瑪等級", ENUM_GSetting.Hero2_Lv);

            cSelectOption.Create(m_GMToolsOption, "取得金幣", ENUM_GSetting.GetMoney);
            cSelectOption.Create(m_GMToolsOption, "取得鑽石", ENUM_GSetting.GetItemMallMoney);

            cSelectOption.Create(m_GMToolsOption, "取得巴爾德裝備", ENUM_GSetting.GetHero1_Equip);
            cSelectOption.Create(m_GMToolsOption, "取得依瑪裝備", ENUM_GSetting.GetHero2_Equip);

            cSelectOption.Create(m_GMToolsOption, "取得魔法石組1", ENUM_GSetting.GetStone1);
            cSelectOption.Create(m_GMToolsOption, "取得魔法石組2", ENUM_GSetting.GetStone2);
            cSelectOption.Create(m_GMToolsOption, "取得魔法石組3", ENUM_GSetting.GetStone3);
            cSelectOption.Create(m_GMToolsOption, "取得寵物組", ENUM_GSetting.GetPet);

            cSelectOption.Create(m_GMToolsOption, "開啟關卡", ENUM_GSetting.OpenDungeon);
            cSelectOption.Create(m_GMToolsOption, "開啟關卡", ENUM_GSetting.OpenDungeon);

            int iLv = 1;
            // Adds fifteen VIP options labeled VIPLv1 to VIPLv15, matching the enum order.
            for (ENUM_GSetting emGSetting = ENUM_GSetting.VIPLv1; emGSetting <= ENUM_GSetting.VIPLv15; ++emGSetting)
            {
                cSelectOption.Create(m_GMToolsOption, string.Format("VIPLv{0}",iLv++), emGSetting);
            }

        }

        foreach (cSelectOption cOption in m_GMToolsOption)
        {
            // Resets every option's DefaultOption flag before each showing of the menu.
            cOption.DefaultOption = false;
        }

        UI_SelectBox.Instance.ShowOption(m_GMToolsOption, new OnSelectedOptionCallback(CB_OnSelect));

    }

    private void CB_OnSelect(cSelectOption Option)
    {
        if (Option == null)
        {
            Debug.LogWarning("沒有任何Hero被選到 ");
            return;
        }

        if (Option.UserData == null)
        {
            Debug.LogWarning("選到的選項沒有指定代表的Hero");
            return;
        }

        ENUM_GSetting emGSetting = (ENUM_GSetting)(int)Option.UserData;

        string sGMTool = string.Empty;

        switch (emGSetting)
        {
            case ENUM_GSetting.Hero1_Lv:
                sGMTool = "/setherovalue 1 lv 100";
                break;
            case ENUM_GSetting.Hero2_Lv:
                sGMTool = "/setherovalue 2 lv 100";
                break;
            case ENUM_GSetting.GetMoney:
                sGMTool = "/addbodymoney 1000000";
                break;
            case ENUM_GSetting.GetItemMallMoney:
                sGMTool = "/additemmallmoney 1000";
                break;
            case ENUM_GSetting.GetHero1_Equip:
                sGMTool = "/giveitem 1000008";
                break;
            case ENUM_GSetting.GetHero2_Equip:
                sGMTool = "/giveitem 1000009";
                break;
            case ENUM_GSetting.GetStone1:
                sGMTool = "/giveitem 1000010";
                break;
            case ENUM_GSetting.GetStone2:
                sGMTool = "/giveitem 1000011";
                break;
            case ENUM_GSetting.GetStone3:
                sGMTool = "/giveitem 1000012";
                break;
            case ENUM_GSetting.GetPet:
                sGMTool = "/giveitem 1000013";
                break;
            case ENUM_GSetting.OpenDungeon:
                sGMTool = "/setdungeondata 1399";
                break;
            case ENUM_GSetting.VIPLv1:
            case ENUM_GSetting.VIPLv2:
            case ENUM_GSetting.VIPLv3:
            case ENUM_GSetting.VIPLv4:
            case ENUM_GSetting.VIPLv5:
            case ENUM_GSetting.VIPLv6:
            case ENUM_GSetting.VIPLv7:
            case ENUM_GSetting.VIPLv8:
            case ENUM_GSetting.VIPLv9:
            case ENUM_GSetting.VIPLv10:
            case ENUM_GSetting.VIPLv11:
            case ENUM_GSetting.VIPLv12:
            case ENUM_GSetting.VIPLv13:
            case ENUM_GSetting.VIPLv14:
            case ENUM_GSetting.VIPLv15:
                // Example: VIPLv3 is 14 and VIPLv1 is 12, so 14 - 12 + 1 gives VIP level 3.
                int iVIPLv = (int)emGSetting - (int)ENUM_GSetting.VIPLv1 + 1;
                sGMTool = "/setvalue viplv " + iVIPLv;
                break;
            default:
                break;
        }

        if (sGMTool == null)
        {
            Debug.LogWarning("沒有[" + emGSetting + "]對應的指令");
            return;
        }

        // A command that the local console handles is not sent; otherwise it goes to the server
        // through GMCommandLite.
        if (ConsoleCommand.CmdProc(sGMTool))
        {
            return;
        }

        JsonSlot_RoleSync.GMCommandLite(sGMTool);

    }

    #endregion

}
