/*
 * Shows a pet-selection list built on a shared package view, reused by the pet merger, training,
 * evolution (PetView), PVP team and item-package flows. A caller first calls one
 * SetShowPickupPet_For… method, which stores the mode in m_emReturnUI along with the target pet,
 * the selection limit and any preselected pets, then fades in and opens the function bar. Show and
 * Refresh_UI rebuild the list through ShowPetPackage, which picks a mode-specific builder that
 * sets the filter, sort options, title and buttons. A slot click passes a limit check, an optional
 * confirmation and a per-mode eligibility test before its check flips and the preselection list,
 * count hint, cost and buttons are refreshed. The execute and back buttons either hand the checked
 * pets back to the calling screen through DoReturn or start a mode-specific action.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Singleton screen whose behaviour for the whole session depends on whichever setup method was
/// called last, because every mode shares the same fields.
/// </summary>
public class UI_PetPickup : UI_IPackagebaseNew
{
    private const string GUI_PREFAB_PATH = "";
    /// <summary>
    /// Created lazily on the first Instance access. The private constructor stops other code from
    /// creating a second copy.
    /// </summary>
    private static UI_PetPickup _instance;
    public static UI_PetPickup Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PetPickup();
            }
            return _instance;
        }
    }

    private I_GameData m_AssetData;   //顯示目標資料
    /// <summary>
    /// The pet being merged or evolved. It is null in the training, PVP and add-exp modes, which
    /// makes CheckPetIsBetter skip its prompt in those modes.
    /// </summary>
    private S_PetData m_TargetPet;      //顯示目標資料
    /// <summary>
    /// A slot index in the current list, not a pet iPos. Show refocuses it, and clicks and
    /// ShowDefaultPet update it.
    /// </summary>
    private int m_LastSlotPos = 0;   //上次操作物品的SlotPos

    /// <summary>
    /// Starts as an ExpLv sort and is replaced when the user picks a sort option. Every builder
    /// passes it to the filter and to CreateSortOption, so the chosen order survives rebuilds.
    /// </summary>
    private SortRule_PetData m_DefaultSortRule = new SortRule_PetData(ENUM_PetSort.ExpLv);
    private List<cSelectOption> m_SortOptions = new List<cSelectOption>();

    /// <summary>
    /// Upper bound on checked slots. Together with m_NowSelectCount it drives the limit gate, the
    /// remaining-count hint and the full flag.
    /// </summary>
    private int m_MaxPetCount = 0;
    /// <summary>
    /// Always recomputed from the checked slots by RefreshCheckBox, so a setup that leaves it
    /// unchanged is corrected on the next build.
    /// </summary>
    private int m_NowSelectCount = 0;

    /// <summary>
    /// Pets that should appear checked whenever the list is rebuilt. Setups assign the caller's
    /// list reference, so UpdateDefaultPetDatas edits the caller's own list. The evolution and
    /// add-exp setups leave it as it was.
    /// </summary>
    private List<S_PetData> m_DefaultPetDatas = new List<S_PetData>();

    /// <summary>
    /// Snapshot of the checked pets taken in Show. The back button returns this snapshot rather
    /// than the current checks.
    /// </summary>
    List<S_PetData> m_TempPetDatas;

    /* 提供給寵物培訓的成員 */
    private int m_PetTrainingPos;
    /// <summary>
    /// Passed to the training filter. It also switches on the extra level-cap test for Exp training
    /// in SetSlotCheckState.
    /// </summary>
    private ENUM_PetTrainingType m_emPetTrainingType = ENUM_PetTrainingType.Null;
    /* 寵物培訓成員 */

    /* 提供寵物進化的成員 */
    private int m_IgnorePetPos = -1;
    private ENUM_Quality m_emQuality = ENUM_Quality.Null;
    /* 寵物進化成員 */

    /* PVP 成員 */
    private int m_PickupPetPos = -1;
    /// <summary>
    /// Pets already placed in PVP teams; handed unchanged to the PVP filter.
    /// </summary>
    private List<S_PetData> m_PickupPetsList;
    /// <summary>
    /// The team slot being edited. Used both by the filter and in the SetPetPVPTeam request.
    /// </summary>
    private int m_PickupTeamPos;
    public ENUM_PetPVPTeamType m_emPickupTeamType;
    /* PVP 成員 */

    private ENUM_Function m_emReturnUI = ENUM_Function.Null;

    /// <summary>
    /// Private so that the Instance property is the only way to get this screen.
    /// </summary>
    UI_PetPickup()
        : base(string.Empty)
    {
    }


    /// <summary>
    /// The IsInitialize guard turns repeated calls into no-ops. The base initialization runs before
    /// the parameters are built.
    /// </summary>
    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        SetPackageBaseParam();
    }

    /// <summary>
    /// Builds a new parameter object each time and wires the selection, slot-click and sort
    /// callbacks to this class. The mode builders later show or hide the execute buttons.
    /// </summary>
    void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();


        m_PackageBaseParam.strTitle = GameDataDB.StrID((int)Prototype.StringTable.ID.eSTR_PET_SELECT); //寵物挑選

        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
        m_PackageBaseParam.SortChangeCB = OnPackageBase_SortBtnSelected;
        m_PackageBaseParam.bPackageSlotShowCheckBox = true;

        // Only the back, execute and second execute buttons get handlers here. Up/down, next page
        // and the third and fourth execute buttons stay disabled in every mode.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnTitlePreUI_Click, 72);//回搜尋
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnExecuteBtn_Click, 488);//選擇
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, true, OnExecute2Btn_Click, 1163);//洗點
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute3Btn, false, null);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute4Btn, false, null);
    }

    /// <summary>
    /// Adds a per-mode suffix so each use of this screen gets its own name. PetView maps to the
    /// evolution suffix, and an unknown mode logs a warning and keeps the base name.
    /// </summary>
    public override string UIName()
    {
        string BaseName = base.UIName();
        switch (m_emReturnUI)
        {
            case ENUM_Function.PetMerger:
                return BaseName + "_Merger";

            case ENUM_Function.PetTraining:
                return BaseName + "_Training";

            case ENUM_Function.PetView:
                return BaseName + "_Evolution";
            case ENUM_Function.PVP_PetTeam:
                return BaseName + "_PVP_PetTeam";
            case ENUM_Function.ItemPackage:
                return BaseName + "_AddPetEXP";
            default:
                Debug.LogWarning("沒有針對[" + m_emReturnUI + "]設計顯示的方式");
                break;
        }
        return BaseName;
    }


    /// <summary>
    /// The order matters. The list must be built, and its default checks applied, before the last
    /// slot is focused and before the checked pets are snapshotted for the back button.
    /// </summary>
    public override void Show()
    {
        base.Show();

        
        ShowPetPackage();
        m_PackageBase.SetFocusOnSlot(m_LastSlotPos);
        m_TempPetDatas = GetCheckedPetData();
    }

    /// <summary>
    /// Rebuilds the list only. It neither refocuses the last slot nor retakes the back-button
    /// snapshot.
    /// </summary>
    public void Refresh_UI()
    {
        ShowPetPackage();
    }

    /// <summary>
    /// 給寵物合成使用(進化也可以用)
    /// </summary>
    /// <param name="pTargetData"></param>
    /// <param name="MaxPetCount"></param>
    /// <param name="emQuality"></param>
    public void SetShowPickupPet_ForMerger(I_GameData pTargetData, int MaxPetCount, ENUM_Quality emQuality, List<S_PetData> pDefaultPetDatas, ENUM_Function emReturnUI)
    {
        m_AssetData = pTargetData;
        m_TargetPet = pTargetData as S_PetData;
        m_MaxPetCount = MaxPetCount;
        m_NowSelectCount = 0;
        // Using the target's iPos as the ignore position keeps the target out of its own material
        // list.
        m_IgnorePetPos = m_TargetPet.iPos;
        m_emQuality = emQuality;
        m_DefaultPetDatas = pDefaultPetDatas;
        m_emReturnUI = emReturnUI;

        // Setup only stores state. The list itself is built when ShowPetPackage runs from Show or
        // Refresh_UI.
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// 給寵物培訓使用
    /// </summary>
    /// <param name="MaxPetCount"></param>
    /// <param name="PetTrainingPos"></param>
    /// <param name="pDefaultPetDatas"></param>
    /// <param name="emReturnUI"></param>
    public void SetShowPickupPet_ForPetTraining(int MaxPetCount, int PetTrainingPos, ENUM_PetTrainingType emPetTrainingType, List<S_PetData> pDefaultPetDatas, ENUM_Function emReturnUI)
    {
        // No target here, so CheckPetIsBetter never prompts in training mode. m_NowSelectCount is
        // left for RefreshCheckBox to recount.
        m_AssetData = null;
        m_TargetPet = null;
        m_MaxPetCount = MaxPetCount;
        m_PetTrainingPos = PetTrainingPos;
        m_emPetTrainingType = emPetTrainingType;
        m_DefaultPetDatas = pDefaultPetDatas;
        m_emReturnUI = emReturnUI;

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// Evolution always takes exactly one pet, and the target is excluded by its iPos just as in
    /// merger mode.
    /// </summary>
    public void SetShowPickupPet_ForEvolution(I_GameData pTargetData, ENUM_Function emReturnUI)
    {
        m_AssetData = pTargetData;
        m_TargetPet = pTargetData as S_PetData;
        m_MaxPetCount = 1;
        m_NowSelectCount = 0;
        m_IgnorePetPos = m_TargetPet.iPos;
        m_emReturnUI = emReturnUI;

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// Add-exp mode takes one pet with no target, and its eligibility depends only on attribute cap
    /// and level cap.
    /// </summary>
    public void SetShowPickupPet_ForUseAddPetExp(ENUM_Function emReturnUI)
    {
        m_AssetData = null;
        m_TargetPet = null;
        m_MaxPetCount = 1;
        m_NowSelectCount = 0;
        m_emReturnUI = emReturnUI;

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// Stores the team slot, the pet to focus (iPos, or -1 for none) and the pets already in teams
    /// for the filter.
    /// </summary>
    public void SetShowPickupPet_ForPetPVP(int MaxPetCount, int iPetPickupPetPos, List<S_PetData> iPetPickupPetPosList, int iPetPickupTeamPos, ENUM_PetPVPTeamType emPetPickupTeamType, List<S_PetData> pDefaultPetDatas, ENUM_Function emReturnUI)
    {
        m_AssetData = null;
        m_TargetPet = null;
        m_MaxPetCount = MaxPetCount;
        m_PickupPetPos = iPetPickupPetPos;
        m_PickupPetsList = iPetPickupPetPosList;
        m_PickupTeamPos = iPetPickupTeamPos;
        m_emPickupTeamType = emPetPickupTeamType;
        m_DefaultPetDatas = pDefaultPetDatas;
        m_emReturnUI = emReturnUI;

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// Any mode not listed only logs a warning, leaving the view as it was.
    /// </summary>
    void ShowPetPackage()
    {
        switch (m_emReturnUI)
        {
            case ENUM_Function.PetMerger:
                ShowPetPackage_ForPetMerger();
                break;
            case ENUM_Function.PetTraining:
                ShowPetPackage_ForPetTraining();
                break;
            case ENUM_Function.PetView:
                ShowPetPackage_ForPetEvolution();
                break;
            case ENUM_Function.ItemPackage:
                ShowPetPackage_ForAddPetEXP();
                break;
            case ENUM_Function.PVP_PetTeam:
                ShowPetPackage_ForPetPVP();
                break;

            default:
                Debug.LogWarning("沒有針對[" + m_emReturnUI + "]設計顯示的方式");
                break;
        }
    }

    /// <summary>
    /// The view is shown first, because the sort options and the default checks act on the slots
    /// that ShowPackageView just created.
    /// </summary>
    void ShowPetPackage_ForPetMerger()
    {
        FilterRule_PetData FilterRule = new FilterRule_PetData();
        FilterRule.SortRule = m_DefaultSortRule;
        FilterRule.IgnorePetPos = m_IgnorePetPos;
        FilterRule.emFilterType = ENUM_FilterPetType.PetMerger;

        cUIDataViewSlot_PetPart.SetExpMode(ENUM_ShowExpMode.Now);

        m_PackageBase.ShowPackageView(FilterRule);

        UI_PetPackage.CreateSortOption(m_SortOptions, m_DefaultSortRule);
        m_PackageBase.SetSortOption(m_SortOptions);

        SetSlotCheckedByDefaultPet();
        // The same re-check routine is registered with the package view so that it can reapply the
        // default selection when it needs to.
        UI_PackageView.Instance.SetDefaultDatasSelectCB(SetSlotCheckedByDefaultPet);
        ShowTitle();

        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false);
        // Merger is the only mode that shows the execute button's extra part with a cost icon.
        // ShowSelectCountAndCalCost fills in the cost below.
        m_PackageBase.SetExecuteBtnExtPartVisible(true);
        m_PackageBase.SetExecuteBtnExtPart_CostIcon(1);

        ShowSelectCountAndCalCost();
        RefreshButton();
    }

    /// <summary>
    /// Like the merger builder but with no ignored pet, the training type passed to the filter, and
    /// the second execute (reset) button shown.
    /// </summary>
    void ShowPetPackage_ForPetTraining()
    {
        FilterRule_PetData FilterRule = new FilterRule_PetData();
        FilterRule.SortRule = m_DefaultSortRule;
        FilterRule.emFilterType = ENUM_FilterPetType.PetTraning;
        FilterRule.emPetTrainingType = m_emPetTrainingType;

        cUIDataViewSlot_PetPart.SetExpMode(ENUM_ShowExpMode.Now);

        m_PackageBase.ShowPackageView(FilterRule);

        UI_PetPackage.CreateSortOption(m_SortOptions, m_DefaultSortRule);
        m_PackageBase.SetSortOption(m_SortOptions);


        SetSlotCheckedByDefaultPet();
        UI_PackageView.Instance.SetDefaultDatasSelectCB(SetSlotCheckedByDefaultPet);

        ShowTitle();

        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, true);
        m_PackageBase.SetExecuteBtnExtPartVisible(false);
        m_PackageBase.SetExecuteBtnExtPart_CostIcon(0);

        ShowSelectCountAndCalCost();
        RefreshButton();
    }

    /// <summary>
    /// Filters candidates against the target's pet ID and excludes the target itself. Instead of
    /// applying defaults, it clears all checks and forces a limit of one.
    /// </summary>
    void ShowPetPackage_ForPetEvolution()
    {
        FilterRule_PetData FilterRule = new FilterRule_PetData();
        FilterRule.SortRule = m_DefaultSortRule;
        FilterRule.IgnorePetPos = m_IgnorePetPos;
        FilterRule.emFilterType = ENUM_FilterPetType.PetEvolution;
        FilterRule.TargetPetDBFID = m_TargetPet.iPetID;

        m_PackageBase.ShowPackageView(FilterRule, true);

        m_MaxPetCount = 1;
        m_NowSelectCount = 0;
        ResetCheckBox();

        UI_PetPackage.CreateSortOption(m_SortOptions, m_DefaultSortRule);
        m_PackageBase.SetSortOption(m_SortOptions);

        ShowTitle();

        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false );
        m_PackageBase.SetExecuteBtnExtPartVisible(false);

        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID((int)Prototype.StringTable.ID.eSTR_SURE));//確定

        // With no candidates, a notice is shown whose button returns to the pet view.
        if (m_PackageBase.GetPackageSlotCount() == 0)
        {
            //沒有可用來進化的寵物
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(926), 50, CB_NoPetCanEvolution);
        }

        ShowSelectCountAndCalCost();
        RefreshButton();
    }

    /// <summary>
    /// Also clears checks and forces a single selection. The count hint and buttons are updated
    /// through SetSlotCheckState once a slot is toggled.
    /// </summary>
    void ShowPetPackage_ForAddPetEXP()
    {
        FilterRule_PetData FilterRule = new FilterRule_PetData();
        FilterRule.SortRule = m_DefaultSortRule;
        FilterRule.emFilterType = ENUM_FilterPetType.AddPetEXP;

        m_PackageBase.ShowPackageView(FilterRule);

        m_MaxPetCount = 1;
        m_NowSelectCount = 0;
        ResetCheckBox();

        // Clears any asset-target callbacks on the shared package view.
        m_PackageBase.SetAssetTargetCallback(null, null);

        UI_PetPackage.CreateSortOption(m_SortOptions, m_DefaultSortRule);
        m_PackageBase.SetSortOption(m_SortOptions);

        ShowTitle();

        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false);
        m_PackageBase.SetExecuteBtnExtPartVisible(false);

        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(488));//選擇
    }

    /// <summary>
    /// The filter receives the team slot, team type and current team members. The default checks
    /// are applied before the focus is moved to the requested pet.
    /// </summary>
    void ShowPetPackage_ForPetPVP()
    {
        FilterRule_PetData FilterRule = new FilterRule_PetData();
        FilterRule.SortRule = m_DefaultSortRule;
        FilterRule.emFilterType = ENUM_FilterPetType.PetPVPTeam;

        FilterRule.iPickupTeamPos = m_PickupTeamPos;
        FilterRule.emPetPickupTeamType = m_emPickupTeamType;
        FilterRule.PickupPetsList = m_PickupPetsList;

        cUIDataViewSlot_PetPart.SetExpMode(ENUM_ShowExpMode.Now);

        m_PackageBase.ShowPackageView(FilterRule);

        UI_PetPackage.CreateSortOption(m_SortOptions, m_DefaultSortRule);
        m_PackageBase.SetSortOption(m_SortOptions);
        
        SetSlotCheckedByDefaultPet();
        UI_PackageView.Instance.SetDefaultDatasSelectCB(SetSlotCheckedByDefaultPet);
        // The focus jump only happens when the list has slots and the caller supplied a real pet
        // position.
        if (m_PackageBase.GetPackageSlotCount() > 0 && m_PickupPetPos != -1)
        {
            ShowDefaultPet(m_PickupPetPos);
        }
        ShowTitle();

        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.Execute2Btn, false);
        m_PackageBase.SetExecuteBtnExtPartVisible(false);
        m_PackageBase.SetExecuteBtnExtPart_CostIcon(0);

        m_PackageBase.SetFuncBtn_Visible(ENUM_PGBtn.ExecuteBtn, true);
        m_PackageBase.SetFuncBtn_Text(ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(488));//選擇

        ShowSelectCountAndCalCost();
        RefreshButton();
    }

    /// <summary>
    /// Maps a pet iPos to its slot index with a linear scan. The first match gets focus and becomes
    /// m_LastSlotPos. If nothing matches, focus stays where it was.
    /// </summary>
    void ShowDefaultPet(int PetPickupPetPos)
    {
        int slotCount = m_PackageBase.GetPackageSlotCount();
        for (int i = 0; i < slotCount; ++i)
        {
            S_PetData PetData = m_PackageBase.GetPackageSlotGameData<S_PetData>(i);
            if (PetData == null)
                continue;

            if (PetPickupPetPos != PetData.iPos)
                continue;

            m_PackageBase.SetFocusOnSlot(i);
            m_LastSlotPos = i;
            break;
        }
    }

    /// <summary>
    /// Reopens the pet view on the same target pet, using the pet view's current return UI.
    /// </summary>
    void CB_NoPetCanEvolution(NGUIButton btn)
    {
        //回到進化介面
        UI_PetView.Instance.SetShowPet(0, m_TargetPet, UI_PetView.Instance.GetNowReturnUI(),true);
    }

    /// <summary>
    /// Chooses the title string per mode. An unknown mode logs a warning and returns without
    /// touching the title.
    /// </summary>
    void ShowTitle()
    {
        int StrID = 0;
        switch (m_emReturnUI)
        {
            case ENUM_Function.PetMerger:
                StrID = (int)Prototype.StringTable.ID.eSTR_PICKUP_MATERIAL;
                break;

            case ENUM_Function.PetTraining:
                StrID = (int)Prototype.StringTable.ID.eSTR_PICKUP_MATERIAL;
                break;

            case ENUM_Function.PetView:
                StrID = (int)Prototype.StringTable.ID.eSTR_SELECT_PET;
                break;
            case ENUM_Function.PVP_PetTeam:
                StrID = (int)Prototype.StringTable.ID.eSTR_PVP_SELECT_PET_TITLE;
                break;
            case ENUM_Function.ItemPackage:
                StrID = (int)Prototype.StringTable.ID.eSTR_PICKUP_MATERIAL;
                break;
            default:
                Debug.LogWarning("ShowTitle沒有針對[" + m_emReturnUI + "]設定顯示的Title");
                return;
        }

        m_PackageBase.SetTitle(GameDataDB.StrID(StrID));
    }

    /// <summary>
    /// Clears every check, then checks each slot whose pet iPos matches a non-empty default pet
    /// with a non-negative position. Defaults that the filter left out have no slot and are
    /// skipped. The final refresh recounts the selection.
    /// </summary>
    void SetSlotCheckedByDefaultPet()
    {
        ResetCheckBox();

       

        foreach (S_PetData Pet in m_DefaultPetDatas)
        {
            if (Pet.IsEmpty() == true)
                continue;

            if (Pet.iPos < 0)
                continue;


            int iSlotCount = m_PackageBase.GetPackageSlotCount();
            for (int i = 0; i < iSlotCount; ++i)
            {
                S_PetData PetData = m_PackageBase.GetPackageSlotGameData<S_PetData>(i);
                if (PetData == null)
                    continue;

                if (PetData.iPos != Pet.iPos)
                    continue;

                //同個坑位

                m_PackageBase.SetSlotChecked(i, true);
                break;
            }
        }

        RefreshCheckBox();
    }

    /// <summary>
    /// Unchecking a slot always passes both gates. Checking needs free room and no pending warning.
    /// For example, with a limit of 5 and 5 already checked, clicking an unchecked slot does
    /// nothing.
    /// </summary>
    void SetPackageSlot_CheckState(cUIPackageSlot pSlot)
    {
        if (pSlot == null)
        {
            Debug.LogWarning("SetPackageSlotCheckState:傳入的Slot是空的");
            return;
        }

        if (pSlot.IsChecked() == false)
        {
            if (m_NowSelectCount >= m_MaxPetCount)
                return;
        }


        // If the candidate has more exp than the target, a confirmation is shown and the toggle is
        // left to the OK callback instead of happening here.
        if (pSlot.IsChecked() == false)
        {
            if (CheckPetIsBetter(pSlot) == true)
                return;
        }

        SetSlotCheckState(pSlot);
    }

    /// <summary>
    /// Returns true, and opens an OK/Cancel box, when the candidate has nonzero exp above the
    /// target's or nonzero stone exp above the target's. Any missing pet or template returns false
    /// with no prompt.
    /// </summary>
    bool CheckPetIsBetter(cUIPackageSlot pSlot)
    {
        S_PetData PickupPetData = pSlot.GetGameData<S_PetData>();
        if (PickupPetData == null)
        {

            return false;
        }

        S_Pet_Tmp PickupPetTmp = PickupPetData.GetPetTmp();
        if (PickupPetTmp == null)
        {

            return false;
        }

        if (m_TargetPet == null)
        {

            return false;
        }

        S_Pet_Tmp TargetPetTmp = m_TargetPet.GetPetTmp();
        if (TargetPetTmp == null)
        {
            return false;
        }

        bool bIsBetter = false;
        int StrID = 0;

        if (PickupPetData.iExp != 0 && PickupPetData.iExp > m_TargetPet.iExp)
        {
            bIsBetter = true;
            StrID = (int)Prototype.StringTable.ID.eSTR_TRAINING_DIALOG_01;
        }

        // Because this runs second, the stone-exp message replaces the exp message when both
        // conditions hold. For example, target iExp 100 and candidate 250 gives message 01, unless
        // stone exp also exceeds the target's.
        if (PickupPetData.iStoneExp != 0 && PickupPetData.iStoneExp > m_TargetPet.iStoneExp)
        {
            bIsBetter = true;
            StrID = (int)Prototype.StringTable.ID.eSTR_TRAINING_DIALOG_02;
        }

        if (bIsBetter == true)
        {
            string Str = string.Format(GameDataDB.StrID(StrID), PickupPetTmp.GetName_WithColor(), TargetPetTmp.GetName_WithColor());
            // The slot travels as the box's user data so that SetSlotCheckStat_CB can toggle it
            // after OK.
            UI_OkCancelBox.Instance.SetOkCancelBox(Str, 50, 51, SetSlotCheckStat_CB, pSlot);
        }

        return bIsBetter;
    }

    /// <summary>
    /// Goes straight to the eligibility check. The limit was already checked before the
    /// confirmation opened.
    /// </summary>
    void SetSlotCheckStat_CB(NGUIButton btn)
    {
        SetSlotCheckState(btn.GetUserData() as cUIPackageSlot);
    }

    /// <summary>
    /// Runs the per-mode eligibility rules, then flips the check and keeps m_DefaultPetDatas, the
    /// count, the cost and the buttons in step with it.
    /// </summary>
    void SetSlotCheckState(cUIPackageSlot pSlot)
    {
        S_PetData PetData = pSlot.GetGameData<S_PetData>();
        if (PetData == null)
        {
            Debug.LogWarning("無法轉換為S_PetData");
            return;
        }

        bool bCanSelect = true;
        switch (m_emReturnUI)
        {
            case ENUM_Function.PetMerger:
                {
                    if (PetData.emPetTrainingState == ENUM_PetTrainingState.Training)
                        bCanSelect = false;
                }
                break;
            case ENUM_Function.PetTraining:
                {
                    // A training candidate must be idle, not already on a training slot and not at
                    // its attribute cap. Exp training also needs CheckPetLvCanAddEXP to return 1,
                    // meaning the pet is below its level cap.
                    if (PetData.emPetTrainingState != ENUM_PetTrainingState.Null ||
                         PetData.bOnPetTriningSlot == true ||
                         PetData.bAttrMaxValue == true ||
                         (m_emPetTrainingType == ENUM_PetTrainingType.Exp && Instance.CheckPetLvCanAddEXP(PetData)!=1)
                        )
                    {   //正在訓練or已經在訓練區or已經達到屬性一定等級以上             
                        bCanSelect = false;
                    }              
                }
                break;
            case ENUM_Function.PetView:
                {
                    if (PetData.emPetTrainingState != ENUM_PetTrainingState.Null ||
                        PetData.bOnPetTriningSlot == true ||
                        PetData.bAttrMaxValue == true)
                    {   //正在訓練or已經在訓練區or已經達到屬性一定等級以上         
                        bCanSelect = false;
                    }
                }
                break;
            case ENUM_Function.PVP_PetTeam:
                {
                    // PVP selection depends solely on the team check called with the pet's own
                    // team type, team slot and iPos.
                    bool AtTeam = Project1App.RoleSys().GetPetPVPTeam().CheckPetForPVPTeam(PetData.emPickupTeamType, PetData.iPickupTeamPos, PetData.iPos);
                    if (AtTeam == false)
                    {
                        bCanSelect = false;
                    }
                }
                break;
            case ENUM_Function.ItemPackage:
                {
                    // Add-exp candidates must not be at their attribute cap and must still be
                    // below their level cap.
                    if (PetData.bAttrMaxValue == true ||
                        Instance.CheckPetLvCanAddEXP(PetData) != 1)
                        {
                            bCanSelect = false;
                         }
                } 
                break;
            // Unknown modes return before the toggle, so their checks never change.
            default:
                Debug.LogWarning("UI_PickupPet.SetSlotCheckState:沒有針對[" + m_emReturnUI + "]設定可以選取的判斷");
                return;
        }

        // Eligibility only blocks checking. An ineligible pet that is already checked, such as one
        // restored from the defaults, can still be unchecked.
        if( pSlot.IsChecked() == false)  //非已選取狀態
            if (bCanSelect == false)
                return;

        pSlot.SetChecked(!pSlot.IsChecked());
        UpdateDefaultPetDatas(PetData, pSlot.IsChecked());

        ShowSelectCountAndCalCost();
        RefreshButton();
    }

    /// <summary>
    /// Keeps m_DefaultPetDatas as a set keyed by iPos, and only when the pet is in the current
    /// list. Checking adds the pet if it is absent, and unchecking removes the first entry with
    /// that iPos.
    /// </summary>
    public void UpdateDefaultPetDatas(S_PetData PetData, bool bChecked)
    {
        int iSlotCount = m_PackageBase.GetPackageSlotCount();
        for (int i = 0; i < iSlotCount; ++i)
        {
            S_PetData _PetData = m_PackageBase.GetPackageSlotGameData<S_PetData>(i);
            if (_PetData == null)
                continue;

            if (_PetData.iPos != PetData.iPos)
                continue;

            int Find = m_DefaultPetDatas.FindIndex(r => r.iPos.Equals(PetData.iPos));

            if (Find != -1)
            {
                if (bChecked == false)
                {
                    m_DefaultPetDatas.RemoveAt(Find);
                }
            }
            else
            {
                if (bChecked == true)
                {
                    m_DefaultPetDatas.Add(PetData);
                }
            }

            break;
        }
    }

    /// <summary>
    /// Execute needs at least one checked pet. The reset button ignores the selection and the mode,
    /// and is enabled whenever any owned pet is resting.
    /// </summary>
    void RefreshButton()
    {
        //執行按鈕        
        bool bCanClick = (m_NowSelectCount > 0) ? true : false;
        m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.ExecuteBtn, bCanClick);

        //洗點按鈕
        bool bCanReset = CheckPetNeedReset();
        m_PackageBase.SetFuncBtn_Enable(ENUM_PGBtn.Execute2Btn, bCanReset);
    }

    /// <summary>
    /// Recounts the selection first. Only merger mode then recomputes and shows the cost from the
    /// target and the checked pets.
    /// </summary>
    void ShowSelectCountAndCalCost()
    {
        List<S_PetData> CardDatas = GetCheckedPetData();
        if (CardDatas == null)
        {
            Debug.LogWarning("GetCheckedCardData:取得的CheckedSlot是空的");
            CardDatas = new List<S_PetData>();
        }

        RefreshCheckBox();

        if (m_emReturnUI == ENUM_Function.PetMerger)
        {
            int Cost = UI_PetMerger.CalMergerCost(m_TargetPet, CardDatas);
            m_PackageBase.SetMoneyLab(Cost.ToString(), GameDataDB.StrID((int)Prototype.StringTable.ID.eSTR_PETMERGER_COST));
        }
    }

    /// <summary>
    /// The hint shows the remaining room. For example, a limit of 5 with 2 checked shows 3. The
    /// full flag turns on at the limit or above.
    /// </summary>
    void RefreshCheckBox()
    {
        List<S_PetData> CardDatas = GetCheckedPetData();
        if (CardDatas == null)
        {
            Debug.LogWarning("GetCheckedCardData:取得的CheckedSlot是空的");
            CardDatas = new List<S_PetData>();
        }

        m_NowSelectCount = CardDatas.Count;
        string Text = string.Format(GameDataDB.StrID((int)Prototype.StringTable.ID.eSTR_MORE_CAN_SELECT), m_MaxPetCount - m_NowSelectCount);
        m_PackageBase.SetHint(Text);
        m_PackageBase.SetCheckBoxFull(m_NowSelectCount >= m_MaxPetCount);
    }


    /// <summary>
    /// Never returns null, so callers can read Count and index [0] after checking that the list is
    /// not empty.
    /// </summary>
    public List<S_PetData> GetCheckedPetData()
    {
        List<S_PetData> PetDatas = m_PackageBase.GetCheckedGameData<S_PetData>();
        if (PetDatas == null)
        {
            Debug.LogWarning("GetCheckedCardData:取得的CheckedSlot是空的");
            return new List<S_PetData>();
        }

        return PetDatas;
    }

    #region 部件事件
    void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {

    }

    /// <summary>
    /// The check logic runs before the view centres on the slot. The clicked slot index is
    /// remembered for the next Show.
    /// </summary>
    public void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        SetPackageSlot_CheckState(pSlot);

        m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());
        m_LastSlotPos = pSlot.GetSlotPos();
    }


    /// <summary>
    /// Back returns the snapshot from Show, not the checks as they are now.
    /// </summary>
    void OnTitlePreUI_Click(NGUIElement Element, object UserData)
    {
        DoReturn(m_TempPetDatas);
    }

    /// <summary>
    /// Evolution, PVP and add-exp each run their own action. Merger and training return the
    /// currently checked pets to their caller.
    /// </summary>
    void OnExecuteBtn_Click(NGUIElement Element, object UserData)
    {
        if (m_emReturnUI == ENUM_Function.PetView)
        {
            DoPetEvolution();
            return;
        }
        else if (m_emReturnUI == ENUM_Function.PVP_PetTeam)
        {
            DoPetPVPTeam();
            return;
        }
        else if (m_emReturnUI == ENUM_Function.ItemPackage)
        {
            DoAddPetEXP();
            return;
        }
       
        List<S_PetData> CheckedPets = GetCheckedPetData();
        DoReturn(CheckedPets);
    }

    /// <summary>
    /// Only training mode has a second action, which is the reset.
    /// </summary>
    void OnExecute2Btn_Click(NGUIElement Element, object UserData)
    {
        switch (m_emReturnUI)
        {
            case ENUM_Function.PetTraining:
                DoPetReset();
                break;
            default:
                Debug.LogWarning("UI_PickupStone.OnExecute2Btn_Click:沒有針對[" + m_emReturnUI + "]進行實作");
                break;
        }
      
    }

    /// <summary>
    /// Scans every pet owned by the role, not just the listed ones, and returns true at the first
    /// pet in Rest state.
    /// </summary>
    bool CheckPetNeedReset()
    {
        List<S_PetData> PetDatas = Project1App.RoleSys().GetPetData();
        foreach(S_PetData PetData in PetDatas)
        {
            if (PetData.emPetTrainingState == ENUM_PetTrainingState.Rest)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Re-checks before acting. With no resting pet it shows a notice; otherwise it goes through
    /// the VIP usage check, which calls CB_DoRestPet on confirm.
    /// </summary>
    void DoPetReset()
    {
        bool bPetNeedReset = CheckPetNeedReset();
        if (bPetNeedReset == false)
        {
            UI_OkCancelBox.Instance.SetNotifyBox((GameDataDB.StrID((int)Prototype.StringTable.ID.eSTR_PETTRINING_DIALOG_04)), 50);
            return;
        }

        Project1App.RoleSys().CheckCanRefreshVIPFuntionAndShowCheckBox(ENUM_VIPType.PetTrainingRestCount, (int)Prototype.StringTable.ID.eSTR_PETTRINING_DIALOG_03, string.Empty, CB_DoRestPet);
        
    }

    /// <summary>
    /// The button's user data is unboxed as the function id used for the mall-money check. If money
    /// is short, nothing is sent.
    /// </summary>
    public void CB_DoRestPet(NGUIButton btn)
    {
        int Funid = (int)btn.GetUserData();

        if ( Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(Funid, string.Empty) == false)
            return;

        JsonSlot_Pet.PetTrainingResetAllPet(0);
    }

    /// <summary>
    /// Merger and training receive the pets passed in. Evolution, PVP and add-exp only reopen their
    /// screens. An unknown mode falls back to opening the dungeon map function.
    /// </summary>
    void DoReturn(List<S_PetData> CheckedPets)
    {
        switch (m_emReturnUI)
        {
            case ENUM_Function.PetMerger:
                UI_PetMerger.Instance.SetFadeInType_PrevPage();
                UI_PetMerger.Instance.SetSelectedPetDatas(CheckedPets);
                break;

            case ENUM_Function.PetTraining:
                UI_PetTraining.Instance.Show_ForReturn();
                UI_PetTraining.Instance.SetSelectedPetDatas(m_PetTrainingPos, CheckedPets);
                break;

            case ENUM_Function.PetView:
                UI_PetView.Instance.SetShowPet(0, m_TargetPet, UI_PetView.Instance.GetNowReturnUI(), true);
                break;
            case ENUM_Function.PVP_PetTeam:
                UI_PVPPetTeam.Instance.Show_ForReturn();
                break;
            case ENUM_Function.ItemPackage:
                UI_ItemPackage.Instance.Show_ForReturn();
                break;

            default:
                Debug.LogWarning("UI_PickupStone.OnPrevBtnUp_Click:沒有針對返回的界面[" + m_emReturnUI + "]進行實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }
    }

    /// <summary>
    /// Rejects options without a pet sort rule, then stores the rule and rebuilds. Merger, training
    /// and PVP re-check from m_DefaultPetDatas, so their checks survive a resort, while evolution
    /// and add-exp start with nothing checked.
    /// </summary>
    void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
    {
        if (pSlot.SortRule == null)
        {
            Debug.LogWarning("UI_ItemPackage:選到的選項沒有設定搜尋條件");
            return;
        }

        SortRule_PetData SortRule = pSlot.SortRule as SortRule_PetData;
        if (SortRule == null)
        {
            Debug.LogWarning("UI_StonePackage:選到的選項無法轉換成SortRule_StoneData");
            return;
        }

        m_DefaultSortRule = SortRule;

        ShowPetPackage();
    }

    #endregion


    #region 其他功能
    /// <summary>
    /// Returns the level a pet may reach. If the pet is assigned to a hero, that hero's level is
    /// used. Otherwise it is the highest owned hero level, but never below the pet's own level. For
    /// example, a pet at level 12 with heroes at 10 and 15 gives 15, and with one hero at 8 gives
    /// 12.
    /// </summary>
    public static int GetPetCanUpgradeMaxLv(S_PetData pPetData)
    {
        if (pPetData == null)
            return 0;

        int MaxLv = pPetData.iExpLv;
        S_HeroData HeroData = Project1App.RoleSys().GetHeroData(pPetData.iUsedHeroID);
        if (HeroData != null)
            MaxLv = HeroData.iLevel;
        else
        {
            int HeroDataSize = GameDataDB.HeroDB.GetDataSize();
            // ResetByOrder rewinds the shared cursor that GetDataByOrder advances, so it has to
            // run before the loop.
            GameDataDB.HeroDB.ResetByOrder();
            S_Hero_Tmp HeroTmp = null;
            for (int i = 0; i < HeroDataSize; ++i)
            {
                HeroTmp = GameDataDB.HeroDB.GetDataByOrder();
                if (HeroTmp == null)
                    continue;

                HeroData = Project1App.RoleSys().GetHeroData(HeroTmp.GetGUID());
                if (HeroData == null)
                    continue;

                if (MaxLv < HeroData.iLevel)
                    MaxLv = HeroData.iLevel;
            }
        }

        return MaxLv;
    }


    /// <summary>
    /// Returns 1 when the pet is below its cap, -1 when it is at or above its assigned hero's
    /// level, -2 when it is unassigned and at or above every owned hero's level, and 0 for null.
    /// For example, an unassigned pet at level 20 with heroes at most level 18 gives -2.
    /// </summary>
    public int CheckPetLvCanAddEXP(S_PetData pPetData)
    {

        if (pPetData == null)
            return 0;

        int MaxLv = 0;
        S_HeroData HeroData = Project1App.RoleSys().GetHeroData(pPetData.iUsedHeroID);
        if (HeroData != null)
        {
            MaxLv = HeroData.iLevel;
            if (pPetData.iExpLv >= MaxLv)
            {//寵物等級己經大於等於已配戴角色等級
                return -1;
            }
        }
        else
        {
            int HeroDataSize = GameDataDB.HeroDB.GetDataSize();
            GameDataDB.HeroDB.ResetByOrder();
            S_Hero_Tmp HeroTmp = null;
            for (int i = 0; i < HeroDataSize; ++i)
            {
                HeroTmp = GameDataDB.HeroDB.GetDataByOrder();
                if (HeroTmp == null)
                    continue;
                HeroData = Project1App.RoleSys().GetHeroData(HeroTmp.GetGUID());
                if (HeroData == null)
                    continue;
                if (MaxLv < HeroData.iLevel)
                    MaxLv = HeroData.iLevel;
            }

            if (pPetData.iExpLv >= MaxLv)
            {//寵物等級己經大於等於持有角色等級   
                return -2;
            }
        }
        if (pPetData.iExpLv < MaxLv)
        {
            return 1;
        }
        return 0;
    }



    #region 進化選取寵物/檢查

    /// <summary>
    /// The limit in this mode is one, so only the first checked pet's iPos is passed to the
    /// evolution check screen, after this screen hides.
    /// </summary>
    void DoPetEvolution()
    {
        List<S_PetData> CheckedPets = GetCheckedPetData();
        if (CheckedPets.Count == 0)
            return;

        Hide();
        UI_PetEvolutionCheck.Instance.SetShowEvolutionInfo(m_TargetPet, CheckedPets[0].iPos);
    }
    #endregion

    #region 魔塔選取
    /// <summary>
    /// With nothing checked, a notice is shown and the team is not changed.
    /// </summary>
    void DoPetPVPTeam()
    {
        List<S_PetData> CheckedPets = GetCheckedPetData();
        if (CheckedPets.Count == 0)
        {
            string str = GameDataDB.StrID((int)Prototype.StringTable.ID.eSTR_PVP_REMOVE_PET);
            UI_OkCancelBox.Instance.SetNotifyBox(str, 50, null, 0);
            return;
        }
        // Fills an array of fixed size ENUM_PVPPetTeamPetCount.Max with -1, then writes the
        // checked iPos values in order and drops any extras. For example, with Max 3 and pets at
        // positions 4 and 9 checked, the array is [4, 9, -1].
        int[] arr = new int[(int)ENUM_PVPPetTeamPetCount.Max];
        for (int i = 0; i < arr.Length; ++i)
        {
            arr[i] = -1;
        }
        int index = 0;
        foreach (S_PetData Data in CheckedPets)
        {
            if (index >= arr.Length)
            {
                break;
            }
            arr[index] = Data.iPos;
            ++index;
        }
        JsonSlot_PVP.SetPetPVPTeam(m_PickupTeamPos, arr);


        DoReturn(CheckedPets);
    }
    #endregion

    #region 道具包增加寵物
    /// <summary>
    /// Hands the first checked pet to the item system. This method does not navigate anywhere
    /// itself.
    /// </summary>
    void DoAddPetEXP()
    {
        List<S_PetData> CheckedPets = GetCheckedPetData();
        if (CheckedPets.Count == 0)
            return;
        Project1App.instance.ItemSys.CB_OnSelectPet(CheckedPets[0]);
    }
    #endregion

    #endregion

}
