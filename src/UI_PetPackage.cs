/*
 * Runs the pet package screen as a single shared instance on top of a common package base.
 * Initialize fills a parameter object with the title, a size flag, three callbacks and the button
 * layout. Show lists pets sorted by the current rule, rebuilds the sort options, reveals the view
 * button only when slots exist and refocuses the last clicked slot. Selecting a slot stores its
 * pet in m_TargetPet, which the view button and the server refresh then read, and picking a sort
 * option swaps the rule and redraws. m_emReturn, set by SetShowPetPackage, decides where the back
 * and view buttons lead.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using LitJson;
using System.IO;
using UnityEngine.SceneManagement;


public class UI_PetPackage : UI_IPackagebaseNew
{
    const string GUI_PREFAB_PATH = "";
    /// <summary>
    /// Created lazily by Instance; the private constructor keeps it the only instance.
    /// </summary>
    static UI_PetPackage _instance = null;
    /// <summary>
    /// Current sort rule, starting on Quality; OnPackageBase_SortBtnSelected replaces it, so the
    /// chosen order carries over to later shows while the instance lives.
    /// </summary>
    private SortRule_PetData m_DefaultSortRule = new SortRule_PetData(ENUM_PetSort.Quality);
    /// <summary>
    /// Pet of the last selected slot; it stays null until a selection arrives, and OnViewBtn_Click
    /// does nothing while it is null.
    /// </summary>
    private S_PetData m_TargetPet = null;
    /// <summary>
    /// Position of the last clicked slot, starting at 0; Show focuses it again after rebuilding the
    /// list.
    /// </summary>
    private int m_LastSlotPos = 0;
    /// <summary>
    /// Screen that opened this page; the back button and the view button both branch on it.
    /// </summary>
    private ENUM_Function m_emReturn;
    /// <summary>
    /// Filled once by CreateSortOption and reused afterwards; later calls only update each option's
    /// default flag.
    /// </summary>
    private List<cSelectOption> m_SortOptions = new List<cSelectOption>();

    private UI_PetPackage()
        : base(string.Empty)
    {
        
    }

    public static UI_PetPackage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PetPackage();
            }

            return _instance;
        }
    }

    public override void Initialize()
    {
        // Returns early on a repeat call, so the parameter object is built only once.
        if (IsInitialize()) { return; }

        base.Initialize();

        SetPackageBaseParam();
    }

    /// <summary>
    /// 設定title與預設的按鈕
    /// </summary>    
    private void SetPackageBaseParam()
    {
        // A fresh parameter object whose callbacks send data selection, slot clicks and sort
        // changes back to this class.
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = GameDataDB.StrID(417);
        m_PackageBaseParam.ShowSize.bPetPackageSize = true;


        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
        m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;


        m_PackageBaseParam.bShowMoney = false;
        // Only the previous-page and execute buttons are enabled with handlers; every other
        // function button is turned off.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, new NGUIEventCallBack(OnPrevBtnUp_Click), 72); 
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, new NGUIEventCallBack(OnViewBtn_Click), 938);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, false);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, false);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, false);
    
    }    

    public override void Show()
    {        
        base.Show();

        // Hidden first so that ShowPetPackage turns it back on only for a non-empty package; an
        // empty package leaves it hidden.
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, false);

        ShowPetPackage();
        // Done after ShowPetPackage so the focused slot belongs to the freshly built list.
        m_PackageBase.SetFocusOnSlot(m_LastSlotPos);


       

    }

    public override void Hide()
    {
        if (m_PackageBase != null)
        {
            // Clears the new marks on all listed data when the page is left.
            m_PackageBase.SetAllDataNewFalse();
        }

        base.Hide();
    }
	
    public void SetShowPetPackage(ENUM_Function emReturn)
    {
        // Stored before the function bar opens the page, so the back and view handlers see the
        // caller.
        m_emReturn = emReturn;
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }
    public void RefreshUI_ForServerUpdate()
    {
        // Hides the wait indicator before redrawing.
        UI_WaitRespone.Instance.Hide();
        // Compares the held pet's type with the type of the pet now at the same position; particle
        // 3023 plays on the target slot only when the old type is neither Null nor Beast and the
        // new one is non-Null and different. For example, a pet at position 4 whose type changes
        // plays it, while a Beast never does.
        if (m_TargetPet != null)
        {
            ENUM_PetType OldType = m_TargetPet.GetPetType();
            if (OldType != ENUM_PetType.Null && OldType != ENUM_PetType.Beast)
            {
                S_PetData NewPet = Project1App.RoleSys().GetPetDataByPos(m_TargetPet.iPos);
                if (NewPet != null && NewPet.GetPetType() != ENUM_PetType.Null && NewPet.GetPetType() != OldType)
                {
                    //進化特效
                    C_ParticleEffect.CreateParticleOnUI(3023, m_PackageBase.GetGameDataView_TargetSlotGameObject());
                }
            }
             
        }

        // The list is redrawn whether or not the effect played.
        ShowPetPackage();
    }

    public void Show_ForReturn()
    {
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }
    
	private void ShowPetPackage()
	{
		// A new filter is built on each redraw so it always carries the current sort rule.
		FilterRule_PetData FilterRule = new FilterRule_PetData();
		FilterRule.SortRule = m_DefaultSortRule;

        m_PackageBase.ShowPackageView(FilterRule, false, true);
        
        // Run after the view is shown so that the option marked as default matches the rule just
        // used.
        CreateSortOption(m_SortOptions, m_DefaultSortRule);
        m_PackageBase.SetSortOption(m_SortOptions);

        // The execute button is revealed only when at least one slot exists.
        int PackageCount = m_PackageBase.GetPackageSlotCount();
        if (PackageCount > 0)
        {
            m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        }
	}

    public static void CreateSortOption(List<cSelectOption> SortOptions, SortRule_PetData DefaultSortRule)
    {
        // The six options are added only while the list is empty, so repeated calls never
        // duplicate them.
        if (SortOptions.Count == 0)
        {
            SortOptions.Add(cSelectOption.Create(418, new SortRule_PetData(ENUM_PetSort.Name)));
            SortOptions.Add(cSelectOption.Create(419, new SortRule_PetData(ENUM_PetSort.ExpLv)));
            SortOptions.Add(cSelectOption.Create(420, new SortRule_PetData(ENUM_PetSort.SkillLv)));
            SortOptions.Add(cSelectOption.Create(427, new SortRule_PetData(ENUM_PetSort.PetType)));
            SortOptions.Add(cSelectOption.Create(944, new SortRule_PetData(ENUM_PetSort.Quality)));
            SortOptions.Add(cSelectOption.Create(941, new SortRule_PetData(ENUM_PetSort.EvolutionStar)));  //進化星數
        }

        // Marks every option whose rule IsTheSame as DefaultSortRule and clears the rest; if none
        // match, no option is marked.
        foreach (cSelectOption Option in SortOptions)
        {
            if (Option.SortRule.IsTheSame(DefaultSortRule))
            {
                Option.DefaultOption = true;
            }
            else
            {
                Option.DefaultOption = false;
            }
            
        }
    }


	private void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
	{

        // Map and PetBoard both return to the pet board and StoneMain returns to the stone screen;
        // any other caller logs a warning and falls back to the dungeon map's function bar.
        switch (m_emReturn)
        {
            case ENUM_Function.Map:
            case ENUM_Function.PetBoard:
                UI_PetBoard.Instance.Show_ForReturn();
                break;
            case ENUM_Function.StoneMain:
                UI_StoneMain.Instance.Show_ForReturn();
                break;
            default:
                Debug.LogWarning("沒有針對[" + m_emReturn + "]設計返回的方式");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }

       

	}

    /// <summary>
    /// 進化
    /// </summary>    
    private void OnEvolutionBtn_Click(NGUIElement Element, object UserData)
    {
        ShowEvolutionCheckBox(m_TargetPet);

    }
    /// <summary>
    /// 觀看
    /// </summary>
    void OnViewBtn_Click(NGUIElement Element, object UserData)
    {
        if(m_TargetPet == null)
        {
            return;
        }

        // Only a PetBoard caller opens the pet view, passing PetPackage as that view's return
        // target.
        switch (m_emReturn)
        {
            case ENUM_Function.PetBoard:

                UI_PetView.Instance.SetShowPet(0, m_TargetPet, ENUM_Function.PetPackage, false);
                break;
            default:
                Debug.LogWarning(UIName() + "沒有針對[" + m_emReturn + "]設計下開啟方式");
                break;
        }

    }

    public static void ShowEvolutionCheckBox(S_PetData pPetData)
    {
    }



    /// <summary>
    /// 當背包的GameData被選中
    /// </summary>    
    private void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
        // The pet is read from the slot position rather than from pGameData; an empty or non-pet
        // slot logs a warning and keeps the previous selection.
        S_PetData TargetPetData = m_PackageBase.GetPackageSlotGameData<S_PetData>(SlotPos);
        if(TargetPetData == null)
        {
            Debug.LogWarning("無法取得SlotPos["+ SlotPos +"]上的S_PetData");
            return;
        }

        m_TargetPet = TargetPetData;
    }

    public static bool CheckCanEvolution(S_PetData pPetData, ref int CostMoney)
    {
        // Returns false for null data, a missing template, a Beast, or a stone level below the
        // template's maximum skill level, e.g. iStoneLv 4 against a maximum of 5. CostMoney is
        // written only on success, so the caller's value is untouched on false.
        if (pPetData == null)
        {
            Debug.LogWarning("CheckCanEvolution:傳入的S_PetData是空的");
            return false;
        }

        S_Pet_Tmp pPetTMP = pPetData.GetPetTmp();
        if (pPetTMP == null)
        {
            Debug.LogWarning("CheckCanEvolution:無法取得寵物樣版");
            return false;
        }

        if (pPetTMP.emPetType == ENUM_PetType.Beast)
        {
            return false;       //野獸不可進化
        }

        if (pPetData.iStoneLv < pPetTMP.GetSkillMaxLv())
        {
            return false;
        }


        CostMoney = pPetData.GetEvolutionCost();
        return true;
    }  

    /// <summary>
    /// 當背包的的Slot被按下
    /// </summary>
    private void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        // Centers the slot and remembers it so the next Show focuses it again.
        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());
        m_LastSlotPos = pSlot.GetSlotPos();

    }

    /// <summary>
    /// 排序條件發生改變
    /// </summary>
    private void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
    {
        // A missing rule and a rule that is not a pet rule both log a warning and keep the current
        // order.
        if(pSlot.SortRule == null)
        {
            Debug.LogWarning("UI_ItemPackage:選到的選項沒有設定搜尋條件");
            return;
        }

        SortRule_PetData SortRule = pSlot.SortRule as SortRule_PetData;
        if(SortRule == null)
        {
            Debug.LogWarning("UI_StonePackage:選到的選項無法轉換成SortRule_PetData");
            return;
        }

        // Becomes the default, so CreateSortOption marks it and later shows keep it.
        m_DefaultSortRule = SortRule;
        
        ShowPetPackage();
    }
}
