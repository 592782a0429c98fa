/*
 * Builds a single shared pet-viewing screen that lists the player's pets sorted by quality and
 * shows one at a time, with its attributes, evolution stars, a 3D model and function buttons; the
 * user steps through the pets with arrow buttons and rotates the model by dragging. Callers first
 * call SetShowPet to record the hero ID, the target pet and the screen to return to, then open
 * this screen through the function bar. Show attaches the shared role-info and pet-bar UIs and
 * calls ShowPet, which rebuilds m_PetData, picks one pet through PickupShowPetData and updates the
 * sub-views. Server callbacks re-read the pet data, and GetPetAttrBeforeEvolution must run before
 * PetEvolutionResult so the attribute difference has a baseline.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

/// <summary>
/// 這張UI要用來取代切換UI的方式，因為目前只能選擇一隻只能確宵出戰，
/// 不能直接選擇寵物栏的寵物來進行使用，所以要統一一張UI來做使用寵物
/// 這張UI取名叫做PetView 
/// </summary>
/// !!!!注意特別注意，為了使用者可以拿寵物做欄位的操作，因此這張UI的上方會有寵物欄
// -2014/11/25
public class UI_PetView : NGUIChild
{
    const string GUI_PREFAB_PATH = "PetViewGUI";
    /// <summary>
    /// Created lazily by Instance; the private constructor keeps outside code from making other
    /// instances.
    /// </summary>
    static UI_PetView _instance;
    //--標題
    cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    //--寵物的屬性秀出來
    cUIPetAttrInfo m_UIPetAttrInfo = new cUIPetAttrInfo();

    //--演化用的星星
    cUIPetEvolutionStar m_EvolutionStar = new cUIPetEvolutionStar();

    //--寵物的3D角色秀出來
    UI_PetInfo m_RoleInfo;

    //--寵物欄
    UI_PetViewPackage m_PetViewPackage;
    GameObject m_PetInfoRoot;           // 寵物資訊Root

    //--寵物演化畫面
    cUIPetEvolutionAttrDiff m_EvolutionAttrDiff = new cUIPetEvolutionAttrDiff();

	//--使用拖曳來移動寵物
	cUIChangeRolePanel m_ChangeRolePanel = new cUIChangeRolePanel();

    //-- 寵物功能的按鈕部分
    GameObject m_FunBtns;
    cUIPetFunc m_PetFunc = new cUIPetFunc();

    //-- 顯示用預設的SortRule
    SortRule_PetData m_DefaultSortRule = new SortRule_PetData(ENUM_PetSort.Quality);
    /// <summary>
    /// Rebuilt by GetPetData on each ShowPet call; m_ShowIndexInPetData is an index into this list.
    /// </summary>
    List<S_PetData> m_PetData = new List<S_PetData>();
    /// <summary>
    /// -1 means no index has been chosen yet. Hide resets it to -1 and ChangePet moves it.
    /// PickupShowPetData clamps it when the list has shrunk, e.g. index 5 with 4 pets becomes 3.
    /// </summary>
    int m_ShowIndexInPetData = -1;  // 當前顯示的index

    // 進入這個畫面需要指定的參數
    int m_HeroID;
    /// <summary>
    /// When set, PickupShowPetData returns it directly. ChangePet and FixShowIndexInPetData clear
    /// it so that selection by index takes over.
    /// </summary>
    S_PetData m_TargetPet = null;
    ENUM_Function m_emReturnUI;

    /// <summary>
    /// Used once: the first match in PickupShowPetData resets it to -1, so later refreshes follow
    /// the index instead.
    /// </summary>
    int m_DefaultPetPos = -1;   // 當Show時，會弄準備要顯示的寵物的pos

    // 因為有些玩法有可能連這個畫面，但是又沒有寵物欄，所以要True
    bool m_PetVisible = true;

    NGUILabel m_NoPetNoticeLab;     // 沒有寵物的文字
    NGUILabel m_ValueTitleLab, m_SkillTitleLab, m_StarTitleLab; // 參雜在介面上的title

	//-- 這是為了在NGUI畫面上可以點到這個台面來,所以需要在UI上建一張未顯示的GUI來把這個GUI加進去
	GameObject m_PetViewPackageGUI_RefPos = null;

    // 演化前的寵物數值
    S_RoleAttr m_OldPetAttr;

    // 在UI上生出來的寵物SpriteID
    int m_PetSpriteID = -1;

    private UI_PetView()
        : base(GUI_PREFAB_PATH)
    {

    }

    static public UI_PetView Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PetView();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Does nothing when already initialized. The final Hide call leaves the screen hidden, with
    /// the index at -1 and no target.
    /// </summary>
    override public void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        // 取得參考用的Root
        m_PetViewPackageGUI_RefPos = NGUICustomTools.GetGameObject(m_BaseGUI, "PetViewPackageGUI_RefPos", true);
        
        // 介面上榜上的文字
        m_NoPetNoticeLab = NGUICustomTools.SetLabel(m_BaseGUI, "NoPetNoticeLab", 414);
        m_ValueTitleLab = NGUICustomTools.SetLabel(m_BaseGUI, "ValueTitleLab", 939);
        m_SkillTitleLab = NGUICustomTools.SetLabel(m_BaseGUI, "SkillTitleLab", 940);
        m_StarTitleLab = NGUICustomTools.SetLabel(m_BaseGUI, "StarTitleLab", 941);

        // 屬性的初始化
        m_UIPetAttrInfo.Init(m_BaseGUI);

        // 寵物資訊Root
        m_PetInfoRoot = NGUICustomTools.GetGameObject(m_BaseGUI, "PetInfo", true);
        m_PetInfoRoot.SetActive(false);
        m_UIPetAttrInfo.SetIsShowPetQualitySprite(false);   // 不顯示品質星星

        // 進化星星的初始化
        m_EvolutionStar.Init(NGUICustomTools.GetGameObject(m_BaseGUI, "Evolution", true), "Star", UIStarType.No1);

        // 進化差異顯示
        m_EvolutionAttrDiff.Init(NGUICustomTools.GetGameObject(m_BaseGUI, "PetEvolutionInfo", true));

        // 角色3D顯示的初始化
        m_RoleInfo = UI_PetInfo.Instance;

		//-- 角色的拖曳控制(放到上層)
		m_ChangeRolePanel.Init(m_BaseGUI, "ChangePetDragPlane");
		// Dragging on this panel rotates the displayed pet through RotatePetCB rather than
		// switching pets.
		m_ChangeRolePanel.SetRotateRoleCB(RotatePetCB);

        NGUICustomTools.SetButton(m_BaseGUI, "ArrowLeftBtn", OnArrowLeftBtn_Click, null, 0, "sound002");
        NGUICustomTools.SetButton(m_BaseGUI, "ArrowRightBtn", OnArrowRightBtn_Click, null, 0, "sound002");

        // 寵物功能
        m_FunBtns = NGUICustomTools.GetGameObject(m_BaseGUI, "FunBtns", true);
        m_PetFunc.Init(m_FunBtns);

        // 寵物欄的初始化
        m_PetViewPackage = UI_PetViewPackage.Instance;

        InitTitle();
        EnalbeFadeEffect(true);

        Hide();
    }

    override public void ReleaseUI()
    {
        m_UIPetAttrInfo.Release();
        m_EvolutionStar.Release();
        m_EvolutionAttrDiff.Release();

        base.ReleaseUI();
    }

    void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 417);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }
    public void Refresh_TitleBar()
    {
        m_TitleBar.ShowPetPackageSize(true);
    }

    override public void Show()
    {
        // The shared role-info and pet-bar UIs are initialized on first use, then moved under this
        // GUI; Hide reverses this with JoinUIRoot.
        base.Show();

        // 角色info的初始化
        if (m_RoleInfo != null)
        {
            if (m_RoleInfo.IsInitialize() == false)
            {
                m_RoleInfo.Initialize();
            }
            m_RoleInfo.JoinToUI(m_BaseGUI);
        }

        if (m_PetViewPackage != null)
        {
            if (m_PetViewPackage.IsInitialize() == false)
                m_PetViewPackage.Initialize();

            NGUICustomTools.AddGameObject(m_BaseGUI, m_PetViewPackage.GetGameObject(), Vector3.zero);
        }

        // 設定寵物顯示在正確位置
        Project1App.instance.LobbySystem.SetLobbyState(ENUM_LobbyState.ShowPet, false);

        ShowPet();
    }

    /// <summary>
    /// Reopens with the previous-page fade and leaves the stored target, hero and return screen
    /// unchanged.
    /// </summary>
    public void Show_ForReturn()
    {
        SetFadeInType_PrevPage();

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    override public void Hide()
    {
        base.Hide();

        m_EvolutionAttrDiff.Hide();
		// With the target and index cleared, the next ShowPet without SetShowPet picks by
		// m_DefaultPetPos, then hero ID, then the first pet.
		m_TargetPet = null;
        // 把角色資訊隱藏
        if (m_RoleInfo != null)
            m_RoleInfo.Hide();

        // 離開前把寵物欄隱藏，否則可能會發生下面的情況
        // -GameScene -> PetView使用寵物欄修改且關閉寵物介面 -> 進入戰鬥 -> 關閉戰鬥發現寵物欄會出現
        if (m_PetViewPackage != null)
            m_PetViewPackage.Hide();

        m_ShowIndexInPetData = -1;

        // Only initialized UIs are moved back, because uninitialized ones have no object to move.
        if (m_RoleInfo != null && m_RoleInfo.IsInitialize())
            m_RoleInfo.JoinUIRoot();

        if (m_PetViewPackage != null && m_PetViewPackage.IsInitialize())
            m_PetViewPackage.JoinUIRoot();
    }

    // 改變Title所屬的Parent
    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    /// <summary>
    /// Opens the screen stored in m_emReturnUI by SetShowPet. Values without a case log a warning
    /// and fall back to the dungeon map. It returns true on every path.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        switch (m_emReturnUI)
        {
            case ENUM_Function.Map:
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
            case ENUM_Function.Compaign_List:
                UI_CompaignList.Instance.Show_ForReturn();
                break;
            case ENUM_Function.PetBoard:
                UI_PetBoard.Instance.Show_ForReturn();
                break;

            case ENUM_Function.PetPackage:
                UI_PetPackage.Instance.Show_ForReturn();
                break;

            default:
                UnityEngine.Debug.LogWarning("UI_Role.OnDeviceReturnBtnPress:沒有支援返回界面[" + m_emReturnUI + "]的實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }

        UI_FunctionBar.Instance.Show();

        return true;
    }

    override public void Update()
    {
        base.Update();

		// Checked every frame: while either box is visible the pet model is hidden, and once both
		// boxes close it is shown again.
		bool bUI_Visisble = false;
		bUI_Visisble = bUI_Visisble | UI_SelectBox.Instance.IsVisible();
		bUI_Visisble = bUI_Visisble | UI_OkCancelBox.Instance.IsVisible();

		// 如果select box出現，讓寵物消失
		if (m_PetVisible && bUI_Visisble)
		{
			Project1App.instance.PetWeaponSys.SetPetGameObjectVisible(false);
			m_PetVisible = false;
		}

		// 如果select box關閉，讓寵物出現
		if (!m_PetVisible && !bUI_Visisble)
		{
			Project1App.instance.PetWeaponSys.SetPetGameObjectVisible(true);
			m_PetVisible = true;
		}
    }

    // HeroID可能會是-1，是使用在NoticeBox使用寵物的情況
    // 因為Return的UI有分
    public void SetShowPet(int HeroID, S_PetData pPetData, ENUM_Function ReturnUI, bool bShowForReturn = false)
    {
        // If pPetData is null, m_DefaultPetPos becomes -1, and selection falls back to the hero ID
        // or the first pet.
        m_HeroID = HeroID;
        m_TargetPet = pPetData;
        m_emReturnUI = ReturnUI;
        if (m_TargetPet != null)
            m_DefaultPetPos = m_TargetPet.iPos;
        else
            m_DefaultPetPos = -1;

        if (bShowForReturn)
            SetFadeInType_PrevPage();
        else
            SetFadeInType_NextPage();

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public ENUM_Function GetNowReturnUI()
    {
        return m_emReturnUI;
    }

    /// <summary>
    /// 外部呼叫通知UI要刷新畫面
    /// </summary>
    public void RefreshUI_ForServerUpdate()
    {
        // Does nothing while the screen is hidden, so server updates received off-screen are
        // ignored.
        if (IsVisible() == false)
            return;

        UI_WaitRespone.Instance.Hide();

        // 如果還可以拿到m_TargetPet，必需使用新資料來顯示介面，不然顯示的值會有誤
        if (m_TargetPet != null)
            m_TargetPet = Project1App.RoleSys().GetPetDataByPos(m_TargetPet.iPos);

        ShowPet();
    }

    /// <summary>
    /// Passing false skips rebuilding and re-centering the pet bar; every other part is updated in
    /// either case.
    /// </summary>
    public void ShowPet(bool bRefreshPetViewPackage = true)
    {        
        m_UIPetAttrInfo.SetFirstShow(true);
        GetPetData();
        // With no pets, the notice is shown and the buttons are hidden, and the method returns
        // before the other sub-views are touched.
        if (m_PetData.Count == 0)
        {
            ShowEmptyPet(true);
            return;
        }

        ShowEmptyPet(false);
        m_TargetPet = PickupShowPetData();
        if (m_TargetPet == null)
        {
            UnityEngine.Debug.LogWarning("無法取得可以顯示的S_PetData");
            ShowEmptyPet(false);
        }
        m_UIPetAttrInfo.ShowPetInfo(m_TargetPet);
        m_EvolutionStar.ShowPetInfo(m_TargetPet);
        if (m_RoleInfo != null)
        {
            m_RoleInfo.Show();
        }
        m_PetFunc.ShowPetData(m_TargetPet);
        
        if (m_PetViewPackage != null && bRefreshPetViewPackage)
        {
            m_PetViewPackage.ShowPetData(m_PetData);
            // The pet bar is placed at the hidden reference object's position, then scrolled so
            // the selected pet's slot is centered.
            m_PetViewPackage.GetGameObject().transform.localPosition = m_PetViewPackageGUI_RefPos.transform.localPosition;
            m_PetViewPackage.SpringPetSlotToCenter(m_TargetPet.iPos);            
        }

        // 在這個地方生寵物
        m_PetSpriteID = Project1App.instance.LobbySystem.CreatePetOnUI(m_TargetPet, -0.745f, 1f);

        ShowTitle();
    }

    void ShowTitle()
    {
        m_TitleBar.ShowPetPackageSize(false);
    }

    // 決定要顯示哪個S_PetDataData
    S_PetData PickupShowPetData()
    {
        int iCount = m_PetData.Count;
        if (m_TargetPet != null)
        {
            // Records the target's index so arrow navigation continues from it. The search runs
            // only when no index is set yet.
            if (m_ShowIndexInPetData == -1)
            {
                for (int v = 0; v < iCount; v++)
                {
                    if (m_PetData[v].iPos == m_TargetPet.iPos)
                    {
                        m_ShowIndexInPetData = v;
                        break;
                    }
                }
            }

            return m_TargetPet;
        }
        else
        {
            // 如果本來沒有指定要顯示的S_PetData的話，m_HeroID大於0或者m_HeroID等於0表示來自寵物欄，除此之外來自其他地方
            if (iCount == 0)
                return null;

            //--來自寵物欄的執行路徑
            if (m_DefaultPetPos >= 0)
            {
                // If no pet has that position, m_DefaultPetPos stays unchanged and the method
                // falls through to index 0.
                for (int v = 0; v < iCount; v++)
                {
                    if (m_PetData[v].iPos == m_DefaultPetPos)
                    {
                        m_ShowIndexInPetData = v;
                        m_DefaultPetPos = -1;
                        return m_PetData[v];
                    }
                }
            }
            else
            {
                //-- 這裡的執行路徑是自己有點圖數字(索引值)
				//--寵物進化可能會造成索引絕對值掉(添加品質的話順序會動到)
                if (m_ShowIndexInPetData >= 0)
                {
                    if (m_ShowIndexInPetData >= iCount)
                        m_ShowIndexInPetData = iCount - 1;

                    return m_PetData[m_ShowIndexInPetData];
                }
                else if (m_HeroID > 0)
                {
                    for (int v = 0; v < iCount; v++)
                    {
                        if (m_PetData[v].iUsedHeroID == m_HeroID)
                        {
                            m_ShowIndexInPetData = v;
                            return m_PetData[v];
                        }
                    }
                }
            }

            m_ShowIndexInPetData = 0;
            return m_PetData[0];
        }
    }

    void ShowEmptyPet(bool bValue)
    {
        // When false, the role info is hidden first; ShowPet shows it again after choosing the
        // pet.
        if (bValue == false && m_RoleInfo != null)
            m_RoleInfo.Hide();
        m_NoPetNoticeLab.SetVisible(bValue);
        m_FunBtns.SetActive(!bValue);
    }

    /// <summary>
    /// 取得顯示用寵物清單
    /// </summary>
    void GetPetData()
    {
        // 顯示所有寵物
        FilterRule_PetData Filter = new FilterRule_PetData();
        // The sort rule is the only rule set on the filter here. Each item returned by DoFilter is
        // cast to S_PetData by the typed foreach.
        Filter.SortRule = m_DefaultSortRule;

        List<I_GameData> pPetData = new List<I_GameData>();
        Filter.DoFilter(pPetData);
        m_PetData.Clear();
        foreach (S_PetData v in pPetData)
        {
            m_PetData.Add(v);
        }
    }

    /// <summary>
    /// 當外部要對這個UI進行關閉，必需要呼叫下面做相關的修正
    /// </summary>
    public void FixShowIndexInPetData(S_PetData pPetData)
    {
        // Matches by Equals. If the pet is not found, nothing changes; otherwise the next ShowPet
        // selects by this index, because the target is cleared.
        int iIndex = m_PetData.FindIndex((r) => { return r.Equals(pPetData); });
        if (iIndex == -1)
            return;

        m_ShowIndexInPetData = iIndex;
        m_TargetPet = null;
    }

    // 設定功能按鈕有沒有出現
    public void SetFunBtnVisible(bool bValue)
    {
        m_FunBtns.SetActive(bValue);
    }

    public S_PetData GetTargetPet()
    {
        return m_TargetPet;
    }

    public int GetNowSelectHeroID()
    {
        return m_HeroID;
    }

    void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }

    void ChangePetCB(float DiffValue)
    {
        // A negative drag difference moves to the next pet, and any other value moves to the
        // previous one.
        if (DiffValue < 0)
            ChangePet(true);
        else
            ChangePet(false);

        m_TargetPet = null;
        ShowPet();
    }
    public void RotatePetCB(float DiffValue)
    {
        // The sign is inverted before the rotation is passed to the lobby system.
        float f = -DiffValue;
        Project1App.instance.LobbySystem.SetLobbyPetRotateY(f);
    }


    void OnArrowLeftBtn_Click(NGUIElement Element, object UserData)
    {
        ChangePet(false);
    }

    void OnArrowRightBtn_Click(NGUIElement Element, object UserData)
    {
        ChangePet(true);
    }

    void ChangePet(bool bNextPet)
    {
        if (bNextPet)
        {
            // There is no upper clamp here: the next PickupShowPetData clamps it, so with 5 pets,
            // index 4 becomes 5 and then returns to 4. A decrement is clamped at 0 here.
            m_ShowIndexInPetData++;
        }
        else
        {
            m_ShowIndexInPetData--;
            if (m_ShowIndexInPetData < 0)
                m_ShowIndexInPetData = 0;
        }

        m_TargetPet = null;
        ShowPet();
    }

    /// <summary>
    /// Server來通知寵物演化結果
    /// </summary>
    /// <param name="PetPos"></param>
    /// <param name="Result"></param>
    public void PetEvolutionResult(int PetPos, int Result)
    {
        UI_WaitRespone.Instance.Hide();

        // A result of 0 is a failure: the death animation plays without an effect, the failure is
        // shown in the diff panel, and no refresh happens.
        if (Result == 0)
        {
            PlayPetAnimAndEffect(ENUM_Anim.Dead, false);
            m_EvolutionAttrDiff.SetFaile();
            return;
        }

        // Refreshing first replaces m_TargetPet with the server-updated data before the new
        // attributes are calculated.
        RefreshUI_ForServerUpdate();

        // 計算演化後的數值
        S_RoleAttr RoleAttrAfter = new S_RoleAttr();
        C_RoleValueCal.CalAttr_PetWeapon(m_TargetPet, null, ref RoleAttrAfter, true);
        S_RoleAttr RoleAttrDiff = new S_RoleAttr();
        C_RoleValueCal.CalAttr_PetWeapon(m_TargetPet, null, ref RoleAttrDiff, true);
        // The difference is the new attributes minus m_OldPetAttr, recorded earlier by
        // GetPetAttrBeforeEvolution.
        RoleAttrDiff.MinusTarget(m_OldPetAttr);
        m_EvolutionAttrDiff.ShowDiff(RoleAttrAfter, RoleAttrDiff, true);

        m_EvolutionStar.ShowEvolutionSuccessEffect();

        PlayPetAnimAndEffect(ENUM_Anim.Attack, true);
    }

    // 顯示演化效果前，記錄演化前的寵物數值
    public void GetPetAttrBeforeEvolution()
    {
        m_OldPetAttr = new S_RoleAttr();
        C_RoleValueCal.CalAttr_PetWeapon(m_TargetPet, null, ref m_OldPetAttr, true);
    }

    void PlayPetAnimAndEffect(ENUM_Anim emType, bool bPlayEffect)
    {
        // 取得畫畫用的寵物
        GameObjectSprite PetSpObj = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(m_PetSpriteID);
        // If the sprite cannot be found, a warning is logged and neither the animation nor the
        // effect plays.
        if (PetSpObj == null)
        {
            UnityEngine.Debug.LogWarning("PlayPetAnim:無法取得寵物[" + m_PetSpriteID + "]的GameObjectSprite");
            return;
        }

        PetSpObj.PlayAnim(emType, string.Empty, false);

        if (bPlayEffect)
        {
            // 播放演出效果
            int iEffectID = 3025;
            // An evolution count of 8 or more selects 3027 and a count of 3 to 7 selects 3026.
            // Otherwise, or with no target, 3025 is kept.
            if (m_TargetPet != null)
            {
                if (m_TargetPet.iEvolutionCount >= 8)
                    iEffectID = 3027;
                else if (m_TargetPet.iEvolutionCount >= 3)
                    iEffectID = 3026;
            }

            Vector3 v2Pos = PetSpObj.GetPosition();

            C_EffectCreator.CreateEffect_Position(iEffectID, v2Pos, true);
        }
    }
}
