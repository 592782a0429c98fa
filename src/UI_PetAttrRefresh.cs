/*
 * A singleton NGUI panel that shows one pet's three attributes (Attack, Focus, Explosive) and lets
 * the player pay to re-roll them with some held back, strengthen them, or raise the attribute
 * base. SetShowPetData stores the target pet and must come before Show, because Show resets the
 * row checkboxes and redraws everything through ShowPet. Checkbox changes recompute the re-roll
 * price. The buttons send requests through JsonSlot_Pet or JsonSlot_UseItemMallMoney. When the
 * server replies, Refresh_ForServerData reloads the pet by position, redraws it and, if a snapshot
 * was taken, shows the after-values and their difference.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_PetAttrRefresh : NGUIChild
{
	private const string GUI_PREFAB_PATH = "PetAttrRefreshGUI";
	
	private const int UPDATE_ATTR_BASE = 10;
	
	private static UI_PetAttrRefresh _instance;
	
	private S_PetData m_TargetPet;
	
	private cUIPackageTitle m_TitleBar = new cUIPackageTitle();
	
	private cUIPetAttrInfoExt m_UIPetAttrInfo = new cUIPetAttrInfoExt();
	
	private cUIPetEvolutionAttrDiff m_RefreshAttrDiff = new cUIPetEvolutionAttrDiff();
	
	/// <summary>
	/// Filled by Initialize in the order Attack, Focus, Explosive. ShowCheckBox and
	/// CB_RefreshPetAttr reach rows by index 0 to 2, so reordering the InitAttrMax calls changes
	/// which pet value maps to which row.
	/// </summary>
	public List<S_AttrMax> m_AttrMaxs = new List<S_AttrMax>();
	
	/// <summary>
	/// Pre-request snapshot; when it is non-null, Refresh_ForServerData shows a difference and then
	/// clears it.
	/// </summary>
	private S_RoleAttr m_OldPetAttr;
	
	/// <summary>
	/// Remaining refresh count captured by ShowPet, compared on the server reply to decide whether
	/// row checks are cleared.
	/// </summary>
	private int m_OrgRefreshAttrCount;
	
	private NGUIButton m_ExecuteBtn;
	
	private NGUIButton m_StrengthenBtn;
	
	private NGUIButton m_UpdateAttrBaseBtn;
	
	private NGUILabel m_MoneyCostLab;
	
	private NGUILabel m_StrengthenCountLab;
	
	private NGUILabel m_UpdateAttrBaseLab;
		
	private NGUISprite m_Background1;

	private NGUISprite m_Background2;

	private NGUISprite m_Background3;
	
	/// <summary>
	/// One row per attribute. A visible max label means the attribute has reached its cap, and
	/// theValue holds the last displayed current value, which is 0 until the first display or after
	/// Reset.
	/// </summary>
	public class S_AttrMax
	{
		public string AttrName = string.Empty;

		public NGUICheckBox pAttrCheckBox;

		public NGUILabel pAttrMaxLab;

		public float theValue = 0;

		/// <summary>
		/// Zeroing theValue also stops the level-up particle on the next SetPetAttrCheckBox, which
		/// needs a nonzero previous value.
		/// </summary>
		public void Reset()
		{
			pAttrMaxLab.SetVisible(false);
			pAttrCheckBox.SetVisible(true);
			pAttrCheckBox.SetChecked(false);
			theValue = 0;
		}
	}
	
	/// <summary>
	/// Price from the last CalRefreshCost; it stays 0 while every row is checked, and
	/// OnExecuteBtn_Click charges it without recomputing.
	/// </summary>
	private int m_Cost = 0;
	
	private UI_PetAttrRefresh() : base(GUI_PREFAB_PATH)
	{	
	}
	
	public static UI_PetAttrRefresh Instance
	{
		get
		{
			// Created lazily on first access; the private constructor keeps this the only
			// instance.
			if (_instance == null)
			{
			    _instance = new UI_PetAttrRefresh();
			}

			return _instance;
		}
	}

	public override void Initialize()
	{
		// Makes repeated calls harmless, since SetShowPetData and ClonePetAttrInfoGameObject both
		// initialize on demand.
		if (IsInitialize() == true)
			return;

		base.Initialize ();
		
		InitTitle();
		m_RefreshAttrDiff.Init ( m_BaseGUI.GetChild ( "PetRefreshInfo" ) ) ;
		GameObject OrgPetInfoGameObject = m_BaseGUI.GetChild("PetInfo");
		m_UIPetAttrInfo.Init( OrgPetInfoGameObject );
		
		m_BaseGUI.SetLabel("BaseValLab",423);
		m_BaseGUI.SetLabel("NewValLab",424);
		m_BaseGUI.SetLabel("FinialValLab",425);
		m_Background1 = m_BaseGUI.GetChild<NGUISprite>("PetBackground1");
		m_Background2 = m_BaseGUI.GetChild<NGUISprite>("PetBackground2");
		m_Background3 = m_BaseGUI.GetChild<NGUISprite>("PetBackground3");
		
		m_ExecuteBtn = m_BaseGUI.SetButton("ExecuteBtn",OnExecuteBtn_Click,null, 426);
		m_MoneyCostLab = m_BaseGUI.GetChild<NGUILabel>("MoneyCostLab");
		m_ExecuteBtn.GetGameObject().SetLabel("MoneyTitle",145);

		// 強化
		m_StrengthenBtn = m_BaseGUI.SetButton("StrengthenBtn",OnStrengthenBtn_Click,null, 435);
		m_StrengthenCountLab = m_BaseGUI.GetChild<NGUILabel>("StrengthenCountLab");

		//強化基本屬性
		m_UpdateAttrBaseBtn = m_BaseGUI.SetButton("UpdateAttrBaseBtn",OnUpdateAttrBaseBtn_Click,null, 439);
		m_UpdateAttrBaseLab = m_BaseGUI.GetChild<NGUILabel>("UpdateAttrBaseLab");
		m_UpdateAttrBaseBtn.GetGameObject().SetLabel("MoneyTitle",145);
		
		// Cleared first so a second initialization does not add duplicate rows.
		m_AttrMaxs.Clear();
		InitAttrMax("Attack");
		InitAttrMax("Focus");
		InitAttrMax("Explosive");
		
		EnalbeFadeEffect(true);

		Hide();
	}
	
	public override void ReleaseUI()
	{
		m_AttrMaxs.Clear();	
		m_RefreshAttrDiff.Release();
		
		base.ReleaseUI();
	}
	
	private void InitAttrMax(string PreStr)
	{
		S_AttrMax pAttrMax = new S_AttrMax();
		pAttrMax.AttrName = PreStr;
		// Child names come from the prefix, e.g. "Attack" looks up "AttackCheckbox" and
		// "AttackMaxLab".
		pAttrMax.pAttrCheckBox = m_BaseGUI.GetChild<NGUICheckBox>(PreStr+"Checkbox");
		pAttrMax.pAttrMaxLab = m_BaseGUI.GetChild<NGUILabel>(PreStr+"MaxLab");
		pAttrMax.pAttrCheckBox.OnStateChangeCallBack = OnCheckBox_Change;
		m_AttrMaxs.Add(pAttrMax);
	}
	
	/// <summary>
	/// True when the row is capped or checked. A name matching no row gives false.
	/// </summary>
	public bool GetAttrIsLockOrMax ( string AttrName )
	{
		foreach ( S_AttrMax pAttrMax in  m_AttrMaxs )
		{
			if ( pAttrMax.AttrName == AttrName ) 
			{
				return pAttrMax.pAttrMaxLab.GetVisible() || pAttrMax.pAttrCheckBox.IsChecked() ;
			}		
		}
		
		return false ;
	}
	
	private void InitTitle()
	{
		m_TitleBar.Init_ByAutoClone(m_BaseGUI,408);
		m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
	}

	// BackgroundType 1=直式 2=橫式
	public void SetShowPetData(S_PetData pPetData, int BackgroundType = 1)
	{
		// Null or empty input only logs, and the previously stored pet stays the target.
		if( pPetData == null || pPetData.IsEmpty() == true )
		{
			Debug.LogWarning("SetShowPetData:傳入的S_PetData是空的");
			return ;
		}

		if(IsInitialize() == false)
			Initialize();

		// Type 1 shows only the first background, type 2 shows the second and third, and any other
		// value hides all three.
		m_Background1.SetVisible(BackgroundType == 1);
		m_Background2.SetVisible(BackgroundType == 2);
		m_Background3.SetVisible(BackgroundType == 2);

		m_TargetPet = pPetData;
		// Nothing is redrawn here; the display happens when Show runs.
		m_UIPetAttrInfo.SetFirstShow(true);
		
	}
	
	public void GetPetAttrBeforeRefresh ()
	{
		m_OldPetAttr = new S_RoleAttr () ;	
		C_RoleValueCal.CalAttr_PetWeapon(m_TargetPet,null,ref m_OldPetAttr,true) ;
	}
	
	public void Refresh_ForServerData()
	{
		// A hidden panel returns before the wait indicator is hidden.
		if ( IsVisible() == false ) return ;

		UI_WaitRespone.Instance.Hide();

		if ( null == m_TargetPet ) 
		{
			Debug.LogWarning("UI_PetAttrRefresh.Refresh_ForServerData:TargetPet是空的");
			return ;
		}
		
		// Looked up again by slot so the panel shows the server-updated data, not the object it
		// was given.
		S_PetData pPetData = Project1App.RoleSys().GetPetDataByPos ( m_TargetPet.iPos ) ;
		
		if ( null == pPetData ) 
		{
			Debug.LogWarning("UI_PetAttrRefresh.Refresh_ForServerData:無法取得PetPos["+m_TargetPet.iPos+"]上的S_PetData");	
			return ;
		}
		
		// UpdateTargetData
		m_TargetPet = pPetData ;
		
		//處理剩餘刷新數據變更，則解除斷定鎖
		if ( m_OrgRefreshAttrCount != m_TargetPet.iRefreshAttrCount )
		{
			// Must run before ShowPet, which overwrites m_OrgRefreshAttrCount with the new count.
			ResetPetAttrLock ();
		}
		
		ShowPet () ;
		
		if ( null != m_OldPetAttr )
		{
			S_RoleAttr oAfterAttr = new S_RoleAttr () ;			
			C_RoleValueCal.CalAttr_PetWeapon(m_TargetPet,null,ref oAfterAttr,true) ;
			
			// Computed the same way as the after-values, then the snapshot is subtracted, e.g. old
			// Attack 40 and new 46 leave 6.
			S_RoleAttr oDiffAttr = new S_RoleAttr () ;
			C_RoleValueCal.CalAttr_PetWeapon(m_TargetPet,null,ref oDiffAttr,true) ;
			oDiffAttr.MinusTarget ( m_OldPetAttr ) ;
			
			m_RefreshAttrDiff.ShowDiff ( oAfterAttr, oDiffAttr, true ) ;
			
			m_OldPetAttr = null ;
		}
			
	}

	//interface-----------------------------------------------------------------
	public override void Show()
	{
		base.Show ();
		
		// Clears every row's checks on each show; ShowPet then dereferences m_TargetPet, so a pet
		// must already be set.
		ResetPetAttrLock ();
		ShowPet () ;
	}

	public override void Hide()
	{
		if ( IsVisible() == false ) 
			return ;

		base.Hide();
		m_RefreshAttrDiff.Hide();
	}
	//--------------------------------------------------------------------------
	
	protected override void ChangePackageTitleParentOnUI()
	{
		m_TitleBar.ChangeParentGameObject(true);
	}

	protected override void ChangePackageTitleParentOutUI()
	{
		m_TitleBar.ChangeParentGameObject(false);
	}

	public override bool OnDeviceReturnBtnPress ()
	{
		// The current game state's name picks where the return action goes.
		bool IsPet = (Project1App.instance.GetCurrentGameState().name == "LobbyState");

		if( IsPet == true )
		{
			if ( ENUM_Function.Null == UI_FunctionBar.Instance.GetPreFunction() ) 
			{
				UI_FunctionBar.Instance.OpenFunctionBarUI ( ENUM_Function.Map, true ) ;
			}
			else
			{
				UI_PetView.Instance.SetShowPet(0, m_TargetPet, UI_PetView.Instance.GetNowReturnUI()) ;
			}
		}
		else
		{
			Hide();
			UI_PetLevelUp.Instance.Show_ForReturn();
		}
		
		return true ;
	}

	private void ResetPetAttrLock ()
	{
		foreach(S_AttrMax pAttrMax in m_AttrMaxs)
		{
			pAttrMax.Reset();
		}
	}

	private void ShowPet()
	{
		m_OrgRefreshAttrCount = m_TargetPet.iRefreshAttrCount;

		m_UIPetAttrInfo.ShowPetInfo ( m_TargetPet );
		
		ShowCheckBox();
		ShowStrengthenInfo();
		ShowUpdateAttrBaseInfo();
		
		// 變更場景上模型  
		Project1App.instance.LobbySystem.CreatePetOnUI ( m_TargetPet, -1, -1 ) ;
	}

	private void ShowCheckBox()
	{
		// If no template is found, the method returns before CalRefreshCost, so the price and
		// execute button keep their earlier state.
		S_PetLevelUp_Tmp pPetLevelUpTmp = m_TargetPet.GetRefreshAttrLv_Tmp();
		
		if( null == pPetLevelUpTmp )
		{
			Debug.LogWarning("ShowCheckBox:無法取得寵物[" + m_TargetPet.iPetID + "]的屬性刷新RefreshLv["+m_TargetPet.GetRefreshAttrLv()+"]的樣版");
			return ;
		}

		SetPetAttrCheckBox(m_AttrMaxs[0], pPetLevelUpTmp.iAttack_RandValue, m_TargetPet.iAttack_Last);
		SetPetAttrCheckBox(m_AttrMaxs[1], pPetLevelUpTmp.iFocus_RandValue, m_TargetPet.iFocus_Last);
		SetPetAttrCheckBox(m_AttrMaxs[2], pPetLevelUpTmp.iExplosive_RandValue, m_TargetPet.iExplosive_Last);

		CalRefreshCost();
	}


	private void ShowStrengthenInfo()
	{			
		if( null == m_TargetPet )
		{
			m_StrengthenCountLab.Text = "沒有寵物";
			return ;
		}
		
		m_StrengthenCountLab.Text = string.Format(GameDataDB.StrID(436),m_TargetPet.iRefreshAttrCount);
	}

	private void ShowUpdateAttrBaseInfo()	
	{		
		if( null == m_TargetPet )
		{
			m_UpdateAttrBaseLab.Text = "沒有寵物";
			return ;
		}
		
		int Cost = m_TargetPet.GetUpdateAttrBaseCose();
		// Shown only when a positive cost exists and at least one attribute is not yet capped.
		bool ShowBtn = (Cost > 0 && IsAllMax() == false);
		m_UpdateAttrBaseBtn.SetVisible( ShowBtn );
		
		//Cost
		m_UpdateAttrBaseLab.Text = Cost.ToString();
	}
	
	private void SetPetAttrCheckBox(S_AttrMax pAttrMax, int MaxValue, int NowValue)
	{
		//升級時會有特效
		if( pAttrMax.theValue != 0 && NowValue >= MaxValue && pAttrMax.theValue != NowValue )
		{
			C_ParticleEffect.CreateParticleOnUI(3021, pAttrMax.pAttrCheckBox.GetGameObject());
		}

		pAttrMax.theValue = NowValue;

		// A capped row is forced checked and its checkbox hidden. IsAllChecked counts it, while
		// CalRefreshCost skips it because it adds only for visible checkboxes.
		if(NowValue >= MaxValue)
		{
			pAttrMax.pAttrMaxLab.SetVisible(true);
			pAttrMax.pAttrCheckBox.SetChecked(true);
			pAttrMax.pAttrCheckBox.SetVisible(false);
		}
		else
		{	
			pAttrMax.pAttrMaxLab.SetVisible(false);
			pAttrMax.pAttrCheckBox.SetVisible(true);
		}
	}
	
	private void CalRefreshCost()
	{
		m_Cost = 0;
		bool bAllChecked = IsAllChecked();
		
		if(bAllChecked == true)
		{
			m_ExecuteBtn.SetVisible(false);
			return ;
		}
		
		m_ExecuteBtn.SetVisible(true);
	
		// Example: RefreshLv 3 gives 150, and each visible checked row adds 150/5 = 30, so two
		// such rows cost 210. Integer division makes level 1 add 10 per row.
		int BaseCost = 50;
		int RefreshLv = m_TargetPet.GetRefreshAttrLv();
		int BaseMoney = RefreshLv * BaseCost;
		m_Cost = BaseMoney;

		foreach(S_AttrMax pAttrMax in m_AttrMaxs)
		{
			if(pAttrMax.pAttrCheckBox.GetVisible() == true && pAttrMax.pAttrCheckBox.IsChecked() == true)
				m_Cost += (BaseMoney / 5);
		}
		
		
		m_MoneyCostLab.Text = m_Cost.ToString() ;
	}
	
	/// <summary>
	/// Hidden, capped rows count as checked here.
	/// </summary>
	private bool IsAllChecked()
	{
		bool bAllChecked = true;
		
		foreach(S_AttrMax pAttrMax in m_AttrMaxs)
		{
			if(pAttrMax.pAttrCheckBox.IsChecked() == false)
			{	
				bAllChecked = false;
			}
		}
		
		return bAllChecked;
	}
	
	private bool IsAllMax()
	{
		//只有全顯示最大值的報告是全部打勾
		foreach(S_AttrMax pAttrMax in m_AttrMaxs)
		{
			if( pAttrMax.pAttrMaxLab.GetVisible() == false)
			{
				return false;
			}
		}
		
		return true;
	}

	public GameObject ClonePetAttrInfoGameObject()
	{
		if (IsInitialize () == false)
			Initialize();
		
		// Returns a new copy, so changes to it do not affect this panel's info block.
		return GameObject.Instantiate ( m_UIPetAttrInfo.GetRootGameObject()) as GameObject ;
	}
	
	// Button Event Map---------------------------------------------------------------------------------
	
	private void OnPreBtn_Click(NGUIElement Element, System.Object UserData)
	{
		OnDeviceReturnBtnPress();
	}

	private void OnCheckBox_Change(NGUIElement Element, System.Object UserData)
	{
		// Any checkbox change reprices the re-roll.
		CalRefreshCost();
	}

	private void OnExecuteBtn_Click(NGUIElement Element, System.Object UserData)
	{
		if( null == m_TargetPet )
		{
			Debug.LogWarning("OnExecuteBtn_Click:沒有指定S_PetData");
			return ;
		}
		
		// With no refreshes left, the request is blocked before any money check.
		if( m_TargetPet.iRefreshAttrCount == 0)
		{
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(438));
			return ;
		}

		S_Pet_Tmp pPetTmp = m_TargetPet.GetPetTmp();

		if( null == pPetTmp )
		{
			return ;
		}
		
		bool bAllChecked = IsAllChecked();
		
		if(bAllChecked == true)
		{
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(428));
			return ;
		}

		string msg = string.Format(GameDataDB.StrID(62),m_Cost);

		// The money check uses the stored m_Cost and stops here when it fails.
		if(Project1App.instance.StoreSys.CheckMoneyEnoughAndShowBuy(m_Cost,msg) == false)
			return ;

		// Called directly with a null button. The money log follows the request.
		CB_RefreshPetAttr(null);

		GameLog.MoneyUse(ENUM_MoneyUse.PetStrength, pPetTmp.GUID, m_Cost);
	}

	private void CB_RefreshPetAttr(NGUIButton btn)
	{
		if( null == m_TargetPet )
		{			
			return ;
		}

		// Checked rows are sent as 0 and unchecked rows as 1, in Attack, Focus, Explosive order.
		int isLock1 = m_AttrMaxs[0].pAttrCheckBox.IsChecked()?0:1;
		int isLock2 = m_AttrMaxs[1].pAttrCheckBox.IsChecked()?0:1;
		int isLock3 = m_AttrMaxs[2].pAttrCheckBox.IsChecked()?0:1;
		UI_WaitRespone.Instance.Show();
		JsonSlot_Pet.RefreshPetAttr(m_TargetPet.iPos, isLock1, isLock2, isLock3);
	}

	private void OnStrengthenBtn_Click(NGUIElement Element, System.Object UserData)
	{
		if( null == m_TargetPet )
		{
			Debug.LogWarning("OnStrengthenBtn_Click:沒有指定S_PetData");
			return ;
		}
		
		// Requires at least one row whose displayed value is above zero.
		bool isValue = false;
		foreach(S_AttrMax pAttrMax in m_AttrMaxs)
		{
			if(pAttrMax.theValue > 0)
				isValue = true;
		}

		if(isValue == false)
		{
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(936));
			return;
		}
		
		if(m_TargetPet.iRefreshAttrCount == 0)
		{
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(437));
			return ;
		}

		// 要傳送請求
		UI_WaitRespone.Instance.Show();
		JsonSlot_Pet.PetAttrStrengthen(m_TargetPet.iPos);
		// The snapshot reads m_TargetPet, which is replaced only when Refresh_ForServerData
		// reloads it from the server data.
		GetPetAttrBeforeRefresh () ;
		
		GameLog.PetOp(ENUM_PetOp.Strength,m_TargetPet.iPetID, null) ;
	}
	
	//--------------------------------------------------------------------------
	private void OnUpdateAttrBaseBtn_Click(NGUIElement Element, System.Object UserData)
	{
		if ( null == m_TargetPet ) 
		{
			return ;			
		}

		// Blocked when the stored base value is 5 or more.
		if(m_TargetPet.iAttrBaseValue >= 5)
		{
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(440));
			return ;
		}

		string msg = m_TargetPet.GetAttrBaseInfo();
		
		// CB_UpateAttrBase is passed as the box's callback.
		UI_OkCancelBox.Instance.SetOkCancelBox(msg,
		                                        50 , 51 ,
		                                        CB_UpateAttrBase,
		                                        null);		
	}

	private void CB_UpateAttrBase(NGUIButton btn)
	{
		if( null == m_TargetPet )
		{			
			return ;
		}

		// The cost is read again at confirmation time, not taken from the label shown earlier.
		int Cost = m_TargetPet.GetUpdateAttrBaseCose();

		if(Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(Cost,string.Empty) == false)
			return ;

		JsonSlot_UseItemMallMoney.UseItemMallMoney(ENUM_UseMoney.PetUpdateAttrBase,
		                                           m_TargetPet.iPos,
		                                           0,
		                                           0);

		GameLog.ItemMallMoneyUse(ENUM_ItemMallUse.PetAttrBase, 0, Cost);
	}
}
