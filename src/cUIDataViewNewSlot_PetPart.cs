/*
 * Shows a pet in a data-view slot. The parent slot receives the pet as its package-slot data, and
 * the common UI receives the pet's name and description. This part draws level digits, the level
 * and skill experience bars, quality, evolution stars, the skill name and the skill-rank digits.
 * ShowExpLv and ShowSkillLv are static, so other views can draw the same bars on their own
 * widgets. ShowPreViewSkillLv overlays a preview on the level bar and reads that bar's current
 * range, so it must be called after SetGameData.
 */
using GameFramework;
using System.Collections.Generic;
using UnityEngine;

public class cUIDataViewNewSlot_PetPart : cUIDataViewNewSlot_PartBase
{
    NGUISprite m_LvIcon;
    NGUIProgressBar m_LvExpBar;
    NGUILabel m_LvExpLab;
    NGUIProgressBar m_PreViewLvExpBar;
    NGUILabel m_PreViewLvExpLab;

    NGUIProgressBar m_SkillExpBar;
    NGUILabel m_SkillExpLab;
    NGUIProgressBar m_PreViewSkillExpBar;
    NGUILabel m_PreViewSkillExpLab;

    List<NGUISprite> m_LvSprites = new List<NGUISprite>();

    NGUISprite m_PetQualitySprite;
    cUIPetEvolutionStar m_PetEvolutionStar = new cUIPetEvolutionStar();

    NGUILabel m_PetSkillNameLab;
    NGUILabel m_PetSkill2NameLab;

    NGUISprite m_PetSkill2Icon;

    NGUISprite m_PetSkillRankIcon;
    List<NGUISprite> m_PetRankSprites = new List<NGUISprite>();

    public override void Init(GameObject pTmpObj, cUIGameDataViewNewSlot pParentSlot, cUIDataViewNewSlot_Common pCommon)
    {
        base.InitPartBase(pTmpObj, pParentSlot, pCommon);

        #region 初始化等級相關介面
        m_LvIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetLvSprite");
        // Collects three digit sprites under the "Number" child; SetGameData writes the pet's
        // iExpLv into them.
        UITools.InitNumberSprite(pTmpObj, "Number", "Sprite", m_LvSprites, 3);

        m_LvExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "LvExpBar");
        m_LvExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "LvExpLab");
        m_PreViewLvExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "PreViewLvExpBar");
        m_PreViewLvExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PreViewLvExpLab");
        #endregion

        #region 初始化寵物戰技強化經驗條介面
        m_SkillExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "SkillExpBar");
        m_SkillExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "SkillExpLab");
        m_PreViewSkillExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "PreViewSkillExpBar");
        m_PreViewSkillExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PreViewSkillExpLab");
        #endregion

        #region 初始化寵物品質介面
        m_PetQualitySprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetQualitySprite");
        m_PetEvolutionStar.Init(pTmpObj, "PetStar", UIStarType.No2);
        #endregion

        #region 初始化寵物的技能1_1
        m_PetSkillNameLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PetSkillNameLab");
        #endregion

        #region 初始化寵物的技能1_2
        m_PetSkill2NameLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PetSkill2NameLab");
        // The second skill name and icon are hidden at init, and SetGameData never turns them back
        // on.
        m_PetSkill2NameLab.GetGameObject().SetActive(false);
        m_PetSkill2Icon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetSkill2IconSprite");
        m_PetSkill2Icon.GetGameObject().SetActive(false);
        #endregion

        #region 初始化寵物的技能2
        m_PetSkillRankIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PetRankSprite");
        // These three digit sprites show iStoneLv, and they are written only when the pet has a
        // weapon skill template.
        UITools.InitNumberSprite(pTmpObj, "PetRankNumber", "Sprite", m_PetRankSprites, 3);
        #endregion
    }

    public override void Release()
    {
        m_PetRankSprites.Clear();

        base.Release();
    }

    /// <summary>
    /// Because this field is static, one SetExpMode call changes the mode for every pet part. It
    /// drives the skill bar and the preview bar; the level bar always uses Need.
    /// </summary>
    static ENUM_ShowExpMode m_emShowExpMode = default(ENUM_ShowExpMode);
    public static void SetExpMode(ENUM_ShowExpMode emExpMode)
    {
        m_emShowExpMode = emExpMode;
    }

    public override bool SetGameData(I_GameData pData)
    {
        // Quality and stars are cleared before the type check, so input that is not a pet leaves
        // them hidden.
        m_PetQualitySprite.SetVisible(false);
        m_PetEvolutionStar.Reset();

        S_PetData pPetData = pData as S_PetData;
        if (pPetData == null)
        {
            return false;
        }


        // This runs before the template check, so the package slot is filled even when the method
        // then returns false.
        ShowPackageSlotAndIcon(pPetData);

        //取得寵物樣版
        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            Debug.LogWarning("cUIDataViewSlot_PetPart:無法取得寵物[" + pPetData.iPetID + "]樣版");
            return false;
        }

        m_pCommonUI.ShowInfo(pPetData.GetPetName(), pPetData.GetPetTmp().DescStr);

        UITools.ShowNumberSprite(pPetData.iExpLv, m_LvSprites, UINumberType.No3, UINumberSide.Left);

        ShowSkillInfo(pPetData, pPetTmp);

        m_PreViewLvExpBar.SetVisible(false);
        m_PreViewLvExpLab.SetVisible(false);
        ShowExpLv(pPetData, m_LvExpBar, m_LvExpLab);

        m_PreViewSkillExpBar.SetVisible(false);
        m_PreViewSkillExpLab.SetVisible(false);
        ShowSkillLv(pPetData, m_SkillExpBar, m_SkillExpLab);

        m_PetQualitySprite.SetVisible(true);
        UITools.ShowQuality(m_PetQualitySprite, pPetTmp.emQuality, UINumberType.No3);

        m_PetEvolutionStar.ShowPetInfo(pPetData);


        S_WeaponSkill_Tmp pSkillTmp = pPetData.GetWeaponSkill(true);
        if (pSkillTmp == null)
        {
            Debug.LogWarning("無法取得寵物技能樣版 ");    //這可能是受雇的寵物
        }
        else
        {
            m_PetSkillRankIcon.SetVisible(true);

            UITools.ShowNumberSprite(pPetData.iStoneLv, m_PetRankSprites, UINumberType.No3, UINumberSide.Left);
        }

        SetVisible(true);

        return true;
    }

    void ShowPackageSlotAndIcon(S_PetData pPetData)
    {
        // The training and team display flags are saved so they can be put back after the parent
        // slot has read the pet.
        bool bTraining = pPetData.bShowPetTriningState;
        bool bPetTeam = pPetData.bShowPetTeamState;

        pPetData.bShowSkillInfo = false;
        m_ParentSlot.ShowPackageSlotIcon();
        m_ParentSlot.ShowPackageSlot(true);

        // Only while SetPackageSlotGameData runs does the pet carry skill info on and training and
        // team state off. Afterwards the two state flags are restored, and bShowSkillInfo is left
        // false whatever its value on entry.
        pPetData.bShowSkillInfo = true;
        pPetData.bShowPetTriningState = false;
        pPetData.bShowPetTeamState = false;
        m_ParentSlot.SetPackageSlotGameData(pPetData);

        pPetData.bShowSkillInfo = false;
        pPetData.bShowPetTriningState = bTraining;
        pPetData.bShowPetTeamState = bPetTeam;
    }

    void ShowSkillInfo(S_PetData pPetData, S_Pet_Tmp pPetTmp)
    {
        S_WeaponSkill_Tmp pSkillTmp = pPetData.GetWeaponSkill(true);
        if (pSkillTmp == null)
        {
            return;
        }

        // The skill name is prefixed by localized string 942 and a newline. If the pet has no
        // weapon skill, the label is not touched.
        string strSkillName = GameDataDB.StrID(942) + "\n" + pSkillTmp.Name;
        m_PetSkillNameLab.Text = strSkillName;
    }

    public static void ShowExpLv(S_PetData pPetData, NGUIProgressBar LvExpBar, NGUILabel LvExpLab)
    {
        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            Debug.LogWarning("ShowSkillLv:無法取得PetID[" + pPetData.iPetID + "]的樣版");
            return;
        }

        // Level 100 and above counts as capped: the range is set to 0 to 1 and the value to 1 so
        // the bar reads full, and the label is hidden. The bar's own visibility is not changed on
        // this path.
        if (pPetData.iExpLv >= 100)
        {
            LvExpBar.SetRange(0, 1);
            LvExpBar.SetValue(1, false);
            LvExpLab.SetVisible(false);
            return;
        }

        LvExpBar.SetVisible(true);
        LvExpLab.SetVisible(true);

        //跟升級需要的經驗相關
        int iPreExp = S_PetLevelUp_Tmp.GetPetLevelupExp(pPetData.iPetID, pPetData.iExpLv);
        int iNextExp = S_PetLevelUp_Tmp.GetPetLevelupExp(pPetData.iPetID, pPetData.iExpLv + 1);

        UITools.ShowProgressBar(LvExpBar, LvExpLab, iPreExp, iNextExp, pPetData.iExp, ENUM_ShowExpMode.Need);
    }

    public static void ShowSkillLv(S_PetData pPetData, NGUIProgressBar SkillExpBar, NGUILabel SkillExpLab)
    {
        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            Debug.LogWarning("ShowSkillLv:無法取得PetID[" + pPetData.iPetID + "]的樣版");
            return;
        }

        int iMaxLv = pPetTmp.GetSkillMaxLv();
        // The cap for skill level comes from the pet template, not from a fixed number as the
        // level bar uses.
        if (pPetData.iStoneLv >= iMaxLv)
        {
            SkillExpBar.SetRange(0, 1);
            SkillExpBar.SetValue(1, false);
            SkillExpLab.SetVisible(false);
            return;
        }

        SkillExpBar.SetVisible(true);
        SkillExpLab.SetVisible(true);



        int iPreExp = S_PetStoneLevelUp_Tmp.GetPetStoneLevelExp(pPetData.iPetID, pPetData.iStoneLv);
        int iNextExp = S_PetStoneLevelUp_Tmp.GetPetStoneLevelExp(pPetData.iPetID, pPetData.iStoneLv + 1);

        // At stone level 1 the lower bound is forced to 0, so the first skill level's bar starts
        // from zero whatever the table returns for level 1.
        if (pPetData.iStoneLv == 1)
        {
            iPreExp = 0;
        }

        UITools.ShowProgressBar(SkillExpBar, SkillExpLab, iPreExp, iNextExp, pPetData.iStoneExp, m_emShowExpMode);
    }
    /// <summary>
    /// 顯示預覽的經驗值
    /// </summary>
    public void ShowPreViewSkillLv(int PreViewValue)
    {
        // Returns when both labels are hidden. That is the case for a capped level, because
        // ShowExpLv hides the normal label and SetGameData hides the preview one.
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

        // The bounds are read back from the main level bar as the last ShowExpLv left them, so the
        // preview bar gets the same range with PreViewValue as its value.
        int iLvUpNeed = m_LvExpBar.GetMaxValue();
        int iLvUNow = m_LvExpBar.GetMinValue();

        // The normal label is hidden so the preview label takes its place; calling again with 0
        // hides the preview and brings the normal label back.
        m_LvExpLab.SetVisible(false);
        m_PreViewLvExpBar.SetVisible(true);
        m_PreViewLvExpLab.SetVisible(true);

        UITools.ShowProgressBar(m_PreViewLvExpBar, m_PreViewLvExpLab, iLvUNow, iLvUpNeed, PreViewValue, m_emShowExpMode);
    }
}
