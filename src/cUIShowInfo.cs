/*
 * Builds the display text for items, weapons, weapon cards and pets. Each entry point looks up the
 * template behind a record, lets per-type helpers append one string per line to a List<string>,
 * and joins the non-empty lines with GetShowString. GetAttrString and GetSkillString2 format
 * single values and return an empty string when there is nothing to show, so the helpers can add
 * results without checking them. Equipment lines can carry a bracketed difference against a hero.
 * GetCompareAttr and GetItemInfo_Weapon work that difference out through the role system and the
 * value calculators, and its sign picks the color tag. Every label comes from GameDataDB.StrID, so
 * each integer passed around here is an ID into that string table.
 */
using System.Collections.Generic;
using System.Text;

public static class cUIShowInfo
{
    /// <summary>
    /// Returns the joined description of an item record, or an empty string when the record or its
    /// template is missing or its item type has no case here. The compare hero is whatever
    /// GetSuitUpHeroID reports. Items get their template description, weapons get skill lines, and
    /// armor gets the full attribute-bonus list rather than the attack-only one. MaxLine caps how
    /// many non-empty lines are kept; zero or less keeps them all.
    /// </summary>
    public static string GetItemInfo(S_ItemData pItemData, string BreakStr, int MaxLine, bool bWithCardEffect)
    {
        if (pItemData == null)
            return string.Empty;
           
        S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
        if (pItemTmp == null)
            return string.Empty;

        // GetCompareAttr skips the comparison when this ID is zero or less, leaving the compare
        // attributes as constructed.
        int CompareHeroID = pItemTmp.GetSuitUpHeroID();

        List<string> InfoStrs = new List<string>();
        switch (pItemTmp.ItemType)
        {
            case ENUM_ItemType.Item: GetItemInfo_Item(pItemData, pItemTmp, InfoStrs); break;
            case ENUM_ItemType.Weapon: GetItemInfo_Weapon(pItemData, pItemTmp, CompareHeroID, InfoStrs, bWithCardEffect); break;
            case ENUM_ItemType.Armor: GetItemInfo_RoleAttrPlus_ForArmorAndWapon(pItemData, pItemTmp, CompareHeroID, InfoStrs, false); break;
            default:
                return string.Empty;
        }

        return GetShowString(InfoStrs, BreakStr, MaxLine);
    }

    /// <summary>
    /// Appends the template description as the only line for plain items. The returned string is
    /// always empty; the text reaches the caller through InfoStrs.
    /// </summary>
    private static string GetItemInfo_Item(S_ItemData pItemData, S_Item_Tmp pItemTmp, List<string> InfoStrs)
    {
        if (pItemData == null || pItemTmp == null)
            return string.Empty;

        InfoStrs.Add(pItemTmp.Desc);
        return string.Empty;
    }
    /// <summary>
    /// Works out how the hero's attributes change with this piece worn, then lists the item's own
    /// bonus values with that change beside each one.
    /// </summary>
    private static void GetItemInfo_RoleAttrPlus_ForArmorAndWapon(S_ItemData pItemData, S_Item_Tmp pItemTmp, int CompareHeroID, List<string> InfoStrs, bool bOnlyAttackInfo)
    {
        if (pItemData == null || pItemTmp == null)
            return;
        
        // Filled through ref by GetCompareAttr; if that method returns early, this instance is
        // used exactly as constructed.
        S_RoleAttr sCompareAttr = new S_RoleAttr();
        GetCompareAttr(pItemData, pItemTmp, CompareHeroID, ref sCompareAttr);
        
        S_RoleAttr_Plus RoleAttrPlus = pItemData.GetRoleAttrPlus();
        GetRoleAttrPlusInfo(RoleAttrPlus, sCompareAttr, InfoStrs, bOnlyAttackInfo);
    }
    /// <summary>
    /// Appends one line per non-zero bonus field, with flat and percentage forms on separate lines,
    /// each followed by the matching field of CompareRoleAttr.sAttrPlus as its difference. With
    /// bOnlyAttackInfo only the two attack lines are produced; otherwise every other field is
    /// listed and the attack fields are not. bOnlyShowGood is false throughout, so zero fields are
    /// dropped but differences of either sign are shown.
    /// </summary>
    public static void GetRoleAttrPlusInfo(S_RoleAttr_Plus RoleAttrPlus, S_RoleAttr CompareRoleAttr, List<string> InfoStrs, bool bOnlyAttackInfo)
    {
        if (bOnlyAttackInfo)
        {
            InfoStrs.Add(GetAttrString(216, RoleAttrPlus.fAttack, CompareRoleAttr.sAttrPlus.fAttack, true, false, false));
            InfoStrs.Add(GetAttrString(216, RoleAttrPlus.fAttack_Per, CompareRoleAttr.sAttrPlus.fAttack_Per, true, true, false));
            // RemoveAll scans the whole list, so empty entries the caller added earlier are
            // removed as well.
            InfoStrs.RemoveAll(item => item == string.Empty);
            return;
        }

        InfoStrs.Add(GetAttrString(217, RoleAttrPlus.fDefine, CompareRoleAttr.sAttrPlus.fDefine, true, false, false));
        InfoStrs.Add(GetAttrString(217, RoleAttrPlus.fDefine_Per, CompareRoleAttr.sAttrPlus.fDefine_Per, true, true, false));

        InfoStrs.Add(GetAttrString(210, RoleAttrPlus.fMaxHP, CompareRoleAttr.sAttrPlus.fMaxHP, true, false, false));
        InfoStrs.Add(GetAttrString(210, RoleAttrPlus.fMaxHP_Per, CompareRoleAttr.sAttrPlus.fMaxHP_Per, true, true, false));
        InfoStrs.Add(GetAttrString(211, RoleAttrPlus.fMaxMP, CompareRoleAttr.sAttrPlus.fMaxMP, true, false, false));
        InfoStrs.Add(GetAttrString(211, RoleAttrPlus.fMaxMP_Per, CompareRoleAttr.sAttrPlus.fMaxMP_Per, true, true, false));
        InfoStrs.Add(GetAttrString(212, RoleAttrPlus.fRestoreHP, CompareRoleAttr.sAttrPlus.fRestoreHP, true, false, false));
        InfoStrs.Add(GetAttrString(212, RoleAttrPlus.fRestoreHP_Per, CompareRoleAttr.sAttrPlus.fRestoreHP_Per, true, true, false));
        InfoStrs.Add(GetAttrString(213, RoleAttrPlus.fRestoreMP, CompareRoleAttr.sAttrPlus.fRestoreMP, true, false, false));
        InfoStrs.Add(GetAttrString(213, RoleAttrPlus.fRestoreMP_Per, CompareRoleAttr.sAttrPlus.fRestoreMP_Per, true, true, false));
        InfoStrs.Add(GetAttrString(214, RoleAttrPlus.fMoveSpeed, CompareRoleAttr.sAttrPlus.fMoveSpeed, true, false, false));
        InfoStrs.Add(GetAttrString(214, RoleAttrPlus.fMoveSpeed_Per, CompareRoleAttr.sAttrPlus.fMoveSpeed_Per, true, true, false));
        InfoStrs.Add(GetAttrString(215, RoleAttrPlus.fBallDistance, CompareRoleAttr.sAttrPlus.fBallDistance, true, false, false));
        InfoStrs.Add(GetAttrString(215, RoleAttrPlus.fBallDistance_Per, CompareRoleAttr.sAttrPlus.fBallDistance_Per, true, true, false));

        InfoStrs.Add(GetAttrString(218, RoleAttrPlus.fFocus, CompareRoleAttr.sAttrPlus.fFocus, true, false, false));
        InfoStrs.Add(GetAttrString(218, RoleAttrPlus.fFocus_Per, CompareRoleAttr.sAttrPlus.fFocus_Per, true, true, false));
        InfoStrs.Add(GetAttrString(219, RoleAttrPlus.fAgility, CompareRoleAttr.sAttrPlus.fAgility, true, false, false));
        InfoStrs.Add(GetAttrString(219, RoleAttrPlus.fAgility_Per, CompareRoleAttr.sAttrPlus.fAgility_Per, true, true, false));
        InfoStrs.Add(GetAttrString(220, RoleAttrPlus.fExplosive, CompareRoleAttr.sAttrPlus.fExplosive, true, false, false));
        InfoStrs.Add(GetAttrString(220, RoleAttrPlus.fExplosive_Per, CompareRoleAttr.sAttrPlus.fExplosive_Per, true, true, false));
        InfoStrs.Add(GetAttrString(221, RoleAttrPlus.fStamina, CompareRoleAttr.sAttrPlus.fStamina, true, false, false));
        InfoStrs.Add(GetAttrString(221, RoleAttrPlus.fStamina_Per, CompareRoleAttr.sAttrPlus.fStamina_Per, true, true, false));

        // In this group the money-param and rate fields use the percentage style even in their
        // flat forms, so 0.15 shows as +15.00%; only the item param and gift-box param are plain
        // numbers.
        InfoStrs.Add(GetAttrString(222, RoleAttrPlus.fDropItemRate, CompareRoleAttr.sAttrPlus.fDropItemRate, true, true, false));
        InfoStrs.Add(GetAttrString(223, RoleAttrPlus.fDropItemRate_Per, CompareRoleAttr.sAttrPlus.fDropItemRate_Per, true, true, false));
        InfoStrs.Add(GetAttrString(224, RoleAttrPlus.fDropItemParam, CompareRoleAttr.sAttrPlus.fDropItemParam, true, false, false));
        InfoStrs.Add(GetAttrString(225, RoleAttrPlus.fDropMoneyRate, CompareRoleAttr.sAttrPlus.fDropMoneyRate, true, true, false));
        InfoStrs.Add(GetAttrString(226, RoleAttrPlus.fDropMoneyRate_Per, CompareRoleAttr.sAttrPlus.fDropMoneyRate_Per, true, true, false));
        InfoStrs.Add(GetAttrString(227, RoleAttrPlus.fDropMoneyParam, CompareRoleAttr.sAttrPlus.fDropMoneyParam, true, true, false));
        InfoStrs.Add(GetAttrString(228, RoleAttrPlus.fDropBallRate, CompareRoleAttr.sAttrPlus.fDropBallRate, true, true, false));
        InfoStrs.Add(GetAttrString(229, RoleAttrPlus.fDropBallRate_Per, CompareRoleAttr.sAttrPlus.fDropBallRate_Per, true, true, false));
        InfoStrs.Add(GetAttrString(230, RoleAttrPlus.fGiftBoxParam, CompareRoleAttr.sAttrPlus.fGiftBoxParam, true, false, false));
        InfoStrs.RemoveAll(item => item == string.Empty);
    }
    /// <summary>
    /// Lists final attributes with CompareAttrFinish as the difference. Unlike GetRoleAttrPlusInfo,
    /// the full list includes attack and has no percentage variants. bOnlyShowGood is forwarded, so
    /// callers can keep only lines with a positive difference.
    /// </summary>
    public static void GetRoleAttrFinishInfo(S_RoleAttr_Finial AttrFinish, S_RoleAttr_Finial CompareAttrFinish, List<string> InfoStrs, bool bOnlyAttackInfo, bool bOnlyShowGood = false)
    {
        if (bOnlyAttackInfo)
        {
            InfoStrs.Add(GetAttrString(216, AttrFinish.fAttack, CompareAttrFinish.fAttack, true, false, bOnlyShowGood));
            InfoStrs.RemoveAll(item => item == string.Empty);
            return;
        }

        InfoStrs.Add(GetAttrString(216, AttrFinish.fAttack, CompareAttrFinish.fAttack, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(217, AttrFinish.fDefine, CompareAttrFinish.fDefine, true, false, bOnlyShowGood));

        InfoStrs.Add(GetAttrString(210, AttrFinish.fMaxHP, CompareAttrFinish.fMaxHP, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(211, AttrFinish.fMaxMP, CompareAttrFinish.fMaxMP, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(212, AttrFinish.fRestoreHP, CompareAttrFinish.fRestoreHP, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(213, AttrFinish.fRestoreMP, CompareAttrFinish.fRestoreMP, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(214, AttrFinish.fMoveSpeed, CompareAttrFinish.fMoveSpeed, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(215, AttrFinish.fBallDistance, CompareAttrFinish.fBallDistance, true, false, bOnlyShowGood));

        InfoStrs.Add(GetAttrString(218, AttrFinish.fFocus, CompareAttrFinish.fFocus, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(219, AttrFinish.fAgility, CompareAttrFinish.fAgility, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(220, AttrFinish.fExplosive, CompareAttrFinish.fExplosive, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(221, AttrFinish.fStamina, CompareAttrFinish.fStamina, true, false, bOnlyShowGood));
        
        InfoStrs.Add(GetAttrString(222, AttrFinish.fDropItemRate, CompareAttrFinish.fDropItemRate, true, true, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(224, AttrFinish.fDropItemParam, CompareAttrFinish.fDropItemParam, true, false, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(225, AttrFinish.fDropMoneyRate, CompareAttrFinish.fDropMoneyRate, true, true, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(227, AttrFinish.fDropMoneyParam, CompareAttrFinish.fDropMoneyParam, true, true, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(228, AttrFinish.fDropBallRate, CompareAttrFinish.fDropBallRate, true, true, bOnlyShowGood));
        InfoStrs.Add(GetAttrString(230, AttrFinish.fGiftBoxParam, CompareAttrFinish.fGiftBoxParam, true, false, bOnlyShowGood));
        InfoStrs.RemoveAll(item => item == string.Empty);
    }

    /// <summary>
    /// Writes into CompareRoleAttr the attributes the hero would have with pItemData in the slot it
    /// would occupy, then applies MinusTarget with the hero's current attributes, which callers
    /// read as a per-field difference. It leaves CompareRoleAttr untouched when an input is null,
    /// the hero ID is zero or less, or no hero data is found.
    /// </summary>
    private static void GetCompareAttr(S_ItemData pItemData, S_Item_Tmp pItemTmp, int CompareHeroID, ref S_RoleAttr CompareRoleAttr)
    {
        if (pItemData == null || pItemTmp == null || CompareHeroID <= 0 || CompareRoleAttr == null)
            return;
        S_HeroData HeroData = Project1App.RoleSys().GetHeroData(CompareHeroID);
        if (HeroData == null)
            return;

        // Every equipped piece is copied into CalItems unless the candidate would take its place.
        List<S_ItemData> Items = HeroData.GetEquipItem(false);
        List<S_ItemData> CalItems = new List<S_ItemData>();
        foreach (S_ItemData item in Items)
        {
            S_Item_Tmp ItemTmp = item.GetItemTmp();
            if (ItemTmp == null)
                continue;
            // A weapon candidate drops all equipped weapons from the sum.
            if (pItemTmp.ItemType == ENUM_ItemType.Weapon && ItemTmp.ItemType == ENUM_ItemType.Weapon)
                continue;
            // An armor candidate drops only armor with both the same armor type and the same sex
            // type; armor of other types stays in the sum.
            if (pItemTmp.ItemType == ENUM_ItemType.Armor && ItemTmp.ItemType == ENUM_ItemType.Armor &&
                pItemTmp.ArmorTmp.emArmorType == ItemTmp.ArmorTmp.emArmorType &&
                pItemTmp.ArmorTmp.emArmorSexType == ItemTmp.ArmorTmp.emArmorSexType)
                continue;

            CalItems.Add(item);
        }
        // The candidate goes in last. For a hero wearing weapon W and armor A, a new weapon N
        // gives CalItems = [A, N].
        CalItems.Add(pItemData);

        // Recomputes the whole attribute set from hero ID, level and the item list into
        // CompareRoleAttr.
        C_RoleValueCal.CalAttr_Hero(HeroData.iHeroID, HeroData.iLevel, CalItems, null, ref CompareRoleAttr);
        CompareRoleAttr.MinusTarget(HeroData.sRoleAttr);
    }

    /// <summary>
    /// Formats one attribute line: the label, an explicit sign, the value, and a bracket holding
    /// the absolute difference when CompareValue is not zero. For example, label L with value 12
    /// and difference 3 in plain style gives L+12[037001]( + StrID(164) + 3)[-]. In percent style,
    /// 0.05 with -0.02 gives L+5.00%[e00000]( + StrID(165) + 2.00%)[-].
    /// </summary>
    private static string GetAttrString(int StrID, float ShowValue, float CompareValue, bool bPassiveIsGood, bool bShowPerStyle, bool bOnlyShowGood = false)
    {
        // A zero value produces no line; the empty result is removed or skipped later.
        if (ShowValue == 0f) return string.Empty;
        // With bOnlyShowGood, lines with no difference or a difference in the unfavored direction
        // are suppressed. bPassiveIsGood decides which sign is favored, and this is its only
        // effect here, because the color below follows the sign alone.
        if (bOnlyShowGood)
        {
            if (CompareValue == 0f) return string.Empty;
            if (bPassiveIsGood && CompareValue < 0f) return string.Empty;
            if (!bPassiveIsGood && CompareValue > 0f) return string.Empty;
        }
        string RetStr = GameDataDB.StrID(StrID);
        if (ShowValue > 0f)
            RetStr += "+" ;
        else
            RetStr += "-" ;

        if (bShowPerStyle)
            RetStr += (ShowValue * 100f).ToString("0.00") + "%";
        else
            RetStr += ShowValue.ToString();
        if (CompareValue != 0f)
        {
            if(CompareValue > 0f)
                RetStr += "[037001](" + GameDataDB.StrID(164);
            else
                RetStr += "[e00000](" + GameDataDB.StrID(165);
            // The bracket shows only the magnitude; the direction is carried by the color tag and
            // by the choice of StrID 164 or 165.
            float fValue = UnityEngine.Mathf.Abs(CompareValue);
            if (bShowPerStyle)
                RetStr += (fValue * 100f).ToString("0.00") + "%";
            else if (FloatIncludeDecimal(fValue))
                RetStr += fValue.ToString("0.00");
            else
                RetStr += fValue.ToString();
            RetStr += ")[-]"; 
        }
        return RetStr;
    }
    /// <summary>
    /// Lists skill lines for a weapon compared with the weapon skill the hero currently uses, then
    /// the combo skill and, when requested, the card lines. Both skill templates start from the
    /// same item data at the hero's level, or level 1 when no hero is found.
    /// </summary>
    private static void GetItemInfo_Weapon(S_ItemData pItemData, S_Item_Tmp pItemTmp, int CompareHeroID, List<string> InfoStrs, bool bWithCardEffect)
    {
        if (pItemData == null || pItemTmp == null)
            return;

        S_HeroData HeroData = Project1App.RoleSys().GetHeroData(CompareHeroID);

        int HeroLv = 1;
        if (HeroData != null)
            HeroLv = HeroData.iLevel;

        S_WeaponSkill_Tmp NowSkill = new S_WeaponSkill_Tmp();               //物品上的法術內容
        S_WeaponSkill_Tmp.GetWeaponSkillTmp_ByItemData(HeroLv, pItemData, bWithCardEffect, ref NowSkill);
        S_WeaponSkill_Tmp CompareSkill = new S_WeaponSkill_Tmp();           //預計比較的法術內容
        // CompareSkill starts identical to NowSkill. It becomes a difference only when the hero's
        // current skill has the same skill type; otherwise, or with no hero, the bracket repeats
        // the item's own value.
        S_WeaponSkill_Tmp.GetWeaponSkillTmp_ByItemData(HeroLv, pItemData, bWithCardEffect, ref CompareSkill);
        float HeroDmgValue = 0f;
        if (HeroData != null)
        {
            // HeroDmgValue stays 0 without a hero, so damage lines then show only the skill's own
            // damage.
            HeroDmgValue = HeroData.sRoleAttr.sFinial.fDamage;
            S_WeaponSkill_Tmp NowHero = HeroData.GetWeaponSkillTmp(true, bWithCardEffect);
            // All three templates pass through CalForShowInfo with the same hero damage before any
            // subtraction, so the subtraction works on values prepared the same way.
            S_WeaponSkill_Tmp.CalForShowInfo(NowSkill, HeroDmgValue);
            S_WeaponSkill_Tmp.CalForShowInfo(CompareSkill, HeroDmgValue);
            S_WeaponSkill_Tmp.CalForShowInfo(NowHero, HeroDmgValue);
            // MinusWeaponSkillValue changes CompareSkill in place using the hero's current skill.
            if (CompareSkill.emSkillType == NowHero.emSkillType)
                CompareSkill.MinusWeaponSkillValue(NowHero);
        }

        //基礎法術加成
        switch (NowSkill.emSkillType)
        {
            case ENUM_SkillType.Bullet: GetItemInfo_WeaponSkill_Bullet(pItemData, pItemTmp, CompareHeroID, NowSkill, CompareSkill, HeroDmgValue, InfoStrs); break;
            case ENUM_SkillType.Laser: GetItemInfo_WeaponSkill_Laser(pItemData, pItemTmp, CompareHeroID, NowSkill, CompareSkill, HeroDmgValue, InfoStrs); break;
            // An unhandled skill type logs a warning and returns, so neither the combo skill nor
            // the card lines are added.
            default: UnityEngine.Debug.LogWarning("GetItemInfo_Weapon:沒有定義法術類型[" + NowSkill.emSkillType + "]的資訊產生方式"); return;
        }

        //操作技法術加成
        S_WeaponSkill_Tmp WeaponSkill = GameDataDB.WeaponSkillDB.GetData(pItemData.iStone[GameDefine.WEAPON_STONE_COMBO_SKILLID]);
        // The combo skill ID is read from iStone at index GameDefine.WEAPON_STONE_COMBO_SKILLID; a
        // lookup that finds nothing adds no line.
        if (WeaponSkill != null)
            InfoStrs.Add(GameDataDB.StrID(235) + WeaponSkill.DescStr);

        //增加武器卡片資訊
        if (pItemTmp.ItemType == ENUM_ItemType.Weapon && bWithCardEffect)
            GetItemInfo_Weapon_Stone(pItemData, InfoStrs);

        if(HeroData != null)
            HeroData.GetWeaponSkillTmp(true, true);
    }
    /// <summary>
    /// Bullet lines, in order: attack mode with count, per-second damage, cost, damage including
    /// hero damage, attack frequency, then speed, distance, size and puncture.
    /// </summary>
    private static void GetItemInfo_WeaponSkill_Bullet(S_ItemData pItemData, S_Item_Tmp pItemTmp, int CompareHeroID, S_WeaponSkill_Tmp NewSkill, S_WeaponSkill_Tmp CompareSkill, float HeroDmgValue, List<string> InfoStrs)
    {
        if (NewSkill == null || CompareSkill == null || InfoStrs == null)
            return;

        //攻擊方式
        int AttackStrID = 0;
        int AttackCount = 0;
        // Tracking only switches the label; the count comes from Bullet_Count either way.
        if (NewSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_TrackBullet) > 0)
        {
            AttackStrID = 240;
            AttackCount = NewSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_Count);
        }
        else
        {
            AttackStrID = 239;
            AttackCount = NewSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_Count);
        }
        // The compare value is 0 here, so the attack-mode line never carries a bracket.
        InfoStrs.Add(GameDataDB.StrID(238) + GetSkillString2(AttackStrID, AttackCount, 0f, true));

        //基本數值
        InfoStrs.Add(GetSkillString2(244, NewSkill.DmgPerSec, CompareSkill.DmgPerSec, true));
        // Cost passes false for bPassiveIsGood, so a negative difference takes the favorable color
        // tag.
        InfoStrs.Add(GetSkillString2(237, NewSkill.Cost, CompareSkill.Cost, false));
        // HeroDmgValue is added to the shown damage but not to the compare value.
        InfoStrs.Add(GetSkillString1(262, ENUM_WeaponSkillID.Bullet_Dmg, NewSkill, CompareSkill, true, HeroDmgValue));
        InfoStrs.Add(GetSkillString2(245, NewSkill.AttkFreq, CompareSkill.AttkFreq, true));

        //子彈資訊
        InfoStrs.Add(GetSkillString1(246, ENUM_WeaponSkillID.Bullet_Speed, NewSkill, CompareSkill, true));
        InfoStrs.Add(GetSkillString1(247, ENUM_WeaponSkillID.Bullet_Distance, NewSkill, CompareSkill, true));
        InfoStrs.Add(GetSkillString1(249, ENUM_WeaponSkillID.Bullte_Shape_Size, NewSkill, CompareSkill, true));
        // Puncture rate and count are appended to one line after StrID 236, only when the count is
        // positive; either part is empty if its value is zero.
        if(NewSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_PunctureCount) > 0)
            InfoStrs.Add(GameDataDB.StrID(236) + GetSkillString1(241, ENUM_WeaponSkillID.Bullet_PunctureRate, NewSkill, CompareSkill, true) + GetSkillString1(242, ENUM_WeaponSkillID.Bullet_PunctureCount, NewSkill, CompareSkill, true));
    }
    /// <summary>
    /// Laser lines: the shape picks the attack-mode label, the common values follow, then
    /// shape-specific values.
    /// </summary>
    private static void GetItemInfo_WeaponSkill_Laser(S_ItemData pItemData, S_Item_Tmp pItemTmp, int CompareHeroID, S_WeaponSkill_Tmp NewSkill, S_WeaponSkill_Tmp CompareSkill, float HeroDmgValue, List<string> InfoStrs)
    {
        if (NewSkill == null || CompareSkill == null || InfoStrs == null)
            return;

        ENUM_LaserShape NowShape = (ENUM_LaserShape)NewSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Laser_Shape);
        int LaserShapeID = 0;
        switch (NowShape)
        {
            case ENUM_LaserShape.Fan:   LaserShapeID = 251; break;
            case ENUM_LaserShape.Line:  LaserShapeID = 252; break;
            case ENUM_LaserShape.Chain: LaserShapeID = 253; break;
            // An unknown shape logs a warning and returns before any line is added.
            default: UnityEngine.Debug.LogWarning("GetItemInfo_WeaponSkill_Laser:使用了不存的連續型法術類型[" + NowShape + "]"); return;
        }

        //攻擊方式
        InfoStrs.Add(GameDataDB.StrID(LaserShapeID) + GetSkillString1(254, ENUM_WeaponSkillID.Laser_AttackCount, NewSkill, CompareSkill, true));

        //基本數值
        InfoStrs.Add(GetSkillString2(256, NewSkill.DmgPerSec, CompareSkill.DmgPerSec, true));
        InfoStrs.Add(GetSkillString2(237, NewSkill.Cost, CompareSkill.Cost, false));
        InfoStrs.Add(GetSkillString1(262, ENUM_WeaponSkillID.Laser_Dmg, NewSkill, CompareSkill, true, HeroDmgValue));
        InfoStrs.Add(GetSkillString2(257, NewSkill.AttkFreq, CompareSkill.AttkFreq, true));

        //新型態特性
        switch (NowShape)
        {
            // Fan and Chain both list Laser_Distance; Line lists only its width, under the same
            // StrID 260 that Fan uses for its angle.
            case ENUM_LaserShape.Fan:
                //扇形
                InfoStrs.Add(GetSkillString1(258, ENUM_WeaponSkillID.Laser_Distance, NewSkill, CompareSkill, true));
                InfoStrs.Add(GetSkillString1(260, ENUM_WeaponSkillID.Laser_Shape_Fan_Angle, NewSkill, CompareSkill, true));
                break;
            case ENUM_LaserShape.Line:
                //直線
                InfoStrs.Add(GetSkillString1(260, ENUM_WeaponSkillID.Laser_Shape_Line_Width, NewSkill, CompareSkill, true));
                break;
            case ENUM_LaserShape.Chain:
                //連鎖型
                InfoStrs.Add(GetSkillString1(258, ENUM_WeaponSkillID.Laser_Distance, NewSkill, CompareSkill, true));
                InfoStrs.Add(GetSkillString1(261, ENUM_WeaponSkillID.Laser_Shape_Chain_NextTargetDistance, NewSkill, CompareSkill, true));
                break;
        }
    }
    /// <summary>
    /// Adds header StrID 298 once, before the first non-empty card, then each card's lines for this
    /// weapon's DBF ID. Empty slots are skipped, so a weapon whose slots are all empty adds
    /// nothing.
    /// </summary>
    private static void GetItemInfo_Weapon_Stone(S_ItemData pItemData, List<string> InfoStrs)
    {
        if (pItemData == null || pItemData.sCardData == null || pItemData.sCardData.Count == 0)
            return;

        bool bHasInsertStone = false;
        foreach (S_CardData item in pItemData.sCardData)
        {
            if (item.IsEmpty())
                continue;

            if (!bHasInsertStone)
            {
                InfoStrs.Add(GameDataDB.StrID(298));
                bHasInsertStone = true;
            }
            GetStoneInfo(item, pItemData.iItemDBFID, InfoStrs);
        }
    }
    /// <summary>
    /// Reads one skill value by ID from both templates and formats it through GetSkillString2.
    /// AddValue shifts only the shown value and is applied before the zero check. For example,
    /// Bullet_Dmg 10 with AddValue 5 shows 15, while the compare value stays raw.
    /// </summary>
    private static string GetSkillString1(int StrID, ENUM_WeaponSkillID emSkillID, S_WeaponSkill_Tmp NewWeaponSkillTmp, S_WeaponSkill_Tmp CompareWeaponSkillTmp, bool bPassiveIsGood, float AddValue = 0)
    {
        float NewValue = NewWeaponSkillTmp.GetSkillValue_Float(emSkillID);
        NewValue += AddValue;
        if (NewValue == 0f)
            return string.Empty;

        float CompareValue = CompareWeaponSkillTmp.GetSkillValue_Float(emSkillID);

        return GetSkillString2(StrID, NewValue, CompareValue, bPassiveIsGood);
    }
    /// <summary>
    /// The label string is a format string whose {0} receives ShowValue. StrID 164 always pairs
    /// with a positive difference and 165 with a negative one. bPassiveIsGood decides which sign
    /// gets [037001]. For example, a cost difference of -2 with bPassiveIsGood false gives
    /// [037001]( + StrID(165) + 2)[-], and a difference of 1.5 prints as 1.50.
    /// </summary>
    private static string GetSkillString2(int StrID, float ShowValue, float CompareValue, bool bPassiveIsGood)
    {
        if (ShowValue == 0f) 
            return string.Empty;
        
        string RetStr = GameDataDB.StrID(StrID);
        string ValueStr = string.Format(RetStr, ShowValue);
        if(CompareValue != 0f)
        {
            if (bPassiveIsGood)
            {
                if (CompareValue > 0f)
                    ValueStr += "[037001](" + GameDataDB.StrID(164);
                else
                    ValueStr += "[e00000](" + GameDataDB.StrID(165);
            }
            else
            {
                if (CompareValue < 0f)
                    ValueStr += "[037001](" + GameDataDB.StrID(165);
                else
                    ValueStr += "[e00000](" + GameDataDB.StrID(164);
            }

            float fValue = UnityEngine.Mathf.Abs(CompareValue);
            if (FloatIncludeDecimal(fValue))
                ValueStr += fValue.ToString("0.00");
            else
                ValueStr += fValue.ToString();

            ValueStr += ")[-]";
        }

        return ValueStr;
    }
    /// <summary>
    /// Each cast link becomes one line by formatting the header with {0} as the cast rate and {1}
    /// as the skill description, or NULL when the skill or its description is missing. An empty
    /// list adds nothing.
    /// </summary>
    private static void LinkSkillInfo(int StrID, List<S_CastLink> LinkSkill, List<string> InfoStrs)
    {
        if (LinkSkill == null || InfoStrs == null)
            return;
        if (LinkSkill.Count == 0)
            return;

        string HeaderStr = GameDataDB.StrID(StrID);

        foreach (S_CastLink item in LinkSkill)
        {
            string SkillStr = "NULL";
            S_WeaponSkill_Tmp WeaponSkill = GameDataDB.WeaponSkillDB.GetData(item.CastSkillID);
            if (WeaponSkill != null && WeaponSkill.DescStr != null)
                SkillStr = WeaponSkill.DescStr;
            InfoStrs.Add(string.Format(HeaderStr, item.CastRate, SkillStr));
        }
    }
    /// <summary>
    /// Returns a card's lines joined with BreakStr, with no line cap. The default DBF ID of 0 makes
    /// GetStoneInfo list the card's effect for each default weapon type.
    /// </summary>
    public static string GetWeaponCardInfo(S_CardData pCardData, int WeaponItemDBFID = 0, string BreakStr = "\n")
    {
        if (pCardData == null)
            return string.Empty;

        List<string> InfoStrs = new List<string>();
        GetStoneInfo(pCardData, WeaponItemDBFID, InfoStrs);
        return GetShowString(InfoStrs, BreakStr, -1);
    }
    /// <summary>
    /// Adds the colored card name and a level/experience line, then the skill effect the card
    /// gives.
    /// </summary>
    private static void GetStoneInfo(S_CardData pCardData, int WeaponItemDBFID, List<string> InfoStrs)
    {
        if (pCardData == null)
            return;

        S_WeaponCard_Tmp WeaponCardTmp = pCardData.GetWeaponCardTmp();
        if (WeaponCardTmp == null)
            return;

        InfoStrs.Add(WeaponCardTmp.GetName_WithColor());

        {
            string ListStr = string.Format(GameDataDB.StrID(300), pCardData.iLv);
            ListStr += "    ";
            ListStr += string.Format(GameDataDB.StrID(303), pCardData.iExp);
            InfoStrs.Add(ListStr);
        }

        // A positive weapon ID shows only the effect on that weapon.
        if (WeaponItemDBFID > 0)
        {
            //已經有設定武器道具
            GetStoneInfo_Skill(pCardData, WeaponItemDBFID, InfoStrs);
        }
        else
        {
            // Otherwise the code first names the body item the card sits in, when EnchangeItemPos
            // is zero or more and that item resolves. It then lists the effect on the default
            // weapon of each of the four weapon types.
            if (pCardData.EnchangeItemPos >= 0)
            {
                S_ItemData EnchangeItem = Project1App.RoleSys().GetItemBodyData_ByPos(pCardData.EnchangeItemPos);
                if (EnchangeItem != null)
                {
                    S_Item_Tmp EnchangeItemTmp = EnchangeItem.GetItemTmp();
                    if (EnchangeItemTmp != null)
                    {
                        InfoStrs.Add(string.Format(GameDataDB.StrID(327), EnchangeItemTmp.Name));
                    }
                }
            }

            // A single space rather than an empty string, so GetShowString keeps it as a spacer
            // line.
            InfoStrs.Add(" ");
            GetStoneInfo_Skill(pCardData, S_Item_Tmp.GetDefaultWeaponID(ENUM_WeaponType.LightBow), InfoStrs);
            InfoStrs.Add(" ");
            GetStoneInfo_Skill(pCardData, S_Item_Tmp.GetDefaultWeaponID(ENUM_WeaponType.HeaveBow), InfoStrs);
            InfoStrs.Add(" ");
            GetStoneInfo_Skill(pCardData, S_Item_Tmp.GetDefaultWeaponID(ENUM_WeaponType.LightStaff), InfoStrs);
            InfoStrs.Add(" ");
            GetStoneInfo_Skill(pCardData, S_Item_Tmp.GetDefaultWeaponID(ENUM_WeaponType.HeaveStaff), InfoStrs);
        }
    }
    /// <summary>
    /// Adds the description of the skill the card gives on the given weapon; a null skill adds no
    /// line.
    /// </summary>
    private static void GetStoneInfo_Skill(S_CardData pCardData, int WeaponItemDBFID, List<string> InfoStrs)
    {
        S_WeaponSkill_Tmp Skill = S_WeaponCard_Tmp.GetWeaponSkillTmpOnWeaponCard_ForWeaponItem(WeaponItemDBFID, pCardData);
        if (Skill != null)
            InfoStrs.Add(Skill.DescStr);
    }

    /// <summary>
    /// Pet text: name with a lock suffix, description, level and experience, stone level and
    /// experience, card weapon skill, and seven attribute lines. Returns empty when the pet or its
    /// template is missing.
    /// </summary>
    public static string GetPetInfo(S_PetData pPetData, string BreakStr = "\n")
    {
        if (pPetData == null)
            return string.Empty;

        List<string> InfoStrs = new List<string>();

        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
            return string.Empty;

        {
            string NameStr = pPetTmp.GetName_WithColor();
            if (pPetData.IsLocked())
                NameStr += GameDataDB.StrID(934);
            InfoStrs.Add(NameStr);
            InfoStrs.Add(pPetTmp.DescStr);
        }
        {
            string ListStr = string.Format(GameDataDB.StrID(300), pPetData.iExpLv);
            ListStr += "    ";
            ListStr += string.Format(GameDataDB.StrID(303), pPetData.iExp);
            InfoStrs.Add(ListStr);
        }
        {
            string ListStr = string.Format(GameDataDB.StrID(328), pPetData.iStoneLv);
            ListStr += "    ";
            ListStr += string.Format(GameDataDB.StrID(329), pPetData.iStoneExp);
            InfoStrs.Add(ListStr);
        }

        //卡片武器資訊
        S_WeaponSkill_Tmp WeaponSkill = pPetData.GetWeaponSkill(true);
        if (WeaponSkill != null)
            InfoStrs.Add(string.Format(GameDataDB.StrID(429), WeaponSkill.Name, WeaponSkill.DescStr));


        //屬性資訊
        S_RoleAttr RoleAttr = new S_RoleAttr();
        // The table is reset before CalAttr_PetWeapon fills it; each attribute line then adds the
        // table value to the pet's stored sum.
        RoleAttr.ResetTable();
        C_RoleValueCal.CalAttr_PetWeapon(pPetData, null, ref RoleAttr, false);
        GetPetAttr(1153, RoleAttr.sTable.iMaxHP, pPetData.iMaxAP_Sum, InfoStrs);
        GetPetAttr(403, RoleAttr.sTable.iAttack, pPetData.iAttack_Sum, InfoStrs);
        GetPetAttr(1155, RoleAttr.sTable.iDefine, pPetData.iDefine_Sum, InfoStrs);
        GetPetAttr(404, RoleAttr.sTable.iFocus, pPetData.iFocus_Sum, InfoStrs);
        GetPetAttr(405, RoleAttr.sTable.iExplosive, pPetData.iExplosive_Sum, InfoStrs);
        GetPetAttr(1154, RoleAttr.sTable.iAgility, pPetData.iAgility_Sum, InfoStrs);
        GetPetAttr(1156, RoleAttr.sTable.iStamina, pPetData.iStamina_Sum, InfoStrs);

        return GetShowString(InfoStrs, BreakStr, -1);
    }
    private static void GetPetAttr(int StrID, float BaseVal, float SumVal, List<string> InfoStrs)
    {
        // The cast truncates toward zero, so 12.7 + 3.6 = 16.3 shows as 16.
        int NumberVal = (int)(BaseVal + SumVal);

        string AttrStr = string.Format("{0} : {1}", GameDataDB.StrID(StrID), NumberVal);
        InfoStrs.Add(AttrStr);
    }

    /// <summary>
    /// Adds the item's type line: a main-type label, followed for weapons and armor by a sub-type
    /// label at a fixed offset from the enum value. Null or empty items add nothing.
    /// </summary>
    private static void GetTypeString(S_ItemData pItemData, List<string> InfoStrs)
    {
        if (pItemData == null || pItemData.IsEmpty())
            return;

        S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
        if (pItemTmp == null)
            return;

        int MainTypeStrID = 0;
        int IntTypeStrID = 0;

        switch(pItemTmp.ItemType)
        {
            case ENUM_ItemType.Item: MainTypeStrID = 152; break;
            case ENUM_ItemType.Weapon: 
                MainTypeStrID = 150; 
                // A weapon type value v maps to StrID 152 + v, so v = 1 gives 153; armor uses 156
                // + v.
                IntTypeStrID = (int)pItemTmp.WeaponTmp.emWeaponType + 152;
                break;
            case ENUM_ItemType.Armor: 
                MainTypeStrID = 151; 
                IntTypeStrID = (int)pItemTmp.ArmorTmp.emArmorType + 156;
                break;
            // An unknown type adds a fixed literal instead of a string-table entry.
            default: InfoStrs.Add("未知的道具類型"); return;
        }

        string TypeStr = string.Empty;
        // Plain items keep IntTypeStrID at 0, so they get only the main label.
        if(IntTypeStrID != 0)
            TypeStr = string.Format("{0}{1}", GameDataDB.StrID(MainTypeStrID), GameDataDB.StrID(IntTypeStrID));
        else
            TypeStr = string.Format("{0}", GameDataDB.StrID(MainTypeStrID));
        InfoStrs.Add(TypeStr);
    }

    /// <summary>
    /// Returns the equip-level line, wrapped in a color tag when the resolved hero's level is below
    /// the item's EquipLv, or Hero Error when no hero resolves.
    /// </summary>
    public static string GetLevelString(S_ItemData pItemData, int CompareHeroID)
    {
        if (pItemData == null)
            return string.Empty;
        
        S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
        if (pItemTmp == null)
            return string.Empty;

        // An ID of 0 means the template's suit-up hero. A negative ID skips that step and, like a
        // non-positive suit-up result, falls back to the currently active hero.
        if (CompareHeroID == 0)
            CompareHeroID = pItemTmp.GetSuitUpHeroID();
        
        if (CompareHeroID <= 0)
            CompareHeroID = Project1App.RoleSys().GetNowHeroID();
        
        S_HeroData HeroData = Project1App.RoleSys().GetHeroData(CompareHeroID);
        if (HeroData == null)
        {
            UnityEngine.Debug.LogWarning("GetLevelString:無法取得HeroID[" + CompareHeroID + "]資料");
            return "Hero Error";
        }

        string ReturnString = string.Empty;
        // Equal levels count as meeting the requirement; a level-10 hero and EquipLv 12 give the
        // colored form.
        if (HeroData.iLevel >= pItemTmp.EquipLv)
        {
            ReturnString = string.Format("{0}{1}", GameDataDB.StrID(209), pItemTmp.EquipLv);
        }
        else
        {
            ReturnString = string.Format("{0}{1}{2}[-]", "[e00000]", GameDataDB.StrID(209), pItemTmp.EquipLv);
        }

        return ReturnString;
    }

    /// <summary>
    /// True when the value has a fractional part. Callers pass absolute values, so 2.0 gives false
    /// and 2.25 gives true, which picks "0.00" over default formatting.
    /// </summary>
    private static bool FloatIncludeDecimal(float fValue)
    {
        float IntValue = UnityEngine.Mathf.Floor(fValue);
        float DecimalValue = fValue - IntValue;
        return DecimalValue > 0;
    }
    /// <summary>
    /// Joins non-empty lines with BreakStr between them, adding none before the first line or after
    /// the last. A MaxLine above zero stops after that many kept lines. For example, ["a", "", "b",
    /// "c"] with MaxLine 2 and "\n" gives "a\nb".
    /// </summary>
    public static string GetShowString(List<string> InfoStrs, string BreakStr, int MaxLine)
    {
        StringBuilder TotalStr = new StringBuilder();
        bool bFirstLine = true;
        int CurLine = 0;
        foreach (string item in InfoStrs)
        {
            if (item.Length == 0)
                continue;
            if (bFirstLine)
            {
                TotalStr.Append(item);
                bFirstLine = false;
            }
            else
            {
                TotalStr.Append(string.Format("{0}{1}", BreakStr , item));
            }
            ++CurLine;

            if (MaxLine > 0 && CurLine >= MaxLine)
                break;
        }

        return TotalStr.ToString();
    }
}
