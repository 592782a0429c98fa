/*
 * Turns a bullet weapon skill into one or more bullet magic objects. It fills a bullet
 * create-parameter from the skill's values, then scales the damage down for tracking bullets and
 * for multi-bullet spreads. It then casts one copy per shot, with staggered delays. The return
 * value is true when at least one shot was cast.
 */
using UnityEngine;

public class MagicObjCreate_Bullet : I_MagicObjCreate
{
    public MagicObjCreate_Bullet()
    { }
    public override bool CastMagic(CastMagicParam pCastMagicParam)
    {
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
            return false;

        S_WeaponSkill_Tmp pWeaponSkill = pCastMagicParam.pWeaponSkillTmp;

        // 設定參數
        S_MagicObjCreateParam_Bullet pBulletParam = new S_MagicObjCreateParam_Bullet();
        SetCreateParam_CommonPart(pBulletParam, pCastMagicParam);
        pBulletParam.BulletIndex = 0;
        pBulletParam.emDmgType = pWeaponSkill.emDmgType;
        pBulletParam.Speed = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Speed);
        pBulletParam.MaxDistance = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Distance);
        // Any nonzero skill value turns tracking on.
        pBulletParam.TrackBullet = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_TrackBullet) == 0 ? false : true;
        pBulletParam.BulletCounts = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_Count);
        pBulletParam.DiffAngle_Begin = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Angle_Begin);
        pBulletParam.DiffAngle_End = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Angle_End);
        pBulletParam.BulletDealyTime = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_DelayTime);
        pBulletParam.MultiBulletOrder = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_MultiBulletOrder);
        pBulletParam.MaxTurnAngle = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_Track_Angle);
        pBulletParam.Shape = (ENUM_MagicShape)pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_Shape);
        pBulletParam.Shape_CollisionSize = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Bullte_Shape_Size);
        pBulletParam.Shape_Angle = pWeaponSkill.GetSkillValue_Float(ENUM_WeaponSkillID.Bullet_Shape_Angle);
        pBulletParam.PunctureRate = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_PunctureRate);
        pBulletParam.PunctureCount = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_PunctureCount);

        // 真正的攻擊力計算=[MagicSys記錄的攻擊力]-[技能攻擊力衰減]-[子彈衰減和同Lv的衰減]

        // 技能攻擊力衰減
        float RealDmg = GetRealDmg(pWeaponSkill, ENUM_WeaponSkillID.Bullet_Dmg, pCastMagicParam.AddDmg);
        // The reductions apply only to non-negative damage; a negative result skips them and is
        // truncated straight into iDamage. Each factor applied is also logged to the debug
        // manager.
        if (RealDmg >= 0)
        {
            C_MagicDebugMgr.Instance.AddDebufInfo(pCastMagicParam.GameObjID, ENUM_MagicDebug.AtkDmg_SkillDmg, RealDmg);

            // 子彈種類的攻擊力衰減
            if (pBulletParam.TrackBullet)
            {
                // Tracking bullets keep 80 percent of the damage, so 100 becomes 80.
                RealDmg = RealDmg * 0.8f;
                C_MagicDebugMgr.Instance.AddDebufInfo(pCastMagicParam.GameObjID, ENUM_MagicDebug.BullTypeRate, 0.8f);
            }

            // 子彈數量的攻擊力衰減
            if (pBulletParam.BulletCounts > 1)
            {
                // The factor falls from 0.7 at two bullets to 0.35 at ten, and stays at 0.35 above
                // ten. Example: 100 damage with tracking and four bullets gives 100 × 0.8 × 0.5 =
                // 40.
                float v = 0.35f;
                switch (pBulletParam.BulletCounts)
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
                            switch (pBulletParam.BulletCounts)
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
                        break;
                }

                RealDmg = RealDmg * v;
                C_MagicDebugMgr.Instance.AddDebufInfo(pCastMagicParam.GameObjID, ENUM_MagicDebug.BullCountRate, v);
            }
        }

        // The cast truncates toward zero, so 40.8 becomes 40.
        pBulletParam.iDamage = (int)RealDmg;
        C_MagicDebugMgr.Instance.AddDebufInfo(pCastMagicParam.GameObjID, ENUM_MagicDebug.Final_Dmg, RealDmg);

        int ShutCount = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_ShutTimes);
        int ShutTimeInterval = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Bullet_ShutTimesInterval);
        // Missing or non-positive values fall back to one shot, with 100 between shots.
        if (ShutCount <= 0)
            ShutCount = 1;
        if (ShutTimeInterval <= 0)
            ShutTimeInterval = 100;

        // 依據ShutCount產生子彈
        bool ChkRes = false;

        // Holds whatever delay the parameter already carries after the common setup; each shot
        // adds its own offset to this base.
        int MaxBulletCounts = pBulletParam.DelayCastTime;
        S_MagicObjCreateParam_Bullet TempBulletParam = null;
        for (int i = 0; i < ShutCount; ++i)
        {
            // The first shot reuses the original parameter; later shots get clones so that each
            // can carry its own delay.
            if (i == 0)
                TempBulletParam = pBulletParam;
            else
            {
                TempBulletParam = new S_MagicObjCreateParam_Bullet();
                TempBulletParam.Clone(pBulletParam);
            }

            // With a base of 0, three shots and an interval of 100, the delays are 0, 100 and 200.
            TempBulletParam.DelayCastTime = MaxBulletCounts + i * ShutTimeInterval;
            // OR-ing keeps the result true if any shot succeeds; a failed shot does not stop the
            // remaining ones.
            ChkRes |= CastMagic_ByGameObjID(pCastMagicParam.GameObjID, pCastMagicParam.AttackerPos, pCastMagicParam.TargetPos, TempBulletParam);
        }



        return ChkRes;
    }
}
