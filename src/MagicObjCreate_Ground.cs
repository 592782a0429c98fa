/*
 * Builds one ground-area magic object from a skill and casts it through CastMagic_ByGameObjID
 * toward the target position. Shape, circle radius, box lengths, lifetime, hit interval and hit
 * count all come from the skill values. Damage is GetRealDmg truncated to int.
 */
using UnityEngine;

public class MagicObjCreate_Ground : I_MagicObjCreate
{
    public MagicObjCreate_Ground() { }
    public override bool CastMagic(CastMagicParam pCastMagicParam)
    {
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
            return false;

        S_WeaponSkill_Tmp pWeaponSkill = pCastMagicParam.pWeaponSkillTmp;

        // 設定參數
        S_MagicObjCreateParam_Ground pGroundParam = new S_MagicObjCreateParam_Ground();
        SetCreateParam_CommonPart(pGroundParam, pCastMagicParam);

        // 攻擊力修正
        int RealDmg = (int)GetRealDmg(pWeaponSkill, ENUM_WeaponSkillID.Ground_Dmg, pCastMagicParam.AddDmg);
        pGroundParam.iDamage = RealDmg;
        pGroundParam.emDmgType = pWeaponSkill.emDmgType;
        pGroundParam.emMagicShapeType = (ENUM_MagicShape)pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Ground_Shape);
        // Sets no object to follow and a zero origin, unlike the particle path, which takes its
        // origin from the attacker.
        pGroundParam.FollowMagicObj = -1;
        pGroundParam.FromPos_x = 0f;
        pGroundParam.FromPos_z = 0f;
        pGroundParam.Radius = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Ground_Shape_Circle_Radius);
        pGroundParam.Length_x = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Ground_Shape_Box_LengithX);
        pGroundParam.Length_z = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Ground_Shape_Box_LengithZ);
        pGroundParam.MaxTime = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Ground_MaxTime);
        pGroundParam.AttackInterval = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Ground_Freq);
        pGroundParam.AttackCount = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Ground_AttackCount);
        // False marks an ordinary ground area; MagicObjCreate_Particle uses the same parameter
        // type with true.
        pGroundParam.bPartical = false;



        return CastMagic_ByGameObjID(pCastMagicParam.GameObjID, pCastMagicParam.AttackerPos, pCastMagicParam.TargetPos, pGroundParam);
    }
}
