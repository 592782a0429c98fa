/*
 * Scatters several ground-area magic objects around the target position. One ground parameter is
 * built with a circle shape, its origin at the attacker and the particle flag set. It is then cast
 * Counts times, each time at a random point in a square around the target. Casting stops at the
 * first failure.
 */
using System;
using UnityEngine;

public class MagicObjCreate_Particle : I_MagicObjCreate
{
    public MagicObjCreate_Particle() { }
    public override bool CastMagic(CastMagicParam pCastMagicParam)
    {
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
            return false;

        S_WeaponSkill_Tmp pWeaponSkill = pCastMagicParam.pWeaponSkillTmp;

        // 設定參數
        S_MagicObjCreateParam_Ground pGroundParam = new S_MagicObjCreateParam_Ground();
        SetCreateParam_CommonPart(pGroundParam, pCastMagicParam);

        // 攻擊力修正
        int RealDmg = (int)GetRealDmg(pWeaponSkill, ENUM_WeaponSkillID.Particle_Dmg, pCastMagicParam.AddDmg);
        pGroundParam.iDamage = RealDmg;
        pGroundParam.emDmgType = pWeaponSkill.emDmgType;
        pGroundParam.emMagicShapeType = ENUM_MagicShape.Circle;
        pGroundParam.FollowMagicObj = -1;
        pGroundParam.FromPos_x = pCastMagicParam.AttackerPos.x;
        pGroundParam.FromPos_z = pCastMagicParam.AttackerPos.z;
        pGroundParam.Radius = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Particle_Raduis);
        pGroundParam.MaxTime = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Particle_MaxTime);
        pGroundParam.AttackInterval = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Particle_Freq);
        pGroundParam.AttackCount = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Particle_AttackCount);
        // True separates these casts from MagicObjCreate_Ground casts, which share the parameter
        // type.
        pGroundParam.bPartical = true;

        // 顆粒性參數
        float Distance = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Particle_Distance);
        // Non-positive values fall back to 10 for the distance and 1 for the count, each with a
        // warning.
        if (Distance <= 0)
        {
            Debug.LogWarning("CastMagic_Particle沒有指定掉落最遠距離");
            Distance = 10f;
        }

        int Counts = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Particle_Count);
        if (Counts <= 0)
        {
            Debug.LogWarning("CastMagic_Particle沒有指定掉落的數量");
            Counts = 1;
        }

        for (int i = 0; i < Counts; ++i)
        {
            S_MagicObjCreateParam_Ground TempGroundParam = null;
            // The first drop reuses the original parameter; later drops get clones so that each
            // can carry its own position.
            if (i == 0) TempGroundParam = pGroundParam;
            else
            {
                TempGroundParam = new S_MagicObjCreateParam_Ground();
                TempGroundParam.Clone(pGroundParam);
            }

            // The offsets are uniform over roughly −Distance/2 to +Distance/2 on both x and z.
            // With Distance 10, each drop lands up to 5 units from the target along each axis, at
            // the target's height.
            float x = UnityEngine.Random.value * Distance - Distance / 2;
            float z = UnityEngine.Random.value * Distance - Distance / 2;
            Vector3 v = new Vector3(x, 0, z); v += pCastMagicParam.TargetPos;

            // Returns false at once; drops cast before the failure are not undone.
            if (!CastMagic_ByGameObjID(pCastMagicParam.GameObjID, pCastMagicParam.AttackerPos, v, TempGroundParam))
                return false;
        }

        return true;
    }
}
