/*
 * Holds one item template plus helpers that classify it. ParseJson localizes Name and Desc, then
 * deserializes the same JSON with LitJson's JsonMapper into exactly one of NormalTmp, WeaponTmp or
 * ArmorTmp, chosen by ItemType. The other two keep their default instances. The remaining methods
 * read ItemType and the matching sub-template to answer questions about usability, equip position,
 * wearer, cosplay status and inventory space. Several static helpers first look the item up in
 * GameDataDB.ItemDB and return false, Null or null when it is missing.
 */
using UnityEngine;
using LitJson;
//道具表
public class S_Item_Tmp : I_BaseDBF
{
    public int GUID;	//編號

    public ENUM_ItemType ItemType;	//道具類型

    public string Name;	//道具名稱

    public string Name_EN;	//道具名稱_EN

    public string IconNo;	//道具圖示

    public string AvatarID;	//外觀ID 播衣服

    public string Desc;	//道具敘述

    public string Desc_EN;	//道具敘述_EN

    public int ItemFlag;	//道具屬性旗標，依個位數代表1歸屬角色 2拾取後綁定 3使用後消失的道具種類

    public ENUM_Quality emQuality;	//道具品質ENUM_Quality

    public ENUM_MoneyType CostType;	//購買時使用的貨幣種類ENUM_MoneyType

    public int BuyCost;	//購買價格

    public int SellCost;	//販賣價格

    public int EquipLv;	//裝備等級

    public int SlotCount;	//裝備紅寶石上鑲孔數量

    public int SuitEffectID;	//裝備特效ID
    /// <summary>
    /// The default instances keep the sub-templates that were not chosen non-null, so methods such
    /// as GetEquipPosition can read ArmorTmp whatever ItemType is.
    /// </summary>
    public ItemNormal_Tmp NormalTmp = new ItemNormal_Tmp();//道具欄一般
    public ItemWeapon_Tmp WeaponTmp = new ItemWeapon_Tmp();//道具欄武器
    public ItemArmor_Tmp ArmorTmp = new ItemArmor_Tmp();//道具欄防具

    public S_Item_Tmp()
    {
    }

    public int GetGUID()
    {
        return GUID;
    }

    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
        // Does nothing unless Record is an S_Item_Tmp. ItemType must already be set, because it
        // picks the description language and which sub-template gets parsed.
        if (!(Record is S_Item_Tmp))
        {
            return;
        }

        Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
        //只有道具才使用描述英文
        if (ItemType == ENUM_ItemType.Item)
        {
            Desc = GameDataDB.TransStringByLanguageType(Desc, Desc_EN);
        }
        else
        {
            Desc = GameDataDB.TransStringByLanguageType(Desc);
        }

        switch (ItemType)
        {
            case ENUM_ItemType.Item:
                // Replaces the default instance. A MaxHeap above GameDefine.ITEM_HEAP_MAX only
                // triggers a warning, and the value is kept.
                NormalTmp = JsonMapper.ToObject<ItemNormal_Tmp>(JsonString);
                if (NormalTmp.MaxHeap > GameDefine.ITEM_HEAP_MAX)
                {
                    Debug.LogWarning("道具樣版[" + GUID + "][" + Name + "]的MaxHeap設定過大[" + GameDefine.ITEM_HEAP_MAX + "]");
                }
                break;
            case ENUM_ItemType.Weapon:
                WeaponTmp = JsonMapper.ToObject<ItemWeapon_Tmp>(JsonString);
                break;
            case ENUM_ItemType.Armor:
                ArmorTmp = JsonMapper.ToObject<ItemArmor_Tmp>(JsonString);
                // emArmorType is only known once ArmorTmp is parsed, so the English-description
                // choice for CosHead and CosClothes is made here, after the earlier localization.
                if (ArmorTmp.emArmorType == ENUM_ArmorType.CosHead || ArmorTmp.emArmorType == ENUM_ArmorType.CosClothes)
                {//コスアイテムの説明は英文対応
                    Desc = GameDataDB.TransStringByLanguageType(Desc, Desc_EN);
                }
                break;
        }
    }

    //取得武器的類型ENUM_WeaponType
    public static ENUM_WeaponType GetWeaponTypeByItemDBFID(int ItemDBFID)
    {
        // Returns Null for a missing record, a non-weapon item or a null WeaponTmp, so callers get
        // one "not a weapon" value for every failure.
        S_Item_Tmp pItemTmp = GameDataDB.ItemDB.GetData(ItemDBFID);
        if (pItemTmp == null)
        {
            return ENUM_WeaponType.Null;
        }
        if (pItemTmp.ItemType != ENUM_ItemType.Weapon)
        {
            return ENUM_WeaponType.Null;
        }
        if (pItemTmp.WeaponTmp == null)
        {
            return ENUM_WeaponType.Null;
        }
        return pItemTmp.WeaponTmp.emWeaponType;
    }

    //是否為可使用的道具(過濾掉不是道具類型的道具)
    public static bool IsUsable(int ItemDBFID, bool bShowOnUI)
    {
        // A missing record counts as not usable. Otherwise the instance method decides.
        S_Item_Tmp pItemTmp = GameDataDB.ItemDB.GetData(ItemDBFID);
        if (pItemTmp == null)
        {
            return false;
        }
        return pItemTmp.IsUsable(bShowOnUI);
    }

    //是否為可使用的道具(過濾掉不是道具類型的道具)
    public bool IsUsable(bool bShowOnUI)
    {
        // Only the Item type can be usable. Within it, Normal items are usable only for the exact
        // GUID below, and CastSkill items only when bShowOnUI is false. Subtypes not listed are
        // never usable.
        if (ItemType != ENUM_ItemType.Item)
        {
            return false;
        }

        switch (NormalTmp.emNormalItemType)
        {
            case ENUM_NormalItemType.Normal://普通道具不給使用 除7號增加武器熟練度花草
                return GUID == 1000007;
            case ENUM_NormalItemType.Pet://寵物蛋
            case ENUM_NormalItemType.GiftBox://禮包
            case ENUM_NormalItemType.RandGiftBox://隨機禮包
            case ENUM_NormalItemType.AddExp://增加武器經驗
            case ENUM_NormalItemType.AddPetExp://增加寵物經驗
                return true;
            case ENUM_NormalItemType.CastSkill://法術類型只有在戰鬥場景才允許使用

                //UI上顯示時不可使用
                if (bShowOnUI)
                {
                    return false;
                }

                return true;
            default:
                return false;
        }

    }

    //檢查有沒有位置可以放置物品
    public bool CheckCanGiveToPlayer(C_RoleDataEx pRole, int Count, ref int NeedSpace)
    {
        // A null role always fails and leaves NeedSpace untouched. For stackable items (Item type
        // with MaxHeap above 1), the free room on existing stacks of this GUID is used first, then
        // ceil(Count / MaxHeap) empty slots are required. Example: with MaxHeap 10, stacks holding
        // 7 and 4 and Count 20, the stacks take 3 + 6, leaving 11, so NeedSpace is 2 and the
        // result is true if at least 2 slots are empty.
        if (pRole == null)
        {
            return false;
        }

        if (ItemType == ENUM_ItemType.Item && NormalTmp.MaxHeap > 1)
        {
            //找看看堆疊有沒有空間來裝
            int MaxItemBody = pRole.GetMaxItemBody();
            for (int i = 0; i < MaxItemBody; i++)
            {
                S_ItemData CheckData = pRole.ItemBody.GetData_ByPos(i);
                if (CheckData == null)
                {
                    continue;
                }

                if (CheckData.iItemDBFID != GUID)
                {
                    continue;
                }

                //找到相同的道具一格來算說可以塞入幾個
                Count -= (NormalTmp.MaxHeap - CheckData.iCount);
                if (Count <= 0)
                {
                    NeedSpace = 0;
                    return true;
                }
            }

            //計算剩下需要幾格道具欄
            if (Count > 0)
            {
                // The float ceiling rounds a partial stack up to a whole slot: 11 pieces with
                // MaxHeap 10 need 2 slots.
                NeedSpace = (int)Mathf.Ceil((float)Count / (float)NormalTmp.MaxHeap);
                if (NeedSpace <= pRole.GetItemBodyEmptyCount())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // Reached only when Count was already 0 or less and no matching stack was found; it
            // returns true without writing NeedSpace.
            return true;
        }
        else
        {
            // Non-stackable items, including every weapon and armor, need one empty slot per
            // piece.
            NeedSpace = Count;
            if (pRole.GetItemBodyEmptyCount() < Count)
            {//沒有道具欄格數不給
                return false;
            }
        }

        return true;
    }

    //取得能穿這件服裝的英雄ID
    public int GetSuitUpHeroID()
    {
        // -1 means no hero match. Armor maps by sex type to hero 1 or 2, and weapons by type, bows
        // to 1 and staves to 2. An armor item with another sex type or an unlisted weapon type
        // keeps -1.
        int DefaultHeroID = -1;

        switch (ItemType)
        {
            case ENUM_ItemType.Armor:
                if (ArmorTmp.emArmorSexType == ENUM_EquipSex.Boy)
                {//男性
                    DefaultHeroID = 1;
                }
                if (ArmorTmp.emArmorSexType == ENUM_EquipSex.Girl)
                {//女性
                    DefaultHeroID = 2;
                }
                break;
            case ENUM_ItemType.Weapon:

                switch (WeaponTmp.emWeaponType)
                {
                    case ENUM_WeaponType.LightBow:
                    case ENUM_WeaponType.HeaveBow:
                        DefaultHeroID = 1;
                        break;
                    case ENUM_WeaponType.LightStaff:
                    case ENUM_WeaponType.HeaveStaff:
                        DefaultHeroID = 2;
                        break;
                }

                break;
        }

        return DefaultHeroID;
    }

    public static ENUM_EquipPosition GetEquipPosition(int ItemDBFID)
    {
        // A missing record maps to Null, the same value that a non-equippable Item gets.
        S_Item_Tmp pItemData = GameDataDB.ItemDB.GetData(ItemDBFID);
        if (pItemData == null)
        {
            return ENUM_EquipPosition.Null;
        }

        return pItemData.GetEquipPosition();

    }

    public ENUM_EquipPosition GetEquipPosition()
    {
        //ENUM_ItemType.Item
        if (ItemType == ENUM_ItemType.Item)
        {
            return ENUM_EquipPosition.Null;
        }

        if (ItemType == ENUM_ItemType.Weapon)
        {
            return ENUM_EquipPosition.Weapon;
        }

        // Any type other than Item or Weapon reaches this switch and is classified by
        // ArmorTmp.emArmorType. Armor subtypes that are not listed give Null.
        switch (ArmorTmp.emArmorType)
        {
            case ENUM_ArmorType.Head:
                return ENUM_EquipPosition.Head;
            case ENUM_ArmorType.Clothes:
                return ENUM_EquipPosition.Clothes;
            case ENUM_ArmorType.Gloves:
                return ENUM_EquipPosition.Gloves;
            case ENUM_ArmorType.Pants:
                return ENUM_EquipPosition.Pants;
            case ENUM_ArmorType.Shoes:
                return ENUM_EquipPosition.Shoes;
            case ENUM_ArmorType.Necklace:
                return ENUM_EquipPosition.Necklace;
            case ENUM_ArmorType.Belt:
                return ENUM_EquipPosition.Belt;
            case ENUM_ArmorType.CosHead:
                return ENUM_EquipPosition.CosHead;
            case ENUM_ArmorType.CosClothes:
                return ENUM_EquipPosition.CosClothes;
            default:
                return ENUM_EquipPosition.Null;
        }
    }

    public static ENUM_ArmorType GetArmorType_EquipPosition(ENUM_EquipPosition emEquipPos)
    {
        // Reverses the armor part of GetEquipPosition. Weapon and any other position give
        // ENUM_ArmorType.Null.
        switch (emEquipPos)
        {
            case ENUM_EquipPosition.Head:
                return ENUM_ArmorType.Head;
            case ENUM_EquipPosition.Clothes:
                return ENUM_ArmorType.Clothes;
            case ENUM_EquipPosition.Gloves:
                return ENUM_ArmorType.Gloves;
            case ENUM_EquipPosition.Pants:
                return ENUM_ArmorType.Pants;
            case ENUM_EquipPosition.Shoes:
                return ENUM_ArmorType.Shoes;
            case ENUM_EquipPosition.Necklace:
                return ENUM_ArmorType.Necklace;
            case ENUM_EquipPosition.Belt:
                return ENUM_ArmorType.Belt;
            case ENUM_EquipPosition.CosHead:
                return ENUM_ArmorType.CosHead;
            case ENUM_EquipPosition.CosClothes:
                return ENUM_ArmorType.CosClothes;
        }

        return ENUM_ArmorType.Null;
    }

    public ENUM_EquipSelect GetEquipSelectType()
    {
        // Armor subtypes are tested first, then Weapon, then Item. An armor item of an unlisted
        // subtype and any other type end up as Null.
        if (ItemType == ENUM_ItemType.Armor && ArmorTmp.emArmorType == ENUM_ArmorType.Head)
        {//頭盔
            return ENUM_EquipSelect.Head;
        }

        if (ItemType == ENUM_ItemType.Armor && ArmorTmp.emArmorType == ENUM_ArmorType.Clothes)
        {//身體
            return ENUM_EquipSelect.Clothes;
        }

        if (ItemType == ENUM_ItemType.Armor && ArmorTmp.emArmorType == ENUM_ArmorType.Gloves)
        {//手套
            return ENUM_EquipSelect.Gloves;
        }

        if (ItemType == ENUM_ItemType.Armor && ArmorTmp.emArmorType == ENUM_ArmorType.Pants)
        {//褲子
            return ENUM_EquipSelect.Pants;
        }

        if (ItemType == ENUM_ItemType.Armor && ArmorTmp.emArmorType == ENUM_ArmorType.Shoes)
        {//鞋子
            return ENUM_EquipSelect.Shoes;
        }

        if (ItemType == ENUM_ItemType.Armor && ArmorTmp.emArmorType == ENUM_ArmorType.Necklace)
        {//項鍊
            return ENUM_EquipSelect.Necklace;
        }

        if (ItemType == ENUM_ItemType.Armor && ArmorTmp.emArmorType == ENUM_ArmorType.Belt)
        {//皮帶
            return ENUM_EquipSelect.Belt;
        }

        if (ItemType == ENUM_ItemType.Armor && ArmorTmp.emArmorType == ENUM_ArmorType.CosHead)
        {//cos Head
            return ENUM_EquipSelect.CosHead;
        }

        if (ItemType == ENUM_ItemType.Armor && ArmorTmp.emArmorType == ENUM_ArmorType.CosClothes)
        {//cos body
            return ENUM_EquipSelect.CosClothes;
        }

        if (ItemType == ENUM_ItemType.Weapon)
        {
            return ENUM_EquipSelect.Weapon;
        }

        if (ItemType == ENUM_ItemType.Item)
        {
            return ENUM_EquipSelect.Item;
        }

        return ENUM_EquipSelect.Null;
    }

    public static int GetDefaultWeaponID(ENUM_WeaponType emWeaponType)
    {
        // Returns a fixed template ID per weapon type. Any other type logs a warning and returns
        // 0.
        switch (emWeaponType)
        {
            case ENUM_WeaponType.LightBow:
                return 10001;
            case ENUM_WeaponType.HeaveBow:
                return 20001;
            case ENUM_WeaponType.LightStaff:
                return 30001;
            case ENUM_WeaponType.HeaveStaff:
                return 40001;
            default:
                Debug.LogWarning("GetDefaultWeaponID:沒有預設的道具編號");

                break;
        }

        return 0;
    }

    //取得施法道具上的施法技能(不是法術區)
    public static S_WeaponSkill_Tmp GetItemCastWeaponSkillTmp(int ItemDBFID)
    {
        // Has three failure points: a missing item, an item that is not a CastSkill Item, and a
        // missing skill template. Each one logs a warning and returns null. Otherwise it returns
        // the WeaponSkillDB record named by NormalTmp.CastSkillID.
        S_Item_Tmp pItemTmp = GameDataDB.ItemDB.GetData(ItemDBFID);
        if (pItemTmp == null)
        {
            Debug.LogWarning("GetItemCastWeaponSkillTmp:指定的道具[" + ItemDBFID + "]樣版不存在");
            return null;
        }

        if (pItemTmp.ItemType != ENUM_ItemType.Item || pItemTmp.NormalTmp.emNormalItemType != ENUM_NormalItemType.CastSkill)
        {
            Debug.LogWarning("GetItemCastWeaponSkillTmp:指定的道具[" + ItemDBFID + "][" + pItemTmp.Name + "]類型錯誤,不是為施展法術道具");
            return null;
        }

        S_WeaponSkill_Tmp pWSTmp = GameDataDB.WeaponSkillDB.GetData(pItemTmp.NormalTmp.CastSkillID);
        if (pWSTmp == null)
        {
            Debug.LogWarning("GetItemCastWeaponSkillTmp:道具[" + ItemDBFID + "]上指定的法術[" + pItemTmp.NormalTmp.CastSkillID + "]樣版不存在");
            return null;
        }

        return pWSTmp;
    }

    public static bool IsCosplayItem(int ItemDBFID)
    {
        // A missing record counts as not a cosplay item.
        S_Item_Tmp pItemTmp = GameDataDB.ItemDB.GetData(ItemDBFID);
        if (pItemTmp == null)
        {
            return false;
        }

        return pItemTmp.IsCosplayItem();
    }

    //是否為COSPLAY的道具
    public bool IsCosplayItem()
    {
        // True only for Armor whose type is CosHead or CosClothes, the same two types that get
        // English descriptions in ParseJson.
        if (this.ItemType != ENUM_ItemType.Armor)
        {
            return false;
        }

        if (this.ArmorTmp.emArmorType != ENUM_ArmorType.CosHead && this.ArmorTmp.emArmorType != ENUM_ArmorType.CosClothes)
        {
            return false;
        }

        return true;
    }
}
