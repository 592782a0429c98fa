/*
 * Builds one combat magic object from a skill. It runs the common setup and sets the damage from
 * GetRealDmg, truncated to int. Length, view angle, lifetime and delay are read straight from the
 * skill values, and the object is cast once for the caster.
 */
using UnityEngine;

public class MagicObjCreate_Combat : I_MagicObjCreate
{
    public MagicObjCreate_Combat() { }
    public override bool CastMagic(CastMagicParam pCastMagicParam)
    {
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
            return false;

        S_WeaponSkill_Tmp pWeaponSkill = pCastMagicParam.pWeaponSkillTmp;

        // 設定參數
        S_MagicObjCreateParam_Combat pCombatParam = new S_MagicObjCreateParam_Combat();
        SetCreateParam_CommonPart(pCombatParam, pCastMagicParam);

        // 攻擊力修正
        int RealDmg = (int)GetRealDmg(pWeaponSkill, ENUM_WeaponSkillID.Combat_Dmg, pCastMagicParam.AddDmg);
        pCombatParam.iDamage = RealDmg;
        pCombatParam.emDmgType = pWeaponSkill.emDmgType;
        pCombatParam.Length = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Combat_Length);
        pCombatParam.ViewAngle = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Combat_Angle);
        pCombatParam.MaxTime = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Combat_MaxTime);
        pCombatParam.DelayTime = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Combat_DelayTime);


        return CastMagic_ByGameObjID(pCastMagicParam.GameObjID, pCastMagicParam.AttackerPos, pCastMagicParam.TargetPos, pCombatParam);
    }
}
