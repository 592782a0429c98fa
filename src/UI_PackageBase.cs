using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;

/// <summary>
/// 這個UI元件是在建立一個背包的基本架構，建立流程如下
/// 1.先進行初始化
/// Instance.Initialize();
/// 2.傳DS API的PackageSlot的GameObject給初始化的API以避免產生無法預期的後果
/// UI_PackageView.Instance.CloneSlotGameObject()
/// 3.初始化背包標題
/// UI_PackageBase.Instance.SetPackageFuncByParam(PackageBaseParam UIPackageBaseParam)
/// 4.開啟背包
/// UI_PackageBase.Instance.OpenUI()
/// 5.顯示背包物件
/// UI_PackageBase.Instance.ShowPackageView()
/// 6.其他步驟
/// 選取、設定特色按鈕等等
/// </summary>
public class UI_PackageBase : NGUIChild
{
	private const string GUI_PREFAB_PATH = "PackageBaseGUI";

	private NGUILabel m_HintLab; 					// 提示文字區
	private NGUIButton m_ExecuBtn;					// 執行按鈕
	private NGUIButton m_Execu2Btn;					// 動態按鈕2
	private NGUIButton m_Execu3Btn;					// 動態按鈕3
	private GameObject m_ExecuteBtnExtPart;			// 執行按鈕上的貓祈禱;
	private GameObject m_TitleGameObject;			// 標題區
	private GameObject m_TitleBarParent;			// 標題區
	private List<GameObject> m_Background = new List<GameObject>();	// 這個UI上使用的背景
	private NGUISprite m_CostIcon;					// 花費的icon
	private NGUILabel m_CostLab;					// 花費文字
	private NGUILabel m_CostTitle;

	private cUIPackageTitle m_TitleBar = null;

	private UI_GameDataView m_GameDataView = null;	// 最上方的說明區
	private UI_PackageView m_PackageView = null;	// 背包UI
	
	private cUIPackageSlot m_AssetTarget = null;	// 資產區要素(石\攻擊力)


	/// <summary>
	/// Stays -1 until ShowGameDataInfo first runs. Hiding the screen does not reset it.
	/// </summary>
	private int m_NowShowSlotPos = -1;				// 面前顯示的SlotPos
	private bool m_bAutoShowSelectTarget;			// 自動顯示點選道具內容
	private GameDataOnSelectedCallBack m_pGameDataOnSelectedCB = null;	// 選到物件的callback

	/// <summary>
	/// Null until SetPackageFuncByParam runs. ShowPackageView, Refresh_TitleBar and ShowBackground
	/// read it, so they need that call first.
	/// </summary>
	private UIPackageBaseParam m_PackageBaseParam;						// 設定

	/// <summary>
	/// Static, so there is only one slot highlight at a time across every caller of
	/// PlaySlotSelectedEffect.
	/// </summary>
	private static GameObject m_SlotSelectParticleEffect = null;		//選取特效
	private static GameObject m_GameViewParticleEffect = null;			//選取特效

	// 篩選顯示用的Rules
	private List<I_GameDataFilterRule> m_FilterRules = new List<I_GameDataFilterRule>();
	/// <summary>
	/// Private, so the only instance is the one Instance creates. The two view singletons are
	/// fetched here, so both exist before Initialize runs.
	/// </summary>
	private UI_PackageBase() : base(GUI_PREFAB_PATH)
	{
		m_GameDataView = UI_GameDataView.Instance;
		m_PackageView = UI_PackageView.Instance;
	}
	private static UI_PackageBase _instance = null;
	public static UI_PackageBase	Instance
	{
		get
		{
			// Created on first access only. Construction does not initialize the UI; Initialize
			// must still be called.
			if(_instance == null)
			{
				_instance = new UI_PackageBase();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Shows the package view.
	/// </summary>
	/// <param name="FilterRule">Filter rule.</param>
	/// <param name="bFullSlot">If set to <c>true</c> b full slot.</param>
	/// <param name="bClearGameDataView">If set to <c>true</c> b clear game data view.</param>
	public void ShowPackageView(I_GameDataFilterRule FilterRule, bool bFullSlot = true, bool bClearGameDataView = true)
	{
		// The single rule replaces whatever rules the shared list held before. The same list
		// object is handed to the view on every call.
		m_FilterRules.Clear();
		m_FilterRules.Add (FilterRule);
		ShowPackageView (m_FilterRules, bFullSlot, bClearGameDataView);
		// Passes false where Refresh_TitleBar passes true for the same size display.
		m_TitleBar.ShowPackageSize(m_PackageBaseParam.ShowSize, false);
	}

	/// <summary>
	/// 刷新TitleBar
	/// </summary>
	public void Refresh_TitleBar()
	{
		m_TitleBar.ShowPackageSize(m_PackageBaseParam.ShowSize, true);
	}

	/// <summary>
	/// Shows the package view.
	/// </summary>
	/// <param name="FilterRules">Filter rules.</param>
	/// <param name="bFullSlot">If set to <c>true</c> b full slot.</param>
	/// <param name="bClearGameDataView">If set to <c>true</c> b clear game data view.</param>
	public void ShowPackageView(List<I_GameDataFilterRule> FilterRules, bool bFullSlot = true, bool bClearGameDataView = true)
	{
		if(bClearGameDataView)
		{
			m_GameDataView.ResetUI();
		}
		// Auto-select comes from the stored parameter, not from the arguments.
		m_PackageView.ShowData(FilterRules, m_PackageBaseParam.bAutoSelectSlot, bFullSlot);
	}

	/// <summary>
	/// Shows the game data info.
	/// </summary>
	/// <param name="SlotPos">Slot position.</param>
	/// <param name="pGameData">P game data.</param>
	/// <param name="bNoity">If set to <c>true</c> b noity.</param>
	public void ShowGameDataInfo(int SlotPos, I_GameData pGameData, bool bNoity = true)
	{
		// Recorded before the view updates, so GetNowShowSlotPos already holds the new slot while
		// the callback below runs.
		m_NowShowSlotPos = SlotPos;
		m_GameDataView.ShowGameData(pGameData, true);
		//選取後會自動觸發特效和GameDataView的顯示
		if(m_bAutoShowSelectTarget)
		{
			PlaySelectedEffect_GameDataView ();
		}
		
		// With bNoity false, the view and effect still update but the caller's selection callback
		// is skipped.
		if(m_pGameDataOnSelectedCB != null && bNoity)
		{
			m_pGameDataOnSelectedCB(SlotPos, pGameData);
		}
	}

	/// <summary>
	/// 呼叫這個函式時可以完成以下動作
	/// 1.在UI上建立一個背包區
	/// 2.在背包區自動安排一到多停功能,當三停不夠時會在背包下方多加一排
	/// 3.顯示的範圍包含整個背包欄不考慮使用最上方的說明條
	/// </summary>
	public override void Initialize()
	{
		// Runs once. GetTitleGameObject and ClonePacageSlotGameObject call it lazily, so repeat
		// calls must stay harmless.
		if(IsInitialize())
		{
			return;
		}

		base.Initialize();


		m_HintLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "HintLab");
		m_ExecuBtn = NGUICustomTools.SetButton(m_BaseGUI, "ExecuteBtn", null, null);
		m_Execu2Btn = NGUICustomTools.SetButton(m_BaseGUI, "ExecuteBtn2", null, null);
		m_Execu3Btn = NGUICustomTools.SetButton(m_BaseGUI, "ExecuteBtn3", null, null);
		m_ExecuteBtnExtPart = NGUICustomTools.GetGameObject(m_BaseGUI, "ExecuteBtnExtPart");

		// 讀取不同背景
		for(int i = 0; i < 3; ++i)
		{
			// Exactly three backgrounds, PackageBaseBG0 to PackageBaseBG2. Their list index is the
			// BackGroundType that ShowBackground accepts.
			m_Background.Add(NGUICustomTools.GetGameObject(m_BaseGUI, string.Format("PackageBaseBG{0}", i)));
		}

		// 金額Icon
		m_CostIcon = NGUICustomTools.GetChild<NGUISprite>(m_ExecuBtn.GetGameObject(), "Icon");

		// 金額數值
		m_CostLab = NGUICustomTools.GetChild<NGUILabel>(m_ExecuBtn.GetGameObject(), "MoneyCostLab");

		// 金額標題
		m_CostTitle = NGUICustomTools.SetLabel(m_ExecuBtn.GetGameObject(), "MoneyTitle", 145);

		m_TitleBarParent = NGUICustomTools.GetGameObject(m_BaseGUI, "Title");
		// ReleaseUI does not clear this copy, so a later Initialize reuses the first copy rather
		// than making another. It survives scene loads and is kept inactive.
		if(m_TitleGameObject == null)
		{
			m_TitleGameObject = GameObject.Instantiate(m_TitleBarParent) as GameObject;
			GameObject.DontDestroyOnLoad(m_TitleGameObject);
		}
		m_TitleGameObject.SetActive(false);

		m_TitleBar = new cUIPackageTitle();
		// The title bar is built on the original Title object, not on the inactive copy above.
		m_TitleBar.Init(m_TitleBarParent);

		// The package view is initialized before any CloneSlotGameObject call below, because every
		// slot clone comes from it.
		m_PackageView.Initialize();

		m_GameDataView.Initialize();

		// 背包
		m_GameDataView.InitPackageSlotInGameDataViewSlot(m_PackageView.CloneSlotGameObject());

		// 標的物
		m_AssetTarget = new cUIPackageSlot();
		m_AssetTarget.Init(m_PackageView.CloneSlotGameObject());
		m_AssetTarget.SetVisible(false);
		// The placeholder only supplies a local position for the asset target and is destroyed
		// afterwards. This lookup works only on the first Initialize.
		GameObject pPos = NGUICustomTools.GetGameObject(m_BaseGUI, "AssistTargetPos");
		NGUICustomTools.AddGameObject(m_BaseGUI, m_AssetTarget.GetRootGameObject(), pPos.transform.localPosition);
		GameObject.Destroy(pPos);

		// Each other screen gets a slot clone only if it has none yet, and is hidden right after
		// receiving it.
		if(!UI_ItemMoreInfo.Instance.m_bInitPackageSlot)
		{
			UI_ItemMoreInfo.Instance.InitPackageSlotInItemMoreInfo(m_PackageView.CloneSlotGameObject());
			UI_ItemMoreInfo.Instance.Hide();
		}
		if(!UI_DungeonLockInfo.Instance.m_bInitPackageSlot)
		{
			UI_DungeonLockInfo.Instance.InitPackageSlotInDungeonLockInfo(m_PackageView.CloneSlotGameObject());
			UI_DungeonLockInfo.Instance.Hide();
		}
		// The enhance and dungeon-enter screens get their slots here only in LobbyState. In other
		// states they are left untouched.
		if(Project1App.instance.GetCurrentGameState().name == "LobbyState")
		{
			if(!UI_ItemEnchance.Instance.m_bInitPackageSlot)
			{
				UI_ItemEnchance.Instance.InitPackageSlot(m_PackageView.CloneSlotGameObject());
				UI_ItemEnchance.Instance.Hide();
			}
			if(!UI_DungeonEnter.Instance.m_bInitPackageSlot)
			{
				UI_DungeonEnter.Instance.InitPackageSlot(m_PackageView.CloneSlotGameObject());
				UI_DungeonEnter.Instance.Hide();
			}
		}

		// Selections always go through OnGameDataOnSelected. Click and function-button callbacks
		// stay empty until SetPackageFuncByParam sets them.
		m_PackageView.SetGameDataOnSelectCB(new GameDataOnSelectedCallBack(this.OnGameDataOnSelected));
		m_PackageView.SetPackageSlotOnClickCB(null);
		m_PackageView.SetFunBtnOnClickCB(null);

		// 塞到UI上
		NGUICustomTools.AddGameObject(m_BaseGUI, m_GameDataView.GetGameObject(), Vector3.zero);
		NGUICustomTools.AddGameObject(m_BaseGUI, m_PackageView.GetGameObject(), Vector3.zero);


		// UI 淡出特效
		EnalbeFadeEffect(true);

		// Must stay last. Hide calls ResetFunc, which uses the title bar, hint label and asset
		// target created above.
		Hide();
	}


	/// <summary>
	/// UI的釋放函式
	/// </summary>
	public override void ReleaseUI()
	{
		// Cleared so that a later Initialize, which appends three entries, keeps indexes 0 to 2
		// matched to PackageBaseBG0 to PackageBaseBG2.
		m_Background.Clear();
		m_GameDataView.ReleaseUI();
		m_PackageView.ReleaseUI();
		base.ReleaseUI();

	}

	/// <summary>
	/// 將UI Title換到到UI上
	/// </summary>
	protected override void ChangePackageTitleParentOnUI()
	{
		m_TitleBar.ChangeParentGameObject(true);

	}
	/// <summary>
	/// 將UI Title換到到UI外
	/// </summary>
	protected override void ChangePackageTitleParentOutUI()
	{
		m_TitleBar.ChangeParentGameObject(false);
	}

	/// <summary>
	/// 背包的Back鍵事件
	/// </summary>
	public override bool OnDeviceReturnBtnPress()
	{
		// Does nothing and returns false when the title bar's previous button is disabled. It
		// returns true only after DoPreBtn has run.
		if(!m_TitleBar.IsPreBtnEnable())
		{
			return false;
		}

		m_TitleBar.DoPreBtn();

		return true;
	}

	/// <summary>
	/// 重設所有功能
	/// </summary>
	public void ResetFunc()
	{
		m_TitleBar.Reset();
		m_HintLab.Text = string.Empty;
		// The caller's selection callback is dropped on every Hide. It comes back only when
		// SetPackageFuncByParam is called again.
		m_pGameDataOnSelectedCB = null;
		m_AssetTarget.SetVisible(false);
		cUIDataViewSlot_StonePart.SetExpMode(ENUM_ShowExpMode.Need);	// 強化經驗值重設
		cUIDataViewSlot_PetPart.SetExpMode(ENUM_ShowExpMode.Need);
	}

	/// <summary>
	/// 重設顯示部份
	/// </summary>
	public void ResetPackageView()
	{
		m_GameDataView.ResetUI();
		m_PackageView.ResetSlot();
	}

	/// <summary>
	/// Sets the package func by parameter.
	/// </summary>
	/// <param name="pParam">P parameter.</param>
	public void SetPackageFuncByParam(UIPackageBaseParam pParam)
	{
		// A null parameter is ignored and all earlier settings stay. An empty title keeps the
		// current title.
		if(pParam == null)
		{
			return;
		}
		m_PackageBaseParam = pParam;
		// 設定Title
		if(pParam.strTitle.Length > 0)
		{
			SetTitle(pParam.strTitle);
		}
		// 設定背包Visible時是否要顯示提示文字
		m_PackageView.SetNoItemLabText(pParam.strNoItemLabText);

		// 設定背包中的物件被選取時呼叫的callback函式
		m_pGameDataOnSelectedCB = pParam.GameDataOnSelectedCB;
		
		// 設定背包中的物件被點擊時呼叫的callback函式
		m_PackageView.SetPackageSlotOnClickCB(null);
		// 將物品顯示到target上的callback
		m_PackageView.SetPackageSlotOnClickCB(new PackageSlotOnClickCallBack(this.OnPackageSlotOnSelected));
		
		// The built-in centering callback is set first. A caller's click callback, when given, is
		// set after it.
		if(pParam.PackageSlotOnClickCB != null)
		{
			m_PackageView.SetPackageSlotOnClickCB(pParam.PackageSlotOnClickCB);
		}

		// 設定背包是否接受長按
		m_PackageView.SetPackageSlotLongPressEnable(pParam.bPackageSlotLongPress);

		// 設定功能按鈕被呼叫時的Callback函式
		m_PackageView.SetFunBtnOnClickCB(pParam.FunBtnOnClickCB);
		// 設定是否建立選取物件
		m_bAutoShowSelectTarget = pParam.bAutoShowSelectedTarget;
		m_PackageView.SetOnSelectedTargetVisible(pParam.bShowSelectHint);

		// 設定建立的Slot上有無CheckBox
		m_PackageView.ShowCheckBox(pParam.bPackageSlotShowCheckBox);
		// 設定背包是否可拖曳
		m_PackageView.SetPackageViewDraggable(pParam.bPackageViewDraggable);

		// 設定武器類型
		m_TitleBar.SetWeaponOptionCB(pParam.WeaponTypeChangeCB);
		// The stone part's weapon type is synced only when a weapon callback is supplied.
		if(pParam.WeaponTypeChangeCB != null)
		{
			cUIDataViewSlot_StonePart.SetWeaponType(m_TitleBar.GetShowWeaponType());
		}

		// 有無排序改變callback
		m_TitleBar.SetSortChangeCB(pParam.SortChangeCB);

		// Everything is hidden first, so any button missing from BtnSetting stays hidden.
		// BtnSetting must not be null.
		HideAllFunctionBtn();

		InitFuntionBtn(pParam.BtnSetting);

		m_TitleBar.SetBackgroundForButton_Visible(pParam.bShowBackgroundForButton);

		// Runs after m_PackageBaseParam is assigned above, because it reads BackGroundType from
		// it.
		ShowBackground();
	}

	private void ShowBackground()
	{
		foreach(GameObject pBG in m_Background)
		{
			pBG.SetActive(false);
		}
		
		// All backgrounds are already off. A negative Type quietly shows none. Type 3 or higher
		// logs a warning and also shows none. With three backgrounds, Type 2 shows PackageBaseBG2.
		int Type = m_PackageBaseParam.BackGroundType;
		if(Type <= -1 || Type >= m_Background.Count)
		{
			if(Type >= m_Background.Count)
			{
				Debug.LogWarning("UI_PackageBase.ShowBackground:指定的背景樣式[" + Type + "]不存在");
			}
			return;
		}
		m_Background[Type].SetActive(true);
	}

	private void HideAllFunctionBtn()
	{
		m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnUp, false);
		m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnDown, false);
		m_TitleBar.SetPreBtn_Visible(false);
		m_TitleBar.SetNextBtn_Visible(false);
		m_ExecuBtn.SetVisible(false);
		m_Execu2Btn.SetVisible(false);
		m_Execu3Btn.SetVisible(false);
	}

	private void InitFuntionBtn(List<PackageBase_BtnSetting> BtnSettings)
	{
		foreach(PackageBase_BtnSetting pSetting in BtnSettings)
		{
			SetFunctionBtn(pSetting);
		}
	}

	/// <summary>
	/// Sets the title.
	/// </summary>
	/// <param name="String">String.</param>
	public void SetTitle(string String)
	{
		m_TitleBar.SetTitle(String);
	}

	/// <summary>
	/// 隱藏所有的背包Size
	/// </summary>
	public void HideAllPackageSizeInfo()
	{
		m_TitleBar.HideAllPackageSizeInfo();
	}

	/// <summary>
	/// Sets the no item hint.
	/// </summary>
	/// <param name="String">String.</param>
	public void SetNoItemHint(string String)
	{
		m_PackageView.SetNoItemLabText(String);
	}

	/// <summary>
	/// Sets the hint.
	/// </summary>
	/// <param name="String">String.</param>
	public void SetHint(string String)
	{
		m_HintLab.Text = String;
	}

	/// <summary>
	/// The cost title is shown only while the money text is non-empty. An empty CostLab falls back
	/// to string 145, the same ID Initialize uses.
	/// </summary>
	public void SetMoneyLab(string strMoney, string CostLab = "")
	{
		m_CostLab.Text = strMoney;
		m_CostTitle.SetVisible(!(m_CostLab.Text == null || m_CostLab.Text.Length == 0));
		if(CostLab.Length == 0)
		{
			m_CostTitle.Text = GameDataDB.StrID(145);
		}
		else
		{
			m_CostTitle.Text = CostLab;
		}
	}

	/// <summary>
	/// 按鈕的設定
	/// </summary>
	/// <param name="pSetting">P setting.</param>
	private void SetFunctionBtn(PackageBase_BtnSetting pSetting)
	{
		switch(pSetting.emBtn)
		{
		case ENUM_PGBtn.PackageViewBtnUp:
			m_PackageView.SetFuncBtn(ENUM_PackageViewBtn.FuctionBtnUp, pSetting.StrID, pSetting.pCB);
			m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnUp, pSetting.bVisible);
			// Only the up button has its icon reset here. The down button keeps whatever icon it
			// had.
			m_PackageView.SetFuncBtn_Icon(ENUM_PackageViewBtn.FuctionBtnUp, 0);
			break;
		case ENUM_PGBtn.PackageViewBtnDown:
			m_PackageView.SetFuncBtn(ENUM_PackageViewBtn.FuctionBtnDown, pSetting.StrID, pSetting.pCB);
			m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnDown, pSetting.bVisible);
			break;
		case ENUM_PGBtn.PrevPageBtn:
			m_TitleBar.SetPreBtn_CB(pSetting.pCB);
			m_TitleBar.SetPreBtn_Visible(pSetting.bVisible);
			break;
		case ENUM_PGBtn.NextPageBtn:
			m_TitleBar.SetNextBtn_CB(pSetting.pCB);
			m_TitleBar.SetNextBtn_Visible(pSetting.bVisible);
			m_TitleBar.SetNextBtn_Text(GameDataDB.StrID(pSetting.StrID));
			break;
		case ENUM_PGBtn.ExecuteBtn:
			m_ExecuBtn.OnClickCallBack = pSetting.pCB;
			m_ExecuBtn.Text = GameDataDB.StrID(pSetting.StrID);
			m_ExecuBtn.SetVisible(pSetting.bVisible);
			// Style 0 shows the extra part on the execute button, and any other Style hides it.
			if(pSetting.Style == 0)
			{
				m_ExecuteBtnExtPart.SetActive(true);
			}
			else
			{
				m_ExecuteBtnExtPart.SetActive(false);
			}
			break;
		case ENUM_PGBtn.Execute2Btn:
			m_Execu2Btn.OnClickCallBack = pSetting.pCB;
			m_Execu2Btn.Text = GameDataDB.StrID(pSetting.StrID);
			m_Execu2Btn.SetVisible(pSetting.bVisible);
			// The sprite is forced back to PackageView_Button3 here. Any SetFuncBtn_SpriteName
			// made before SetPackageFuncByParam is therefore replaced.
			m_Execu2Btn.SetSpriteName("PackageView_Button3");
			break;
		case ENUM_PGBtn.Execute3Btn:
			m_Execu3Btn.OnClickCallBack = pSetting.pCB;
			m_Execu3Btn.Text = GameDataDB.StrID(pSetting.StrID);
			m_Execu3Btn.SetVisible(pSetting.bVisible);
			m_Execu3Btn.SetSpriteName("PackageView_Button3");
			break;
		// Execute4Btn drives the same m_Execu3Btn as Execute3Btn. If both appear in the list, the
		// later setting wins. SetFuncBtn_Visible and SetFuncBtn_Text have no Execute4Btn case and
		// only log.
		case ENUM_PGBtn.Execute4Btn:
			m_Execu3Btn.OnClickCallBack = pSetting.pCB;
			m_Execu3Btn.Text = GameDataDB.StrID(pSetting.StrID);
			m_Execu3Btn.SetVisible(pSetting.bVisible);
			m_Execu3Btn.SetSpriteName("PackageView_Button3");
			break;
		default:
			Debug.LogWarning("UI_PackageBase.SetFunctionBtn:按鈕[" + pSetting.emBtn + "]沒有指定對應的設定方式 ");
			break;
		}
	}

	/// <summary>
	/// 開關ExecutButton底下的突起物
	/// </summary>
	public void SetExecuteBtnExtPartVisible(bool bValue)
	{
		m_ExecuteBtnExtPart.SetActive(bValue);
	}

	/// <summary>
	/// 設定按鈕的Visible狀態
	/// </summary>
	/// <param name="emFunBtn">Em fun button.</param>
	/// <param name="bValue">If set to <c>true</c> b value.</param>
	public void SetFuncBtn_Visible(ENUM_PGBtn emFunBtn, bool bValue)
	{
		switch(emFunBtn)
		{
		case ENUM_PGBtn.PackageViewBtnUp:
			{
				m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnUp, bValue);
			}
			break;
		case ENUM_PGBtn.PackageViewBtnDown:
			{
				m_PackageView.SetFuncBtn_Visible(ENUM_PackageViewBtn.FuctionBtnDown, bValue);
			}
			break;
		case ENUM_PGBtn.PrevPageBtn:
			{
				m_TitleBar.SetPreBtn_Visible(bValue);
			}
			break;
		case ENUM_PGBtn.NextPageBtn:
			{
				m_TitleBar.SetNextBtn_Visible(bValue);
			}
			break;
		case ENUM_PGBtn.ExecuteBtn:
			{
				m_ExecuBtn.SetVisible(bValue);
			}
			break;
		case ENUM_PGBtn.Execute2Btn:
			{
				m_Execu2Btn.SetVisible(bValue);
			}
			break;
		case ENUM_PGBtn.Execute3Btn:
			{
				m_Execu3Btn.SetVisible(bValue);
			}
			break;

		default:
			Debug.LogWarning("SetFuncBtn_Visible:按鈕[" + emFunBtn + "]沒有指定對應的方式");
			break;
		}
	}

	/// <summary>
	/// 設定Button 選取狀態
	/// </summary>
	public void SetFuncBtn_OnSelected(ENUM_PGBtn emFunBtn, bool bValue)
	{
		switch(emFunBtn)
		{
		// Only the up button supports a selected state. Every other button only logs a warning.
		case ENUM_PGBtn.PackageViewBtnUp:
			m_PackageView.SetFuncBtn_OnSelected(ENUM_PackageViewBtn.FuctionBtnUp, bValue);
			break;
		default:
			Debug.LogWarning("SetFuncBtn_Visible:按鈕[" + emFunBtn + "]沒有指定對應的方式");
			break;
		}
	}


	/// <summary>
	/// 設定按鈕的圖片名稱
	/// </summary>
	public void SetFuncBtn_SpriteName(ENUM_PGBtn emFunBtn, string SpriteName)
	{
		switch(emFunBtn)
		{
		case ENUM_PGBtn.Execute2Btn:
			{
				m_Execu2Btn.SetSpriteName(SpriteName);
			}
			break;
		case ENUM_PGBtn.Execute3Btn:
			{
				m_Execu3Btn.SetSpriteName(SpriteName);
			}
			break;

		default:
			Debug.LogWarning("SetFuncBtn_SpriteName:按鈕[" + emFunBtn + "]沒有指定對應的方式");
			break;
		}
	}

	/// <summary>
	/// 設定按鈕的文字內容
	/// </summary>
	/// <param name="emFunBtn">Em fun button.</param>
	/// <param name="strText">String text.</param>
	public void SetFuncBtn_Text(ENUM_PGBtn emFunBtn, string strText)
	{
		switch(emFunBtn)
		{
		case ENUM_PGBtn.PackageViewBtnUp:
			{
				m_PackageView.SetFuncBtn_Text(ENUM_PackageViewBtn.FuctionBtnUp, strText);
			}
			break;
		case ENUM_PGBtn.PackageViewBtnDown:
			{
				m_PackageView.SetFuncBtn_Text(ENUM_PackageViewBtn.FuctionBtnDown, strText);
			}
			break;
		case ENUM_PGBtn.ExecuteBtn:
			{
				m_ExecuBtn.Text = strText;
			}
			break;
		case ENUM_PGBtn.Execute2Btn:
			{
				m_Execu2Btn.Text = strText;
			}
			break;
		case ENUM_PGBtn.Execute3Btn:
			{
				m_Execu3Btn.Text = strText;
			}
			break;
		default:
			Debug.LogWarning("SetFuncBtn_Text:按鈕[" + emFunBtn + "]沒有指定對應的方式");
			break;
		}
	}

	/// <summary>
	/// 設定按鈕上Icon
	/// </summary>
	/// <param name="emFunBtn">Em fun button.</param>
	/// <param name="IconID">Icon I.</param>
	public void SetFuncBtn_Icon(ENUM_PGBtn emFunBtn, int IconID)
	{
		switch(emFunBtn)
		{
		case ENUM_PGBtn.PackageViewBtnUp:
			{
				m_PackageView.SetFuncBtn_Icon(ENUM_PackageViewBtn.FuctionBtnUp, IconID);
			}
			break;
		case ENUM_PGBtn.PackageViewBtnDown:
			{
				m_PackageView.SetFuncBtn_Icon(ENUM_PackageViewBtn.FuctionBtnDown, IconID);
			}
			break;
		case ENUM_PGBtn.ExecuteBtn:
			// Icon IDs 1 to 3 choose a sprite, for example 2 gives PackageView_ButtonIcon2. Any
			// other ID hides the cost icon.
			switch(IconID)
			{
			case 1:
			case 2:
			case 3:
				m_CostIcon.SetVisible(true);
				m_CostIcon.SetSpriteName(string.Format("PackageView_ButtonIcon{0}", IconID));
				break;
			default:
				m_CostIcon.SetVisible(false);
				break;
			}
			break;
		default:
			Debug.LogWarning("SetFuncBtn_Icon:按鈕[" + emFunBtn + "]沒有指定對應的方式");
			break;
		}
	}

	/// <summary>
	/// Sets the slot check box visible.
	/// </summary>
	/// <param name="bValue">If set to <c>true</c> b value.</param>
	public void SetSlotCheckBoxVisible(bool bValue)
	{
		m_PackageView.ShowCheckBox(bValue);
	}
	
	/// <summary>
	/// 選取全部
	/// </summary>
	/// <param name="bValue">If set to <c>true</c> b value.</param>
	public void SetAllSlotChecked(bool bValue)
	{
		m_PackageView.SetAllSlotChecked(bValue);
	}

	/// <summary>
	/// 設定選取項目
	/// </summary>
	/// <param name="CheckedSlots">Checked slots.</param>
	public void SetSlotChecked(List<int> CheckedSlots)
	{
		m_PackageView.SetSlotChecked(CheckedSlots);
	}

	/// <summary>
	/// 設定選取項目
	/// </summary>
	/// <param name="SlotPos">Slot position.</param>
	/// <param name="bValue">If set to <c>true</c> b value.</param>
	public void SetSlotChecked(int SlotPos, bool bValue)
	{
		m_PackageView.SetSlotChecked(SlotPos, bValue);
	}
	
	/// <summary>
	/// 指定Slot的CheckBox是否為Checked的狀態
	/// </summary>
	/// <returns><c>true</c>, if slot checked was ised, <c>false</c> otherwise.</returns>
	/// <param name="SlotPos">Slot position.</param>
	public bool IsSlotChecked(int SlotPos)
	{
		return m_PackageView.IsSlotChecked(SlotPos);
	}
	

	/// <summary>
	/// Gets the checked slots.
	/// </summary>
	/// <returns>The checked slots.</returns>
	public List<int> GetCheckedSlots()
	{
		return m_PackageView.GetCheckedSlots();
	}

	/// <summary>
	/// 設定CheckBox為滿的
	/// </summary>
	/// <param name="bValue">If set to <c>true</c> b value.</param>
	public void SetCheckBoxFull(bool bValue)
	{
		m_PackageView.SetCheckBoxFull(bValue);
	}
	
	/// <summary>
	/// Returns null when the view gives no checked list, and an empty list when nothing is checked.
	/// Hidden slots and slots without data are skipped.
	/// </summary>
	public List<T> GetCheckedGameData<T>() where T : I_GameData
	{
		List<int> pCheckedSlot = GetCheckedSlots();
		if(pCheckedSlot == null)
		{
			Debug.LogWarning("CalCost:取得的CheckedSlot是空的");
			return null;
		}

		List<T> pRetGameDataList = new List<T>();

		foreach (int SlotPos in pCheckedSlot)
		{
			T pGameData = GetPackageSlotGameData<T>(SlotPos);
			if(pGameData == null)
			{
				continue;
			}

			pRetGameDataList.Add(pGameData);
		}
		return pRetGameDataList;
	}

	/// <summary>
	/// 在target上顯示物品
	/// </summary>
	public void ShowAssetTarget(string Title, I_GameData pGameData)
	{
		if(pGameData == null)
		{
			Debug.LogWarning("ShowAssetTarget:傳入的GameData是空的");
			return;
		}

		m_AssetTarget.SetVisible(true);
		m_AssetTarget.SetGameData(pGameData);
		// A null or empty title leaves the target's previous name in place.
		if(Title != null && Title.Length > 0)
		{
			m_AssetTarget.SetName(Title);
		}
	}

	/// <summary>
	/// 將AssetTarget設成不顯示
	/// </summary>
	/// <param name="bValue">If set to <c>true</c> b value.</param>
	public void SetAssetTargetVisible(bool bValue)
	{
		m_AssetTarget.SetVisible(bValue);
	}

	/// <summary>
	/// 設定按下AssetTarget時執行的Callback
	/// </summary>
	/// <param name="pCB">P C.</param>
	/// <param name="UserData">User data.</param>
	public void SetAssetTargetCallback(NGUIEventCallBack pCB, object UserData)
	{
		m_AssetTarget.Button.OnClickCallBack = pCB;
		m_AssetTarget.Button.SetUserData(UserData);
	}

	/// <summary>
	/// UI的打開函式
	/// </summary>
	public override void Show()
	{
		base.Show();
		m_GameDataView.Show();
		m_PackageView.Show();
	}

	/// <summary>
	/// UI的關閉函式
	/// </summary>
	public override void Hide()
	{
		// Does nothing before Initialize. Initialize calls it as its last step once the UI counts
		// as initialized.
		if(!IsInitialize())
		{
			return;
		}
		base.Hide();
		
		m_GameDataView.Hide();
		m_PackageView.Hide();

		// Every hide clears the hint, the selection callback and the asset target, so the next
		// opening must configure them again.
		ResetFunc();
	}

	/// <summary>
	/// 取得GameDataView上顯示的Slot
	/// </summary>
	/// <returns>The game data view slot.</returns>
	public cUIGameDataViewSlot GetGameDataViewSlot()
	{
		return m_GameDataView.GetGameDataViewSlot();
	}

	/// <summary>
	/// 設定主要Slot上的背景樣式
	/// </summary>
	/// <param name="Type">Type.</param>
	public void SetGameDataViewBGType(int Type)
	{
		m_GameDataView.SetTargetSlotBGType(Type);
	}

	/// <summary>
	/// 設定指定位置的道具的Focus
	/// </summary>
	/// <param name="SlotPos">Slot position.</param>
	public void SetFocusOnSlot(int SlotPos)
	{
		// DS的SlotPos是由1開始
		int SlotCount = m_PackageView.GetPackageSlotCount();
		// No slots means no focus. A position past the count is replaced by 0: with 5 slots, 6
		// becomes 0 and 5 is kept. Negative values pass through unchanged.
		if(SlotCount == 0)
		{
			return;
		}
		if(SlotPos > SlotCount)
		{
			SlotPos = 0;
		}

		m_PackageView.SetFocusOnSlot(SlotPos);
	}

	/// <summary>
	/// 將指定的Slot設定成不顯示
	/// </summary>
	/// <param name="SlotPos">Slot position.</param>
	/// <param name="bValue">If set to <c>true</c> b value.</param>
	public void SetSlotVisible(int SlotPos, bool bValue)
	{
		cUIPackageSlot pSlot = m_PackageView.GetPackageSlot(SlotPos);
		if(pSlot == null)
		{
			return;
		}
		pSlot.SetVisible(bValue);
	}

	public void SetSortOption(List<cSelectOption> SortOptions)
	{
		m_TitleBar.SetSortOption (SortOptions);
	}

	/// <summary>
	/// 取得顯示在背包上的物品總數
	/// </summary>
	/// <returns>The package slot count.</returns>
	public int GetPackageSlotCount()
	{
		return m_PackageView.GetPackageSlotCount();
	}

	/// <summary>
	/// 以ForEach方式進行操作
	/// </summary>
	/// <param name="pCB">P C.</param>
	public void ForEachSlot(ForEachPackageSlotCallBack pCB)
	{
		int SlotCount = GetPackageSlotCount();
		// Visits positions 0 to count-1. Hidden slots are skipped, and visible slots without data
		// are logged and skipped.
		for(int i = 0; i < SlotCount; i++)
		{
			cUIPackageSlot pSlot = GetPackageSlot(i);
			if(pSlot == null || !pSlot.IsVisible())
			{
				continue;
			}
			I_GameData pGameData = pSlot.GetGameData();
			if(pGameData == null)
			{
				Debug.LogWarning("UI_PackageBase:ForEachSlot[" + i + "]中的GameData是空的" );
				continue;
			}

			if(pCB != null)
			{
				pCB(i, pGameData);
			}
		}
	}

	/// <summary>
	/// Gets the now show slot position.
	/// </summary>
	/// <returns>The now show slot position.</returns>
	public int GetNowShowSlotPos()
	{
		return m_NowShowSlotPos;
	}


	// 各軟體可以使用這兩個GetData當作自己的介面用
	/// <summary>
	/// 取得自訂的SlotPos的Slot
	/// </summary>
	/// <returns>The package slot.</returns>
	/// <param name="SlotPos">Slot position.</param>
	public cUIPackageSlot GetPackageSlot(int SlotPos)
	{
		return m_PackageView.GetPackageSlot(SlotPos);
	}
	/// <summary>
	/// 將所有道具的New標記取消
	/// </summary>
	public void SetAllDataNewFalse()
	{
		m_PackageView.SetAllDataNewFalse();
	}
	/// <summary>
	/// 取得自訂的SlotPos中的GameData
	/// </summary>
	/// <returns>The package slot game data.</returns>
	/// <param name="SlotPos">Slot position.</param>
	public T GetPackageSlotGameData<T>(int SlotPos) where T : I_GameData
	{
		cUIPackageSlot pSlot = m_PackageView.GetPackageSlot(SlotPos);
		// A hidden slot counts as empty and returns default(T), which is null for reference types.
		if(pSlot == null || !pSlot.IsVisible())
		{
			return default(T);
		}

		return pSlot.GetGameData<T>();
	}


	public void SetSlotGameData(int SlotPos, I_GameData pGameData)
	{
		cUIPackageSlot pSlot = m_PackageView.GetPackageSlot(SlotPos);
		// Hidden slots are never written. They only log a warning.
		if(pSlot == null || !pSlot.IsVisible())
		{
			Debug.LogWarning("SetSlotGameData:無法取得SlotPos[" + SlotPos + "]上的PackageSlot");
			return;
		}

		pSlot.SetGameData(pGameData);
	}

	/// <summary>
	/// Gets the title game object.
	/// </summary>
	/// <returns>The title game object.</returns>
	public GameObject GetTitleGameObject()
	{
		if(!IsInitialize())
		{
			Initialize();
		}
		// This is the inactive copy made in Initialize, not the title that the title bar drives.
		return m_TitleGameObject;
	}

	public cUIPackageTitle GetTitleBar()
	{
		return m_TitleBar;
	}

	/// <summary>
	/// Gets the game data view_ package icon game object.
	/// </summary>
	/// <returns>The game data view_ package icon game object.</returns>
	public GameObject GetGameDataView_PackagetIconGameObject()
	{
		return m_GameDataView.GetTargetSlotIconGameObject();
	}
	/// <summary>
	/// Gets the game data view_ target slot game object.
	/// </summary>
	/// <returns>The game data view_ target slot game object.</returns>
	public GameObject GetGameDataView_TargetSlotGameObject()
	{
		return m_GameDataView.GetTargetSlotGameObject();
	}

	/// <summary>
	/// 取得顯示物件的Template
	/// </summary>
	/// <returns>The pacage slot game object.</returns>
	public GameObject ClonePacageSlotGameObject()
	{
		if(!IsInitialize())
		{
			Initialize();
		}
		return m_PackageView.CloneSlotGameObject();
	}


	/// <summary>
	/// Does nothing unless auto-show is on. When it is on, the detail view, both effects and the
	/// caller's callback all fire through ShowGameDataInfo.
	/// </summary>
	private void OnGameDataOnSelected(int SlotPos, I_GameData pGameData)
	{
		// 使用SetActive,當選取道具時自動更新Target視窗
		if(m_bAutoShowSelectTarget)
		{
			// 顯示道具資訊
			ShowGameDataInfo(SlotPos, pGameData);

			// 道具選取請求
			PlaySelectedEffect_OnPackageSlot(SlotPos);



			// 新道具
			if (pGameData != null && pGameData.CheckNewData())
			{
				// Checkbox visibility is read before SetGameData and applied again after, so
				// refreshing a new item leaves the checkbox as it was.
				cUIPackageSlot slot = GetPackageSlot(SlotPos);
				if (slot != null)
				{
					bool status = slot.IsCheckedBoxVisible();
					slot.SetGameData(pGameData);
					slot.ShowCheckBox(status);
				}
				UI_FunctionBar.Instance.CheckNewItem();
			}


		}
	}
	private void OnPackageSlotOnSelected(cUIPackageSlot pSlot)
	{
		// 使用SetActive,當選取道具時自動更新Target視窗
		if(m_bAutoShowSelectTarget)
		{
			// Centering on click follows the same auto-show flag as the selection display.
			m_PackageView.SpritePackageSlotToCenter(pSlot.GetSlotPos());
		}
	}
	/// <summary>
	/// 讓SlotPos位於正中間
	/// </summary>
	public void SpritePackageSlotToCenter(int SlotPos)
	{
		m_PackageView.SpritePackageSlotToCenter (SlotPos);
	}

	/// <summary>
	/// 選到道具後所播放的特效
	/// </summary>
	/// <param name="SlotPos">Slot position.</param>
	private void PlaySelectedEffect_OnPackageSlot(int SlotPos)
	{
		cUIPackageSlot pSlot = m_PackageView.GetPackageSlot(SlotPos);
		if (pSlot == null)
		{
			Debug.LogWarning("PlaySelectedEffect_OnPackageSlot:無取得SlotPos[" + SlotPos + "]");
			return;
		}

		PlaySlotSelectedEffect(pSlot.GetRootGameObject());
	}

	/// <summary>
	/// Plays the slot selected effect.
	/// </summary>
	/// <param name="TargetGameObject">Target game object.</param>
	public static void PlaySlotSelectedEffect(GameObject TargetGameObject)
	{
		// 修正前一次點擊的道具特效仍存在的問題
		if(m_SlotSelectParticleEffect != null)
		{
			// The previous highlight is destroyed before the new one is made, so only one exists
			// at a time.
			GameObject.Destroy(m_SlotSelectParticleEffect);
		}

		m_SlotSelectParticleEffect = C_EffectCreator.CreateEffect_Position(3005, Vector3.zero, false);
		if(m_SlotSelectParticleEffect == null)
		{
			// On failure the static stays null, so the next call has nothing to destroy.
			Debug.LogWarning("OnGameDataOnSelected:建立選取特效[" + 3005 + "]失敗");
			return;
		}
		
		// Parented under the target slot with a fixed offset of -9 on y.
		NGUICustomTools.AddGameObject(TargetGameObject, m_SlotSelectParticleEffect, new Vector3(0, -9, 0));
	}

	/// <summary>
	/// 選到道具後所播放的特效
	/// </summary>
	private void PlaySelectedEffect_GameDataView()
	{
		// 修正前一次點擊的道具特效仍存在的問題
		if(m_GameViewParticleEffect != null)
		{
			GameObject.Destroy(m_GameViewParticleEffect);
		}
		

		m_GameViewParticleEffect = C_EffectCreator.CreateEffect_Position(3006, Vector3.zero, false);
		if(m_GameViewParticleEffect == null)
		{
			Debug.LogWarning("OnGameDataOnSelected:建立選取特效[" + 3006 + "]失敗");
			return;
		}

		Vector3 pPos = m_GameDataView.GetTargetSlotPosition();
		// Only x and z follow the target slot. The effect is not parented to the view and is
		// placed at a fixed world y.
		pPos.y = 1000.2f;
		m_GameViewParticleEffect.transform.position = pPos;
	}
}
