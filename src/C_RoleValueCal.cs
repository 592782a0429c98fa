/*
 * Builds a role's attributes in three layers held on one S_RoleAttr: sTable takes base values from
 * a hero level template, a mob template or a pet level template, sAttrPlus gathers flat and
 * percent bonuses from equipment, buffs or pet sums, and sFinial is computed from both. Each
 * public CalAttr_ entry resets the target, fills the table, adds bonuses and calls
 * CalRoleAttr_Finial last, since that step only reads what the earlier steps wrote.
 * CalRoleAttr_Finial ends by turning five final stats into clamped combat rates through
 * GetFightValue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using Random = UnityEngine.Random;

//===================================================================                       
public static class C_RoleValueCal
{
    //Owner:  Hero
    public static void CalAttr_Hero(int HeroID, int Lv, List<S_ItemData> ItemEquip, List<S_BuffInfo> ButtSlot, ref S_RoleAttr NewAttr)
    {
        // Reset first so an object reused from an earlier calculation starts over; the base table
        // must precede the bonuses, and the final pass must come last because it reads both.
        NewAttr.ResetTable();
        // If no level template exists for this hero and level, a warning is logged and sTable
        // stays as reset, yet equipment, buffs and the final pass still run.
        CalRoleAttrTable(HeroID, Lv, NewAttr);
        CalRoleAttrPlus_OnEquip(ItemEquip, NewAttr);
        CalRoleAttrPlus_OnBuff(ButtSlot, NewAttr);
        CalRoleAttr_Finial(Lv, NewAttr);
    }

    //Owner:   Mob
    public static void CalAttr_Mob(int MobDBFID,  List<S_BuffInfo> ButtSlot , ref S_RoleAttr NewAttr)
    {
        S_Mob_Tmp sMob = GameDataDB.MobDB.GetData(MobDBFID);
        // An unknown mob ID returns before ResetTable, so NewAttr keeps whatever it held before
        // the call.
        if (sMob == null)
            return;

        NewAttr.ResetTable();
        GetMob_RoleAttr_Table(MobDBFID, ref NewAttr.sTable);
        CalRoleAttrPlus_OnBuff(ButtSlot, NewAttr);
        // Mobs have no equipment layer; the mob template's own level feeds the combat-rate
        // formulas.
        CalRoleAttr_Finial(sMob.iLevel, NewAttr);
    }

    //Owner:   Pet on PetWeapon
    public static void CalAttr_PetWeapon(S_PetData pPetData, List<S_BuffInfo> ButtSlot, ref S_RoleAttr NewAttr , bool bWithPlusValue = true)
    {
        // A null pet or an unknown pet ID leaves NewAttr untouched, as in CalAttr_Mob.
        if (pPetData == null)
            return;

        S_Pet_Tmp sPet = GameDataDB.PetDB.GetData(pPetData.iPetID);
        if (sPet == null)
            return;

        NewAttr.ResetTable();
        GetPetWeapon_RoleAttr_Table(pPetData.iPetID, pPetData.iExpLv, ref NewAttr.sTable);
        // Passing false yields the bare level-template stats; otherwise the pet's per-stat sums
        // are added as flat bonuses, so they also go through the percent step in
        // CalRoleAttr_Finial.
        if (bWithPlusValue)
        {
            NewAttr.sAttrPlus.fAttack += pPetData.iAttack_Sum;
            NewAttr.sAttrPlus.fFocus += pPetData.iFocus_Sum;
            NewAttr.sAttrPlus.fExplosive += pPetData.iExplosive_Sum;
            NewAttr.sAttrPlus.fMaxHP += pPetData.iMaxAP_Sum;
            NewAttr.sAttrPlus.fDefine += pPetData.iDefine_Sum;
            NewAttr.sAttrPlus.fAgility += pPetData.iAgility_Sum;
            NewAttr.sAttrPlus.fStamina += pPetData.iStamina_Sum;
        }

        CalRoleAttr_Finial(pPetData.iExpLv, NewAttr);

        //進化，依進化樣版的比率加成
        if ( pPetData.iEvolutionCount > 1)
        {
            // The template is looked up by count minus one, so a count of 2 uses template 1; a
            // missing template logs a warning and leaves sFinial unscaled.
            S_PetEvolution_Tmp sPetEvolution_Tmp = GameDataDB.PetEvolutionDB.GetData(pPetData.iEvolutionCount-1);
            if (sPetEvolution_Tmp == null)
            {
                Debug.LogWarning("CalAttr_PetWeapon:無法取得寵物進化等級[" + pPetData.iEvolutionCount + "]的樣版");
            }
            else
            {
                //進化階級1的表示第一次的進化，並沒有加成
                float fRate = sPetEvolution_Tmp.AttrRate;
                // This runs after CalRoleAttr_Finial, so the combat rates it derived came from the
                // unscaled stats and nothing here recomputes them.
                NewAttr.sFinial.MultiplyRate(fRate);
            }

        }

        // Checked last so that in the state named PetPVPState move speed is fixed at 3 whatever
        // the templates, bonuses or evolution gave.
        if (Project1App.instance.GetCurrentGameState().name == "PetPVPState")
            NewAttr.sFinial.fMoveSpeed = 3.0f;
    }


    //取得怪物的基礎表
    private static void GetMob_RoleAttr_Table(int MobDBFID , ref S_RoleAttr_Table tempRoleAttr)
    {
        // Looks the mob up again by ID and leaves tempRoleAttr unchanged if it is missing; fields
        // not assigned below, such as iRestoreMP and fBallDistance, keep their earlier values.
        S_Mob_Tmp sMob = GameDataDB.MobDB.GetData(MobDBFID);
        if (sMob == null)
            return;

        tempRoleAttr.iAttack = 0;
        tempRoleAttr.iMaxHP = sMob.iMaxHP;
        tempRoleAttr.iMaxMP = sMob.iMaxMP;
        tempRoleAttr.iRestoreHP = sMob.iRestoreHP;
        tempRoleAttr.fMoveSpeed = sMob.fMoveSpeed;
        tempRoleAttr.iAttack = sMob.iAttack;
        tempRoleAttr.iDefine = sMob.iDefine;
        tempRoleAttr.iFocus = sMob.iFocus;
        tempRoleAttr.iAgility = sMob.iAgility;
        tempRoleAttr.iExplosive = sMob.iExplosive;
        tempRoleAttr.iStamina = sMob.iStamina;
    }

    //取得寵物武器的基礎表
    private static void GetPetWeapon_RoleAttr_Table(int PetID , int Lv, ref S_RoleAttr_Table tempRoleAttr)
    {
        S_PetLevelUp_Tmp sPetLevelUp_Tmp = S_PetLevelUp_Tmp.GetPetLevelupTmp(PetID, Lv);
        // Without a level template the table is left as it was, so the pet's stats then come only
        // from its flat sums.
        if (sPetLevelUp_Tmp == null)
        {
            Debug.LogWarning("GetPetWeapon_RoleAttr_Table:無法取得PetID[" + PetID + "]等級[" + Lv + "]的生級樣版");
            return;
        }
        tempRoleAttr.iAttack = 0;
        tempRoleAttr.iMaxHP = sPetLevelUp_Tmp.iMaxHP;
        tempRoleAttr.iMaxMP = 300; //固定的最大法瑪值
        tempRoleAttr.iRestoreHP = 0;
        tempRoleAttr.fMoveSpeed = sPetLevelUp_Tmp.fMoveSpeed;
        tempRoleAttr.iAttack = sPetLevelUp_Tmp.iAttack;
        tempRoleAttr.iDefine = sPetLevelUp_Tmp.iDefine;
        tempRoleAttr.iFocus = sPetLevelUp_Tmp.iFocus;
        tempRoleAttr.iAgility = sPetLevelUp_Tmp.iAgility;
        tempRoleAttr.iExplosive = sPetLevelUp_Tmp.iExplosive;
        tempRoleAttr.iStamina = sPetLevelUp_Tmp.iStamina;
    }

    //基礎等級 + 基礎等級樣版
    private static void CalRoleAttrTable(int HeroID , int Level , S_RoleAttr RoleAttr )
    {
        S_LevelUp_Tmp sLevelUtTmp = S_LevelUp_Tmp.GetHeroLevelupTmp(HeroID, Level);
        if (sLevelUtTmp == null)
        {
            Debug.LogWarning("CalRoleAttrTable:無法取得生級表(S_LevelUp_Tmp)資訊,HeroID[" + HeroID + "]Level[" + Level + "]");
            return;
        }

        RoleAttr.sTable = sLevelUtTmp.sAttrTable;
    }
    //裝備外觀與武器 
    private static void CalRoleAttrPlus_OnEquip(List<S_ItemData> ItemEquip , S_RoleAttr RoleAttr )
    {
        // A null list adds nothing; empty slots and items whose template cannot be found are
        // skipped one by one.
        if (ItemEquip == null)
            return;
            

        foreach (S_ItemData sItemEquip in ItemEquip)
        {
            if (sItemEquip.IsEmpty() == true)
                continue;

            S_Item_Tmp sItemTmp = sItemEquip.GetItemTmp();
            if (sItemTmp == null)
                continue;

            //處理外觀
            if (sItemTmp.ItemType == ENUM_ItemType.Armor)
            {
                //一付戴衣外觀
                DoRoleAttrPlus(RoleAttr, sItemTmp.ArmorTmp.ArmorRoleAttrPlusID);

                //裝備上的寶石
                for (int iI = 0; iI <= 3; iI++)
                {
                    // Reads stone slots 0 through 3, so iStone needs at least four entries; 0 or
                    // less means no stone, and a positive value is itself used as a RoleAttrPlus
                    // ID.
                    if (sItemEquip.iStone[iI] > 0)
                        DoRoleAttrPlus(RoleAttr, sItemEquip.iStone[iI]);    //寶石
                }

                //加上打造等級的增加身外觀的能力
                if (sItemTmp.ArmorTmp.emArmorType == ENUM_ArmorType.CosHead || sItemTmp.ArmorTmp.emArmorType == ENUM_ArmorType.CosClothes)
                {
                    int CosEnchanceRoleAttrID = sItemEquip.GetRoleAttrID_ByItemEnchance(false);//外觀所有的加成打造樣版都一樣
                    if ( CosEnchanceRoleAttrID > 0) 
                        DoRoleAttrPlus(RoleAttr, CosEnchanceRoleAttrID);
                }
            }

            //處理武器
            if (sItemTmp.ItemType == ENUM_ItemType.Weapon)
            {
                // Weapons contribute only their template's bonus ID; stones and enhancement
                // bonuses apply to armor items alone.
                DoRoleAttrPlus(RoleAttr, sItemTmp.WeaponTmp.WeaponRoleAttrPlusID);
            }
        }
    }

    //數值 += 增益(BUFF)
    private static void CalRoleAttrPlus_OnBuff(List<S_BuffInfo> BuffSlot, S_RoleAttr RoleAttr)
    {
        // A null list adds nothing; null or empty entries, unknown buff IDs and buffs of any type
        // other than RoleAttrPlus are skipped.
        if (BuffSlot == null)
            return;

        for (int Slot = BuffSlot.Count, iI = 0; iI < Slot; iI++)
        {
            S_BuffInfo sBuffInfo = BuffSlot[iI];
            if (sBuffInfo == null)
                continue;

            if (sBuffInfo.IsEmpty() == true)
                continue;

            S_Buff_Tmp sBuff_Tmp = GameDataDB.BuffDB.GetData(sBuffInfo.BuffDBFID);
            if (sBuff_Tmp == null )
                continue;

            //只有型態=增益才修改角色數值
            if (sBuff_Tmp.BuffType != ENUM_BuffType.RoleAttrPlus)
                continue;

            //依層數疊加,不超過 MaxHeap
            for (int Counter = Math.Min(sBuff_Tmp.MaxHeap, sBuffInfo.Counter), iK = 0 ; iK < Counter; iK++)
            {
                // One application per stack: Counter 5 with MaxHeap 3 applies the template three
                // times, and a Counter of 0 applies nothing.
                DoRoleAttrPlus(RoleAttr, sBuff_Tmp.RoleAttrPlusID);
            }
            
        }
    }

    //取得,解出表的數值
    public static void DoRoleAttrPlus( S_RoleAttr RoleAttr , int RoleAttrPlusID)
    {
        S_RoleAttrPlus_Tmp sRoleAttrPlus_Tmp = GameDataDB.RoleAttrPlusDB.GetData(RoleAttrPlusID);
        // ID 0 means no bonus, so a missing template for it returns silently while any other
        // missing ID logs a warning; either way sAttrPlus is unchanged.
        if (sRoleAttrPlus_Tmp == null) 
        {
            if ( RoleAttrPlusID != 0)
                Debug.LogWarning("DoRoleAttrPlus:無法取得RoleAttrPlusID[" + RoleAttrPlusID + "]的樣版");
            return;
        }
            

        //設定
        RoleAttr.sAttrPlus.AddTarget(sRoleAttrPlus_Tmp.RoleAttr_Plus);
    }



    //加乘比, Owner: Total, doneby:根據前面的角色數值、外觀(身)、武器、增益(BUFF)
    private static void CalRoleAttr_Finial(int Lv , S_RoleAttr RoleAttr )
    {
        // Each stat is (base + flat bonus) * (1 + percent bonus): base attack 100, flat +20 and
        // percent 0.1 give (100 + 20) * 1.1 = 132.
        RoleAttr.sFinial.fMaxHP = (RoleAttr.sTable.iMaxHP + RoleAttr.sAttrPlus.fMaxHP) * (1.0f + RoleAttr.sAttrPlus.fMaxHP_Per);
        RoleAttr.sFinial.fMaxMP = (RoleAttr.sTable.iMaxMP + RoleAttr.sAttrPlus.fMaxMP) * (1.0f + RoleAttr.sAttrPlus.fMaxMP_Per);
        RoleAttr.sFinial.fRestoreHP = (RoleAttr.sTable.iRestoreHP + RoleAttr.sAttrPlus.fRestoreHP) * (1.0f + RoleAttr.sAttrPlus.fRestoreHP_Per);
        RoleAttr.sFinial.fRestoreMP = (RoleAttr.sTable.iRestoreMP + RoleAttr.sAttrPlus.fRestoreMP) * (1.0f + RoleAttr.sAttrPlus.fRestoreMP_Per);
        RoleAttr.sFinial.fMoveSpeed = (RoleAttr.sTable.fMoveSpeed + RoleAttr.sAttrPlus.fMoveSpeed) * (1.0f + RoleAttr.sAttrPlus.fMoveSpeed_Per);
        RoleAttr.sFinial.fBallDistance = (RoleAttr.sTable.fBallDistance + RoleAttr.sAttrPlus.fBallDistance) * (1.0f + RoleAttr.sAttrPlus.fBallDistance_Per);
        RoleAttr.sFinial.fAttack = (RoleAttr.sTable.iAttack + RoleAttr.sAttrPlus.fAttack) * (1.0f + RoleAttr.sAttrPlus.fAttack_Per);
        RoleAttr.sFinial.fDefine = (RoleAttr.sTable.iDefine + RoleAttr.sAttrPlus.fDefine) * (1.0f + RoleAttr.sAttrPlus.fDefine_Per);
        RoleAttr.sFinial.fFocus = (RoleAttr.sTable.iFocus + RoleAttr.sAttrPlus.fFocus) * (1.0f + RoleAttr.sAttrPlus.fFocus_Per);
        RoleAttr.sFinial.fAgility = (RoleAttr.sTable.iAgility + RoleAttr.sAttrPlus.fAgility) * (1.0f + RoleAttr.sAttrPlus.fAgility_Per);
        RoleAttr.sFinial.fExplosive = (RoleAttr.sTable.iExplosive + RoleAttr.sAttrPlus.fExplosive) * (1.0f + RoleAttr.sAttrPlus.fExplosive_Per);
        RoleAttr.sFinial.fStamina = (RoleAttr.sTable.iStamina + RoleAttr.sAttrPlus.fStamina) * (1.0f + RoleAttr.sAttrPlus.fStamina_Per);
        // Drop rates have no base value and come from bonuses alone; the three Param fields are
        // reset to 0 on every pass.
        RoleAttr.sFinial.fDropItemRate = RoleAttr.sAttrPlus.fDropItemRate * (1.0f + RoleAttr.sAttrPlus.fDropItemRate_Per);
        RoleAttr.sFinial.fDropItemParam = 0;
        RoleAttr.sFinial.fDropMoneyRate = RoleAttr.sAttrPlus.fDropMoneyRate * (1.0f + RoleAttr.sAttrPlus.fDropMoneyRate_Per);
        RoleAttr.sFinial.fDropMoneyParam = 0;
        RoleAttr.sFinial.fDropBallRate = RoleAttr.sAttrPlus.fDropBallRate * (1.0f + RoleAttr.sAttrPlus.fDropBallRate_Per);
        RoleAttr.sFinial.fGiftBoxParam = 0;



        //傷害等於最終攻擊
        RoleAttr.sFinial.fDamage = RoleAttr.sFinial.fAttack;

        //重新依照最終數值修改部分的值
        RoleAttr.sFinial.fDamageDecRate = GetFightValue(ENUM_RoleAttr.DamageDecRate, Lv, Lv, RoleAttr.sFinial.fDefine);
        // Each rate passes Lv as both target and own level, so the level-gap term in GetFightValue
        // is zero and MaxA stays at 75.
        RoleAttr.sFinial.fHitRate = GetFightValue(ENUM_RoleAttr.HitRate, Lv, Lv, RoleAttr.sFinial.fFocus);
        RoleAttr.sFinial.fDodgeRate = GetFightValue(ENUM_RoleAttr.DodgeRate, Lv, Lv, RoleAttr.sFinial.fAgility);
        RoleAttr.sFinial.fCritsRate = GetFightValue(ENUM_RoleAttr.CritsRate, Lv, Lv, RoleAttr.sFinial.fExplosive);
        RoleAttr.sFinial.fUnCritsRate = GetFightValue(ENUM_RoleAttr.UnCritsRate, Lv, Lv, RoleAttr.sFinial.fStamina);
    }


    //五個戰鬥數值公式
    public static float GetFightValue(ENUM_RoleAttr emRoleAttr , int TargetLv ,int MyLv , float MyValue)
    {
        // These defaults are overwritten by every supported case; an unsupported attribute logs
        // and returns 0 before they are used.
        float fMaxA = 200;
        float fDev = 0.5f;
        float fMin = 0.0f;
        float fMax = 0.0f;
        float fLvDistanceBase = 20.0f;


        switch (emRoleAttr)
        {
            case ENUM_RoleAttr.DamageDecRate:
                fMaxA = 75;
                fDev = 0.5f;
                fMin = 0.0f;
                fMax = 0.9f;
                fLvDistanceBase = 5.0f;
                break;

            case ENUM_RoleAttr.HitRate:
                fMaxA = 75;
                fDev = 0.6f;
                fMin = 0.1f;
                fMax = 1.0f;
                fLvDistanceBase = 5.0f;
                break;

            case ENUM_RoleAttr.DodgeRate:
                fMaxA = 75;
                fDev = 0.5f;
                fMin = 0.0f;
                fMax = 0.9f;
                fLvDistanceBase = 5.0f;
                break;

            case ENUM_RoleAttr.CritsRate:
                fMaxA = 75;
                fDev = 0.6f;
                fMin = 0.0f;
                fMax = 0.8f;
                fLvDistanceBase = 5.0f;
                break;

            case ENUM_RoleAttr.UnCritsRate:
                fMaxA = 75;
                fDev = 0.5f;
                fMin = 0.1f;
                fMax = 0.9f;
                fLvDistanceBase = 5.0f;
                break;

            default:
                Debug.LogWarning("取得攻方與受方交戰時的數值公式中,不支援計算[" + emRoleAttr + "]");
                return 0.0f;
        }

        //MaxA = 75 + (目標等級-自身等級)*相差等級基礎值;  MaxA=這個數越小越難
        float MaxA = fMaxA + (TargetLv - MyLv) * fLvDistanceBase;
        // With a level gap g = TargetLv - MyLv, MaxA = 75 + 5g: a target two levels higher gives
        // 85, and a gap of -15 or lower clamps it to 0.
        MaxA = Mathf.Max(0.0f, MaxA);    //避免小於0讓後面的公式不必考慮負值


        //最終數值 = {自身數值/(0.01 + 自身等級*MaxA)} * 公式修正值Dev
        float Final = (MyValue / (0.01f + MyLv * MaxA)) * fDev;

        //限制此類型的數值是介於 fMinValue~fMaxValue
        Final = Mathf.Min(fMax, Final);
        // Example, DamageDecRate at level 10 against level 10 with 300 defence: 300 / (0.01 + 10 *
        // 75) * 0.5 ≈ 0.2, inside [0, 0.9]. A larger MaxA lowers the rate; at level 0 the divisor
        // is 0.01, so most values reach fMax, and a negative value ends at fMin.
        Final = Mathf.Max(fMin, Final);

        return Final;

    }
}
