/*
 * Casts a buff skill on the caster itself, together with any buffs chained in the skill's ShutCast
 * links that pass their chance roll. The buff IDs are gathered into a shared static list first.
 * Each is then looked up in BuffDB and cast through C_BuffSys, with the caster as both source and
 * target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MagicObjCreate_Buff : I_MagicObjCreate
{
    public MagicObjCreate_Buff() { }
    public override bool CastMagic(CastMagicParam pCastMagicParam)
    {
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
            return false;

        S_WeaponSkill_Tmp pWeaponSkill = pCastMagicParam.pWeaponSkillTmp;
        if (pWeaponSkill == null) return false;

        int Lv = pWeaponSkill.MappingLv;

        // 因為Buff有可能是連續套在一起,所以必須用一組行為來計算
        m_TempBuffIDs.Clear();
        // The skill's own buff always comes first; chained buffs follow in link order.
        m_TempBuffIDs.Add(pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Buff_BuffID));
        
        // 檢查是否有串接的 Buff,並且計算是否有此行為
        foreach (S_CastLink ShutCastLink in pWeaponSkill.ShutCast)
        {
            // 若機率值不足則不發出這個buff
            int Rate = UnityEngine.Random.Range(1, 100);
            // Range(1, 100) yields 1 to 99, so a CastRate of 30 passes on 30 of 99 rolls, and a
            // CastRate of 99 or more always passes.
            if (Rate > ShutCastLink.CastRate)
                continue;

            // 取得 SkillID
            S_WeaponSkill_Tmp pCastSkill = S_WeaponSkill_Tmp.GetDataWithLvMapping(ShutCastLink.CastSkillID, Lv, false);
            if (pCastSkill.emSkillType != ENUM_SkillType.Buff)
            {
                Debug.LogWarning("技能[" + pWeaponSkill.GUID + "]是Buff技能,內有指定發時串接Buff技能,但串接的SillID[" + ShutCastLink.CastSkillID + "]不是buff法術");
                continue;
            }

            m_TempBuffIDs.Add(pCastSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Buff_BuffID));
        }


        // 依據BuffID發出Buff
        foreach (int BuffID in m_TempBuffIDs)
        {
            S_Buff_Tmp pBuffTmp = GameDataDB.BuffDB.GetData(BuffID);
            // A missing template stops the whole cast with false, but buffs already cast earlier
            // in this loop are not undone.
            if (pBuffTmp == null)
            {
                Debug.LogWarning("CastMagic_Buff:無法取得BuffID[" + BuffID + "]的樣版");
                return false;
            }
            C_BuffSys.CastBuff(pCastMagicParam.GameObjID, pCastMagicParam.GameObjID, BuffID, -1, Lv);
        }


        return true;
    }

    /// <summary>
    /// Static and cleared at the start of every cast, so its contents mean something only during
    /// one CastMagic call.
    /// </summary>
    static List<int> m_TempBuffIDs = new List<int>();
}
