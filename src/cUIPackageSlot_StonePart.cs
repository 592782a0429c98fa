/*
 * Draws one magic stone slot from an S_CardData. An empty card shows a hole with the slot text. A
 * filled card shows its template icon, an on-weapon marker, a level and a quality sprite, plus the
 * common name area and an optional function button. Under the new UI the active stone sort rule
 * may hide the quality sprite. The clone-only-icon flag strips the slot to its icon in both
 * SetGameData and GetShowIcon, which returns a copy of the slot object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GameFramework;

public class cUIPackageSlot_StonePart : cUIPackageSlot_PartBase
{
    protected S_CardData                        m_pCardData;
    NGUISprite      m_IconHoleSprite;
    NGUISprite      m_IconSprite;
    NGUISprite      m_CheckedSprite;
    NGUISprite      m_DisableSprite;
    NGUISprite      m_IconOnWeaponSprite;
    NGUILabel       m_StoneLab;
    NGUISprite      m_StoneLvIcon;        
    NGUISprite      m_StoneQualitySprite;

    List<NGUISprite>    m_StoneLvSprites  = new List<NGUISprite>();
    public cUIPackageSlot_StonePart()
    {
    }
    //--------------------------------------------------------------
    public override void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon , int SlotPos)
    {
        InitPartBase(pTmpObj, pCommon , SlotPos );

        m_StoneLab              = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "StoneLab");
        m_IconHoleSprite        = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoneHole");
        m_CheckedSprite         = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoneCheckedSprite");
        m_DisableSprite         = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoneDisableSprite");
        m_IconSprite            = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoneIconSprite");
        m_IconOnWeaponSprite    = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "OnEquipWeaponSprite");

        m_StoneLvIcon           = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoneLvSprite");
        m_StoneQualitySprite    = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoneQualitySprite");

        UITools.InitNumberSprite(pTmpObj, "Number","Sprite",m_StoneLvSprites,3);        
    }
    //--------------------------------------------------------------
    public override void Release()
    {
        m_StoneLvSprites.Clear();
        base.Release();
    }
    //--------------------------------------------------------------
    public override bool SetGameData( I_GameData pData )
    {
        if( pData == null )
        {
            return false;
        }

        // A non-card I_GameData returns false with m_pCardData null, leaving the slot's visibility
        // unchanged.
        m_pCardData = pData as S_CardData;
        if( m_pCardData == null )
        {
            return false;
        }

        base.SetVisible(true);
       

        // The empty branch sets every widget explicitly, function button included, instead of
        // calling HideAllIcon, and returns before the button, sort and clone-only steps.
        if( m_pCardData.IsEmpty() == true )
        {//是空的石頭欄位
            ResetCommonPart();
            m_IconSprite.SetVisible(false);
            m_CheckedSprite.SetVisible(false);
            m_DisableSprite.SetVisible(false);
            m_IconOnWeaponSprite.SetVisible(false);
            m_IconHoleSprite.SetVisible(true);
            UITools.ShowNumberSprite( -1 , m_StoneLvSprites, UINumberType.No1, UINumberSide.Left);
            m_StoneLvIcon.SetVisible(false);
            m_StoneQualitySprite.SetVisible(false);
            m_StoneLab.SetVisible(true);
            m_StoneLab.Text = m_pCardData.PackageSlotString;
            m_pCommonUI.SetFunBtnVisible(false);
            return true;
        }

        // A missing template returns false after the slot was made visible, with the previous
        // card's widgets still showing.
        S_WeaponCard_Tmp    WeaponCardTmp = m_pCardData.GetWeaponCardTmp();
        if( WeaponCardTmp == null )
        {
            Debug.LogWarning("cUIPackageSlot_StonePart.SetGameData:無法取得魔法石[" + m_pCardData.iCardDBFID + "]的樣版" );
            return false;
        }





        m_CheckedSprite.SetVisible(false);
        m_DisableSprite.SetVisible(false);
        ResetCommonPart();

        if( m_bNewUI )
            ShowCommonPart(String.Empty, m_pCardData.bNewCard);
        else
            ShowCommonPart(WeaponCardTmp.GetName_WithColor(), m_pCardData.bNewCard);
      

        m_IconHoleSprite.SetVisible(false);
        m_IconSprite.SetVisible(true);
        m_IconSprite.SetSpriteName( WeaponCardTmp.IconNo );


        // Position 0 counts as on a weapon; only negative positions hide the marker.
        m_IconOnWeaponSprite.SetVisible( m_pCardData.EnchangeItemPos >= 0 );
        
        // A level of 0 or below hides both the level icon and the digits: iLv 0 passes -1, while
        // iLv 3 shows 3 in style No7. Empty slots and HideAllIcon clear the digits with style No1.
        m_StoneLvIcon.SetVisible(m_pCardData.iLv > 0);
        UITools.ShowNumberSprite(m_pCardData.iLv > 0 ? m_pCardData.iLv : -1, m_StoneLvSprites, UINumberType.No7, UINumberSide.Left);
        m_StoneLab.SetVisible(false);

        m_StoneQualitySprite.SetVisible(true);
        UITools.ShowQuality(m_StoneQualitySprite, WeaponCardTmp.emQuality, UINumberType.No7);

        //------------------------------------------ 顯示是否有功能按鈕
        m_pCommonUI.SetFunBtnVisible(false);
        // The button was hidden just above and is shown again only for non-null, non-empty text,
        // so no button carries over from the previous card.
        if( null != m_pCardData.FunBtnString && m_pCardData.FunBtnString.Length > 0 )
        {
            m_pCommonUI.SetFunBtnVisible(true);
            m_pCommonUI.SetFunBtnText(m_pCardData.FunBtnString);
        }

        if( m_bNewUI )
            ShowForNewUI();

        // Only the icon stays visible; the common name area and function button set above are left
        // as they are.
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
        // Hides every widget this part owns, hole and label included, without touching the common
        // area.
        m_IconHoleSprite.SetVisible(false);
        m_IconSprite.SetVisible(false);
        m_CheckedSprite.SetVisible(false);
        m_DisableSprite.SetVisible(false);
        m_IconOnWeaponSprite.SetVisible(false);
        m_StoneLab.SetVisible(false);
        m_StoneLvIcon.SetVisible(false);
        m_StoneQualitySprite.SetVisible(false);

        UITools.ShowNumberSprite(-1, m_StoneLvSprites, UINumberType.No1, UINumberSide.Left);
    }
    //--------------------------------------------------------------
    private void ShowForNewUI()
    {//是新UI專用的顯示設定
        if( m_GameDataSortRule == null )
            return;
        // The shared sort rule must be a SortRule_StoneData; otherwise nothing changes.
        SortRule_StoneData      pSortRule_StoneData = m_GameDataSortRule as SortRule_StoneData;
        if( pSortRule_StoneData == null )
            return;

        switch (pSortRule_StoneData.GetSortType())
        {
            // Level, name and card attribute sorts hide the quality sprite; quality and any other
            // sort keep it.
            case ENUM_StoneSort.Lv:
            case ENUM_StoneSort.Name:
            case ENUM_StoneSort.CardAttr:
            {
                m_StoneQualitySprite.SetVisible(false);
                break;
            }
            case ENUM_StoneSort.Qaulity:
            {
                break;
            }

            default:
                break;
        }
    }
    //--------------------------------------------------------------
    public void ShowCheckedVisible( bool bValue )
    {
        m_CheckedSprite.SetVisible(bValue);
    }
    //--------------------------------------------------------------
    public void ShowDisableVisible( bool bValue )
    {
        // Only the sprite is toggled; this part has no disable label.
        m_DisableSprite.SetVisible(bValue);
    }
    //--------------------------------------------------------------
    public override GameObject GetShowIcon()
    {
        // Null until SetGameData has accepted an S_CardData.
        if( m_pCardData == null )
        {
            return null;
        }

        // The live slot keeps the stripped look after copying until the next SetGameData.
        if( m_bCloneOnlyIcon )
        {//當被克隆時顯示的資訊將是Icon,數量,鍛造強化卡片等和Icon 一起的資訊
            HideAllIcon();
            m_IconSprite.SetVisible(true);
        }
     
        return GameObject.Instantiate(m_PartGameObject) as GameObject;
    }
    //--------------------------------------------------------------
    private void ShowQualityStar( ENUM_Quality emQuality )
    {
        // The star count is the quality's integer value plus one for Normal through Orange, and
        // the value minus 100 for the three Soul qualities; any other quality logs a warning and
        // leaves it at 0.
        int     iMaxStar    = 0;
        switch( emQuality )
        {
            case ENUM_Quality.Normal     :
            case ENUM_Quality.Green      :
            case ENUM_Quality.Blue  :
            case ENUM_Quality.Purple :
            case ENUM_Quality.Orange     :iMaxStar = (int)emQuality + 1;             break;
            case ENUM_Quality.Soul_1     :
            case ENUM_Quality.Soul_2     :
            case ENUM_Quality.Soul_3     :iMaxStar = (int)emQuality - 100;           break;
            default:
                Debug.LogWarning("無法根據[" + emQuality + "]決定顯示的星等" );
                break;
        }
    }
};
