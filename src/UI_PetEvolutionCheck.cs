/*
 * A confirmation dialog for evolving one pet, paid for in either normal money or item-mall money.
 * SetShowEvolutionInfo stores the pet and target position, looks up the evolution template for the
 * pet's current evolution count, and writes each currency's cost and rate onto its button. A cost
 * button click opens an OK/Cancel box carrying the cost. On OK, the store system checks funds, and
 * DoPetEvolution records the currency, hides this dialog and passes control to the pet view and
 * training screens. The public RequestPetEvolution then sends the request using the pet, target
 * position and currency stored by those earlier steps.
 */
using GameFramework;

public class UI_PetEvolutionCheck : NGUIChild
{
    public override void Initialize()
    {
        if (IsInitialize() == true)
            return;
        base.Initialize();

        // Buttons here use the ignore-lock variant because Show locks buttons globally, and these
        // must stay clickable while the dialog is open.
        NGUIButton cBtn = NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "CancelBtn", OnCancelBtn_Click, null, 51, "sound002");

        // InitCostBtn creates the button with no callback, so each handler is attached right after
        // it.
        InitCostBtn(m_NormalCost, "Normal");
        m_NormalCost.pBtn.OnClickCallBack = OnNormalBtn_Click;

        InitCostBtn(m_ItemMallCost, "Itemmall");
        m_ItemMallCost.pBtn.OnClickCallBack = OnItemMallBtn_Click;

        NGUICustomTools.SetLabel(m_BaseGUI, "TitleLab", 930);
        NGUICustomTools.SetLabel(m_BaseGUI, "ContentLab", 931);
        m_LvUpInfo = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "LvUpInfoLab");

        //GUI基礎設定
        Hide();
        EnalbeFadeEffect(true);
        SetFadeInType(ENUM_UIFadeType.ScaleIn);
    }

    /// <summary>
    /// Child widgets are found by prefix, so "Itemmall" resolves to "ItemmallMoneyBtn",
    /// "ItemmallMoneyLab" and "ItemmallMoneyRate".
    /// </summary>
    private void InitCostBtn(cUICostBtn pCostBtn, string PreStr)
    {
        pCostBtn.pBtn = NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, PreStr + "MoneyBtn", null, null, 0, "sound002");
        pCostBtn.pCostLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, PreStr + "MoneyLab");
        pCostBtn.pRateLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, PreStr + "MoneyRate");
    }

    //-----------------------------------------------------------
    public override void Show()
    {
        base.Show();
        SoundEffect.PlaySoundEffect("sound004");
        // The global lock is released only in Hide, so every path that shows this dialog must end
        // in Hide.
        NGUIButton.SetLockButton(true);
    }

    public override void Hide()
    {
        base.Hide();

        NGUIButton.SetLockButton(false);
    }

    //--private------------------------------------------------
    private class cUICostBtn
    {
        /// <summary>
        /// The button's user data holds the cost, which the click handlers read back as an int.
        /// </summary>
        public NGUIButton pBtn;
        public NGUILabel pCostLab;
        public NGUILabel pRateLab;
    }

    //--private------------------------------------------------
    private const string GUI_PREFAB_PATH = "PetEvolutionCheckGUI";

    private static UI_PetEvolutionCheck _instance = null;

    private NGUILabel m_LvUpInfo;

    private S_PetData m_pEvolutionPet;
    /// <summary>
    /// Stays -1 until SetShowEvolutionInfo stores a position.
    /// </summary>
    private int m_TargetPos = -1;

    /// <summary>
    /// Written by DoPetEvolution and read by RequestPetEvolution, so the confirm step must come
    /// before the request.
    /// </summary>
    private ENUM_MoneyType m_emMoneyType;

    private cUICostBtn m_NormalCost = new cUICostBtn();
    private cUICostBtn m_ItemMallCost = new cUICostBtn();

    //-----------------------------------------------------------
    private UI_PetEvolutionCheck() : base(GUI_PREFAB_PATH) { }

    public static UI_PetEvolutionCheck Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PetEvolutionCheck();
            }
            return _instance;
        }
    }

    public void SetShowEvolutionInfo(S_PetData pEvolutionPet, int TargetPetPos)
    {
        Show();

        if (pEvolutionPet == null)
        {
            UnityEngine.Debug.LogWarning("傳入的是空的Pet");
            return;
        }

        m_pEvolutionPet = pEvolutionPet;
        m_TargetPos = TargetPetPos;

        // The template is keyed by how many times the pet has evolved, so a pet with
        // iEvolutionCount 2 reads template 2.
        int EvolutionCount = pEvolutionPet.iEvolutionCount;

        S_PetEvolution_Tmp InitialData = GameDataDB.PetEvolutionDB.GetData(EvolutionCount);

        if (InitialData == null)
        {
            UnityEngine.Debug.LogWarning("SetShowEvolutionInfo:無法取得進化時所需的等級樣版[" + EvolutionCount + "]");
            return;
        }

        m_LvUpInfo.Text = InitialData.Name;

        SetCostOnBtn(m_NormalCost, InitialData.NormalCost, InitialData.NormalRate);
        SetCostOnBtn(m_ItemMallCost, InitialData.ItemMallCost, InitialData.ItemMallRate);
    }

    private void SetCostOnBtn(cUICostBtn pCostBtn, int Cost, int Rate)
    {
        pCostBtn.pBtn.SetUserData(Cost);
        pCostBtn.pCostLab.Text = Cost.ToString();

        // The rate is stored in tenths: a Rate of 755 becomes 75.5 before it is formatted through
        // string 929.
        float ct = ((float)Rate) / 10;
        string strRate = string.Format(GameDataDB.StrID(929), ct);
        pCostBtn.pRateLab.Text = strRate;
    }

    public override bool OnDeviceReturnBtnPress()
    {
        Hide();
        UI_PetPickup.Instance.Show();
        return true;
    }

    private void OnItemMallBtn_Click(NGUIElement Element, object UserData)
    {
        int ct = (int)UserData;
        string strMsg = string.Format(GameDataDB.StrID(932), ct);
        // The cost travels as the OK box's user data, and the confirm callback casts it back from
        // the button.
        UI_OkCancelBox.Instance.SetOkCancelBox(strMsg, 50, 51, CB_UseItemMallMoney, ct);
    }

    private void CB_UseItemMallMoney(NGUIButton btn)
    {
        int ct = (int)btn.GetUserData();
        // On false the evolution stops here, and no currency or state is recorded.
        if (Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(ct, string.Empty) == false)
            return;

        DoPetEvolution(ENUM_MoneyType.ItemMallMoney);
    }

    private void OnNormalBtn_Click(NGUIElement Element, object UserData)
    {
        int ct = (int)UserData;
        string strMsg = string.Format(GameDataDB.StrID(933), ct);
        UI_OkCancelBox.Instance.SetOkCancelBox(strMsg, 50, 51, CB_UseNormalMoney, ct);
    }

    private void CB_UseNormalMoney(NGUIButton btn)
    {
        int ct = (int)btn.GetUserData();
        if(Project1App.instance.StoreSys.CheckMoneyEnoughAndShowBuy(ct, string.Empty) == false)
            return;

        DoPetEvolution(ENUM_MoneyType.NormalMoney);
    }

    private void DoPetEvolution(ENUM_MoneyType emMoneyType)
    {
        m_emMoneyType = emMoneyType;

        Hide();

        UI_PetView.Instance.SetShowPet(0, m_pEvolutionPet, UI_PetView.Instance.GetNowReturnUI(), true);
        UI_PetTrainingOnFind.Instance.SetShowEvolution();
    }

    public void RequestPetEvolution()
    {
        // The pet's attributes are captured before the request is sent, so there is a
        // pre-evolution snapshot.
        UI_PetView.Instance.GetPetAttrBeforeEvolution();

        UI_WaitRespone.Instance.Show();

        // This needs SetShowEvolutionInfo and DoPetEvolution to have run first, since it reads
        // m_pEvolutionPet, m_TargetPos and m_emMoneyType.
        JsonSlot_Pet.PetEvolution(m_pEvolutionPet.iPos, m_TargetPos, m_emMoneyType);
    }

    private void OnCancelBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }
}
