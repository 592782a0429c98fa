/*
 * Lists the pets from a pet draw in a shared package view. SetShowPetLottoPackage turns the drawn
 * entries into pet data by GUID and opens the function bar. Show and RefreshUI hand that list to
 * the package view through a FilterRule_PetLottoData. Initialize configures the package once: a
 * title string, the pet package size, and the previous-page button as the only enabled button,
 * which returns to the draw board.
 */
using UnityEngine;
using System.Collections.Generic;

//==============================================================
/// <summary>
/// 輔助顯示UI_Package物件
/// 由於背包使用範圍太广，將其包成獨立的GameObject專用
/// </summary>
//==============================================================
public class UI_LottoPetPackage : UI_IPackagebase
{
    //======================= const =======================
    private const string GUI_PREFAB_PATH = "";
    //======================= fun =======================
    private static UI_LottoPetPackage _instance;

    /// <summary>
    /// Filled by SetShowPetLottoPackage and read by each ShowPetLottoPackage call.
    /// </summary>
    private List<S_PetData> m_Pets = new List<S_PetData>();
    private SortRule_PetData m_DefaultSortRule = new SortRule_PetData(ENUM_PetSort.Name);

    //排序頁籤
    private List<cSelectOption> m_SortOptions = new List<cSelectOption>();

    //======================= func =======================
    private UI_LottoPetPackage() : base(string.Empty) { } //只給被繼承用的建構子

    public static UI_LottoPetPackage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_LottoPetPackage();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        // Repeat calls return here, so the package settings are built once.
        if (IsInitialize()) return;
        else base.Initialize();
        SetPackageBaseParam();

    }

    private void SetPackageBaseParam()
    {
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.strTitle = GameDataDB.StrID(652);
        m_PackageBaseParam.ShowSize.bPetPackageSize = true;
        m_PackageBaseParam.GameDataOnSelectedCB = OnPackageBase_GameDataSelected;

        //功能界面的按鈕初始化
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null, 0, 0);
        // The only enabled button; every other function button is set off with no handler.
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null, 0, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, false, null, 0, 0);
    }

    /// <summary>
    /// 顯示介面
    /// </summary>
    public override void Show()
    {
        base.Show();
        ShowPetLottoPackage();

        // Focus moves to the first slot after the view is filled.
        m_PackageBase.SetFocusOnSlot(0);
    }

    #region 更新UI介面
    //重新整理更新介面
    public void RefreshUI()
    {
        ShowPetLottoPackage();
    }

    #endregion

    //顯示祈願後的寵物包
    public void SetShowPetLottoPackage(List<S_Pet_Tmp> PetTmps)
    {
        // Clearing first keeps the previous draw's pets out of the list. An empty PetTmps leaves
        // an empty view.
        m_Pets.Clear();
        foreach (var petTmp in PetTmps)
        {
            m_Pets.Add(new S_PetData(petTmp.GUID));
        }

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    private void ShowPetLottoPackage()
    {
        FilterRule_PetLottoData emPetLotto = new FilterRule_PetLottoData();
        // The list is assigned by reference, so later changes to m_Pets show up on the next
        // refresh.
        emPetLotto.m_PetLottoDatas = m_Pets;
        m_PackageBase.ShowPackageView(emPetLotto, false, true);
    }

    //回到祈願首頁
    private void OnPrevBtnUp_Click(NGUIElement Element, System.Object UserData)
    {
        UI_LottoMain.Instance.Show_ForReturn();
    }

    private void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData)
    {
    }

    private void OnPackageBase_SortBtnSelected(cSelectOption pSlot)
    {
        Debug.Log("OnPackageBase_SortBtnSelected");
    }

    private void OnPackageBase_WeaponTypeChange(ENUM_WeaponType emWeaponType)
    {
    }
}
