/*
 * Builds the same kind of package panel from the "PackageViewNewGUI" prefab, with the container
 * switched to its new-UI mode with slot names and backgrounds hidden. It adds a scroll view
 * reference for resetting and exposing the drag panel. Here the two function buttons live under
 * the selected-info object. ShowData also passes the first filter rule's sort rule to the
 * container before showing data. Initialize must run before the other members. Update ticks the
 * container and then each shown slot, and a long press opens detail views through ShowMoreInfo.
 */
using System.Collections.Generic;
using System;



using GameFramework;
using DG.Tweening;

using UnityEngine.UI;



using UnityEngine;
public class UI_PackageViewNew :  NGUIChild
{
	const string GUI_PREFAB_PATH = "PackageViewNewGUI";
	#region Instance
	private static UI_PackageViewNew _instance;
	/// <summary>
	/// The constructor is private, so instances come only through Instance.
	/// </summary>
	private UI_PackageViewNew()
		: base(GUI_PREFAB_PATH)
	{
	}
	public static UI_PackageViewNew Instance
	{
		// The instance is created lazily on the first read and reused after that.
		get 
		{
			if (_instance == null)
			{
				_instance = new UI_PackageViewNew();
			}
			return _instance;
		}
	}
	#endregion
	private GameObject m_BackgroundObj;
	private GameObject m_OnSelectTarget;
    private NGUILabel m_NoItemInfo;
    /// <summary>
    /// This stays null until Initialize, so GetScrollView and ScrollViewResetPos must not be called
    /// before it.
    /// </summary>
    private NGUIScrollView m_ScrollView;
	
	private cUIPackageSlotContainer m_SlotContainer = new cUIPackageSlotContainer();
	private List<NGUIButton> m_pFuncBtns = new List<NGUIButton>();
	/// <summary>
	/// This list runs parallel to m_pFuncBtns: entry i of each belongs to the button whose
	/// ENUM_PackageViewBtn value is i.
	/// </summary>
	private List<NGUISprite> m_pFuncIcons = new List<NGUISprite>();
	#region 對抽象的執行
	public override void Initialize()
	{
		// The guard stops a repeat call from appending duplicate buttons.
		if (IsInitialize()) return;
		
		base.Initialize();
		


        m_BackgroundObj = NGUICustomTools.GetGameObject(m_BaseGUI, "PackageViewBackground");
        // m_OnSelectTarget must be fetched before InitFunctionBtn, because the buttons are looked
        // up under it rather than under m_BaseGUI.
        m_OnSelectTarget = NGUICustomTools.GetGameObject(m_BaseGUI, "SelectedInfo");
        m_NoItemInfo = NGUICustomTools.SetLabel(m_BaseGUI, "NoItemLab", 132);
		
		m_pFuncBtns.Clear();
		m_pFuncIcons.Clear();

		// After the clear, ButtonUp is index 0 and ButtonDown is index 1, so only enum values 0
		// and 1 are accepted by CheckFuncBtn.
		InitFunctionBtn(m_OnSelectTarget, "ButtonUp");
        InitFunctionBtn(m_OnSelectTarget, "ButtonDown");
        m_ScrollView = NGUICustomTools.GetChild<NGUIScrollView>(m_BaseGUI, "PackageViewPlane(ClippedView)");

		Init_SlotContainer();
	}
	public override void ReleaseUI()
	{
		// The container is released first, and both button lists are emptied so a later Initialize
		// can rebuild them in order.
		m_SlotContainer.Release();
		
		m_pFuncBtns.Clear();
		m_pFuncIcons.Clear();
		base.ReleaseUI();
	}
	#endregion

	#region 功能鈕

	/// <summary>
	/// The button and its "Icon" sprite are added as a pair, which keeps the two lists the same
	/// length.
	/// </summary>
	private void InitFunctionBtn(GameObject pParent, string BtnName)
	{
		NGUIButton pBtn = NGUICustomTools.SetButton(pParent, BtnName, (NGUIEventCallBack)null);
		NGUISprite pIcon= NGUICustomTools.GetChild<NGUISprite>(pBtn.GetGameObject(), "Icon");
		m_pFuncBtns.Add(pBtn);
		m_pFuncIcons.Add(pIcon);
	}
    #endregion
	#region 格子部分
	private void Init_SlotContainer()
	{
		// The container is first bound to m_BaseGUI, then switched to new-UI mode with slot names
		// and backgrounds turned off.
		m_SlotContainer.InitSlotContainer(m_BaseGUI);
        m_SlotContainer.SetNewUI(true);
        m_SlotContainer.ShowName(false);
        m_SlotContainer.ShowBackground(false);
		
	}
	/// <summary>
	/// 根據格子的位置取得背包顯示的資料,不要用緩存處理,因為取得的是否為空的一瞬間會被改變,而資料的Filter完畢後才為確定
	/// </summary>
    /// <param name="SlotPos">格子的實際位置</param>
    /// <returns>null表示取不到當前格子位置對應的數據</returns>
	public I_GameData GetGameDataOnSlot(int SlotPos)
	{
		// The data is read from the slot on each call rather than cached, because it is final only
		// after filtering.
		cUIPackageSlot pSlot = m_SlotContainer.GetPackageSlot(SlotPos);
		if (pSlot == null)
		{
			UnityEngine.Debug.LogWarning("GetGameDataOnSlot:要取得的PackageViewSlot[" + SlotPos + "]不存在");
			return null;
		}
		
		return pSlot.GetGameData();
	}
    /// <summary>
    /// 需要用來關閉或開啟遊標在包裹上滑時的運作
    /// </summary>
    /// <returns></returns>
    public UIScrollView GetScrollView()
    {
        // This returns the scroll view underlying m_ScrollView, which callers can use to switch
        // drag behavior on or off.
        return m_ScrollView.GetOrgDraggablePanel();
    }
	public int GetPackageSlotCount()
	{
		return m_SlotContainer.GetShowCount();
	}
	public cUIPackageSlot GetPackageSlot(int SlotPos)
	{
		return m_SlotContainer.GetPackageSlot(SlotPos);
	}
    /// <summary>
    /// 清除所有遊戲數據的new符號
    /// </summary>
    public void SetAllDataNewFalse()
    {
        if (m_SlotContainer == null) return;
        m_SlotContainer.SetAllDataNewFalse();
    }
    public void SetPackageSlotSelectedFrameVisible(int SlotPos)
    {
        // This is forwarded with the slot position only, and the container decides which selection
        // frame to show.
        m_SlotContainer.SetSlotSelectedFrameVisible(SlotPos);
    }
	#region 對動態複製Prefeb的實作
	public GameObject CloneSlotGameObject()
	{
		return m_SlotContainer.CloneSlotGameObject();
	}
	#endregion
	public override void Hide()
	{
		base.Hide();
		// Slots are hidden along with the panel.
		m_SlotContainer.SetAllSlotVisible(false);
	}
	public override bool OnDeviceReturnBtnPress()
	{
		return false;
	}
	#endregion
	#region 
	public override void Update()
	{
		base.Update();

		m_SlotContainer.Update();
		
		// Only the shown count is iterated, and positions whose slot is null are skipped.
		int Count = GetPackageSlotCount();
		for (int i = 0; i < Count; ++i)
		{
			cUIPackageSlot pSlot = GetPackageSlot(i);
			if (pSlot == null) continue;
			pSlot.Update();
		}
	}
	#endregion
	#region 給外界呼叫的

    /// <summary>
    /// 將list和grid重新整理
    /// </summary>
    public void ScrollViewResetPos()
    {
        // This recalculates the scroll position of the clipped view.
        m_ScrollView.ResetPosition();
    }
	/// <summary>
	/// 清除背包的顯示格子
	/// </summary>
	public void ResetSlot()
	{
		m_SlotContainer.ResetSlot();
	}
	/// <summary>
	/// 當前被選中的GameData變動時
	/// </summary>
	/// <param name="pCB"></param>
	public void SetGameDataOnSelectCB(GameDataOnSelectedCallBack pCB)
	{
		m_SlotContainer.SetGameDataOnSelectCB(pCB);
	}
	/// <summary>
	/// 當格子被點的時候,事件準備移除
	/// </summary>
	public void SetPackageSlotOnClickCB(PackageSlotOnClickCallBack pCB)
	{
		m_SlotContainer.SetPackageSlotOnClickCB(pCB);
	}
	/// <summary>
	/// 時間到會觸發的Callback,默認為不會觸發
	/// </summary>
	/// <param name="bValue"></param>
	public void SetPackageSlotLongPressEnable(bool bValue)
	{
		if (bValue)
		{
			// This installs the private long-press handler, and false removes any handler.
			m_SlotContainer.SetPackageSlotOnLongPressCB(new PackageSlotOnLongPressCallBack(OnPackageSlot_LongPressCallBack));
		}
		else
		{
			m_SlotContainer.SetPackageSlotOnLongPressCB(null);
		}
	}
	/// <summary>
	/// 功能鈕的功能指定,當呼叫顯示時才會執行
	/// </summary>
	public void SetFunBtnOnClickCB(FunBtnOnClickCallBack pCB)
	{
		m_SlotContainer.SetFunBtnOnClickCB(pCB);
	}

	/// <summary>
	/// 設定預設被選中格子的GameData
	/// </summary>
	public void SetDefaultDatasSelectCB(DefaultDatasSelectCallBack pCB)
	{
		m_SlotContainer.SetDefaultDatasSelectCB(pCB);
	}
	/// <summary>
	/// 指定要背包要顯示的資料
	/// </summary>
	public void ShowData(List<I_GameDataFilterRule> FilterRules,bool bAutoSelectSlot,bool bFullSlot = true)
	{
		// The panel is shown before the rules are checked, so a null or empty rule list leaves the
		// panel visible with its previous contents.
		Show();
		if (FilterRules == null || FilterRules.Count == 0)
		{
			Debug.LogWarning("UI_PackageViewNew.ShowData:設定的Filter條件錯誤");
			return;
		}
		//Filter出要顯示的道具
		List<I_GameData> pdataToShow = new List<I_GameData>();

		// The rules share one list and run in order, each working on the result of the ones before
		// it.
		foreach (I_GameDataFilterRule rule in FilterRules)
		{
			rule.DoFilter(pdataToShow);
		}
        if (FilterRules.Count > 0)
        {
            // Only the first rule's SortRule is used, and it is handed to the container before
            // ShowGameData is called.
            m_SlotContainer.SetGameDataSortRule(FilterRules[0].SortRule);
        }
		m_SlotContainer.ShowGameData(pdataToShow, bAutoSelectSlot, bFullSlot);

        // The no-item label is visible exactly when the container reports a show count of zero or
        // less.
        m_NoItemInfo.SetVisible(m_SlotContainer.GetShowCount() <= 0);
	}
    /// <summary>
    /// 設定背包上當沒有道具時,文字的顯示
    /// </summary>
    /// <param name="Text"></param>
    public void SetNoItemLabText(string Text)
    {
        m_NoItemInfo.Text = Text;
    }
	/// <summary>
	/// 選取指定的格子
	/// </summary>
    /// <param name="SlotPos">格子的實際位置</param>
	public void SetFocusOnSlot(int SlotPos)
	{
		m_SlotContainer.FocusOnSlot(SlotPos, true);
	}
	/// <summary>
	/// 當背包被設定為能夠拖時,做一些設定
	/// </summary>
	/// <param name="bValue"></param>
	public void SetPackageViewDraggable(bool bValue)
	{
		m_SlotContainer.SetDraggable(bValue);
		m_BackgroundObj.SetActive(bValue);//這物件為了dd時做打空間用,不影響在按背包裡的道具
	}
    /// <summary>
    /// 指定的格子移到背包位置居中
    /// </summary>
    /// <param name="SlotPos">格子的實際位置</param>
    public void SpritePackageSlotToCenter(int SlotPos)
    {
        m_SlotContainer.SpringSlotToCenter(SlotPos);
    }
    /// <summary>
    /// 將SlotPos指定位置的slot的BG和Background播出來
    /// </summary>
    /// <param name="SlotPos"></param>
    public void ShowSlotData(int SlotPos)
    {
        // This is forwarded to the container for the given slot position.
        m_SlotContainer.ShowSlotData(SlotPos);
    }
	public void SetOnSelectedTargetVisible(bool bValue)
	{
		// Because the function buttons are children of this object, hiding it also hides them.
		m_OnSelectTarget.SetActive(bValue);
	}
    /// <summary>
    /// 設定下排四個功能鈕
    /// </summary>
    public void SetFuncBtn(ENUM_PackageViewBtn emFunBtn, int StrID, NGUIEventCallBack CallBack)
    {
        // An invalid button makes CheckFuncBtn return -1, and nothing changes.
        int idx = CheckFuncBtn(emFunBtn, "SetFuncBtn");
        if (idx < 0) return;

        // The text comes from GameDataDB.StrID, and the selected state is cleared each time the
        // button is reassigned.
        m_pFuncBtns[idx].Text = GameDataDB.StrID(StrID);
        m_pFuncBtns[idx].OnClickCallBack = CallBack;
        m_pFuncBtns[idx].OnSelected(false);
    }
    public void SetFuncBtn_Visible(ENUM_PackageViewBtn emFunBtn, bool bValue)
    {
        int idx = CheckFuncBtn(emFunBtn, "SetFuncBtn_Visible");
        if (idx < 0) return;
        m_pFuncBtns[idx].SetVisible(bValue);
    }
    public void SetFuncBtn_Enable(ENUM_PackageViewBtn emFunBtn, bool bValue)
    {
        int idx = CheckFuncBtn(emFunBtn, "SetFuncBtn_Enable");
        if (idx < 0) return;
        // Enabling is separate from visibility: a disabled button can still be visible.
        m_pFuncBtns[idx].SetEnabled(bValue);
    }
    public void SetFuncBtn_OnSelected(ENUM_PackageViewBtn emFunBtn, bool bValue)
    {
        int idx = CheckFuncBtn(emFunBtn, "SetFuncBtn_OnSelected");
        if (idx < 0) return;
        m_pFuncBtns[idx].OnSelected(bValue);
    }
    public void SetFuncBtn_Text(ENUM_PackageViewBtn emFunBtn, string strText)
    {
        int idx = CheckFuncBtn(emFunBtn, "SetFuncBtn_Text");
        if (idx < 0) return;
        m_pFuncBtns[idx].Text = strText;
    }
    /// <param name="emFunBtn"></param>
    /// <param name="IconID">0表示無圖示</param>
    public void SetFuncBtn_Icon(ENUM_PackageViewBtn emFunBtn, int IconID)
    {
        int idx = CheckFuncBtn(emFunBtn, "SetFuncBtn_Icon");
        if (idx < 0) return;
        NGUISprite pIcon = m_pFuncIcons[idx];
        if (pIcon == null) return;
        // IDs 1, 2 and 3 select "PackageView_ButtonIcon1" to "PackageView_ButtonIcon3" and show
        // the icon. Any other ID hides it.
        switch (IconID)
        {
            case 1:
            case 2:
            case 3:
                pIcon.SetVisible(true);
                pIcon.SetSpriteName(string.Format("PackageView_ButtonIcon{0}", IconID));
                break;
            default:
                pIcon.SetVisible(false);
                break;
        }

    }
    private int CheckFuncBtn(ENUM_PackageViewBtn emFunBtn,string strFunc)
    {
        // The enum value is the list index. For example, with two buttons, a value of 2 logs a
        // warning and returns -1.
        int idx = (int)emFunBtn;
        if (idx < 0 || idx >= m_pFuncBtns.Count)
        {
            Debug.LogWarning("設定PackageViwe功能鈕功能[" + strFunc + "]時,指定的功能鈕[" + emFunBtn + "]不存在");
            return -1;
        }
        return idx;
    }
	//設定長按格子時觸發的事件
	private void OnPackageSlot_LongPressCallBack(cUIPackageSlot pSlot)
	{
		if (pSlot == null) return;
		I_GameData pGameData = pSlot.GetGameData();
		// The info view opens only when the slot holds non-empty data.
		if (pGameData == null || pGameData.IsEmpty()) return;

		ShowMoreInfo(pGameData);
	}
    /// <summary>
    /// UI_ItemMoreInfo gets the first chance, using the current UI_FunctionBar function. Failing
    /// that, S_FriendData triggers the friend list's current-target view without passing the data.
    /// Any other type is ignored.
    /// </summary>
    public static void ShowMoreInfo(I_GameData pGameData)
    {
        if (pGameData == null) return;
        if (UI_ItemMoreInfo.Instance.CheckGameDataType(pGameData))
        {
            UI_ItemMoreInfo.Instance.SetShowGameData(pGameData, UI_FunctionBar.Instance.GetNowFunction());
            return;
        }
        if (pGameData is S_FriendData)
        {
            UI_FriendList.Instance.ShowMoreInfoOnNowTargetFriend();
            return;
        }
    }

	#region 批次設定

	public void ShowCheckBox(bool bValue)
	{
		m_SlotContainer.ShowCheckBox(bValue);
	}
	/// <summary>
	/// 設定所有格子的CheckBox為指定的值
	/// </summary>
	public void SetAllSlotChecked(bool bValue)
	{
		m_SlotContainer.SetAllSlotChecked(bValue);
	}
	/// <summary>
	/// 設定指定格子的CheckBox為指定的值,但CheckBox是依據條件顯示的,並非所有都有顯示
	/// </summary>
	public void SetSlotChecked(List<int> CheckedSlots)
	{
		m_SlotContainer.SetSlotChecked(CheckedSlots);
	}
	/// <summary>
	/// 設定指定格子的CheckBox為指定的值,但CheckBox是依據條件顯示的,並非所有都有顯示
	/// </summary>
	/// <param name="SlotPos"></param>
	/// <param name="bValue"></param>
	public void SetSlotChecked(int SlotPos, bool bValue)
	{
		m_SlotContainer.SetSlotChecked(SlotPos, bValue);
	}
	/// <summary>
	/// 取得指定格子的CheckBox狀態
	/// </summary>
	/// <param name="SlotPos"></param>
	/// <returns></returns>
	public bool IsSlotChecked(int SlotPos)
	{
		return m_SlotContainer.IsSlotChecked(SlotPos);
	}
	/// <summary>
	/// 取得被選中格子的格子位置編號
	/// </summary>
	/// <returns></returns>
	public List<int> GetCheckedSlots()
	{
		// This returns whatever list the container produces for the slot positions whose checkbox
		// is set.
		return m_SlotContainer.GetCheckedSlots();
	}
    /// <summary>
    /// 設定背包滿時出CheckBox時不能勾選
    /// </summary>
    public void SetCheckBoxFull(bool bValue)
    {
        m_SlotContainer.SetCheckBoxFull(bValue);
    }
	#endregion
	#endregion
}
