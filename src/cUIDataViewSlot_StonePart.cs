///////////////////////////////////////////////////////////////
/// 遊戲資料顯示的核心類別,用於顯示各種資料的結構
///////////////////////////////////////////////////////////////
using System;
using UnityEngine;
using GameFramework;

/// <summary>
/// 這個類別作為資料顯示S_CardData資訊的Slot_Part
/// </summary>
public class cUIDataViewSlot_StonePart : cUIDataViewSlot_PartBase 
{
    // 經驗值
    private NGUIProgressBar m_LvExpBar = null;
    /// <summary>
    /// The main bar and label show the card's level progress. The preview pair is drawn over them
    /// by ShowPreViewExp.
    /// </summary>
    private NGUILabel m_LvExpLab = null;

    // 預顯示的經驗值
    private NGUIProgressBar m_PreViewLvExpBar = null;
    /// <summary>
    /// Both preview widgets are hidden on every SetGameData call. They appear only while
    /// ShowPreViewExp has a non-zero value.
    /// </summary>
    private NGUILabel m_PreViewLvExpLab = null;

    // 對應的武器
    private static  ENUM_WeaponType m_emWeaponType = ENUM_WeaponType.LightBow;

    // 顯示模式
    private  static ENUM_ShowExpMode m_emShowExpMode =  ENUM_ShowExpMode.Need;

    /// <summary>
    /// 設定對應的武器
    /// </summary>
    public  static void SetWeaponType(ENUM_WeaponType emWeaponType)
    {
        // The weapon type is static and shared by every stone part. It is read only by
        // GetStoneNote, for its fallback weapon.
        m_emWeaponType = emWeaponType;

        // Null is replaced by LightBow, so GetStoneNote's fallback lookup never gets Null from
        // this setter.
        if (m_emWeaponType == ENUM_WeaponType.Null)
        {
            Debug.LogWarning("cUIDataViewSlot_StonePart.SetWeaponType:設定魔法石對印的武器類型錯誤");
            m_emWeaponType = ENUM_WeaponType.LightBow;
        }
    }

    /// <summary>
    /// 設定顯示的模式
    /// </summary>
    public  static void SetExpMode(ENUM_ShowExpMode emExpMode)
    {
        // The mode is static and shared by every stone part. It is read by ShowExp and
        // ShowPreViewExp on their next call.
        m_emShowExpMode = emExpMode;
    }

   
    // 初始化
    public override void Init(GameObject pTmpObj, cUIGameDataViewSlot pParentSlot, cUIDataViewSlot_Common pCommon)
    {
        // 自己的初始化
        InitPartBase(pTmpObj, pParentSlot, pCommon);

        // 取得Component
        m_LvExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "LvExpBar");
        // All four progress widgets are looked up by child name. SetGameData toggles them
        // directly, so each lookup must succeed.
        m_LvExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "LvExpLab");
        m_PreViewLvExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "PreViewLvExpBar");
        m_PreViewLvExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PreViewLvExpLab");

    }

    // 設定資料
    public override bool SetGameData(I_GameData pData)
    {        
        // Data that is not card data hides all four progress widgets and returns false.
        S_CardData CardData = pData as S_CardData;
        if (CardData == null)
        {
            m_LvExpBar.SetVisible(false);
            m_LvExpLab.SetVisible(false);
            m_PreViewLvExpBar.SetVisible(false);
            m_PreViewLvExpLab.SetVisible(false);
            return false;
        }

        // The main bar is shown and the preview hidden before the template check. A missing
        // template therefore returns false with the main bar already visible.
        m_LvExpBar.SetVisible(true);
        m_LvExpLab.SetVisible(true);
        m_PreViewLvExpBar.SetVisible(false);
        m_PreViewLvExpLab.SetVisible(false);

        S_WeaponCard_Tmp WeaponCardTmp = CardData.GetWeaponCardTmp();
        if (WeaponCardTmp == null)
        {
            Debug.LogWarning("cUIDataViewSlot_StonePart.SetGameData無法取得魔法石["+CardData.iCardDBFID+"]的樣版");
            return false;
        }


        // 顯示魔法石部分
        String StoneNote = GetStoneNote(CardData, WeaponCardTmp);
        // The description is the text of the skill the stone opens, from GetStoneNote, not the
        // card's own description.
        m_pCommonUI.ShowInfo(WeaponCardTmp.GetName_WithColor(),StoneNote);

        // 經驗值
        ShowExp(CardData, WeaponCardTmp);

        SetVisible(true);
        return true;
    }

    /// <summary>
    /// 顯示魔法石的經驗值
    /// </summary>    
    private void ShowExp(S_CardData pCardData, S_WeaponCard_Tmp pCardTmp)
    {        
        // 超過滿等..就滿一格
        if (pCardData.iLv >= 15)
        {
            // At level 15 or above the bar is shown full, with range 0..1 and value 1, and the
            // label is hidden.
            m_LvExpBar.SetRange(0, 1);
            m_LvExpBar.SetValue(1,false);
            m_LvExpLab.SetVisible(false);
            return;
        }

        // Both bounds depend on the template's quality. For iLv 3, the level-3 and level-4 entries
        // for that quality are read.
        int Cur = S_WeaponCardLv_Tmp.GetCardLvExp(pCardData.iLv, pCardTmp.emQuality);
        int Max = S_WeaponCardLv_Tmp.GetCardLvExp(pCardData.iLv + 1, pCardTmp.emQuality);

        UITools.ShowProgressBar(m_LvExpBar, m_LvExpLab, Cur, Max, pCardData.iExp, m_emShowExpMode);
    }

    /// <summary>
    /// 顯示魔法石預提升的經驗
    /// </summary>    
    public void ShowPreViewExp(int PreViewValue)
    {
        if (!m_LvExpLab.GetVisible() && !m_PreViewLvExpLab.GetVisible())
        {   // 原始的沒顯示,預顯示也不顯示
            return;
        }

        // Unlike the pet part, a zero preview always turns the main label back on.
        if (PreViewValue == 0)
        {
            m_PreViewLvExpBar.SetVisible(false);
            m_PreViewLvExpLab.SetVisible(false);
            m_LvExpLab.SetVisible(true);
            return;
        }

        // The preview reuses the main bar's range, so it shares the scale set by the last ShowExp
        // call.
        int Max = m_LvExpBar.GetMaxValue();
        int Cur = m_LvExpBar.GetMinValue();
        
        // The main label is restored when the preview goes back to 0.
        m_LvExpLab.SetVisible(false);

        m_PreViewLvExpBar.SetVisible(true);
        m_PreViewLvExpLab.SetVisible(true);
        UITools.ShowProgressBar(m_PreViewLvExpBar, m_PreViewLvExpLab, Cur, Max, PreViewValue,m_emShowExpMode);
    }


    /// <summary>
    /// 顯示會開啟的技能內容.
    /// </summary>    
    public static string GetStoneNote(S_CardData pCardData, S_WeaponCard_Tmp pCardTmp)
    {        
        // 設定要對應的道具
        int ItemDBFID = 0;        
        // Only a position of 0 or more is looked up in the role's body items. A failed lookup logs
        // a warning and leaves ItemDBFID at 0.
        if (pCardData.EnchangeItemPos >= 0)
        {
            S_ItemData ItemData = Project1App.RoleSys().GetItemBodyData_ByPos(pCardData.EnchangeItemPos);
            if (ItemData == null)
            {
                Debug.LogWarning("魔法石[" + pCardTmp.GetName_WithColor() + "]放在置在道具位置[" + pCardData.EnchangeItemPos + "]上,但是無法取得S_ItemData");                
            }
            else
            {
                ItemDBFID = ItemData.iItemDBFID;
            }
        }

        // 如果沒有對應的道具,就預設一個武器
        if (ItemDBFID == 0)
        {            
            // When no item was found, the default weapon for the shared static weapon type is
            // used.
            ItemDBFID = S_Item_Tmp.GetDefaultWeaponID(m_emWeaponType);
        }

        // 取得法術uo
        S_WeaponSkill_Tmp SkillTmp = S_WeaponCard_Tmp.GetWeaponSkillTmpOnWeaponCard_ForWeaponItem(ItemDBFID, pCardData);
        // The skill is resolved from the chosen item and the card. When no skill template comes
        // back, the fixed fallback text below is returned instead.
        if (SkillTmp != null)
        {
            return SkillTmp.DescStr;
        }

        return "無法取得法術樣版";
    }

}
