/*
 * Shows a weapon skill icon in a package slot. SetGameData hides the icon for an empty S_SkillData
 * and shows its template's icon otherwise, and GetShowIcon returns a copy of the slot object.
 */
using UnityEngine;
using GameFramework;


public class cUIPackageSlot_SkillPart : cUIPackageSlot_PartBase
{
    protected S_SkillData                       m_pSkillData;
    NGUISprite      m_IconSprite;
    public cUIPackageSlot_SkillPart()
    {
    }
    //--------------------------------------------------------------
    public override void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon , int SlotPos)
    {
        InitPartBase(pTmpObj, pCommon , SlotPos );
        m_IconSprite        = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "SkillIconSprite");
    }

    //--------------------------------------------------------------
    public override bool SetGameData( I_GameData pData )
    {
        if( pData == null )
        {
            return false;
        }

        m_pSkillData = pData as S_SkillData;
        if( m_pSkillData == null )
        {
            return false;
        }

        // Shown before the template lookup, so a skill with no template returns false while the
        // slot stays visible.
        base.SetVisible(true);
       

        // An empty slot hides the icon and resets the common area, returning before the clone-only
        // step.
        if( m_pSkillData.IsEmpty() == true )
        {//是空的技能欄位
            ResetCommonPart();
            m_IconSprite.SetVisible(false);
            return true;
        }

        S_WeaponSkill_Tmp   WeaponSillTmp = m_pSkillData.GetWeaponSillTmp();
        if( WeaponSillTmp == null )
        {
            Debug.LogWarning("cUIPackageSlot_StonePart.SetGameData:無法取得技能[" + m_pSkillData.iSkillID + "]的樣版" );
            return false;
        }


        m_IconSprite.SetVisible(true);
        m_IconSprite.SetSpriteName( WeaponSillTmp.Icon );
 

        // The icon is the only widget here, so the clone-only step ends with it visible as before.
        if( m_bCloneOnlyIcon )
        {//當被克隆時顯示的資訊將是Icon,數量,鍛造強化卡片等和Icon 一起的資訊
            HideAllIcon();
            m_IconSprite.SetVisible(true);
        }
        return true;
    }
    //--------------------------------------------------------------
    private void HideAllIcon()
    {
        m_IconSprite.SetVisible(false);
    }
    //--------------------------------------------------------------
    public override GameObject GetShowIcon()
    {
        // Null until SetGameData has accepted an S_SkillData.
        if( m_pSkillData == null )
        {
            return null;
        }

        if( m_bCloneOnlyIcon )
        {//當被克隆時顯示的資訊將是Icon,數量,鍛造強化卡片等和Icon 一起的資訊
            HideAllIcon();
            m_IconSprite.SetVisible(true);
        }
     
        return GameObject.Instantiate(m_PartGameObject) as GameObject;
    }
};
