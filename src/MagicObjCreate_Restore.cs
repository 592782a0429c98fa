/*
 * Restores the caster. It plays the skill's effect on the caster's sprite, then adds the skill's
 * HP and MP values through the client magic system, skipping either one when it is zero. It always
 * returns true once the null checks pass.
 */
using UnityEngine;

public class MagicObjCreate_Restore : I_MagicObjCreate
{
    public MagicObjCreate_Restore() { }

    public override bool CastMagic(CastMagicParam pCastMagicParam)
    {
        if (pCastMagicParam == null || pCastMagicParam.pWeaponSkillTmp == null)
            return false;

        S_WeaponSkill_Tmp pWeaponSkill = pCastMagicParam.pWeaponSkillTmp;

        PlayMagicEffect_OnGameObjectSprite(pCastMagicParam.GameObjID, pWeaponSkill);

        int HP = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Restore_HP);
        int MP = pWeaponSkill.GetSkillValue_Int(ENUM_WeaponSkillID.Restore_MP);
        if(HP != 0)
            Project1App.instance.ClientMagicSys.UpdateRoleData_AddHP(pCastMagicParam.GameObjID, HP);
        if(MP != 0)
            Project1App.instance.ClientMagicSys.UpdateRoleData_AddMP(pCastMagicParam.GameObjID, MP);


        return true;
    }

}
