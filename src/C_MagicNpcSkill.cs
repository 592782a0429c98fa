/*
 * Routes NPC skill casts into the magic system. NpcCastMagic turns the NPC toward its target,
 * plays the cast animation and optional effect, then calls DoNpcCastMagic. DoNpcCastMagic packs
 * the caster's final attack and both positions into one shared CastMagicParam and hands it to the
 * magic system. SetMagicSys and SetGameObjMgr must run first, because the cast and cancel paths
 * dereference the static references they fill. All state is static, so every NPC cast goes through
 * the same parameter object.
 */
using UnityEngine;
using System.Collections.Generic;

public class S_MagicNpcSkillData
{
    public int GameObjID;
    public Vector3 AttackerPos = Vector3.zero;
    public Vector3 TargetPos = Vector3.zero;
    public S_WeaponSkill_Tmp WeaponSkillTmp;
    public int BulletTime = 0;
}

public class S_MagicNpcShutEffectData
{
    public GameObjectSprite pGameObjectSprite;
    public int CastTime;
    public int EffectID;
}

public static class C_MagicNpcSkill
{
    private static   C_MagicSys m_MagicSys;
    private static C_GameObjMgr GameObjMgr;
    private static List<int> m_TempEffectIDs = new List<int>();
    /// <summary>
    /// Refilled field by field on every DoNpcCastMagic call rather than allocated anew, so its
    /// contents always describe the most recent cast.
    /// </summary>
    private static CastMagicParam m_pMagicParam = new CastMagicParam();

    #region publi function
    //===========================================================================
    public static void SetMagicSys(C_MagicSys MagicSys)
    {
        m_MagicSys = MagicSys;
    }
    public static void SetGameObjMgr(C_GameObjMgr theGameObjMgr)
    {
        GameObjMgr = theGameObjMgr;
    }

    public static void Update(int time_elapsed)
    {
    }

    public static bool NpcCastMagic(int GameObjID, Vector3 AttackerPos, Vector3 TargetPos,S_WeaponSkill_Tmp pWeaponSkillTmp)
    {
        // 控制器震動期間,停止所有動作
        if(UI_DungeonEffect.Instance.IsShowEffect(ENUM_DungeonUIEffect.Warning))
            return true;

        if (pWeaponSkillTmp == null)
        {
            Debug.LogWarning("NpcCastMagic:傳入的樣版為空,無法施法");
            return false;
        }

        // A GUID of zero or less skips the animation and effect but still casts; the GUID is used
        // as the skill database ID for the animation lookup.
        if (pWeaponSkillTmp.GUID > 0)
            NpcCastMagic_PlayAnimAndEffect(GameObjID, AttackerPos, TargetPos, pWeaponSkillTmp.GUID);

        DoNpcCastMagic(GameObjID, AttackerPos, TargetPos, pWeaponSkillTmp);
        return true;
    }

    private static void NpcCastMagic_PlayAnimAndEffect(int GameObjID, Vector3 AttackerPos, Vector3 TargetPos, int SkillDBFID)
    {
        GameObjectSprite pGameObjectSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(GameObjID);
        if (pGameObjectSprite == null)
        {
            Debug.LogWarning("NpcCastMagic_PlayAnim無法取得GameObjectSprite[" + GameObjID + "]");
            return ;
        }
        if (pGameObjectSprite.GetPlayerGraph().emGameObjType == ENUM_ObjectType.Player)
        {
            Debug.LogWarning("NpcCastMagic_PlayAnim取得的角色[" + GameObjID + "]為玩家角色");
            return;
        }

        // The facing is flattened onto the ground plane: attacker (0,1,0) and target (3,5,4) give
        // direction (3,0,4), which is applied to both the sprite and the AI object.
        Vector3 CastDir = TargetPos - AttackerPos;
        CastDir.y = 0.0f;
        pGameObjectSprite.SetDirection(CastDir);
        Project1App.instance.ClientMagicSys.SetAIObjDirection(GameObjID, CastDir);

        // The fetched template is only checked for existence; animation, move lock, bullet time
        // and effect are then read through the static getters by the same ID.
        S_WeaponSkill_Tmp theSkillEffectTmp = GameDataDB.WeaponSkillDB.GetData(SkillDBFID);
        if (theSkillEffectTmp == null)
        {
            Debug.LogWarning("NpcCastMagic_PlayAnim怪物[" + GameObjID + "]施展技能[" + SkillDBFID + "]的樣版不存在");
            return ;
        }
        string CastAnim = S_WeaponSkill_Tmp.GetSkillEffectTmp_CastAnim(SkillDBFID);
        bool LockMove = S_WeaponSkill_Tmp.GetSkillEffectTmp_LockMove(SkillDBFID);
        pGameObjectSprite.PlayAnim(ENUM_Anim.Attack, CastAnim, LockMove);

        int BulletTime = S_WeaponSkill_Tmp.GetSkillEffectTmp_BulletTime(SkillDBFID);
        // The cast effect is attached to the sprite only when the skill has a positive bullet
        // time.
        if (BulletTime > 0)
        {
            int EffectID = S_WeaponSkill_Tmp.GetSkillEffectTmp_EffectID(SkillDBFID);
            C_EffectCreator.CreateEffect_GameObjectSprite(EffectID, pGameObjectSprite, true);
        }
    }

    public static bool DoNpcCastMagic(int GameObjID, Vector3 AttackerPos, Vector3 TargetPos, S_WeaponSkill_Tmp pWeaponSkillTmp)
    {
        if (pWeaponSkillTmp == null)
        {
            Debug.Log("DoNpcCastMagic,傳入佛法術技能樣版是空的");
            return false;
        }

        C_GameObjData pGameObjData = GameObjMgr.GetRoleExByGameObjID(GameObjID);
        if (pGameObjData == null)
        {
            Debug.LogWarning("DoNpcCastMagic:無法取得GameObjID[" + GameObjID + "]的物件資訊");
            return false;
        }
        // The damage bonus passed on is the caster's final attack value, read fresh on each cast.
        float AddDmg = pGameObjData.GetRoleAttr().sFinial.fAttack;

        m_pMagicParam.bFirst = true;
        m_pMagicParam.GameObjID = GameObjID;
        m_pMagicParam.pWeaponSkillTmp = pWeaponSkillTmp;
        m_pMagicParam.AddDmg = AddDmg;
        m_pMagicParam.AttackerPos = AttackerPos;
        m_pMagicParam.TargetPos = TargetPos;
        m_pMagicParam.IgnoreMagicObjID = -1;

        return m_MagicSys.CastMagic_ByWeaponSkillTmp(m_pMagicParam);
    }

    private static bool DoCastMagic(C_RoleDataEx pRole , Vector3 Pos , S_MagicObjCreateParam Param , ref int MagicObjID)
    {
        if( pRole == null || Param == null )
        {
            return false;
        }
        return false;
    }

    public static void NpcCancelMagic(int GameObjID)
    {
        m_MagicSys.CancelCastMagic(GameObjID);
    }
    #endregion
}
