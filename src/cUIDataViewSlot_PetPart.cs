///////////////////////////////////////////////////////////////
/// 遊戲資料顯示的核心類別,用於顯示各種資料的結構
///////////////////////////////////////////////////////////////
using UnityEngine;
using GameFramework;

/// <summary>
/// 這個類別作為資料顯示S_PetData資訊的Slot_Part
/// </summary>
public class cUIDataViewSlot_PetPart : cUIDataViewSlot_PartBase 
{
    // 經驗值
    private NGUIProgressBar m_LvExpBar = null;
    private NGUILabel m_LvExpLab = null;

    // 預顯示的經驗值
    private NGUIProgressBar m_PreViewLvExpBar = null;
    private NGUILabel m_PreViewLvExpLab = null;

    // 顯示模式
    private static ENUM_ShowExpMode m_emShowExpMode = ENUM_ShowExpMode.Need;

    // 初始化
    public override void Init(GameObject pTmpObj, cUIGameDataViewSlot pParentSlot, cUIDataViewSlot_Common pCommon)
    {
        // 自己的初始化
        InitPartBase(pTmpObj, pParentSlot, pCommon);

        // 取得Component
        m_LvExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "LvExpBar");
        // The main bar and label hold the current stone-level progress. The preview pair is drawn
        // on top of them by ShowPreViewSkillLv.
        m_LvExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "LvExpLab");
        m_PreViewLvExpBar = NGUICustomTools.GetChild<NGUIProgressBar>(pTmpObj, "PreViewLvExpBar");
        m_PreViewLvExpLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "PreViewLvExpLab");
    }


    /// <summary>
    /// 設定顯示的模式
    /// </summary>
    public static void SetExpMode(ENUM_ShowExpMode emExpMode)
    {
        // The mode is static, so it is shared by every pet part. Parts that are already shown pick
        // it up only on their next redraw.
        m_emShowExpMode = emExpMode;
    }
    
    // 設定資料
    public override bool SetGameData(I_GameData pData)
    {
        // Data that is not pet data returns false without touching visibility.
        S_PetData PetData = pData as S_PetData;
        if (PetData == null)
        {
            return false;
        }

        // The icon is drawn before the template check. A pet with a missing template still gets
        // its package slot shown even though this method returns false.
        ShowPackageSlotAndIcon(PetData);
 

        S_Pet_Tmp PetTmp = PetData.GetPetTmp();
        if (PetTmp == null)
        {
            Debug.LogWarning("cUIDataViewSlot_PetPart:無法取得寵物[" + PetData.iPetID + "]樣版");
            return false;
        }

        // 技能資訊
        ShowSkillInfo(PetData, PetTmp);

        // 預顯示的經驗值
        m_PreViewLvExpBar.SetVisible(false);
        // The preview pair is hidden on every valid call, so a preview from an earlier pet doesn't
        // carry over.
        m_PreViewLvExpLab.SetVisible(false);

        // 經驗值顯示
        ShowSkillLv(PetData, m_LvExpBar, m_LvExpLab);

        SetVisible(true);
        return true;
    }
    
    // 顯示Icon
    private void ShowPackageSlotAndIcon(S_PetData pPetData)
    {   // 把這個S_PetData的物件顯示屬性改寫,在顯示完畢後再復原.
        // 這種寫法不是很好,應該有更好的辦法可以依照全域設定和物件個別屬性去顯示.
        // 能夠在UI類別內再作一層判斷是最好,而不是現在這樣,直接取得物件屬性去判斷,導致Tag改寫很麻煩
        pPetData.bShowSkillInfo = true;
        // The training-state and team-state flags are saved, then forced off, and skill info is
        // forced on, for this draw only. All three are set back before the data is handed to the
        // slot.
        bool OldTriningState = pPetData.bShowPetTriningState;
        pPetData.bShowPetTriningState = false;

        bool OldTeamState = pPetData.bShowPetTeamState;
        pPetData.bShowPetTeamState = false;
        

        // 顯示其他物件
        m_ParentSlot.ShowPackageSlotIcon();
        m_ParentSlot.ShowPackageSlot(true);

        pPetData.bShowSkillInfo = false;
        pPetData.bShowPetTriningState = OldTriningState;
        pPetData.bShowPetTeamState = OldTeamState;
        // This runs after the flags are restored, so the slot stores the pet data with its
        // original display flags.
        m_ParentSlot.SetPackageSlotGameData(pPetData);

    }

    // 顯示技能資訊
    private void ShowSkillInfo(S_PetData pPetData,S_Pet_Tmp pPetTmp)
    {
        // Without a skill template the common name and description are not updated, and they keep
        // whatever they showed before.
        S_WeaponSkill_Tmp SkillTmp = pPetData.GetWeaponSkill(true);
        if (SkillTmp == null)
        {
            return;
        }

        m_pCommonUI.ShowInfo(SkillTmp.Name, SkillTmp.DescStr);
    }


    /// <summary>
    /// 顯示寵物經驗值
    /// </summary>
    public static void ShowExpLv(S_PetData pPetData,NGUIProgressBar LvExpBar,NGUILabel LvExpLab)
    {
        // The caller passes the bar and the label in, so any screen can reuse this static method.
        // Unlike ShowSkillLv, it always uses Need mode, not the shared mode.
        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            Debug.LogWarning("ShowSkillLv:無法取得PetID[" + pPetData.iPetID + "]的樣版");
            return;
        }
        
        // 超過滿等..就滿一格
        if (pPetData.iExpLv >= 100)
        {
            // At level 100 or above the bar is shown full, with range 0..1 and value 1, and the
            // label is hidden. The bar's visibility is not changed in this branch.
            LvExpBar.SetRange(0, 1);
            LvExpBar.SetValue(1, false);
            LvExpLab.SetVisible(false);
            return;
        }

        LvExpBar.SetVisible(true);
        LvExpLab.SetVisible(true);

        // Cur is the table value for the current level and Max the value for the next one. For
        // level 5, the entries for 5 and 6 are read.
        int Cur = S_PetLevelUp_Tmp.GetPetLevelupExp(pPetData.iPetID,pPetData.iExpLv);
        int Max = S_PetLevelUp_Tmp.GetPetLevelupExp(pPetData.iPetID, pPetData.iExpLv + 1);
        UITools.ShowProgressBar(LvExpBar, LvExpLab, Cur, Max, pPetData.iExp, ENUM_ShowExpMode.Need);
    }


    /// <summary>
    /// 顯示寵物魔法石數量
    /// </summary>
    public static void ShowSkillLv(S_PetData pPetData, NGUIProgressBar LvExpBar, NGUILabel LvExpLab)
    {
        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            Debug.LogWarning("ShowSkillLv:無法取得PetID[" + pPetData.iPetID + "]的樣版");
            return;
        }
               
        // 超過滿等..就滿一格
        int MaxLv = pPetTmp.GetSkillMaxLv();
        // The cap comes from the pet template. At or above it the bar is drawn full and the label
        // is hidden, as in ShowExpLv.
        if (pPetData.iStoneLv >= MaxLv)
        {
            LvExpBar.SetRange(0, 1);
            LvExpBar.SetValue(1, false);
            LvExpLab.SetVisible(false);
            return;
        }
     
        LvExpBar.SetVisible(true);
        LvExpLab.SetVisible(true);

        int Cur = S_PetStoneLevelUp_Tmp.GetPetStoneLevelExp(pPetData.iPetID, pPetData.iStoneLv);
        int Max = S_PetStoneLevelUp_Tmp.GetPetStoneLevelExp(pPetData.iPetID, pPetData.iStoneLv + 1);

        // At stone level 1 the lower bound is forced to 0. With iStoneLv 1, Cur is 0 and Max is
        // the table entry for level 2.
        if (pPetData.iStoneLv == 1)
        {            
            Cur = 0;
        }

        // This uses the shared static mode set through SetExpMode.
        UITools.ShowProgressBar(LvExpBar, LvExpLab, Cur, Max, pPetData.iStoneExp, m_emShowExpMode);
    }


    /// <summary>
    /// 顯示預顯示寵物技能
    /// </summary>    
    public void ShowPreViewSkillLv(int PreViewValue)
    {
        // When the main label is hidden, as after the max-level branch, and no preview is showing,
        // the preview does nothing.
        if (!m_LvExpLab.GetVisible() && !m_PreViewLvExpLab.GetVisible())
        {   // 原始的沒顯示,預顯示也不顯示
            return;
        }

        // A zero preview brings the main label back only if the preview label was the one on
        // screen.
        if(PreViewValue==0)
        {
            if (m_PreViewLvExpLab.GetVisible())
            {
                m_LvExpLab.SetVisible(true);
            }
            m_PreViewLvExpBar.SetVisible(false);
            m_PreViewLvExpLab.SetVisible(false);
            return;
        }

        // The preview reuses the main bar's max and min values, so it shares the scale set by the
        // last ShowSkillLv call.
        int Max = m_LvExpBar.GetMaxValue();
        int Cur = m_LvExpBar.GetMinValue();

        
        // The main label gives way to the preview label; it is turned back on when the preview
        // value returns to 0.
        m_LvExpLab.SetVisible(false);
               
        m_PreViewLvExpBar.SetVisible(true);
        m_PreViewLvExpLab.SetVisible(true);        
        UITools.ShowProgressBar(m_PreViewLvExpBar, m_PreViewLvExpLab, Cur, Max, PreViewValue,m_emShowExpMode);
    }


}
