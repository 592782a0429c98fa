/*
 * Builds a single explode magic object from a skill. Its damage comes from GetRealDmg, truncated
 * to int, and its distance and delay are read from the skill values.
 */
using UnityEngine;

public class MagicObjCreate_Explode : I_MagicObjCreate
{
    public MagicObjCreate_Explode() { }
    public override bool CastMagic(CastMagicParam pCastMagicParam)
    {
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
            return false;

        S_WeaponSkill_Tmp pWeaponSkill = pCastMagicParam.pWeaponSkillTmp;

        // 設定參數
        S_MagicObjCreateParam_Explode pExplodeParam = new S_MagicObjCreateParam_Explode();
        SetCreateParam_CommonPart(pExplodeParam, pCastMagicParam);

        // 攻擊力修正
        int RealDmg = (int)GetRealDmg(pWeaponSkill, ENUM_WeaponSkillID.Explode_Dmg, pCastMagicParam.AddDmg);
        pExplodeParam.iDamage = RealDmg;
        pExplodeParam.emDmgType = pWeaponSkill.emDmgType;
        // Ring speed and ring size are fixed here rather than read from the skill, so every
        // explode skill shares them.
        pExplodeParam.RingSpeed = 10f;
        pExplodeParam.RingSize = 1f;
        pExplodeParam.MaxDistance = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Explode_Distance);
        pExplodeParam.DelayTime = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Explode_DelayTime);
        

        return CastMagic_ByGameObjID(pCastMagicParam.GameObjID, pCastMagicParam.AttackerPos, pCastMagicParam.TargetPos, pExplodeParam);
    }
}
