/*
 * Shows a magic stone, given as S_CardData, in a data-view slot: level digits, quality, a level
 * experience bar with an optional preview, and a skill description that goes with the colored name
 * to the common UI. The description depends on the weapon the stone applies to. That is the item
 * it is set in on the role's body, or otherwise a default weapon for a weapon type set through
 * SetWeaponType. Weapon type and experience mode are static, so they are shared by every stone
 * part and by GetStoneNote.
 */
using GameFramework;
using System.Collections.Generic;
using UnityEngine;


public class cUIDataViewNewSlot_StonePart : cUIDataViewNewSlot_PartBase
{
    NGUISprite m_LvIcon;
    NGUIProgressBar m_LvExpBar;
    NGUILabel m_LvExpLab;
    NGUIProgressBar m_PreViewLvExpBar;
    NGUILabel m_PreViewLvExpLab;
    List<NGUISprite> m_LvSprites = new List<NGUISprite>();
    NGUISprite m_StoneQualitySprite;

    /// <summary>
    /// Starts as LightBow. SetWeaponType maps Null back to LightBow after a warning, so
    /// GetStoneNote never resolves a default weapon for Null.
    /// </summary>
    static ENUM_WeaponType m_emWeaponType = ENUM_WeaponType.LightBow;
    public static void SetWeaponType(ENUM_WeaponType emWeaponType)
    {
        m_emWeaponType = emWeaponType;

        if (m_emWeaponType == ENUM_WeaponType.Null)
        {
            Debug.LogWarning("cUIDataViewSlot_StonePart.SetWeaponType:設定魔法石對印的武器類型錯誤");
            m_emWeaponType = ENUM_WeaponType.LightBow;
        }
    }

    /// <summary>
    /// This keeps the enum's default value until SetExpMode is called, and it is shared by the main
    /// bar and the preview bar.
    /// </summary>
    static ENUM_ShowExpMode m_emShowExpMode;
    public static void SetExpMode(ENUM_ShowExpMode emExpMode)
    {
        m_emShowExpMode = emExpMode;
    }

    public override void Init(GameObject pTmpObj, cUIGameDataViewNewSlot pParentSlot, cUIDataViewNewSlot_Common pCommon)
    {
        base.InitPartBase(pTmpObj, pParentSlot, pCommon);

        m_LvIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoneLvSprite");
        UITools.InitNumberSprite(pTmpObj, "Number", "Sprite", m_LvSprites, 3);

        m_LvExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "LvExpBar");
        m_LvExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "LvExpLab");

        m_PreViewLvExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "PreViewLvExpBar");
        m_PreViewLvExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PreViewLvExpLab");

        m_StoneQualitySprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "StoneQualitySprite");
    }

    public override bool SetGameData(I_GameData pData)
    {
        S_CardData pCardData = pData as S_CardData;
        if (pCardData == null)
        {
            // Input that is not a card hides both the main and preview experience widgets, so
            // ShowPreViewExp then returns at once.
            m_LvExpBar.SetVisible(false);
            m_LvExpLab.SetVisible(false);
            m_PreViewLvExpBar.SetVisible(false);
            m_PreViewLvExpLab.SetVisible(false);

            return false;
        }

        m_LvExpBar.SetVisible(true);
        m_LvExpLab.SetVisible(true);
        m_PreViewLvExpBar.SetVisible(false);
        m_PreViewLvExpLab.SetVisible(false);

        // Quality stays hidden until the template is found, so a missing template leaves it off.
        m_StoneQualitySprite.SetVisible(false);

        //取得魔法石樣版
        S_WeaponCard_Tmp pCardTmp = pCardData.GetWeaponCardTmp();
        if (pCardTmp == null)
        {
            Debug.LogWarning("cUIDataViewSlot_StonePart.SetGameData無法取得魔法石[" + pCardData.iCardDBFID + "]的樣版");
            return false;
        }

        // Levels of 0 or below are passed as -1 rather than as the raw value.
        UITools.ShowNumberSprite(pCardData.iLv > 0 ? pCardData.iLv : -1, m_LvSprites, UINumberType.No7, UINumberSide.Left);

        string strSkillName = GetStoneNote(pCardData, pCardTmp);
        m_pCommonUI.ShowInfo(pCardTmp.GetName_WithColor(), strSkillName);

        ShowExp(pCardData, pCardTmp);

        m_StoneQualitySprite.SetVisible(true);
        UITools.ShowQuality(m_StoneQualitySprite, pCardTmp.emQuality, UINumberType.No7);

        SetVisible(true);

        return true;
    }

    void ShowExp(S_CardData pCardData, S_WeaponCard_Tmp pCardTmp)
    {
        // Level 15 is treated as the cap: the bar is filled to 1 of a 0 to 1 range and the label
        // is hidden, which also makes ShowPreViewExp return early.
        if (pCardData.iLv >= 15)
        {
            m_LvExpBar.SetRange(0, 1);
            m_LvExpBar.SetValue(1, false);
            m_LvExpLab.SetVisible(false);
            return;
        }

        // For a level 3 stone, for example, the bounds are the values for levels 3 and 4 at the
        // stone's quality, and iExp is the current value.
        int iLvUpNeedPreLv = S_WeaponCardLv_Tmp.GetCardLvExp(pCardData.iLv, pCardTmp.emQuality);
        int iLvUpNeedNextLv = S_WeaponCardLv_Tmp.GetCardLvExp(pCardData.iLv + 1, pCardTmp.emQuality);

        UITools.ShowProgressBar(m_LvExpBar, m_LvExpLab, iLvUpNeedPreLv, iLvUpNeedNextLv, pCardData.iExp, m_emShowExpMode);
    }
    /// <summary>
    /// 顯示預覽的可增加的經驗條
    /// </summary>
    public void ShowPreViewExp(int PreViewValue)
    {
        if (!m_LvExpLab.GetVisible() && !m_PreViewLvExpLab.GetVisible())
        {
            return;
        }

        //沒有可預覽的經驗值,隱藏兩項資訊
        if (PreViewValue == 0)
        {
            m_PreViewLvExpBar.SetVisible(false);
            m_PreViewLvExpLab.SetVisible(false);
            m_LvExpLab.SetVisible(true);
            return;
        }

        // The preview reuses the range the main bar was last given by ShowExp, so it must follow
        // SetGameData.
        int iMaxValue = m_LvExpBar.GetMaxValue();
        int iNowValue = m_LvExpBar.GetMinValue();

        m_LvExpLab.SetVisible(false);
        m_PreViewLvExpBar.SetVisible(true);
        m_PreViewLvExpLab.SetVisible(true);

        UITools.ShowProgressBar(m_PreViewLvExpBar, m_PreViewLvExpLab, iNowValue, iMaxValue, PreViewValue, m_emShowExpMode);
    }

    public static string GetStoneNote(S_CardData pCardData, S_WeaponCard_Tmp pCardTmp)
    {
        //確認這個魔法石是放置在道具位置上的
        int ItemID = 0;
        // A negative EnchangeItemPos means the stone is not set in a body item, so the lookup is
        // skipped.
        if (pCardData.EnchangeItemPos >= 0)
        {
            S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(pCardData.EnchangeItemPos);
            if (pItemData == null)
            {
                Debug.LogWarning("魔法石[" + pCardTmp.GetName_WithColor() + "]放在置在道具位置[" + pCardData.EnchangeItemPos + "]上,但是無法取得S_ItemData");
            }
            else
            {
                ItemID = pItemData.iItemDBFID;
            }
        }

        //如果沒有道具那就用預設道具取得魔法石屬性
        if (ItemID == 0)
        {
            ItemID = S_Item_Tmp.GetDefaultWeaponID(m_emWeaponType);
        }

        S_WeaponSkill_Tmp pSkillTmp = S_WeaponCard_Tmp.GetWeaponSkillTmpOnWeaponCard_ForWeaponItem(ItemID, pCardData);
        if (pSkillTmp != null)
        {
            return pSkillTmp.DescStr;
        }
        else
        {
            return "無法取得法術樣版";
        }
    }
}
