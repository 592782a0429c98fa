/*
 * Fills the item part of a data-view slot from an S_ItemData. The shared common UI gets the
 * colored item name and item info, and the level label gets a level string. Weapons also show
 * their magic-stone sockets and their combo skill: the skill goes to the parent slot's package
 * slot and its name and description go to this part's own labels. Init must run first to locate
 * the child widgets.
 */
using UnityEngine;
using GameFramework;

public class cUIDataViewNewSlot_ItemPart : cUIDataViewNewSlot_PartBase
{
    NGUILabel m_LvLab;
    NGUILabel m_NameLab;
    NGUILabel m_DescLab;
    /// <summary>
    /// Index i holds the widget whose name ends in i + 1, so MagicStone1 and MagicStoneHole1 sit at
    /// index 0; Init fills three of each.
    /// </summary>
    NGUISprite[] m_StoneHoleSprites = new NGUISprite[3];
    NGUISprite[] m_StoneSprites = new NGUISprite[3];

    public override void Init(GameObject pTmpObj, cUIGameDataViewNewSlot pParentSlot, cUIDataViewNewSlot_Common pCommon)
    {
        base.InitPartBase(pTmpObj, pParentSlot, pCommon);

        m_LvLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "LvLab");
        m_NameLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "NameLab");
        m_DescLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "DescLab");

        for (int i = 0; i < 3; ++i)
        {
            string Name = string.Format("MagicStone{0}", i + 1);
            m_StoneSprites[i] = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, Name);
            Name = string.Format("MagicStoneHole{0}", i + 1);
            m_StoneHoleSprites[i] = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, Name);
        }
    }

    public override bool SetGameData(I_GameData pData)
    {
        S_ItemData pItemData = pData as S_ItemData;

        if (pItemData == null)
        {
            m_LvLab.SetVisible(false);
            return false;
        }
        
        S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
        if (pItemTmp == null)
        {
            Debug.LogWarning("cUIDataViewSlot_ItemPart.SetGameDat無法取得道具[" + pItemData.iItemDBFID + "]的樣版");
            return false;
        }

        int iLV = 0;//這個用來計算道具的次元等級,曾經是固定要顯示的內容,但是已經沒用了因此不是在設定為0

        // The item package's card-effect sort setting decides whether card effects are included in
        // the info text sent to the common UI.
        bool bShowCardEffect = UI_ItemPackage.Instance.GetSortWithCardEffect();

        m_pCommonUI.ShowInfo(pItemData.GetItemName_WithColor(),
            cUIShowInfo.GetItemInfo(pItemData, "\n", 3, bShowCardEffect));

        m_LvLab.SetVisible(true);
        m_LvLab.Text = cUIShowInfo.GetLevelString(pItemData, iLV);
        
        base.SetVisible(true);//設定此part是可視狀態

        // Non-weapons hide all stone sprites, then clear and hide the skill name and description
        // labels, so a slot that earlier showed a weapon does not keep its combo skill.
        if (pItemData.GetItemType() != ENUM_ItemType.Weapon)
        {
            cUIPackageSlot_ItemPart.ShowStoneVisible(false, m_StoneSprites, m_StoneHoleSprites);
            ShowInfo("", "");
            SetInfoVisible(false);
        }
        else
        {
            #region 道具擁有的魔法石法術觀害處跟魔法石位置
            cUIPackageSlot_ItemPart.ShowStone(pItemData, m_StoneSprites, m_StoneHoleSprites);
            // The combo skill ID is read from a fixed index of the item's iStone array and must
            // resolve in WeaponSkillDB, or the method returns false after the part is already made
            // visible.
            int ComboSkillID = pItemData.iStone[GameDefine.WEAPON_STONE_COMBO_SKILLID];
            S_WeaponSkill_Tmp pCombo = GameDataDB.WeaponSkillDB.GetData(ComboSkillID);
            if (pCombo == null)
            {
                Debug.LogWarning("SetSkillIcon:無法取得ComboSkillID[" + ComboSkillID + "]的樣版");
                return false;
            }

            // The parent slot's package slot is turned on before it receives the skill data.
            m_ParentSlot.ShowPackageSlot(true);
            m_ParentSlot.SetPackageSlotGameData(new S_SkillData(ComboSkillID));

            ShowInfo(pCombo.Name, pCombo.DescStr);
            SetInfoVisible(true);
            #endregion
        }

        return true;
    }

    public void ShowInfo(string Name, string Desc)
    {
        m_NameLab.Text = Name;
        m_DescLab.Text = Desc;
    }

    public void SetInfoVisible(bool bValue)
    {
        m_NameLab.GetGameObject().SetActive(bValue);
        m_DescLab.GetGameObject().SetActive(bValue);
    }
}
