/*
 * Summons mobs for the caster: it plays the skill's ground effect, then calls SummonMobBySkill
 * with the skill's summon ID, count and maximum count.
 */
using UnityEngine;

public class MagicObjCreate_Summon : I_MagicObjCreate
{
    public MagicObjCreate_Summon() { }

    public override bool CastMagic(CastMagicParam pCastMagicParam)
    {
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
            return false;

        S_WeaponSkill_Tmp pWeaponSkill = pCastMagicParam.pWeaponSkillTmp;
        Vector3 TargetPos = Vector3.zero;      // 杜密標記施放位置

        // The position stays at the origin unless the skill links its cast position to the hit
        // target. Otherwise both the effect and the summon use Vector3.zero.
        if (pWeaponSkill.LinkCastPos == ENUM_TargetType.MagicHitTarget)
        {
            TargetPos = pCastMagicParam.TargetPos;
        }

        PlayMagicEffect_OnGround(TargetPos, pWeaponSkill);

        int SummonID = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Summon_ID);
        int Count = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Summon_Count);
        int MaxCount = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Summon_MaxCount);

        Project1App.instance.ClientGameObjSys.SummonMobBySkill(pCastMagicParam.GameObjID, SummonID, Count, MaxCount, true, -1, TargetPos);

        return true;
    }
}
