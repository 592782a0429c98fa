/*
 * Base for per-skill-type creators that turn a cast request into magic objects. CreateMagicObj
 * maps an ENUM_SkillType to a new creator subclass, and returns null with a warning for any other
 * type. SetMagicSys must be called first, because the protected helpers forward to the shared
 * static C_MagicSys. Subclasses override CastMagic and use SetCreateParam_CommonPart and
 * GetRealDmg to fill parameters from the weapon-skill template.
 */
using UnityEngine;
using System.Xml.Serialization;

public class I_MagicObjCreate
{
    /// <summary>
    /// Shared by all creators and null until SetMagicSys is called.
    /// </summary>
    protected static C_MagicSys m_MagiSys = null;
    public static void SetMagicSys(C_MagicSys pMagicSys) 
    {
        m_MagiSys = pMagicSys; 
    }
    /// <summary>
    /// MagicGUID is used only in the warning text.
    /// </summary>
    public static I_MagicObjCreate CreateMagicObj(int MagicGUID, ENUM_SkillType type)  
    {
        switch( type )
        {
            case ENUM_SkillType.Bullet:   return new MagicObjCreate_Bullet();
            case ENUM_SkillType.Laser:    return new MagicObjCreate_Laser();
            case ENUM_SkillType.Explode:  return new MagicObjCreate_Explode();
            case ENUM_SkillType.Ground:   return new MagicObjCreate_Ground();
            case ENUM_SkillType.Particle: return new MagicObjCreate_Particle();
            case ENUM_SkillType.Buff:     return new MagicObjCreate_Buff();
            case ENUM_SkillType.Summon:   return new MagicObjCreate_Summon();
            case ENUM_SkillType.Restore:  return new MagicObjCreate_Restore();
            case ENUM_SkillType.Combat:   return new MagicObjCreate_Combat();
        }    
        Debug.LogWarning("法術ID[" + MagicGUID + "],無法施法此類型的法術[" + type + "]");
        return null;
    }

    //=============================================================================
    //以下是共用的共用程式碼
    //=============================================================================
    /// <summary>
    /// 設定參數
    /// </summary>
    /// <param name="CreateParam"></param>
    /// <param name="pCastMagicParam"></param>
    protected void SetCreateParam_CommonPart(S_MagicObjCreateParam CreateParam, CastMagicParam pCastMagicParam)
    {
        CreateParam.bFirstCast = pCastMagicParam.bFirst;
        CreateParam.MagicDBFID = pCastMagicParam.pWeaponSkillTmp.GetGUID();
        CreateParam.EffectID = pCastMagicParam.pWeaponSkillTmp.EffectID;
        CreateParam.DelayCastTime = pCastMagicParam.pWeaponSkillTmp.DelayTime;
        CreateParam.AddDmg = pCastMagicParam.AddDmg;
        CreateParam.IgnoreMagicObjID = pCastMagicParam.IgnoreMagicObjID;
        CreateParam.pWeaponSkillTmp = pCastMagicParam.pWeaponSkillTmp;

        // Any non-zero value for this skill setting enables bClearEmenyBullet.
        if (pCastMagicParam.pWeaponSkillTmp.GetSkillValue_Int(ENUM_WeaponSkillID.Common_ClearEmenyBullet) == 0)
        {
            CreateParam.bClearEmenyBullet = false;
        }
        else
        {
            CreateParam.bClearEmenyBullet = true;
        }
    }

    /// <summary>
    /// Adds the caster bonus only to non-negative values, and only on templates whose NotRefRoleAtk
    /// is 0. For example, a value of 30 with AddDmg 10 gives 40, while -1 stays -1.
    /// </summary>
    protected float GetRealDmg(S_WeaponSkill_Tmp pWeaponSkillTmp ,  ENUM_WeaponSkillID emSkillID, float AddDmg)
    {
        float fDamage = pWeaponSkillTmp.GetSkillValue_Float(emSkillID);
        if (fDamage >= 0 && pWeaponSkillTmp.NotRefRoleAtk == 0)
        {
            fDamage += AddDmg;
        }
        return fDamage;
    }

    protected bool CastMagic_ByGameObjID(int GameObjID, Vector3 AttackPos , Vector3 TargetPos , S_MagicObjCreateParam pCreateParam)
    {        
        return m_MagiSys.CastMagic_ByGameObjID(GameObjID, AttackPos, TargetPos, pCreateParam);
    }

    protected void PlayMagicEffect_OnGround(Vector3 Pos , S_WeaponSkill_Tmp pWeaponSkillTmp)
    {
        m_MagiSys.PlayMagicEffect_OnGround(Pos,pWeaponSkillTmp);
    }

    protected void PlayMagicEffect_OnGameObjectSprite(int GameObjID, S_WeaponSkill_Tmp pWeaponSkillTmp)
    {
        m_MagiSys.PlayMagicEffect_OnGameObjectSprite(GameObjID,pWeaponSkillTmp);
    }

    /// <summary>
    /// The default returns false with a warning; subclasses supply the real cast.
    /// </summary>
    public virtual bool CastMagic(CastMagicParam pCastMagicParam)
    {
        Debug.LogWarning("I_MagicObjCreate的子類別沒有實作CastMagic");
        return false;
    }
}
