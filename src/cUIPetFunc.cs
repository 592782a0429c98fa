/*
 * Action panel for the selected pet. ShowPetData stores that pet and sets the equip, assist and
 * lock buttons from its data and from the role system. It also shows or hides the feature buttons
 * and the hint sprites. Each click handler reads the stored pet, returns at once if none is set,
 * and mostly sends a request through JsonSlot_Pet with the wait overlay shown. The equip, assist
 * and lock handlers branch on the button's selected state, which the setters made mirror the pet's
 * current data, so each click toggles that state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class cUIPetFunc
{
    NGUIButton          m_EquipBtn;
    NGUIButton          m_AssistBtn;
    NGUIButton          m_RefreshBtn;
    NGUIButton          m_LockBtn;
    NGUIButton          m_PetMergerBtn;
    NGUIButton          m_EvolutionBtn;

    NGUISprite          m_RefreshSprite;
    NGUISprite          m_EvolutionSprite;
    NGUISprite          m_EquipSprite;
    NGUISprite          m_AssistSprite;

    S_PetData           m_TargetPet;

    public void Init(GameObject BaseUI)
    {
        m_EquipBtn      = NGUICustomTools.SetButton(BaseUI, "EquipBtn"      , OnEquipBtn_Click);
        m_AssistBtn     = NGUICustomTools.SetButton(BaseUI, "AssertBtn"     , OnAssertBtn_Click);
        m_LockBtn       = NGUICustomTools.SetButton(BaseUI, "LockBtn"       , OnLockBtn_Click);
        m_RefreshBtn    = NGUICustomTools.SetButton(BaseUI, "RefreshBtn"    , OnRefreshBtn_Click, null, 408);
        m_PetMergerBtn  = NGUICustomTools.SetButton(BaseUI, "PetMergerBtn"  , OnPetMergerBtn_Click, null, 431);
        m_EvolutionBtn  = NGUICustomTools.SetButton(BaseUI, "EvolutionBtn"  , OnEvolutionBtn_Click, null, 432);

		m_RefreshSprite = NGUICustomTools.GetChild<NGUISprite>(BaseUI, "RefreshSprite");
        m_EvolutionSprite = NGUICustomTools.GetChild<NGUISprite>(BaseUI, "EvolutionSprite");
        m_EquipSprite   = NGUICustomTools.GetChild<NGUISprite>(BaseUI, "EquipHeroSprite");
        m_AssistSprite  = NGUICustomTools.GetChild<NGUISprite>(BaseUI, "FrientAssistSprite");
    }

    public void ShowPetData(S_PetData pPetData)
    {
        // Null or empty data leaves the previously stored pet and the button states unchanged.
        if (pPetData == null || pPetData.IsEmpty())
        {
            Debug.LogWarning("cUIPetFunc.ShowPetData:傳入的資料是空的");
            return;
        }

        m_TargetPet = pPetData;
        
        SetEquipBtn();
        SetAssistBtn();
        SetLockBtn();
        SetPetFuncBtn(pPetData);

        // The evolution hint shows when the role owns another pet with the same iPetID at a
        // different iPos and the target has fewer than 10 evolutions. With two ID-30 pets at
        // positions 2 and 5 and the target's count at 3, it shows; at count 10 it does not.
        bool bHasSameEvolutionPet = false;
        List<S_PetData> PetDatas = Project1App.RoleSys().GetPetData();
        foreach (S_PetData petData in PetDatas)
        {
            if (m_TargetPet.iPetID == petData.iPetID && m_TargetPet.iPos != petData.iPos &&m_TargetPet.iEvolutionCount<10)
            {
                bHasSameEvolutionPet = true;
                break;
            }
        }
        m_EvolutionSprite.SetVisible(bHasSameEvolutionPet);
    }

    void SetEquipBtn()
    {
        // iUsedHeroID 0 means no hero uses the pet; otherwise the hero ID picks the icon, so hero
        // 12 gives "PetIcon_HeroIcon12".
        if (m_TargetPet.iUsedHeroID == 0)
        {
            m_EquipBtn.OnSelected(false);
            m_EquipBtn.Text         = GameDataDB.StrID(421);
            m_EquipSprite.SetVisible(false);
        }
        else
        {
            m_EquipBtn.OnSelected(true);
            m_EquipBtn.Text         = GameDataDB.StrID(422);
            m_EquipSprite.SetVisible(true);
            m_EquipSprite.SetSpriteName(String.Format("PetIcon_HeroIcon{0}", m_TargetPet.iUsedHeroID));
        }
    }

    void SetAssistBtn()
    {
        // The pet is the assist pet when its position equals the role's PVP pet position.
        if (Project1App.RoleSys().GetPVPPetPos() == m_TargetPet.iPos)
        {
            m_AssistBtn.OnSelected(true);
            m_AssistBtn.Text = GameDataDB.StrID(407);
            m_AssistSprite.SetVisible(true);
        }
        else
        {
            m_AssistBtn.OnSelected(false);
            m_AssistBtn.Text = GameDataDB.StrID(406);
            m_AssistSprite.SetVisible(false);
        }
    }

    void SetLockBtn()
    {
        // bLocked 0 means unlocked; any other value counts as locked.
        if (m_TargetPet.bLocked == 0)
        {
            m_LockBtn.OnSelected(false);
            m_LockBtn.Text  = GameDataDB.StrID(924);
        }
        else
        {
            m_LockBtn.OnSelected(true);
            m_LockBtn.Text  = GameDataDB.StrID(925);
        }
    }

    void SetPetFuncBtn(S_PetData pPetData)
    {
        m_PetMergerBtn.SetVisible(UI_FunctionBar.CheckGameFunctionOpen("PetMerger", false));
        m_EvolutionBtn.SetVisible(UI_FunctionBar.CheckGameFunctionOpen("PetEvolution", false));
        
        m_RefreshBtn.SetVisible(UI_FunctionBar.CheckGameFunctionOpen("PetAttrEnchance", false));

        if (pPetData != null)
        {
            // The refresh hint shows when iRefreshAttrCount is above zero.
            m_RefreshSprite.SetVisible((pPetData.iRefreshAttrCount > 0));
        }
    }

    void SetRefreshBtn()
    {
        m_RefreshBtn.SetVisible(m_TargetPet.iExpLv > 1 && UI_FunctionBar.CheckGameFunctionOpen("PetAttrEnchance", false));
    }

    void OnEquipBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_TargetPet == null)
        {
            Debug.LogWarning("OnEquipBtn_Click:沒有指定S_PetData");
            return;
        }

        // An equipped pet is unequipped by sending hero 0. Otherwise a hero picker opens, and its
        // choice comes back through CB_OnSelectHero.
        if (m_TargetPet.iUsedHeroID != 0)
        {
            JsonSlot_Pet.SetUsedPetState(m_TargetPet.iPos, 0); //解除裝備寵物
        }
        else
        {
            Project1App.RoleSys().ShowHeroSelectBox(CB_OnSelectHero);
        }
    }

    void CB_OnSelectHero(cSelectOption Option)
    {
        if (Option == null)
        {
            Debug.LogWarning("沒有任何Hero被選到 ");
            return;
        }

        if (Option.UserData == null)
        {
            Debug.LogWarning ("選到的選項沒有指定代表的Hero");
            return;
        }

        // UserData is unboxed as int, so a payload of any other type throws InvalidCastException.
        EquipPet((int)Option.UserData);
    }

    void EquipPet(int HeroID)
    {
        Debug.Log("EquipPet:" + HeroID);

        if (HeroID <= 0)
        {
            Debug.LogWarning("OnEquipBtn_Click:目前沒有選定任何Hero");
            return;
        }
        S_HeroData HeroData = Project1App.RoleSys().GetHeroData(HeroID);
        if (HeroData == null)
        {
            Debug.LogWarning("UIPetPackate:無法取得角色的英雄資料HeroID[" + HeroID + "]");
            return;
        }

        // A pet whose level is above the hero's level cannot be equipped; a notice box shows and
        // no request is sent.
        if (m_TargetPet.iExpLv > HeroData.iLevel)
        {
            string HeroName = S_Hero_Tmp.GetHeroName(HeroID);
            S_Pet_Tmp PetTmp = m_TargetPet.GetPetTmp();
            string PetName = "寵物";
            if (PetTmp != null)
            {
                PetName = PetTmp.GetName_WithColor();
            }
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(416), ShowLevel.Show_50);
            return;
        }

        // The wait overlay goes up before the request is sent.
        UI_WaitRespone.Instance.Show();
        JsonSlot_Pet.SetUsedPetState(m_TargetPet.iPos, HeroID); //裝備該寵物
        GameLog.PetOp(ENUM_PetOp.Equip, m_TargetPet.iPetID);
    }

    void OnAssertBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_TargetPet == null)
        {
            Debug.LogWarning("OnAssertBtn_Click:沒有指定S_PetData");
            return;
        }

        NGUIButton TempBtn = Element as NGUIButton;

        // 有選到就取消
        if (TempBtn.OnSelected())
        {
            JsonSlot_Pet.SetPVPPetPos(-1);
        }
        else
        {
            JsonSlot_Pet.SetPVPPetPos(m_TargetPet.iPos);
            GameLog.PetOp(ENUM_PetOp.SetAsset, m_TargetPet.iPetID);
        }

        UI_WaitRespone.Instance.Show();
    }
    
    void OnRefreshBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_TargetPet == null)
        {
            Debug.LogWarning("OnRefreshBtn_Click:沒有指定S_PetData");
            return;
        }
        
        UI_PetAttrRefresh.Instance.SetShowPetData(m_TargetPet);
        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_PetAttrRefresh.Instance.GetFunction(), true);
    }

    void OnLockBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_TargetPet == null)
        {
            Debug.LogWarning("OnLockBtn_Click:沒有指定S_PetData");
            return;
        }

        NGUIButton TempBtn = Element as NGUIButton;

        // 選到就解鎖
        if (TempBtn.OnSelected())
        {
            JsonSlot_Pet.PetLockState(m_TargetPet.iPos, 0);
        }
        else
        {
            JsonSlot_Pet.PetLockState(m_TargetPet.iPos, 1);
        }
        UI_WaitRespone.Instance.Show();
    }

    void CB_DelPet(NGUIButton btn)
    {
        if (m_TargetPet == null)
        {
            return;
        }

        JsonSlot_Pet.DelPet(m_TargetPet.iPos);
    }

    void OnPetMergerBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_TargetPet == null)
        {
            return;
        }

        UI_PetMerger.Instance.SetShowPet(m_TargetPet, ENUM_Function.PetView);
    }

    void OnEvolutionBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_TargetPet == null)
        {
            return;
        }

        // Ten evolutions is the cap; the same limit hides the evolution hint in ShowPetData.
        if (m_TargetPet.iEvolutionCount >= 10)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(928), ShowLevel.Show_50);
            return;
        }

        // When the pickup UI is not yet initialized, the wait overlay shows and the open is
        // deferred by 0.01 seconds. Both paths end in ForCB_EvolutionBtn_Click, which hides the
        // overlay.
        if (UI_PetPickup.Instance.IsInitialize() == false)
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(new CallBackForCommonWithParms(ForCB_EvolutionBtn_Click), new List<object>(), 0.01f);
        }
        else
        {
            ForCB_EvolutionBtn_Click(new List<object>());
        }
    }

    void ForCB_EvolutionBtn_Click(List<object> parms)
    {
        UI_PetPickup.Instance.SetShowPickupPet_ForEvolution(m_TargetPet, UI_PetView.Instance.GetFunction());
        UI_WaitRespone.Instance.Hide();
    }
}
