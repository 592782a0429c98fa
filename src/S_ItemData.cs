/*
 * Holds one inventory item instance: its template ID, count, level, ten stone slots and attached
 * cards, plus UI-only state such as bag position, new flag and sort arrow. Most queries resolve
 * the template through GetItemTmp, which reads GameDataDB.ItemDB, and return a fallback value when
 * it is missing. GetQuality derives a quality from where stone slot 0 sits within the template's
 * start-to-end range and caches it in m_emQulaity; the name and icon helpers turn that quality
 * into a color tag or an icon number offset. GetRoleAttrPlus merges template, stone and
 * enhancement attribute IDs through C_RoleValueCal into one bonus set.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class S_ItemData : I_GameData
{
    public int iItemDBFID;          //道具編號
    public DateTime tCreateTime;    //建立時間
    public int iCount;              //累積道具數量
    public int iCoolDown;           //道具冷卻
    public int iDurable;            //耐久度
    public int iLv;                 //道具等級
    public int iEquipHeroID;        //裝備在誰的身上，0為無人裝備
    public string szName;           //道具姓名
    /// <summary>
    /// Ten stone slots: slot 0 drives quality, slots 0 to 3 feed armor attribute bonuses, and the
    /// enhancement level is read from the slot at GameDefine.ARMOR_STONE_ENCHANCE.
    /// </summary>
    public int[] iStone = new int[10];
    public List<S_CardData> sCardData;

    public bool bClientData;		//Client的假資料
    public ENUM_Quality m_emQulaity = ENUM_Quality.Null;

    //==============================
    //以下為用於UI顯示時使用到的變數
    //-- 依照程式執行需求來加就對了
    public ENUM_ItemBagType emType;     //此道具放在怎樣類型的背包裡面
    public int ItemPos;                 //當道具放在背包中時的所在位置，如果不為背包內物品，則會為-1
    public bool bCanEquip;
    public bool bNewItemp;              //是不是新入手的
    public ENUM_EquipCompare SortArrow;


    //客戶端用做假資料使用
    public S_ItemData()
    {

    }

    /// <summary>
    /// Builds a single item at level 1 with no bag position and three empty card slots numbered 0
    /// to 2, each given -1 as its last argument; tCreateTime keeps its default value.
    /// </summary>
    public S_ItemData(int iItemDBFID)       //當新增物品到背包時使用此Function。
    {
        ItemPos = -1;
        emType = ENUM_ItemBagType.NULL;
        iCoolDown = 0;
        iDurable = 0;
        iCount = 1;             //在將事以加入到背包中時，數目應該會是一個，可能有加疊，但需要分開計算
        this.iItemDBFID = iItemDBFID;
        iLv = 1;
        iEquipHeroID = 0;
        szName = string.Empty;
        bNewItemp = false;      //取得新道具時加入New字樣用
        sCardData = new List<S_CardData>();
        DateTime CardDatetime = new DateTime();
		
        for (int i = 0; i < 3; ++i)
        {
            sCardData.Add(new S_CardData(ENUM_CardType.Null, i, ENUM_CardType.Null, 0, 0, CardDatetime, 0, 0, 0, 0, -1));
        }
    }

    /// <summary>
    /// Restores a full item record from stored values; slots from the stone array past index 9 are
    /// ignored and slots it does not reach stay 0, e.g. a four-element array fills slots 0 to 3.
    /// </summary>
    public S_ItemData(int ItemPos, ENUM_ItemBagType emType, int iCoolDown, int iCount, int iDurable, int iLv, int iEquipHeroID, int iItemDBFID,
                      string szName, DateTime createTime, int[] stone, List<S_CardData> CardData)
    {
        this.ItemPos = ItemPos;
        this.emType = emType;
        this.iCoolDown = iCoolDown;
        this.iCount = iCount;
        this.iDurable = iDurable;
        this.iLv = iLv;
        this.iEquipHeroID = iEquipHeroID;
        this.iItemDBFID = iItemDBFID;
        this.szName = szName;
        this.tCreateTime = createTime;
        bNewItemp = false;
        int stoneLimit = Mathf.Min(stone.Length, 10);
        for (int i = 0; i < stoneLimit; i++)
        {
            this.iStone[i] = stone[i];
        }
        // A non-null CardData list is stored as the same list object; otherwise three empty card
        // slots are made, each carrying this item's ItemPos as its last argument.
        if (CardData != null)
        {
            this.sCardData = CardData;
        }
        else   //當背包中道具使用時會使用到此function。
        {		
            sCardData = new List<S_CardData>();
            DateTime CardDatetime = new DateTime();
			
			for (int i = 0; i < 3; ++i)
            {
                sCardData.Add(new S_CardData(ENUM_CardType.Null, i, ENUM_CardType.Null, 0, 0, CardDatetime, 0, 0, 0, 0, ItemPos));
            }
        }
    }
    #region ClearUIData 清除當前物件內與UI相關的參數
    /// <summary>
    /// 清除當前物件內與UI相關的參數
    /// </summary>
    public override void ClearUIData()
    {
        SortArrow = ENUM_EquipCompare.Null;
    }
    #endregion

    #region GetItemTmp 透過道具編號來取得道具樣版
    /// <summary>
    /// 透過道具編號來取得道具樣版
    /// </summary>
    public S_Item_Tmp GetItemTmp()
    {
        // Client placeholder items skip the emptiness check, so they still resolve a template even
        // with a zero count or ID.
        if (!this.bClientData && this.IsEmpty())    //空道具就不用再進行搜尋了
        {
            return null;
        }

        return GameDataDB.ItemDB.GetData(this.iItemDBFID);
    }
    #endregion

    #region GetItemName_WithColor 取得道具名稱並帶有色碼回傳

    /// <summary>
    /// 取得道具名稱並帶有色碼回傳
    /// </summary>
    /// <returns>已經帶有顏色色碼的道具名稱</returns>
    public string GetItemName_WithColor()
    {
        S_Item_Tmp ItemTmp = this.GetItemTmp();
        if (ItemTmp == null)
        {
            Debug.LogWarning("GetItemName_WithColor:無法取得樣版");
            return "樣版不存在";
        }

        //不是裝備就直接回傳名稱
        if (ItemTmp.ItemType == ENUM_ItemType.Item)
        {
            return ItemTmp.Name;
        }

        // 取得品質
        GetQuality();

        // The first tag is the fallback; GetQuality above has already filled m_emQulaity, and an
        // unlisted quality keeps the fallback and logs a warning.
        string szColor = "[ffffff]";

        switch (m_emQulaity)
        {
            case ENUM_Quality.Orange: szColor = "[FFE26C]"; break;
            case ENUM_Quality.Purple: szColor = "[CF8DE8]"; break;
            case ENUM_Quality.Blue: szColor = "[2FBAF3]"; break;
            case ENUM_Quality.Green: szColor = "[A7E229]"; break;
            case ENUM_Quality.Normal:
            case ENUM_Quality.Soul_1:
            case ENUM_Quality.Soul_2:
            case ENUM_Quality.Soul_3:
                szColor = "[E5D8D5]";
                break;
            default: Debug.LogWarning("沒有針對品質[" + m_emQulaity + "]設定色碼"); break;
        }


        // Result is the color tag, the name, then the closing [-] tag.
        return string.Format("{0}{1}[-]", szColor, ItemTmp.Name);
    }
    /// <summary>
    /// 取得依品質對應的道具圖示名稱
    /// </summary>
    /// <returns>依品質調整後的圖示名稱</returns>
    public string GetItemSpriteName_WithColor()
    {
        S_Item_Tmp ItemTmp = this.GetItemTmp();
        if (ItemTmp == null)
        {
            Debug.LogWarning("GetItemName_WithColor:無法取得樣版");
            return "樣版不存在";
        }

        //不是裝備就直接回傳圖示
        if (ItemTmp.ItemType == ENUM_ItemType.Item)
        {
            return ItemTmp.IconNo;
        }

        string szPreFix = "ItemIcon_";
        string szPreFix2 = "ItemIcon2_";
        string szAfterFix = string.Empty;

        // Only icon names containing one of the two prefixes get a quality variant; any other icon
        // name is returned unchanged.
        if (ItemTmp.IconNo.IndexOf(szPreFix) != -1)
        {
            szAfterFix = szPreFix;
        }
        else if (ItemTmp.IconNo.IndexOf(szPreFix2) != -1)
        {
            szAfterFix = szPreFix2;
        }
        else
        {
            return ItemTmp.IconNo;
        }


        // 取得品質
        GetQuality();

        // Reads the three characters right after the prefix length, so the prefix is expected at
        // the start of IconNo. E.g. ItemIcon_012 with Blue quality: 12 plus 2 is 14, padded to
        // 014, giving ItemIcon_014.
        string szIconNo = ItemTmp.IconNo.Substring(szAfterFix.Length, 3);
        int iIconNoNew = 0;

        // If the three characters are not a number, the parsed value stays 0, so the result is the
        // quality offset alone, such as 004 for Orange.
        int.TryParse(szIconNo, out iIconNoNew);

        int iResultIcon = iIconNoNew;
        switch (m_emQulaity)
        {
            case ENUM_Quality.Orange: iResultIcon += 4; break;
            case ENUM_Quality.Purple: iResultIcon += 3; break;
            case ENUM_Quality.Blue: iResultIcon += 2; break;
            case ENUM_Quality.Green: iResultIcon += 1; break;
            case ENUM_Quality.Normal:
            case ENUM_Quality.Soul_1:
            case ENUM_Quality.Soul_2:
            case ENUM_Quality.Soul_3:
                break;
            default: Debug.LogWarning("沒有針對品質[" + m_emQulaity + "]設定圖色"); break;
        }

        string szNewIcon = iResultIcon.ToString();
        // PadLeft only adds leading zeros; a result of 1000 or more keeps all its digits.
        szNewIcon = szNewIcon.PadLeft(3, '0');

        return szAfterFix + szNewIcon;
    }

    #endregion

    #region GetQuality 取得道具之品質

    /// <summary>
    /// 取得道具之品質
    /// </summary>
    /// <returns>道具品質</returns>
    public ENUM_Quality GetQuality()
    {
        // A non-Null quality from an earlier call is returned without recomputing; plain Item
        // types return Null without caching, so they repeat the template lookup on every call.
        if (m_emQulaity != ENUM_Quality.Null)
        {
            return m_emQulaity;
        }

        S_Item_Tmp ItemTmp = this.GetItemTmp();
        if (ItemTmp == null)
        {
            return m_emQulaity;
        }

        float fScoreRate = 0f;

        switch (ItemTmp.ItemType)
        {
            case ENUM_ItemType.Item:
                return ENUM_Quality.Null;
            case ENUM_ItemType.Armor:
                // Armor and weapon both score with the New variants, which read stone slot 0 only.
                fScoreRate = GetScoreRate_ArmorNew(ItemTmp);
                break;
            case ENUM_ItemType.Weapon:
                fScoreRate = GetScoreRate_WeaponNew(ItemTmp);
                break;

            default:
                Debug.LogWarning("沒有針對[" + ItemTmp.ItemType + "]設計品質計算公式");
                return m_emQulaity;
        }


        m_emQulaity = GetQualityByScoreRate(fScoreRate);

        return m_emQulaity;
    }

    /// <summary>
    /// 傳入百分比來回傳
    /// </summary>
    /// <param name="ScoreRate">
    /// A <see cref="System.Single"/>，比例數值為1f = 100%
    /// </param>
    /// <returns>
    /// A <see cref="ENUM_Quality"/>道具品質
    /// </returns>
    ENUM_Quality GetQualityByScoreRate(float ScoreRate)
    {
        // Converts the 0-to-1 rate into a percentage to compare with iPercentStart.
        float fRate = ScoreRate * 100;
        ENUM_Quality emQualityResult = ENUM_Quality.Normal;

        int QualityDBSize = GameDataDB.EquipQualityDB.GetDataSize();
        // ResetByOrder rewinds the database cursor before the loop reads entries one at a time
        // with GetDataByOrder.
        GameDataDB.EquipQualityDB.ResetByOrder();
        S_EquipQuality_Tmp QualityTmp = null;

        //資料會是從低品質到高品質排列
        for (int i = 0; i < QualityDBSize; ++i)
        {
            QualityTmp = GameDataDB.EquipQualityDB.GetDataByOrder();
            if (QualityTmp == null)
            {
                continue;
            }

            // Each entry whose start percentage the rate reaches raises the result to that entry's
            // index, and the first higher start ends the loop. E.g. starts of 0, 30, 50 and 70
            // with a rate of 55 give index 2. Null entries are skipped but still use up an index,
            // and the index is cast to ENUM_Quality, so the database order has to match the enum
            // order.
            if (fRate >= QualityTmp.iPercentStart)
            {
                emQualityResult = (ENUM_Quality)i;
            }
            else
            {
                break;
            }
        }

        return emQualityResult;
    }

    /// <summary>
    /// 取得防具插上裝備的比例
    /// </summary>
    /// <returns>
    /// A <see cref="System.Single"/>
    /// </returns>
    float GetScoreRate_Armor(S_Item_Tmp pItemTmp)
    {
        // Sums how far stone slots 0 to 3 sit above their start IDs and divides by the total of
        // their four ranges, returning 0 when the ranges sum to zero.
        int CurrentNum = 0;
        CurrentNum = iStone[0] - pItemTmp.ArmorTmp.StoneAttr1_StartID;
        CurrentNum += iStone[1] - pItemTmp.ArmorTmp.StoneAttr2_StartID;
        CurrentNum += iStone[2] - pItemTmp.ArmorTmp.StoneAttr3_StartID;
        CurrentNum += iStone[3] - pItemTmp.ArmorTmp.StoneAttr4_StartID;


        int iRange = 0;
        iRange = pItemTmp.ArmorTmp.StoneAttr1_EndID - pItemTmp.ArmorTmp.StoneAttr1_StartID;
        iRange += pItemTmp.ArmorTmp.StoneAttr2_EndID - pItemTmp.ArmorTmp.StoneAttr2_StartID;
        iRange += pItemTmp.ArmorTmp.StoneAttr3_EndID - pItemTmp.ArmorTmp.StoneAttr3_StartID;
        iRange += pItemTmp.ArmorTmp.StoneAttr4_EndID - pItemTmp.ArmorTmp.StoneAttr4_StartID;

        if (iRange == 0)
        {
            return 0;
        }
        return (float)CurrentNum / (float)iRange;
    }

    /// <summary>
    /// 取得武器插上卡片的比例
    /// </summary>
    /// <returns>
    /// A <see cref="System.Single"/>
    /// </returns>
    float GetScoreRate_Weapon(S_Item_Tmp pItemTmp)
    {
        // Same sum-over-ranges rate as the armor version, using the weapon template's four skill
        // ranges.
        int CurrentNum = 0;
        CurrentNum = iStone[0] - pItemTmp.WeaponTmp.StoneSkill1_StartID;
        CurrentNum += iStone[1] - pItemTmp.WeaponTmp.StoneSkill2_StartID;
        CurrentNum += iStone[2] - pItemTmp.WeaponTmp.StoneSkill3_StartID;
        CurrentNum += iStone[3] - pItemTmp.WeaponTmp.StoneSkill4_StartID;

        int iRange = 0;
        iRange = pItemTmp.WeaponTmp.StoneSkill1_EndID - pItemTmp.WeaponTmp.StoneSkill1_StartID;
        iRange += pItemTmp.WeaponTmp.StoneSkill2_EndID - pItemTmp.WeaponTmp.StoneSkill2_StartID;
        iRange += pItemTmp.WeaponTmp.StoneSkill3_EndID - pItemTmp.WeaponTmp.StoneSkill3_StartID;
        iRange += pItemTmp.WeaponTmp.StoneSkill4_EndID - pItemTmp.WeaponTmp.StoneSkill4_StartID;

        if (iRange == 0)
        {
            return 0;
        }
        return (float)CurrentNum / (float)iRange;
    }

    /// <summary>
    /// 取得防具強化的比例
    /// </summary>
    /// <returns>
    /// A <see cref="System.Single"/>
    /// </returns>
    float GetScoreRate_ArmorNew(S_Item_Tmp pItemTmp)
    {
        // Rate from slot 0 alone: start 100, end 110 and stone 105 give 5 / 10 = 0.5. A stone
        // value below the start gives a negative rate.
        int CurrentNum = 0;
        CurrentNum = iStone[0] - pItemTmp.ArmorTmp.StoneAttr1_StartID;

        int iRange = 0;
        iRange = pItemTmp.ArmorTmp.StoneAttr1_EndID - pItemTmp.ArmorTmp.StoneAttr1_StartID;

        // Returning 0 keeps a zero range out of the division.
        if (iRange == 0)
        {
            return 0;
        }
        return (float)CurrentNum / (float)iRange;
    }

    /// <summary>
    /// 取得武器插上卡片的比例
    /// </summary>
    /// <returns>
    /// A <see cref="System.Single"/>
    /// </returns>
    float GetScoreRate_WeaponNew(S_Item_Tmp pItemTmp)
    {
        // Weapon counterpart of GetScoreRate_ArmorNew, using the range of skill slot 1 against
        // stone slot 0.
        int CurrentNum = 0;
        CurrentNum = iStone[0] - pItemTmp.WeaponTmp.StoneSkill1_StartID;

        int iRange = 0;
        iRange = pItemTmp.WeaponTmp.StoneSkill1_EndID - pItemTmp.WeaponTmp.StoneSkill1_StartID;

        if (iRange == 0)
        {
            return 0;
        }
        return (float)CurrentNum / (float)iRange;
    }
    #endregion

    #region IsEmpty

    /// <summary>
    /// 判斷道具是否為空道具
    /// </summary>
    /// <returns>true:空道具,false:非空道具</returns>
    public override bool IsEmpty()
    {
        // A zero count or an ID of zero or below each mark the item as empty.
        return ((this.iCount == 0) || (this.iItemDBFID <= 0 ));
    }

    #endregion


    #region GetID
    /// <summary>
    /// 取得道具編號
    /// </summary>
    public override int GetID()
    {
        return iItemDBFID;
    }
    #endregion

    #region CheckNewData

    /// <summary>
    /// 是否為新取得的物品
    /// </summary>
    public override bool CheckNewData()
    {
        // Read-and-clear: the first call after bNewItemp is set returns true and resets the flag;
        // later calls return false.
        if (bNewItemp == false)
            return false;

        bNewItemp = false;
        return true;
    }

    #endregion

    #region GetRoleAttrPlus 取得道具提供的屬性加成
    /// <summary>
    /// 取得當前道具所提供的RoleAttrPlus為多少
    /// </summary>
    /// <returns>當前道具所提供的RoleAttrPlus</returns>
    public S_RoleAttr_Plus GetRoleAttrPlus()
    {
        // Reads the template directly instead of through GetItemTmp, so empty and client
        // placeholder items are looked up the same way.
        S_Item_Tmp ItemTmp = GameDataDB.ItemDB.GetData(iItemDBFID);
        if (ItemTmp == null)
        {
            return new S_RoleAttr_Plus();
        }

        if (ItemTmp.ItemType == ENUM_ItemType.Armor)
        {
            // A scratch S_RoleAttr collects every plus ID applied below; only its sAttrPlus part
            // is returned.
            S_RoleAttr ComputAttr = new S_RoleAttr();

            //先取出裝備上的屬性值
            C_RoleValueCal.DoRoleAttrPlus(ComputAttr, ItemTmp.ArmorTmp.ArmorRoleAttrPlusID);

            //取出裝備上道具的屬性值
            for (int i = 0; i <= 3; ++i)
            {
                // Stone slots 0 to 3 holding a positive value are applied as role attribute plus
                // IDs; zero or negative slots are skipped.
                if (iStone[i] > 0)
                    C_RoleValueCal.DoRoleAttrPlus(ComputAttr, iStone[i]);
            }

            //屬性值取得
            //屬性的增加分為2部份，在此將會先記錄防具的部份
            if (ItemTmp.ArmorTmp.emArmorType == ENUM_ArmorType.CosHead ||
                ItemTmp.ArmorTmp.emArmorType == ENUM_ArmorType.CosClothes)
            {
                // Only costume head and clothes pieces add the enhancement-level attribute, and a
                // result of 0 or -1 adds nothing.
                int roleAttrID = GetRoleAttrID_ByItemEnchance();
                if (roleAttrID > 0)
                {
                    C_RoleValueCal.DoRoleAttrPlus(ComputAttr, roleAttrID);
                }
            }

            return ComputAttr.sAttrPlus;
        }
        else if (ItemTmp.ItemType == ENUM_ItemType.Weapon)
        {
            int RoleAttrPlusID = ItemTmp.WeaponTmp.WeaponRoleAttrPlusID;
            S_RoleAttrPlus_Tmp RARPTmp = GameDataDB.RoleAttrPlusDB.GetData(RoleAttrPlusID);
            if (RARPTmp == null)
            {
                // A zero ID means the weapon defines no bonus, so only a non-zero ID without a
                // template is logged.
                if (RoleAttrPlusID != 0)
                {
                    Debug.LogWarning("顯示裝備屬性時,無法取得裝備上指定的RoleAttrPlusID[" + RoleAttrPlusID + "]的樣版");
                }

                return new S_RoleAttr_Plus();
            }

            return RARPTmp.RoleAttr_Plus;
        }

        // Other item types give an empty bonus set.
        return new S_RoleAttr_Plus();
    }
    #endregion

    #region GetEquipLv 取得裝備之裝備等級
    /// <summary>
    /// 取得裝備之裝備等級
    /// </summary>
    /// <returns>0:格式錯誤 !0:裝備等級</returns>
    public int GetEquipLv()
    {
        S_Item_Tmp ItemTmp = this.GetItemTmp();
        if (ItemTmp == null)
        {
            return 0;
        }

        return ItemTmp.EquipLv;
    }
    #endregion

    #region GetItemType 取得道具類型

    /// <summary>
    /// 取得道具類型
    /// </summary>
    public ENUM_ItemType GetItemType()
    {

        S_Item_Tmp ItemTmp = this.GetItemTmp();
        if (ItemTmp == null)
        {
            return ENUM_ItemType.Null;
        }

        return ItemTmp.ItemType;
    }
    #endregion

    #region GetWeaponType 取得武器類型

    /// <summary>
    /// 取得武器類型
    /// </summary>
    public ENUM_WeaponType GetWeaponType()
    {

        S_Item_Tmp ItemTmp = this.GetItemTmp();
        if (ItemTmp == null)
        {
            return ENUM_WeaponType.Null;
        }

        ENUM_ItemType emItemType = this.GetItemType();
        if (emItemType != ENUM_ItemType.Weapon)
        {
            return ENUM_WeaponType.Null;
        }

        return ItemTmp.WeaponTmp.emWeaponType;
    }
    #endregion

    #region GetEnchangeCost 取得裝備強化所必須之金額

    /// <summary>
    /// 取得裝備強化所必須之金額
    /// </summary>
    public int GetEnchangeCost()
    {
        S_Item_Tmp ItemTmp = this.GetItemTmp();
        if (ItemTmp == null)
        {
            // Large negative sentinel when no template is available.
            return -9999999;
        }

        // E.g. equip level 12 costs 600.
        return ItemTmp.EquipLv * 50;
    }
    #endregion

    #region StoneIsEmpty 檢查插槽是否皆為空的

    /// <summary>
    /// 檢查插槽是否皆為空的
    /// </summary>
    /// <returns>true:空淨,false:有東西</returns>
    public bool StoneIsEmpty()
    {

        return (WeapoonCardCount() == 0);

    }

    #endregion

    #region 計算武器卡片插卡之總數

    /// <summary>
    /// 計算武器卡片插卡之總數
    /// </summary>
    public int WeapoonCardCount()
    {
        int Count = 0;

        // Counts cards whose IsEmpty is false; StoneIsEmpty reports true when this count is 0.
        foreach (S_CardData itr in sCardData)
        {
            if (itr.IsEmpty() == false)
            {
                Count++;
            }
        }

        return Count;
    }

    #endregion

    #region GetCardData

    public S_CardData GetCardData(int WeaponCardPos)
    {
        // Out-of-range positions return null instead of throwing.
        if (WeaponCardPos < 0 || WeaponCardPos >= sCardData.Count)
            return null;

        return sCardData[WeaponCardPos];
    }

    #endregion

    #region 取得裝備目前強化等級(裝備專用)
    /// <summary>
    /// 取得裝備目前強化等級(裝備專用)
    /// </summary>
    public int GetNowArmorEnchangeLv()
    {
        // A negative value in the enhancement slot reads as level 0.
        return Mathf.Max(0, iStone[GameDefine.ARMOR_STONE_ENCHANCE]);
    }
    #endregion

    #region 取得強化等級所提陞的屬性ID

    /// <summary>
    /// 取得強化等級所提陞的屬性ID
    /// 只有防具才會有此設計
    /// </summary>
    /// <returns>-1:表沒東西,其它:強化等級對應的屬性ID</returns>
    public int GetRoleAttrID_ByItemEnchance(bool bNextLv = false)
    {
        if (GetItemType() != ENUM_ItemType.Armor)
        {
            return -1;
        }

        S_Item_Tmp ItemTmp = this.GetItemTmp();
        if (ItemTmp == null)
        {
            return -1;
        }

        int enchangeLv = GetNowArmorEnchangeLv();
        // The next-level preview stops at 8, so level 8 previews itself.
        if (bNextLv && enchangeLv < 8)
            enchangeLv++;

        // Levels above 8 fall through to the warning and return -1.
        switch (enchangeLv)
        {
            case 0: return ItemTmp.ArmorTmp.EnchangeAttr0;
            case 1: return ItemTmp.ArmorTmp.EnchangeAttr1;
            case 2: return ItemTmp.ArmorTmp.EnchangeAttr2;
            case 3: return ItemTmp.ArmorTmp.EnchangeAttr3;
            case 4: return ItemTmp.ArmorTmp.EnchangeAttr4;
            case 5: return ItemTmp.ArmorTmp.EnchangeAttr5;
            case 6: return ItemTmp.ArmorTmp.EnchangeAttr6;
            case 7: return ItemTmp.ArmorTmp.EnchangeAttr7;
            case 8: return ItemTmp.ArmorTmp.EnchangeAttr8;
            default:
                Debug.LogWarning("GetRoleAttrID_ByItemEnchance:沒有目前強化Lv[" + enchangeLv + "]可以對應的RoleAttrID");
                break;
        }

        return -1;
    }
    #endregion
}
