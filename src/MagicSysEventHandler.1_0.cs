/*
 * Turns magic system events into client-side work. It looks spell objects up through
 * Project1App.instance.ClientMagicSys and forwards results to the sprite system in MagicObjSystem
 * and to the static C_MagicEffect. A new object gets a graphic description matched to its type,
 * and a sprite is built from it. Continuous magic skips the creation effect, which plays instead
 * when OnEvent_ContinueMagic_CastSuccess arrives. Deletion clears the effect before the sprite,
 * and attack results go to C_MagicEffect one at a time before the sprite system receives the whole
 * list.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 以MagicSystem而言則把所有事件轉到這裡
/// </summary>
public class C_MagicSysEventHandler : I_MagicSysEventHandler
{
    /// <summary>
    /// Returns before anything is created if the object or its graphic cannot be found, so such an
    /// object gets neither a cast effect nor a sprite.
    /// </summary>
    public void OnEvent_CreateMagicObj(int MagicObjID)
    {
        C_MagicObj pNewMagicObj = Project1App.instance.ClientMagicSys.GetMagicObj(MagicObjID);
        if (pNewMagicObj == null)
        {
            Debug.Log("無法取得法術物件:" + MagicObjID);
            return;
        }
        //此法術物件的類型
        ENUM_MagicObjType emType = pNewMagicObj.GetMagicObjType();
        //試圖取得新建立的法術物件資訊
        S_MagicObjGraphic pObjGraphic = GetMagicGraphic(pNewMagicObj);
        if (pObjGraphic == null)
        {
            Debug.LogWarning("無法取得顯像資訊");
            return;
        }

        // Lasers, the only continuous type per IsContinueMagic, do not play their cast effect on
        // creation; OnEvent_ContinueMagic_CastSuccess plays it later.
        if (C_MagicSysRule.IsContinueMagic(emType) == false)
        {
            C_MagicEffect.OnEvent_CreateMagicObj(MagicObjID);
        }


        //試圖建立法術物件顯像
        Project1App.instance.MagicObjSystem.CreateMagicObjSprite(pObjGraphic);
    }

    /// <summary>
    /// Each branch casts to the subclass matching the reported type and fills a fresh graphic
    /// object of the same kind. A mismatch between the reported type and the actual class, or a
    /// type with no branch, gives null.
    /// </summary>
    S_MagicObjGraphic GetMagicGraphic(C_MagicObj pNewMagicObj)
    {
        if (pNewMagicObj == null)
        {
            return null;
        }
        switch (pNewMagicObj.GetMagicObjType())
        {
            case ENUM_MagicObjType.Bullet:
                C_MagicObj_Bullet pExBullet = pNewMagicObj as C_MagicObj_Bullet;
                if (pExBullet == null)
                {
                    return null;
                }
                S_MagicObjGraphic_Bullet pBulletGraphic = new S_MagicObjGraphic_Bullet();
                pExBullet.GetGraphic(pBulletGraphic);
                return pBulletGraphic;
            case ENUM_MagicObjType.Laser:
                C_MagicObj_Laser pExLaser = pNewMagicObj as C_MagicObj_Laser;
                if (pExLaser == null)
                {
                    return null;
                }
                S_MagicObjGraphic_Laser pLaserGraphic = new S_MagicObjGraphic_Laser();
                pExLaser.GetGraphic(pLaserGraphic);
                return pLaserGraphic;
            case ENUM_MagicObjType.Explode:
                C_MagicObj_Explode pExExplode = pNewMagicObj as C_MagicObj_Explode;
                if (pExExplode == null)
                {
                    return null;
                }
                S_MagicObjGraphic_Explode pExplodeGraphic = new S_MagicObjGraphic_Explode();
                pExExplode.GetGraphic(pExplodeGraphic);
                return pExplodeGraphic;
            case ENUM_MagicObjType.Ground:
                C_MagicObj_Ground pExGround = pNewMagicObj as C_MagicObj_Ground;
                if (pExGround == null)
                {
                    return null;
                }
                S_MagicObjGraphic_Ground pGorundGraphic = new S_MagicObjGraphic_Ground();
                pExGround.GetGraphic(pGorundGraphic);
                return pGorundGraphic;
            case ENUM_MagicObjType.Combat:
                C_MagicObj_Combat pExCombat = pNewMagicObj as C_MagicObj_Combat;
                if (pExCombat == null)
                {
                    return null;
                }
                S_MagicObjGraphic_Combat pCombatGraphic = new S_MagicObjGraphic_Combat();
                pExCombat.GetGraphic(pCombatGraphic);
                return pCombatGraphic;
            case ENUM_MagicObjType.Shell:
                C_MagicObj_Shell pExShell = pNewMagicObj as C_MagicObj_Shell;
                if (pExShell == null)
                {
                    return null;
                }
                S_MagicObjGraphic_Shell pShellGraphic = new S_MagicObjGraphic_Shell();
                pExShell.GetGraphic(pShellGraphic);
                return pShellGraphic;
            case ENUM_MagicObjType.Role:
                C_MagicObj_Role pExChar = pNewMagicObj as C_MagicObj_Role;
                if (pExChar == null)
                {
                    return null;
                }
                S_MagicObjGraphic_Role pCharGraphic = new S_MagicObjGraphic_Role();
                pExChar.GetGraphic(pCharGraphic);
                return pCharGraphic;
        }
        return null;
    }

    /// <summary>
    /// Fills the record the caller passes in, as CastMagic does when a spell is created. When the
    /// game object has no data, the record is left unfilled and only a warning is logged.
    /// </summary>
    public void OnEvent_GetCreatorAttr(int GameObjID, S_MagicObj_CreatorAttr CreatorAttr)
    {
        C_GameObjData pGameObjData = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(GameObjID);
        if (pGameObjData == null)
        {
            Debug.LogWarning("OnEvent_GetCreatorAttr 無法取得角色物件[" + GameObjID + "]");
            return;
        }
        CreatorAttr.GameObjID       = pGameObjData.GetGameObjID();
        CreatorAttr.Lv              = pGameObjData.GetLevel();
        CreatorAttr.sRoleAttrFinial = pGameObjData.GetRoleAttr().sFinial;
    }

    /// <summary>
    /// The effect is notified before the sprite is removed.
    /// </summary>
    public void OnEvent_DeleteMagicObj(int MagicObjID)
    {
        C_MagicEffect.OnEvent_DeleteMagicObj(MagicObjID);
        Project1App.instance.MagicObjSystem.DeleteMagicObjSprite(MagicObjID);
    }

    /// <summary>
    /// Copies the spell object's current position and direction to its sprite; unknown IDs are
    /// ignored.
    /// </summary>
    public void OnEvent_UpdateMagicObj_Position(int MagicObjID)
    {
        C_MagicObj pMagicObj = Project1App.instance.ClientMagicSys.GetMagicObj(MagicObjID);
        if (pMagicObj == null)
        {
            return;
        }
        Vector3 Pos = pMagicObj.GetPosition();
        Vector3 Dir = pMagicObj.GetDirection();
        Project1App.instance.MagicObjSystem.UpdateMagicObjSprite_Position(MagicObjID, Pos, Dir);
    }

    /// <summary>
    /// Reads the force gathered on a role object and hands it to the AI object of the same game
    /// object. Non-role IDs return quietly, and a missing AI object logs a warning.
    /// </summary>
    public void OnEvent_UpdateMagicObj_EffectForce(int MagicObjID)
    {
        C_MagicObj_Role pRoleObj = Project1App.instance.ClientMagicSys.GetMagicObj(MagicObjID) as C_MagicObj_Role;
        if (pRoleObj == null)
        {
            return;
        }
        Vector3 EffectForce = Vector3.zero;
        pRoleObj.GetEffectForce(ref EffectForce);
        C_AIObj pAIObj = Project1App.instance.ClientMagicSys.GetAIObjByGameObjID(pRoleObj.GetGameObjID());
        if (pAIObj == null)
        {
            Debug.LogWarning("無法取得 GameObjID[" + pRoleObj.GetGameObjID() + "]所對應的AIObj");
            return;
        }
        Project1App.instance.ClientMagicSys.SetAIObjEffectForce(pAIObj.GetAIObjID(), EffectForce);
    }

    /// <summary>
    /// Passes the explosion's current ring distance to its sprite; IDs that are not explosions are
    /// ignored.
    /// </summary>
    public void OnEvent_UpdateMagicObj_Explode(int MagicObjID)
    {
        C_MagicObj_Explode pMagicObj = Project1App.instance.ClientMagicSys.GetMagicObj(MagicObjID) as C_MagicObj_Explode;
        if (pMagicObj == null)
        {
            return;
        }
        float RingDist = pMagicObj.GetRingDist();
        Project1App.instance.MagicObjSystem.UpdateMagicObjSprite_Explode(MagicObjID, RingDist);
    }

    public void OnEvent_UpdateMagicObj_Moon(int MagicObjID)
    {
    }

    public void OnEvent_UpdateMagicObj_Timer(int MagicObjID)
    {
    }

    /// <summary>
    /// Plays the cast effect that OnEvent_CreateMagicObj held back for continuous magic.
    /// </summary>
    public void OnEvent_ContinueMagic_CastSuccess(int MagicObjID, int MP_Cost)
    {
        C_MagicEffect.OnEvent_CreateMagicObj(MagicObjID);
    }

    /// <summary>
    /// Empty lists are dropped before they reach the sprite system.
    /// </summary>
    public void OnEvent_PreAttackInfo(int Attacker_MagicObjID, List<S_MagicSys_AttackInfo> AttackInfos)
    {
        if (AttackInfos.Count == 0)
        {
            return;
        }
        Project1App.instance.MagicObjSystem.PreAttack(Attacker_MagicObjID, AttackInfos);
    }

    /// <summary>
    /// Each hit goes to C_MagicEffect first, then the whole list goes to the sprite system in one
    /// call; an empty list does neither.
    /// </summary>
    public void OnEvent_AttackInfo(int Attacker_MagicObjID, List<S_MagicSys_AttackInfo> AttackInfos)
    {
        if (AttackInfos.Count == 0)
        {
            return;
        }
        foreach (var it in AttackInfos)
        {
            C_MagicEffect.OnEvent_AttackInfo(Attacker_MagicObjID, it);
        }
        Project1App.instance.MagicObjSystem.UnderAttack(Attacker_MagicObjID, AttackInfos);
        return;
    }

    public void OnEvent_AttackMiss(int Attacker_MagicObjID)
    {
        Project1App.instance.MagicObjSystem.AttackMiss(Attacker_MagicObjID);
    }
}
