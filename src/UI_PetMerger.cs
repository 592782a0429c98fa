/*
 * A pet merger screen on the package base UI: one target pet fed by up to MAX_MERGER_SIZE offering
 * pets. SetShowPet records the target and its current ID and stone level, then resets the offering
 * list. SetSelectedPetDatas takes the picker's choices and pads them to five slots. Show and
 * ShowPet draw the target, the slot list, the merge cost and a stone-exp preview. Execute sends
 * the occupied positions to a check box. RefreshUI_ForServerUpdate handles the result: it compares
 * against the saved ID and level to decide on a level-up, starts the perform screen and clears the
 * slots.
 */
using System.Collections.Generic;

public class UI_PetMerger : UI_IPackagebase
{
    public override void Initialize()
    {
        if (IsInitialize() == true)
            return;

        base.Initialize();

        SetPackageBaseParam();
    }

    private void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = GameDataDB.StrID(431);
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
        m_PackageBaseParam.FunBtnOnClickCB = OnFunBtn_Click;
        m_PackageBaseParam.bAutoShowSelectedTarget = false;
        m_PackageBaseParam.bShowSelectHint = false;
        m_PackageBaseParam.bPackageViewDraggable = false;

        //背景設定
        m_PackageBaseParam.BackGroundType = 2;

        //查看欄位按鈕設定
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false);

        // Only the back and execute buttons are active. The page-down and view buttons are
        // switched off.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnExecuteBtn_Click, 445);
    }

    public override void Show()
    {
        base.Show();
        // This re-renders from m_TargetPet, so SetShowPet must have run first. ShowPet logs a
        // warning and returns if the pet is null or empty.
        ShowPet(m_TargetPet);
    }

    /// <summary>
    /// Every offering list is created or padded to this many entries, and the picker is also given
    /// this limit.
    /// </summary>
    private const int MAX_MERGER_SIZE = 5;
    private const string GUI_PREFAB_PATH = "";
    private static UI_PetMerger _instance = null;

    private List<S_PetData> m_MergerPets;
    private S_PetData m_TargetPet;
    private ENUM_Function m_emReturn;

    //--private-----------------------------------
    private int m_OldPetRankLv = -1;
    private int m_OldPetID = -1;

    //-----------------------------------------------------------
    private UI_PetMerger() : base(string.Empty) { }

    public static UI_PetMerger Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PetMerger();
            }
            return _instance;
        }
    }

    public void SetShowPet(S_PetData pPetData, ENUM_Function emReturn)
    {
        m_TargetPet = pPetData;

        m_OldPetRankLv = pPetData.iStoneLv;
        m_OldPetID     = pPetData.iPetID;

        m_emReturn = emReturn;
        // The list starts as five placeholders with iPos 0 to 4.
        m_MergerPets = CratePetList(MAX_MERGER_SIZE);
        SetFadeInType_NextPage();

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());

        ResourcePreLoad.PreloadUIFunction(ENUM_Function.PetMergerPerform);
    }

    public void RefreshUI_ForServerUpdate(S_PetData pNewPetData)
    {
        UI_WaitRespone.Instance.Hide();
        // The wait overlay is hidden even when the reply is for some other pet.
        if (pNewPetData.iPos != m_TargetPet.iPos)
            return;

        // The pet is re-read from the role system by position instead of using pNewPetData
        // directly.
        S_PetData pShowData = Project1App.RoleSys().GetPetDataByPos(m_TargetPet.iPos);
        ShowPet(pShowData);

        bool bLvUp = false;
        // A changed pet ID only moves the ID baseline and leaves bLvUp false. A level-up counts
        // only when the ID is the same and the stone level rose: old 3, new 4 gives true, and the
        // baseline becomes 4.
        if (pShowData.iPetID != m_OldPetID)
        {
            m_OldPetID = pShowData.iPetID;
        }
        else if (pShowData.iStoneLv > m_OldPetRankLv)
        {
            bLvUp = true;
            m_OldPetRankLv = pShowData.iStoneLv;
        }

        // The list is handed over before it is reset below, so the perform screen still sees the
        // pets that were consumed.
        UI_PetMergerPerform.Instance.SetPerformCount(pShowData, m_MergerPets, bLvUp);

        m_MergerPets = CratePetList(MAX_MERGER_SIZE);
    }

    /// <summary>
    /// Each entry is a new S_PetData whose iPos is its index, so Count 3 yields iPos 0, 1 and 2.
    /// </summary>
    public List<S_PetData> CratePetList(int Count)
    {
        List<S_PetData> Result = new List<S_PetData>();
        for (int i = 0; i < Count; ++i)
        {
            S_PetData Temp = new S_PetData();
            Temp.iPos = i;
            Result.Add(Temp);
        }

        return Result;
    }

    public void SetSelectedPetDatas(List<S_PetData> pPetDatas)
    {
        if (pPetDatas == null)
        {
            UnityEngine.Debug.LogWarning("SetSelectedCardDatas:傳入的資料是null");
            m_MergerPets = CratePetList(MAX_MERGER_SIZE);
        }
        else
        {
            // The caller's list is kept by reference, so the padding below also grows the caller's
            // list.
            m_MergerPets = pPetDatas;
        }

        // Padding restarts positions at zero: 2 picks get 3 placeholders with iPos 0, 1 and 2.
        // More than five picks give a negative count, and nothing is trimmed.
        int AddNullCnt = MAX_MERGER_SIZE - m_MergerPets.Count;
        if( AddNullCnt > 0)
        {
            List<S_PetData> TempCards = CratePetList(AddNullCnt);
            foreach (S_PetData Card in TempCards)
            {
                m_MergerPets.Add(Card);
            }
        }

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
    }

    private void ShowPet(S_PetData pPetData)
    {
        if (CheckPet(pPetData) == false)
            return;

        m_TargetPet = pPetData;
        m_PackageBase.ShowGameDataInfo(-1, m_TargetPet, true);

        FilterRule_PetMergerList FilterRule = new FilterRule_PetMergerList();
        FilterRule.PetDatas = m_MergerPets;
        FilterRule.PackageSlotString = GameDataDB.StrID(442);
        FilterRule.FunBtnString = GameDataDB.StrID(443);
        m_PackageBase.ShowPackageView(FilterRule, false, false);
        m_PackageBase.SetFocusOnSlot(2);//要放再前兩個要顯示下面那個按鈕才會正常
        CalCost();
        ShowPreViewSkillExp();
    }

    private void CalCost()
    {
        int RequestCost = CalMergerCost(m_TargetPet, m_MergerPets);
        m_PackageBase.SetMoneyLab(RequestCost.ToString());

        m_PackageBase.SetFuncBtn_Icon(ENUM_PGBtn.ExecuteBtn, 1);
    }

    private void ShowPreViewSkillExp()
    {
        cUIGameDataViewSlot pPetView = m_PackageBase.GetGameDataViewSlot();
        if (pPetView == null)
            return;

        // The preview is reset to 0 before the early returns, so an empty selection clears any
        // earlier preview.
        pPetView.SetPetPart_PreViewSkillLvBar(0);

        if (m_MergerPets == null || m_MergerPets.Count == 0)
            return;

        int AddPetExp = 0;
        foreach (S_PetData Pet in m_MergerPets)
        {
            if (Pet.IsEmpty())
                continue;
            AddPetExp += Pet.iStoneExp;
        }

        // If no offering adds exp, the bar stays at 0. Otherwise the preview is the offering total
        // plus the target's own: 120 + 80 offered on a 500-exp target shows 700.
        if (AddPetExp == 0)
            return;

        AddPetExp += m_TargetPet.iStoneExp;
        pPetView.SetPetPart_PreViewSkillLvBar(AddPetExp);
    }

    //--private static------------------------
    private bool CheckPet(S_PetData pPetData)
    {
        if ((pPetData == null) || (pPetData.IsEmpty()))
        {
            UnityEngine.Debug.LogWarning("UI_StonePetFeed.ShowPet:設定的寵物 為空");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Empty slots are skipped. With no paying offerings the cost is 0 and the master cost is not
    /// added. Offerings of 100 and 50 with a master cost of 30 give 180.
    /// </summary>
    public static int CalMergerCost(S_PetData pMasterPet, List<S_PetData> pPetDatas)
    {
        int MasterCost = pMasterPet.GetMergerCost_Master();

        int OfferingCost = 0;
        foreach (S_PetData Pet in pPetDatas)
        {
            if (Pet.IsEmpty())
                continue;
            OfferingCost += Pet.GetMergerCost_Offering();
        }

        if (OfferingCost > 0) //總共有+素材要加上Master
        {
            OfferingCost += MasterCost;
        }

        return OfferingCost;
    }

    private void OnPrevBtnUp_Click(NGUIElement Element, object UserData)
    {
        // Back navigation depends on the screen recorded in SetShowPet. An unknown source logs a
        // warning and opens the dungeon map's function bar.
        switch (m_emReturn)
        {
            case ENUM_Function.PetPackage:
                UI_PetPackage.Instance.Show_ForReturn();
                break;
            case ENUM_Function.PetView:
                UI_PetView.Instance.Show_ForReturn();
                break;
            default:
                UnityEngine.Debug.LogWarning("沒有針對[" + m_emReturn + "]設計返回的方式 ");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction());
                break;
        }
    }

    private void OnExecuteBtn_Click(NGUIElement Element, object UserData)
    {
        List<int> PetPoss = new List<int>();

        foreach (S_PetData CardData in m_MergerPets)
        {
            // Only occupied slots with a valid position are sent, and nothing happens if none
            // remain.
            if (CardData.IsEmpty() == false && CardData.iPos >= 0)
                PetPoss.Add(CardData.iPos);
        }

        if (PetPoss.Count == 0)
            return;

        UI_StoneCheckBox.Instance.ShowPetMerger(m_TargetPet.iPos, PetPoss);
    }

    private void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        // When the picker is not yet initialized, the wait overlay is shown and the handler is
        // deferred through a coroutine. Both branches end in ForCB_PackageSlot_Click, which hides
        // the overlay.
        if (UI_PetPickup.Instance.IsInitialize() == false)
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(ForCB_PackageSlot_Click, new List<object>(), 0.01f);
        }
        else
        {
            ForCB_PackageSlot_Click(new List<object>());
        }
    }

    private void ForCB_PackageSlot_Click(List<object> parms)
    {
        int CostGold = 0;
        // Evolution takes priority: a target that can evolve gets the evolution prompt instead of
        // the picker.
        if (m_TargetPet != null && UI_PetPackage.CheckCanEvolution(m_TargetPet, ref CostGold) == true)
        {
            string strMsg = string.Format(GameDataDB.StrID(434), m_TargetPet.GetPetName());
            UI_OkCancelBox.Instance.SetOkCancelBox(strMsg, 432, 51, CB_DoEvolution);
            UI_WaitRespone.Instance.Hide();
        }
        else
        {
            // The picker receives a copy, so it cannot change m_MergerPets directly and must
            // report back through SetSelectedPetDatas.
            List<S_PetData> FeedPets = new List<S_PetData>(m_MergerPets);
            UI_PetPickup.Instance.SetFadeInType_NextPage();
            UI_PetPickup.Instance.SetShowPickupPet_ForMerger(m_TargetPet, MAX_MERGER_SIZE, ENUM_Quality.Null, FeedPets, ENUM_Function.PetMerger);
            UI_WaitRespone.Instance.Hide();
        }
    }

    private void CB_DoEvolution(NGUIButton pBtn)
    {
        UI_PetPackage.ShowEvolutionCheckBox(m_TargetPet);
    }

    void OnFunBtn_Click(cUIPackageSlot pSlot)
    {
        int SlotPos = pSlot.GetSlotPos();
        // This guards against slot indexes from the view that fall outside the current list.
        if (SlotPos < 0 || SlotPos >= m_MergerPets.Count)
        {
            UnityEngine.Debug.LogWarning("選擇到SlotPos是錯誤的[" + SlotPos + "]");
            return;
        }

        // Clearing a slot replaces it with a new blank entry and then redraws the list, cost and
        // preview.
        m_MergerPets[SlotPos] = new S_PetData();
        ShowPet(m_TargetPet);
    }
}
