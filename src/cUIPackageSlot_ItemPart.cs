/*
 * Fills one inventory slot from an S_ItemData. Init finds the icon, checked mark, compare arrow,
 * equipped-hero badge, three stone and hole sprites and the count digits under the slot object.
 * SetGameData then redraws all of them from the item and its template, and resets and refills the
 * common name area through the base class. Stone rows are drawn by a public static ShowStone that
 * other UI can reuse with its own arrays. With the clone-only-icon flag set, both SetGameData and
 * GetShowIcon strip the slot to its icon, and GetShowIcon returns a copy of the slot object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using GameFramework;


public class cUIPackageSlot_ItemPart : cUIPackageSlot_PartBase
{
    protected S_ItemData                m_pItemData;
    NGUISprite      m_IconSprite;
    NGUISprite      m_CheckedSprite;
    NGUISprite      m_AttrUpOrDown;
    NGUISprite      m_OnEquipHeroSprite;

    /// <summary>
    /// Both arrays hold exactly three entries, matching the fixed three-step loops in Init,
    /// ShowStone and ShowStoneVisible.
    /// </summary>
    NGUISprite[]            m_StoneHoleSprites  = new NGUISprite[3];
    NGUISprite[]            m_StoneSprites      = new NGUISprite[3];


    List<NGUISprite>        m_ItemCountSprites  = new List<NGUISprite>();


    public cUIPackageSlot_ItemPart()
    {
    }
    //--------------------------------------------------------------
    public override void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon , int SlotPos)
    {
        InitPartBase(pTmpObj, pCommon , SlotPos );

        m_IconSprite            = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "ItemIconSprite");
        m_CheckedSprite         = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "ItemCheckedSprite");
        m_AttrUpOrDown          = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "AttrDownOrUpSprite");
        m_OnEquipHeroSprite     = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "OnEquipHeroSprite");

        for( int i = 0 ; i < 3 ; ++i )
        {
            string          TmpStr = string.Format("MagicStone{0}", (i+1));
            m_StoneSprites[i]      = NGUICustomTools.GetChild<NGUISprite>( pTmpObj, TmpStr );
            TmpStr                 = string.Format("MagicStoneHole{0}", (i+1));
            m_StoneHoleSprites[i]  = NGUICustomTools.GetChild<NGUISprite>( pTmpObj, TmpStr );
        }

        UITools.InitNumberSprite(pTmpObj, "Number", "Sprite", m_ItemCountSprites, 3);        
    }
    //--------------------------------------------------------------
    public override void Release()
    {
        m_ItemCountSprites.Clear();
        base.Release();
    }

    //--------------------------------------------------------------
    public override bool SetGameData( I_GameData pData )
    {
        if( pData == null )
        {
            return false;
        }
        
        // Any I_GameData that is not an S_ItemData returns false with m_pItemData left null, so
        // GetShowIcon then returns null and the slot's visibility is unchanged.
        m_pItemData = pData as S_ItemData;
        if( m_pItemData == null )
        {
            return false;
        }

        // The slot is shown before the template check, so an item whose template cannot be found
        // returns false while the slot stays visible with its previous sprites.
        base.SetVisible(true);
        
        S_Item_Tmp      ItemTmp = m_pItemData.GetItemTmp();
        if( ItemTmp == null )
        {
            Debug.LogWarning("cUIPackageSlot_ItemPart.SetGameData:無法取得道具[" + m_pItemData.iItemDBFID + "]的樣版" );
            return false;
        }
 
        m_CheckedSprite.SetVisible(false);




        ResetCommonPart();

        // With the new UI flag the common part gets an empty name and only the new-item mark;
        // otherwise it also gets the coloured item name.
        if( m_bNewUI )
            ShowCommonPart( string.Empty, m_pItemData.bNewItemp );
        else
            ShowCommonPart( m_pItemData.GetItemName_WithColor(), m_pItemData.bNewItemp );
        

        NGUIGenerator.SetItemIcon( m_IconSprite, m_pItemData.GetItemSpriteName_WithColor() );
        
        ShowEquipHeroSprite();
        
        // Hides all three stone rows and redraws them only for weapons, so other item types show
        // no stones left by a previous item. The stack count that follows is drawn right-aligned
        // only for ENUM_ItemType.Item templates with MaxHeap above 1, so a stack of 12 with
        // MaxHeap 99 shows 12. Every other item passes -1, as HideAllIcon does.
        ShowStone(m_pItemData);


        //------------------------------------------ 顯示物品符合堆疊的數量訊息
        if( ItemTmp.ItemType == ENUM_ItemType.Item && ItemTmp.NormalTmp.MaxHeap > 1 )
            UITools.ShowNumberSprite(m_pItemData.iCount, m_ItemCountSprites, UINumberType.No6, UINumberSide.Right);
        else
            UITools.ShowNumberSprite(-1, m_ItemCountSprites, UINumberType.No6, UINumberSide.Left);


        //------------------------------------------ 顯示滑動箭頭訊息
        m_AttrUpOrDown.SetVisible(false);
        // Only SortArrow values that compare greater than ENUM_EquipCompare.Null show the arrow;
        // it was hidden just above, so any other value leaves it off.
        if( m_pItemData.SortArrow > ENUM_EquipCompare.Null )
        {
            m_AttrUpOrDown.SetVisible(true);
            string  strResult   = string.Empty;
            // Good, Bad and Equal each pick their own arrow sprite; any other value above Null
            // only logs a warning.
            switch( m_pItemData.SortArrow )
            {
                case ENUM_EquipCompare.Good     :   strResult = "PackageView_AttrUp";      break;
                case ENUM_EquipCompare.Bad      :   strResult = "PackageView_AttrDown";    break;
                case ENUM_EquipCompare.Equal    :   strResult = "PackageView_AttrEquire";  break;
                default                         :   Debug.LogWarning("沒有對映可以顯示的箭頭");  break;
            }

            m_AttrUpOrDown.SetSpriteName( strResult );
            m_AttrUpOrDown.MakePixelPerfect();
        }

        // Runs after everything else is drawn and leaves only the icon visible; HideAllIcon does
        // not touch the name area filled through the common UI.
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
        // Hides every sprite this part owns, including the stone rows and count digits, but leaves
        // the common name area and the slot object's own active state alone.
        m_IconSprite.SetVisible(false);
        m_CheckedSprite.SetVisible(false);
        m_AttrUpOrDown.SetVisible(false);
        m_OnEquipHeroSprite.SetVisible(false);

        foreach( var pIter in m_StoneHoleSprites )
            pIter.SetVisible(false);

        foreach( var pIter in m_StoneSprites )
            pIter.SetVisible(false);

        UITools.ShowNumberSprite(-1, m_ItemCountSprites, UINumberType.No6, UINumberSide.Left);
    }
    //--------------------------------------------------------------
    private void ShowEquipHeroSprite()
    {
        // Hidden first, so an item whose iEquipHeroID is 0 or below clears any badge left by the
        // previous item; ID 7 would select ItemIcon_HeroIcon7.
        m_OnEquipHeroSprite.SetVisible(false);
        if( m_pItemData.iEquipHeroID <= 0 )
            return;

        string      strTmp  = string.Format("ItemIcon_HeroIcon{0}", m_pItemData.iEquipHeroID);
        m_OnEquipHeroSprite.SetVisible(true);
        m_OnEquipHeroSprite.SetSpriteName( strTmp );
    }
    //--------------------------------------------------------------
    private void ShowStone(S_ItemData pItemData)
    {
        ShowStone(pItemData, m_StoneSprites, m_StoneHoleSprites);
    }

    public static void ShowStone(S_ItemData pItemData, NGUISprite[] StoneSprites, NGUISprite[] StoneHoleSprites)
    {
        // Callers may pass their own arrays, which need at least three entries each; if the item
        // has no template, the method returns before touching any sprite.
        S_Item_Tmp      ItemTmp = pItemData.GetItemTmp();
        if( ItemTmp == null )
        {
            Debug.LogWarning("cUIPackageSlot_ItemPart.ShowStone:無法取得道具[" + pItemData.iItemDBFID + "]的樣版" );
            return ;
        }

        for( int i = 0 ; i < 3 ; ++i )
        {
            StoneSprites[i].SetVisible(false);
            StoneHoleSprites[i].SetVisible(false);
        }

        if( ItemTmp.ItemType != ENUM_ItemType.Weapon )
            return;
        

        // At most three sockets are drawn. A weapon with 5 cards shows holes 0 to 2, one with 2
        // cards shows holes 0 and 1 and leaves the third hidden, and one with 0 cards shows none.
        int     iMaxCount = Mathf.Min(3, pItemData.sCardData.Count);
        for( int i = 0 ; i < iMaxCount ; ++i )
        {
            StoneHoleSprites[i].SetVisible(true);
            if( pItemData.sCardData[i].IsEmpty() )
            {//沒有鑲磷的磨法石
                StoneSprites[i].SetVisible(false);
                continue;
            }

            StoneSprites[i].SetVisible(true);
            S_WeaponCard_Tmp    TmpData = pItemData.sCardData[i].GetWeaponCardTmp();
            // A card with no template keeps its stone visible with whatever sprite name it already
            // had.
            if( TmpData == null )
            {
                Debug.LogWarning("無法取得S_WeaponCard_Tmp[" + pItemData.sCardData[i].iCardDBFID + "]");
                continue;
            }

            // Quality picks the sprite, so GetQualityInt returning 2 gives ItemIcon_StoneQuality2.
            string      strTmp      = string.Format("ItemIcon_StoneQuality{0}", pItemData.sCardData[i].GetQualityInt()); 
            StoneSprites[i].SetSpriteName( strTmp );
        }
    }
    //--------------------------------------------------------------
    public void ShowStoneVisible(bool bValue)
    {
        ShowStoneVisible(bValue, m_StoneSprites, m_StoneHoleSprites);
    }

    /// <summary>
    /// Sets all three holes and stones to the same state without checking item type or card data,
    /// so passing true also shows the stones of empty sockets.
    /// </summary>
    public static void ShowStoneVisible(bool bValue, NGUISprite[] StoneSprites, NGUISprite[] StoneHoleSprites)
    {
        for( int i = 0 ; i < 3 ; ++i )
        {
            StoneSprites[i].SetVisible(bValue);
            StoneHoleSprites[i].SetVisible(bValue);
        }
    }
    //--------------------------------------------------------------
    public void ShowCheckedVisible( bool bValue )
    {
        m_CheckedSprite.SetVisible(bValue);
    }
    //--------------------------------------------------------------
    public override GameObject GetShowIcon()
    {
        if( m_pItemData == null )
        {
            return null;
        }

        // Strips the live slot to its icon before copying, so the slot itself keeps that stripped
        // look until SetGameData redraws it.
        if( m_bCloneOnlyIcon )
        {//當被克隆時顯示的資訊將是Icon,數量,鍛造強化卡片等和Icon 一起的資訊
            HideAllIcon();
            m_IconSprite.SetVisible(true);
        }

        return GameObject.Instantiate(m_PartGameObject) as GameObject;
    }
};
