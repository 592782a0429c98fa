/*
 * Builds a scrolling bar of function buttons and switches between the full-screen UIs it lists. A
 * settings list pairs each function with an optional button name, a string ID and its target UI.
 * Init_FunBtn turns the entries that have a button name into cUIFunctionBarSlot objects keyed by
 * function. Opening a function hides every other listed UI, then shows or toggles the requested
 * one, with the map entry as fallback. A static name-to-template table, built lazily from the
 * function switch data, decides which slots are enabled, and Show refreshes the new-item icons.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_FunctionBar : NGUIChild {
	//ENUM_Function mappingGameObject
	public struct	FunBtnSetting {
		/// <summary>
		/// One row of the function table. An empty or null GameObjectName means the function has a
		/// UI but no bar button, and a StrID of zero or less keeps the button's existing label.
		/// </summary>
		public ENUM_Function	emFun;
		public string			GameObjectName;
		public int				StrID;
		public NGUIChild		TargetUI;
		public FunBtnSetting(ENUM_Function emFunValue, string Name, int theStrID, NGUIChild UIValue) {
			emFun			= emFunValue;
			GameObjectName	= Name;
			StrID			= theStrID;
			TargetUI		= UIValue;
		}
	};
	private const string	GUI_PREFAB_PATH	= "FunctionBarGUI";
	private NGUIScrollView	m_ScrollView = null;
	private NGUIGrid		m_FuncGrid = null;
	/// <summary>
	/// Ordered function table, filled once by InitFunctionSetting. Positions matter here:
	/// Init_FunBtn treats position 49 specially, and OpenFunctionBarUI indexes the list both by
	/// enum value and by position 0.
	/// </summary>
	private List<FunBtnSetting> m_FunBtnSetting = new List<FunBtnSetting>();
	/// <summary>
	/// Slots exist only for entries that have a button name, and not for the GMTool button when the
	/// player is not a GM. Code that indexes this dictionary directly relies on those keys being
	/// present.
	/// </summary>
	private Dictionary<ENUM_Function, cUIFunctionBarSlot> m_FuncSlot = new Dictionary<ENUM_Function, cUIFunctionBarSlot>();

	/// <summary>
	/// Current and previous function are updated together in OpenFunctionBarUI. The current one is
	/// reset to Map whenever no UI ends up shown.
	/// </summary>
	private ENUM_Function	m_NowFunction = ENUM_Function.Null;
	private ENUM_Function	m_preFunction = ENUM_Function.Null;

	private UI_FunctionBar() : base(GUI_PREFAB_PATH) {}
	private static UI_FunctionBar _instance;
	/// <summary>
	/// Lazily created single instance; the private constructor hands the prefab path to the base
	/// class.
	/// </summary>
	public static UI_FunctionBar Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new UI_FunctionBar();
			}
			return _instance;
		}
	}
	//檢查是否有開關的功能
	static private Dictionary<string, int>	m_GameFunctionOpen = new Dictionary<string, int>();

	/// <summary>
	/// Returns early once initialized. Buttons are built after the base has loaded the prefab, and
	/// then every button except the map one is hidden.
	/// </summary>
	public override void Initialize() {
		if (IsInitialize()) {
			return;
		}
		base.Initialize();

		Init_FunBtn();
		//強制隱藏
		SetFunctionVisible(false);
	}
	/// <summary>
	/// Slots are cleared before the base destroys the button objects they reference. The settings
	/// list is kept, so a later Initialize reuses it without adding the entries again.
	/// </summary>
	public override void ReleaseUI() {
		m_FuncSlot.Clear();
		//will destory all children
		base.ReleaseUI();
	}
	//Init FunBtns
	private void Init_FunBtn() {
		// Buttons are authored under the "FunBtns" grid. Each named one is added to "Grid", wired
		// up and wrapped in a slot, and then the "FunBtns" object itself is destroyed.
		InitFunctionSetting();

		m_ScrollView= m_BaseGUI.GetChild<NGUIScrollView>("Plane(ClippedView)");
		m_FuncGrid	= m_BaseGUI.GetChild<NGUIGrid>("Grid");

		NGUIGrid FunGrid = m_BaseGUI.GetChild<NGUIGrid>("FunBtns");
		//because old grid's component have been removed, need to reset cell size.
		m_FuncGrid.SetCellHeight(FunGrid.GetCellHeight());
		m_FuncGrid.SetCellWidth(FunGrid.GetCellWidth());

		m_FuncSlot.Clear();
		GameObject goFuncBtns = FunGrid.GetGameObject();
		int nLen = m_FunBtnSetting.Count;
		for(int Index = 0; Index < nLen; Index ++) {
			FunBtnSetting FunBtn = m_FunBtnSetting[Index];
			if (FunBtn.GameObjectName == null ||
				FunBtn.GameObjectName.Length == 0) {
				continue;
			}
			// Counting the Add calls in InitFunctionSetting, index 49 is the GMTool entry.
			// Inserting entries earlier in that list changes which button the GM check below
			// hides. For non-GMs that button gets no grid entry and no slot.
			GameObject goBtn = NGUICustomTools.GetGameObject(goFuncBtns, FunBtn.GameObjectName, true);
			
			//測試工具只顯示給GM
			if (Index == 49 && !UI_GMTool.Instance.IsGM()) {
				goBtn.SetActive(false);
			} else {
				m_FuncGrid.AddChild(goBtn);

				NGUIButton emBtn = goBtn.GetChild<NGUIButton>(FunBtn.GameObjectName);
				emBtn.OnClickCallBack = OnFunBtn_Click;
				if (FunBtn.StrID > 0) {
					emBtn.Text	= GameDataDB.StrID(FunBtn.StrID);
				}
				// The user data carries the function, so the shared click handler can tell the
				// buttons apart.
				emBtn.SetUserData(FunBtn.emFun);
				emBtn.SetClickSound("sound001");
				
				cUIFunctionBarSlot FuncSlot = new cUIFunctionBarSlot();
				FuncSlot.Init(emBtn, FunBtn.emFun);
				// Dictionary.Add throws if two named entries share the same function.
				m_FuncSlot.Add(FunBtn.emFun, FuncSlot);
			}
		}
		m_FuncGrid.Reposition();

		// Must run after the loop, because it indexes slots by key and throws for any of its
		// functions that lacks a slot.
		SetFunctionSlotCheckFunctionName();

		Object.Destroy(goFuncBtns);
	}
	private void InitFunctionSetting() {
		// Keeps the list from being filled twice, since ReleaseUI leaves it intact.
		if (m_FunBtnSetting.Count > 0) {
			return;
		}
		// The map entry must stay first, because OpenFunctionBarUI shows position 0 as its
		// fallback.
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Map, "FunBtn_01", 900, UI_DungeonMap.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Role, "FunBtn_02", 901, UI_Role.Instance));
		
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoneMain, "FunBtn_03", 902, UI_StoneMain.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StonePackage, "", 0, UI_StonePackage.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoneOnWeapon, "", 0, UI_StoneOnWeapon.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Stone_PickWeapon, "", 0, UI_PickupWeaponItem.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Stone_PickItemAndStone, "", 0, UI_PickupWeaponAndStone.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Stone_PickStone, "", 0, UI_PickupStone.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoneEnchange, "", 0, UI_StoneEnchange.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoneMerger, "", 0, UI_StoneMerger.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoneMergerPerform, "", 0, UI_StoneMergerPerform.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PetBoard, "FunBtn_04", 903, UI_PetBoard.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PetPackage, "", 0, UI_PetPackage.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PetView, "", 0, UI_PetView.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PetAttrRefresh, "", 0, UI_PetAttrRefresh.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PetMerger, "", 0, UI_PetMerger.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PetMergerPerform, "", 0, UI_PetMergerPerform.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PetPickup, "", 0, UI_PetPickup.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PetBook, "", 0, UI_PetBook.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PetTraining, "", 0, UI_PetTraining.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.QuestMain, "FunBtn_05", 904, UI_QuestMain.Instance));
		
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.QuestPackage, "", 0, UI_QuestPackage.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoryList, "", 0, UI_StoryList.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Lotto, "FunBtn_06", 908, UI_LottoMain.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Lotto_SelectCount, "", 0, UI_LottoSelectCount.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Lotto_Perform, "", 0, UI_LottoPerform.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Lotto_StonePackage, "", 0, UI_LottoStonePackage.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Lotto_PetPackage, "", 0, UI_LottoPetPackage.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoneBook, "", 0, UI_StoneBook.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoreMain, "FunBtn_07", 905, UI_StoreMain.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoreList, "", 0, UI_StoreList.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.StoreCosplayRoom, "", 0, UI_CosplayRoom.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.FriendMain, "FunBtn_08", 906, UI_FriendMain.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.FriendList, "", 0, UI_FriendList.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.FriendQuery, "", 0, UI_FriendQuery.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.SystemMain, "FunBtn_09", 907, UI_SystemMain.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.SystemSound, "", 0, UI_SystemSoundSetting.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.SystemAccount, "", 0, UI_SystemAccountSetting.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PushNotificationSetting, "", 0, UI_PushNotificationSetting.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.BillBoard, "", 0, UI_BillBoard.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.BillBoardDetail, "", 0, UI_BillBoardDetail.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Commercial, "", 0, UI_Commercial.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.DungeonList, "", 0, UI_DungeonList.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.DungeonEenter, "", 0, UI_DungeonEnter.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.DungeonItemPickup, "", 0, UI_DungeonItemPickup.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.ItemMoreInfo, "", 0, UI_ItemMoreInfo.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.BoardViewMoreInfo, "", 0, UI_BoardViewMoreInfo.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.ItemEnchance, "", 0, UI_ItemEnchance.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.ItemCanDel, "", 0, UI_ItemPackageCanDel.Instance));
		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.GMTool, "FunBtn_10", 0, UI_GMTool.Instance));

		m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.ItemPackage, "", 0, UI_ItemPackage.Instance));

		//PVP
		{
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_Main, "", 0, UI_PVPMain.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_RoleBoardView, "", 0, UI_PVPRoleBoardView.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_Target, "", 0, UI_PVPTarget.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_TargetPet, "", 0, UI_PVPTargetPet.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_PetTeam, "", 0, UI_PVPPetTeam.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_Challenge, "", 0, UI_PVPChallenge.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_Rank, "", 0, UI_PVPRank.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_PetRank, "", 0, UI_PVPPetRank.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_Reward, "", 0, UI_PVPReward.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_PetReward, "", 0, UI_PVPPetReward.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_RoleView, "", 0, UI_PVPRoleView.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_RoleEquipView, "", 0, UI_PVPRoleEquipItemPackage.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.PVP_RolePetView, "", 0, UI_PVPRolePetPackage.Instance));
		}
		
		//限時任務
		{
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Compaign_Main, "", 0, UI_CompaignMain.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Compaign_LimitTime, "", 0, UI_CompaignLimitTime.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Compaign_List, "", 0, UI_CompaignList.Instance));
		}

		//獎勵資訊
		{
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Reward_Main, "", 0, UI_RewardMain.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Reward_List, "", 0, UI_RewardList.Instance));
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.Reward_IDInput, "", 0, UI_RewardIDInput.Instance));
		}

		S_PackingInfo packingInfo = PackingInfoMgr.GetNowPackingInfo();
		// The game rule entry is added only when the current packing info supplies a UI, so the
		// list length depends on that info.
		if (packingInfo.GameRuleUI != null) {
			m_FunBtnSetting.Add(new FunBtnSetting(ENUM_Function.GameRule, "", 0, packingInfo.GameRuleUI));
		}


		//----------------------
		foreach(FunBtnSetting tmpBtn in m_FunBtnSetting) {
			// Each target UI is told its own function value.
			tmpBtn.TargetUI.SetFunction(tmpBtn.emFun);
		}
	}
	/// <summary>
	/// Every show re-evaluates slot enable state without notifications and refreshes the new-item
	/// icons. The title bar follows the bar's visibility.
	/// </summary>
	public override void Show() {
		base.Show();
		CheckOpenFunction(false);
		//每次開啟UI都檢查是否有新物品
		CheckNewItem();
		// BG 可開關
		UI_TitleBar.Instance.Show();
	}
	public override void Hide() {
		base.Hide();
		// BG 可開關
		UI_TitleBar.Instance.Hide();
	}
	/// <summary>
	/// Returning false leaves the device back button unhandled by this bar.
	/// </summary>
	public override bool OnDeviceReturnBtnPress() {
		//不處理返回鍵
		return false;
	}
	/// <summary>
	/// Show runs first even when no UI is registered for the function. In that case the method
	/// stops right after GetFunctionUI logs its warning.
	/// </summary>
	public void OpenFunctionBarUI(ENUM_Function emFunction, bool CallByUI = true) {
		Show();
		NGUIChild FunUI = GetFunctionUI(emFunction);
		if (FunUI == null) {
			return;
		}
		// Indexes the list by the enum's integer value, so this relies on the entry at that
		// position belonging to the same function. Button clicks pass CallByUI false and get the
		// scale-in fade.
		int Index = (int) emFunction;
		if (CallByUI == false) {
			m_FunBtnSetting[Index].TargetUI.SetFadeInType(ENUM_UIFadeType.ScaleIn);
		}

		m_preFunction = m_NowFunction;
		m_NowFunction = emFunction;

		//隱藏主角以及選單
		Project1App.instance.LobbySystem.SetLobbyState(ENUM_LobbyState.Null, false);
		//隱藏物品
		UI_ItemMoreInfo.Instance.Hide();

		// Every listed UI except the requested one is hidden, including the map when another
		// function is opened.
		int nLen = m_FunBtnSetting.Count;
		for (int nIndex = 0; nIndex < nLen; nIndex ++) {
			if (m_FunBtnSetting[nIndex].emFun == emFunction) {
				continue;
			}
			NGUIChild TargetUI = m_FunBtnSetting[nIndex].TargetUI;
			if (TargetUI != null) {
				TargetUI.Hide();
			}
		}

		//開啟選擇按鈕
		bool bFindFunction = false;
		nLen = m_FunBtnSetting.Count;
		for (int nIndex = 0; nIndex < nLen; nIndex ++) {
			FunBtnSetting fun = m_FunBtnSetting[nIndex];
			if (fun.emFun == emFunction) {
				// A visible non-map function is toggled off: it is hidden, the buttons reappear,
				// and bFindFunction stays false, so the fallback below shows the map. For example,
				// clicking Role while Role is open hides Role and leaves m_NowFunction as Map. The
				// map is never toggled off and keeps the buttons shown, while any other function
				// hides them.
				if (fun.TargetUI.IsVisible() && emFunction != ENUM_Function.Map) {
					fun.TargetUI.Hide();
					SetFunctionVisible(true);
				} else {
					fun.TargetUI.Show();

					bFindFunction = true;
					if (emFunction == ENUM_Function.Map) {
						SetFunctionVisible(true);
					}
					else {
						SetFunctionVisible(false);
					}
				}
			}
		}
		
		//當沒有找到功能時，開啟功能地圖
		if (bFindFunction == false) {
			// Reached on a toggle-off and when no entry matches; position 0 is the map entry.
			m_NowFunction = ENUM_Function.Map;
			m_FunBtnSetting[0].TargetUI.Show();
			SetFunctionVisible(true);
		}

		UI_UserGuide.Instance.ShowUserGuide_ForUIOpen(true);
	}
	/// <summary>
	/// Linear search that returns the first match, or logs a warning and returns null when nothing
	/// matches.
	/// </summary>
	public NGUIChild	GetFunctionUI(ENUM_Function	emFunction) {
		foreach(FunBtnSetting Fun in m_FunBtnSetting) {
			if (Fun.emFun == emFunction) {
				return Fun.TargetUI;
			}
		}
		Debug.LogWarning("沒有對應["+emFunction+"]可以開啟的UI");
		return null;
	}
	public ENUM_Function GetNowFunction() {
		return m_NowFunction;
	}
	public ENUM_Function GetPreFunction() {
		return m_preFunction;
	}
	/// <summary>
	/// Returns an empty string when the current function has no UI.
	/// </summary>
	public string GetNowFunction_UIName() {
		ENUM_Function emFunction = GetNowFunction();
		NGUIChild FunUI = GetFunctionUI(emFunction);
		if (FunUI == null) {
			return string.Empty;
		}
		return FunUI.UIName();
	}
	/// <summary>
	/// The map button is never hidden. The grid and scroll view are refreshed so the layout matches
	/// the new set of visible buttons.
	/// </summary>
	public	void	SetFunctionVisible(bool bValue) {
		foreach(cUIFunctionBarSlot FuncBtn in m_FuncSlot.Values) {
			if (FuncBtn.emFun == ENUM_Function.Map) {
				continue;
			}
			FuncBtn.SetVisible(bValue);
		}
		m_FuncGrid.Reposition();
		m_ScrollView.ResetPosition();
	}
	/// <summary>
	/// Clears every icon first and then sets them again from current game state. Disabled slots are
	/// skipped by SetFunctionSlotHaveNewItem. The direct indexing assumes these six slots exist.
	/// </summary>
	public	void	CheckNewItem() {
		foreach(cUIFunctionBarSlot Slot in m_FuncSlot.Values) {
			Slot.SetNewItem(false);
		}
		
		if(Project1App.RoleSys().CheckItemBodyNewItem())
		{
			SetFunctionSlotHaveNewItem(m_FuncSlot[ENUM_Function.Role]);
		}
		
		if(	Project1App.RoleSys().CheckNewWeaponCard() ||
		   	Project1App.RoleSys().CheckStoneBookAllGroupIDCanGetReward() ) {
			SetFunctionSlotHaveNewItem(m_FuncSlot[ENUM_Function.StoneMain]);
		}
		//圖鑑功能开启
        if (Project1App.RoleSys().CheckNewPet() || Project1App.RoleSys().CheckPetBookAllGroupIDCanGetReward())
		{
            SetFunctionSlotHaveNewItem(m_FuncSlot[ENUM_Function.PetBoard]);
		}
		
		if (UI_LottoMain.Instance.UpdateFreeLotto())
		{
			SetFunctionSlotHaveNewItem(m_FuncSlot[ENUM_Function.Lotto]);
		}
		
		if (UI_QuestPackage.Instance.CheckShowNewIcon())
		{
			SetFunctionSlotHaveNewItem(m_FuncSlot[ENUM_Function.QuestMain]);
		}
		
		if(Project1App.instance.FriendSys.GetApplyFriendCount() > 0) {
			SetFunctionSlotHaveNewItem(m_FuncSlot[ENUM_Function.FriendMain]);
		}

		UI_Role.Instance.SelectTypeCheckNewItem();
	}
	/// <summary>
	/// A function that is still locked gets no new-item marker.
	/// </summary>
	private void SetFunctionSlotHaveNewItem(cUIFunctionBarSlot pSlot) {
		if (pSlot.Enable == false) {
			return;
		}
		pSlot.SetNewItem(true);
	}
	/// <summary>
	/// Hides every listed UI, including the map, without touching button visibility or the current
	/// function.
	/// </summary>
	public void CloseAllFunUI() {
		int nLen = m_FunBtnSetting.Count;
		for ( int nIndex = 0 ; nIndex < nLen ; nIndex++ ) {
			FunBtnSetting OneSetting = m_FunBtnSetting[nIndex];
			if (OneSetting.TargetUI != null) {
				OneSetting.TargetUI.Hide();
			}
		}
	}
	//when open UI, need to close other UI
	private void OnFunBtn_Click(NGUIElement Element, object UserData) {
		// Disabled slots stay clickable, only grayed, and show a notify with their switch name
		// instead of opening. The map button skips OpenFunctionBarUI and its hide-others logic.
		ENUM_Function emFunction = (ENUM_Function) UserData;
		if(m_FuncSlot.ContainsKey(emFunction) && m_FuncSlot[emFunction].Enable == false) {
			//檢查是否功能有關閉
			UI_FunctionBarNotify.Instance.SetShowDisableNotify(m_FuncSlot[emFunction].GameFunctionName);
			return;
		}

		if (emFunction == ENUM_Function.Map) {
			UI_DungeonEnterBar.Instance.Hide();
			UI_DungeonMap.Instance.SetShowDungeonMap();
		}
		else {
			OpenFunctionBarUI(emFunction, false);
		}
	}

	//Check Game function open
	public static bool CheckGameFunctionOpen(string FunctionName, bool bShowUserGuide = false) {
		// Loads the name-to-template table lazily. If the switch data yields no entries, the table
		// stays empty and is rebuilt on each call.
		if (m_GameFunctionOpen.Count == 0) {
			CreateGameFunctionOpenDB();
		}
		
		S_FunctionSwitch_Tmp FunDB = GameFunctionSwitchTmp(FunctionName);
		if (FunDB == null) {
			return false;
		}
        // "Dungeon" counts as open whenever its template exists, and it always triggers the user
        // guide regardless of bShowUserGuide.
        if (FunctionName == "Dungeon") {
            UI_UserGuide.Instance.ShowUserGuide_ForGameFuncitonOpen(FunctionName);
            return true;
        }
		// Any other function opens once the player has dungeon data for the template's dungeon ID;
		// an ID of zero means it never opens.
		int nDungeonFID = FunDB.DungeonDBFID;
		if (nDungeonFID == 0) {
			return false;
		}
		S_DungeonData KeyDungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID(nDungeonFID);
		if (KeyDungeonData != null) {
			if (bShowUserGuide) {
                UI_FunctionBarNotify.Instance.SetShowEnableNotify(FunctionName);
			}
			return true;
		}
		return false;
	}
	//回傳功能開關
	public static S_FunctionSwitch_Tmp GameFunctionSwitchTmp(string FunctionName) {
		// Returns null with a warning if the name has no entry, or if its template ID is missing
		// from the switch data.
		if (m_GameFunctionOpen.ContainsKey(FunctionName) == false) {
			Debug.LogWarning("CheckGameFunctionOpen:沒有針對["+FunctionName+"]設定要判斷的關卡編號");
			return null;
		}
		int FID = m_GameFunctionOpen[FunctionName];
		S_FunctionSwitch_Tmp FunDB = GameDataDB.FunctionSwitchDB.GetData(FID);
		if (FunDB == null) {
			Debug.LogWarning("CheckGameFunctionOpen:["+FunctionName+"]的FunctionSwitch["+FID+"]樣版不存在");
			return null;
		}
		return FunDB;
	}
	//loading GameFunctionOpen DB
	static private void CreateGameFunctionOpenDB() {
		// Walks the switch data in order, mapping each template's Name to its GUID. A duplicate
		// name is logged, and the later template overwrites the earlier one.
		int nSize = GameDataDB.FunctionSwitchDB.GetDataSize();
		GameDataDB.FunctionSwitchDB.ResetByOrder();
		for(int Index = 0; Index < nSize; Index ++) {
			S_FunctionSwitch_Tmp FunDB = GameDataDB.FunctionSwitchDB.GetDataByOrder();
			if (FunDB == null) {
				continue;
			}
			//檢查名稱不能重覆
			if (m_GameFunctionOpen.ContainsKey(FunDB.Name)) {
				Debug.LogWarning ("有重覆的功能名稱[" + FunDB.Name + "]存在");
			}
			m_GameFunctionOpen[FunDB.Name] = FunDB.GUID;
		}
	}
	
	//設定FunctionSlot對應到的功能名稱
	private void SetFunctionSlotCheckFunctionName() {
		// Only these seven slots get a switch name. The others keep the empty default, which
		// CheckOpenFunction skips.
		m_FuncSlot[ENUM_Function.Role].GameFunctionName = "Role";
		m_FuncSlot[ENUM_Function.QuestMain].GameFunctionName = "QuestMain";
		m_FuncSlot[ENUM_Function.StoneMain].GameFunctionName = "StoneMain";
		m_FuncSlot[ENUM_Function.Lotto].GameFunctionName = "StoneLotto";
		m_FuncSlot[ENUM_Function.StoreMain].GameFunctionName = "StoreMain";
		m_FuncSlot[ENUM_Function.PetBoard].GameFunctionName = "PetBoard";
		m_FuncSlot[ENUM_Function.FriendMain].GameFunctionName = "FriendMain";
	}
	//檢查功能開啟
	public void CheckOpenFunction(bool bShowUserGuide) {
		// Only slots with a switch name are enabled or disabled here.
		foreach(cUIFunctionBarSlot Slot in m_FuncSlot.Values) {
			if (Slot.GameFunctionName.Length > 0) {
				SetFunctionSlotEnable(Slot, CheckGameFunctionOpen(Slot.GameFunctionName, bShowUserGuide));
			}
		}
		if (m_FuncGrid != null) {
			m_FuncGrid.Reposition();
		}
		
		// These checks and the ones below discard their result and matter only for the enable
		// notify they raise when bShowUserGuide is true. bCheckReview is never changed, so
		// Facebook and GameRating are checked whenever the operator type does not contain "9U".
		CheckGameFunctionOpen("StoneMerger", bShowUserGuide);
		CheckGameFunctionOpen("PetMerger", bShowUserGuide);
		CheckGameFunctionOpen("PetAttrEnchance", bShowUserGuide);
		CheckGameFunctionOpen("PetEvolution", bShowUserGuide);
		CheckGameFunctionOpen("FriendAssist", bShowUserGuide);
	
		///開啟判斷Apple審核
		bool bCheckReview = false;
		//若為9U則不顯示Facebook
		if (C_ResourceControl.NowOperatorType.IndexOf("9U") >= 0) {
			//Do nothing
		}
		else if(bCheckReview == false) {
			//Facebook開關
			CheckGameFunctionOpen("Facebook", bShowUserGuide);
			//給五星評價開關
			CheckGameFunctionOpen("GameRating", bShowUserGuide);
		}
		
		//PVP一開始開啟後，外加的UI按鈕(按鈕禁用關閉)
		CheckGameFunctionOpen("PetPVPMain", bShowUserGuide);
		
		//檢查一般檢查按鈕
		for(int Index = 1; Index <= S_FunctionSwitch_Tmp.MaxAutoCheckID; Index ++) {
			// Checks AutoCheck_1 through AutoCheck_ followed by MaxAutoCheckID, both ends
			// inclusive.
			CheckGameFunctionOpen("AutoCheck_" + Index.ToString(), bShowUserGuide);
		}
	}
	//功能開關
	private void SetFunctionSlotEnable(cUIFunctionBarSlot pSlot, bool bEnable) {
		// A disabled slot is only tinted gray, not hidden; OnFunBtn_Click is what blocks opening
		// it.
		pSlot.Enable = bEnable;
		if (bEnable) {
			pSlot.Button.SetImageColor(Color.white);
		}
		else {
			pSlot.Button.SetImageColor(Color.gray);
			
		}
	}
	//直接進行評價
	public void ShowGameRatingUI() {
		// Stops when neither store location is set. Otherwise the rating quest is reported before
		// any store opens, and only the Google Play URL is opened here.
		S_PackingInfo packingInfo = PackingInfoMgr.GetNowPackingInfo();
		if (packingInfo == null) {
			return;
		}
		if (packingInfo.GooglePlayStoreURL.Length == 0 &&
			packingInfo.AppleyiTuneAppID.Length == 0) {
			Debug.LogWarning("沒有設定Client更新的位置");
			return;
		}
		
		//成就任務
		JsonSlot_Quest.GameRatingFinish(0);
		
		if (packingInfo.GooglePlayStoreURL.Length > 0) {
			PluginSystem.OpenGooglePlay(packingInfo.GooglePlayStoreURL);
		}
	}
}
//按鈕功能
public class cUIFunctionBarSlot {
	/// <summary>
	/// Enable defaults to true, so slots without a switch name stay usable; emFun and Button are
	/// set by Init.
	/// </summary>
	public ENUM_Function		emFun;
	public NGUIButton		Button;
	public NGUISprite			NewItemIcon;
	public	bool				Enable = true;	//功能是否開啟
	public	string				GameFunctionName = string.Empty;
	//建構
	public cUIFunctionBarSlot() {
	}
	//初始化
	public void Init(NGUIButton Btn, ENUM_Function emFunction) {
		// Init expects a "NewItemIcon" sprite under the button and starts it hidden.
		Button = Btn;
		NewItemIcon = Button.GetGameObject().GetChild<NGUISprite>("NewItemIcon");
		NewItemIcon.SetVisible(false);
		emFun = emFunction;
	}
	//設定有新物品
	public void SetNewItem(bool bValue) {
		NewItemIcon.SetVisible(bValue);
	}
	//設定按鈕顯示
	public void SetVisible(bool bValue) {
		Button.SetVisible(bValue);
	}
}
