/*
 * Builds one laser magic object from a skill. After the common setup it reads distance, hit
 * interval, maximum hit count and laser shape, then creates only the sub-parameter that matches
 * the shape. Damage from GetRealDmg is reduced by the same per-count table used for bullets, here
 * keyed on MaxAttackCount. The result is truncated, and the laser is cast once.
 */
using UnityEngine;

public class MagicObjCreate_Laser : I_MagicObjCreate
{
    public MagicObjCreate_Laser() { }
    public override bool CastMagic(CastMagicParam pCastMagicParam)
    {
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
            return false;

        S_WeaponSkill_Tmp pWeaponSkill = pCastMagicParam.pWeaponSkillTmp;

        // 設定參數
        S_MagicObjCreateParam_Laser pLaserParam = new S_MagicObjCreateParam_Laser();
        SetCreateParam_CommonPart(pLaserParam, pCastMagicParam);

        pLaserParam.emDmgType = pWeaponSkill.emDmgType;
        pLaserParam.FarDistance = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Distance);
        pLaserParam.AttackInterval = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Laser_Freq);
        pLaserParam.MaxAttackCount = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Laser_AttackCount);
        pLaserParam.Shape = (ENUM_LaserShape)pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Laser_Shape);

        // Only the block for the chosen shape is allocated; the other two are not set here, and a
        // shape outside these three gets none.
        switch (pLaserParam.Shape)
        {
            case ENUM_LaserShape.Fan:
                pLaserParam.FanParam = new S_Laser_Fan_Param();
                pLaserParam.FanParam.ViewAngle = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Shape_Fan_Angle);
                break;

            case ENUM_LaserShape.Line:
                pLaserParam.LineParam = new S_Laser_Line_Param();
                pLaserParam.LineParam.Width = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Shape_Line_Width);
                break;

            case ENUM_LaserShape.Chain:
                pLaserParam.ChainParam = new S_Laser_Chain_Param();
                // Chain lasers take both a beam width and the distance used to reach the next
                // target.
                pLaserParam.ChainParam.Width = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Shape_Chain_Width );
                pLaserParam.ChainParam.NodeDistance = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Shape_Chain_NextTargetDistance);
                break;
        }


        // 攻擊力修正
        float RealDmg = GetRealDmg(pWeaponSkill, ENUM_WeaponSkillID.Laser_Dmg, pCastMagicParam.AddDmg);
        // As with bullets, the reduction applies only to non-negative damage, and each factor is
        // logged to the debug manager.
        if (RealDmg >= 0)
        {
            C_MagicDebugMgr.Instance.AddDebufInfo(pCastMagicParam.GameObjID, ENUM_MagicDebug.AtkDmg_SkillDmg, RealDmg);

            // 攻擊數量的攻擊力衰減
            if (pLaserParam.MaxAttackCount > 1)
            {
                // The factor depends on the hit count: 2→0.7, 3→0.6, 4→0.5, 5→0.45, 6→0.42, 7→0.4,
                // 8→0.38, 9→0.36 and 10→0.35. Above ten it stays 0.35 and logs a warning. Example:
                // 200 damage hitting up to 5 targets gives 200 × 0.45 = 90.
                float v = 0.35f;
                switch (pLaserParam.MaxAttackCount)
                {
                    case 1:
                        v = 1.0f;
                        break;

                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        {
                            v = 0.7f;
                            switch (pLaserParam.MaxAttackCount)
                            {
                                case 2:
                                    v = 0.7f;
                                    break;
                                case 3:
                                    v = 0.6f;
                                    break;
                                case 4:
                                    v = 0.5f;
                                    break;
                                case 5:
                                    v = 0.45f;
                                    break;
                                case 6:
                                    v = 0.42f;
                                    break;
                                case 7:
                                    v = 0.4f;
                                    break;
                                case 8:
                                    v = 0.38f;
                                    break;
                                case 9:
                                    v = 0.36f;
                                    break;
                                case 10:
                                    v = 0.35f;
                                    break;
                            }
                        }
                        break;

                    default:
                        v = 0.35f;
                        Debug.LogWarning("一次攻擊數量超過預期 MaxAttackCount["+ pLaserParam.MaxAttackCount +"]");
                        break;
                }

                RealDmg = RealDmg * v;
                C_MagicDebugMgr.Instance.AddDebufInfo(pCastMagicParam.GameObjID, ENUM_MagicDebug.LaserCountRate, v);
            }
        }

        // The damage is truncated toward zero before it is stored, while the logged final value is
        // the unrounded float.
        pLaserParam.iDamage = (int)RealDmg;
        C_MagicDebugMgr.Instance.AddDebufInfo(pCastMagicParam.GameObjID, ENUM_MagicDebug.Final_Dmg, RealDmg);





        return CastMagic_ByGameObjID(pCastMagicParam.GameObjID, pCastMagicParam.AttackerPos, pCastMagicParam.TargetPos, pLaserParam);
    }
}
