/*
 * Base panel for the role info area. Initialize finds its widgets under m_BaseGUI, then RefreshUI,
 * which also runs on each Show, picks hero, PVP hero or pet data from the current function-bar
 * function. It fills in a name, a level number, an experience bar and a multi-line attribute text.
 * Each attribute line compares two computed S_RoleAttr results, one without and one with equipment
 * or pet bonus, so it shows the final value plus the difference. The detail button toggles the
 * attribute panel, whose active state IsShowRoleAttrUI reports; the constructor is protected, so
 * the class is used through subclasses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameFramework;

public class UI_IRoleInfo : NGUIChild
{
	/// <summary>
	/// Keys for m_RoleInfoTextMap; only RoleName and RoleAttr are registered in Init_RoleInfo.
	/// </summary>
	enum StrID
	{
		RoleName = 0,
		Exp,
		RoleAttr,
	}

	GameObject			m_RoleInfoBase		= null;
	GameObject			m_RoleAttrUI		= null;

	NGUIButton			m_DetailBtn			= null;
	
	NGUIProgressBar		m_ExpPrgBar			= null;
	NGUILabel			m_ExpDescLab		= null;

	/// <summary>
	/// Digit sprites for the level number; Init_RoleInfo collects three of them.
	/// </summary>
	List<NGUISprite>	m_NumberSprites		= new List<NGUISprite>();
	//---------------------------
	C_TextMapping		m_RoleInfoTextMap	= new C_TextMapping();

	/// <summary>
	/// Reused result buffers. On every refresh, ShowRoleAttr writes the no-equipment totals into
	/// m_RoleAttr and the with-equipment totals into m_RoleAttrWithEquip.
	/// </summary>
	S_RoleAttr			m_RoleAttr			= new S_RoleAttr();
	S_RoleAttr			m_RoleAttrWithEquip	= new S_RoleAttr();

	//=========================================================
	//New and Delete
	protected UI_IRoleInfo(string GUI_PREFAB_PATH):base (GUI_PREFAB_PATH){}
	
	//=========================================================
	public virtual string GetPrefabPath()	{return string.Empty;}
	//=========================================================
	//IGUIBaseClass
	//=========================================================
	public override void Initialize()
	{
		// Repeated calls return early, so the widgets are looked up only once.
		if(IsInitialize()) return;
		
		base.Initialize();

		//以下為基本功能哦....
		Init_RoleInfo();

		//Test程式用
		if(Project1App.instance != null)
		{
			// When the app instance exists, the attribute panel starts hidden; otherwise it keeps
			// its authored state.
			m_RoleAttrUI.SetActive(false);
		}
	}
	//---------------------------------------------------------
	public override void ReleaseUI()
	{
		m_NumberSprites.Clear();


		base.ReleaseUI();
	}
	//---------------------------------------------------------
	public override void Show()
	{
		base.Show();
		// Every Show re-reads the data, so the panel matches the current hero or pet.
		RefreshUI();
	}
	//---------------------------------------------------------
	public override void Hide()
	{
		base.Hide();
	}
	//---------------------------------------------------------
	public override bool OnDeviceReturnBtnPress()
	{
        return false;
	}
	//=========================================================
	//NGUIChild
	//---------------------------------------------------------
	public void	JoinToUI(GameObject BaseGUI)
	{
		// Places this panel's object under BaseGUI at a local z of -10.
		NGUICustomTools.AddGameObject(BaseGUI,GetGameObject(),new Vector3(0,0,-10f));
	}
	//---------------------------------------------------------
	public void RefreshUI()
	{
		// Role, DungeonEenter and any unlisted function show the current hero. PetView shows the
		// target pet, and PVP_RoleView shows the hero of the PVP view.
		ENUM_Function NowFun = UI_FunctionBar.Instance.GetNowFunction();
		switch (NowFun)
		{
		case ENUM_Function.Role:
		case ENUM_Function.DungeonEenter:
			ShowHeroInfo();
			break;
		case ENUM_Function.PetView:
			ShowPetInfo();
			break;
		case ENUM_Function.PVP_RoleView:
            ShowPVPRoleHeroInfo();
            break;
		default:
			ShowHeroInfo();
			break;
		}
	}
	//---------------------------------------------------------
	public void RefreshUI_ItemBuff()
	{
	}
	//=========================================================
	private void Init_RoleInfo()
	{
		m_RoleInfoBase = NGUICustomTools.GetGameObject(m_BaseGUI,"RoleInfo");
		m_RoleAttrUI = NGUICustomTools.GetGameObject(m_BaseGUI,"RoleAttr");

		m_DetailBtn = NGUICustomTools.SetButton(m_BaseGUI,"DetailBtn",new NGUIEventCallBack(OnDetailInfoBtn_Click),1,102,"sound002");
		
		m_ExpPrgBar = NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI,"ProgressBar");
		m_ExpDescLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI,"ExpDescLab");

		// Clears earlier registrations before the labels are registered again.
		m_RoleInfoTextMap.Release();
		m_RoleInfoTextMap.Register_Label(m_BaseGUI,(int)StrID.RoleName,"RoleNameLab");

		m_RoleInfoTextMap.Register_Label(m_BaseGUI,(int)StrID.RoleAttr,"RoleAttrLab");
		
		UITools.InitNumberSprite(m_BaseGUI,"Number","Sprite",m_NumberSprites,3);

		NGUICustomTools.SetLabel(m_BaseGUI,"RoleTitleLab",98);
	}
	//---------------------------------------------------------
	void ShowHeroInfo()
	{
		S_HeroData pHeroData = Project1App.RoleSys().GetNowHeroData();
		if(pHeroData == null) return;
		
		ShowHeroDetailInfo(pHeroData);
	}
    //---------------------------------------------------------
    void ShowPVPRoleHeroInfo()
    {
        S_HeroData pHeroData = UI_PVPRoleView.Instance.GetNowHeroData();
        if (pHeroData == null) return;

        ShowHeroDetailInfo(pHeroData);
    }

    //---------------------------------------------------------
    void ShowHeroDetailInfo(S_HeroData pHeroData)
    {
        // Name, level digits, experience and attributes are all filled from the same hero data.
        m_RoleInfoTextMap.ShowText((int)StrID.RoleName, S_Hero_Tmp.GetHeroName(pHeroData.iHeroID));
        UITools.ShowNumberSprite(pHeroData.iLevel, m_NumberSprites,UINumberType.No2,UINumberSide.Left);

        ShowHeroExp(pHeroData);
        ShowRoleAttr(pHeroData);
    }
    //---------------------------------------------------------
    void ShowHeroExp(S_HeroData pHeroData)
	{
		if(pHeroData == null) return;

		ShowRoleExpOnProgressBar(pHeroData,m_ExpPrgBar,m_ExpDescLab);
	}
	//---------------------------------------------------------
	public static void ShowRoleExpOnProgressBar(S_HeroData pHeroData,NGUIProgressBar pProgressBar,NGUILabel pLabel)
	{
		// Any null argument leaves the widgets untouched.
		if(pHeroData == null || pProgressBar == null || pLabel == null) return;
		
		// At level 100 or above, the label is cleared and the bar shows full (value 10 on a 0 to
		// 10 range) without reading any level templates.
		if(pHeroData.iLevel >= 100)
		{
			pLabel.Text = string.Empty;
			pProgressBar.SetRange(0,10);
			pProgressBar.SetValue(10,false);
			return;
		}
		
		// Needs templates for both this level and the next; if either is missing, the bar and
		// label keep their old content. Otherwise the current level's iMaxExp, the next level's
		// iMaxExp and the hero's iExp go to UITools.ShowProgressBar.
		S_LevelUp_Tmp pLevelData		= S_LevelUp_Tmp.GetHeroLevelupTmp(pHeroData.iHeroID,pHeroData.iLevel);
		S_LevelUp_Tmp pLevelData_next	= S_LevelUp_Tmp.GetHeroLevelupTmp(pHeroData.iHeroID,pHeroData.iLevel+1);
		
		if(pLevelData == null || pLevelData_next == null) return;
		
		
		int	m_iMaxValue = pLevelData.iMaxExp;
		int m_iMinValue = pLevelData_next.iMaxExp;
		
		UITools.ShowProgressBar(pProgressBar,pLabel,m_iMaxValue,m_iMinValue,pHeroData.iExp,ENUM_ShowExpMode.Need);
	}
	//---------------------------------------------------------
	void ShowRoleAttr(S_HeroData pHeroData)
	{
		if(pHeroData == null) return;

		// The first call passes no equipment and the second passes the hero's equipped items, so
		// each line below can show what the gear adds.
		C_RoleValueCal.CalAttr_Hero(pHeroData.iHeroID,pHeroData.iLevel,null,null,ref m_RoleAttr);
		C_RoleValueCal.CalAttr_Hero(pHeroData.iHeroID,pHeroData.iLevel,pHeroData.GetEquipItem(),null,ref m_RoleAttrWithEquip);

		//顯示數值
		System.Text.StringBuilder RoleAttrString = new System.Text.StringBuilder();

		// Each line is a string-table label followed by values; every line after the first is
		// prefixed with a newline.
		RoleAttrString.Append(GetAttrStr(200 ,m_RoleAttrWithEquip.sFinial.fMaxHP		,m_RoleAttr.sFinial.fMaxHP));
		RoleAttrString.Append("\n" + GetAttrStr(201		,m_RoleAttrWithEquip.sFinial.fMaxMP		,m_RoleAttr.sFinial.fMaxMP));

		RoleAttrString.Append("\n" + GetAttrStr(202	,m_RoleAttrWithEquip.sFinial.fAttack	,m_RoleAttr.sFinial.fAttack));
		RoleAttrString.Append("\n" + GetAttrStr(203	,m_RoleAttrWithEquip.sFinial.fDefine	,m_RoleAttr.sFinial.fDefine));
		RoleAttrString.Append("\n" + GetAttrStr(204	,m_RoleAttrWithEquip.sFinial.fFocus		,m_RoleAttr.sFinial.fFocus));
		RoleAttrString.Append("\n" + GetAttrStr(205	,m_RoleAttrWithEquip.sFinial.fAgility	,m_RoleAttr.sFinial.fAgility));
		RoleAttrString.Append("\n" + GetAttrStr(206	,m_RoleAttrWithEquip.sFinial.fExplosive	,m_RoleAttr.sFinial.fExplosive));
		RoleAttrString.Append("\n" + GetAttrStr(207	,m_RoleAttrWithEquip.sFinial.fStamina	,m_RoleAttr.sFinial.fStamina));

		RoleAttrString.Append("\n" + GetAttrStr(198	,m_RoleAttrWithEquip.sFinial.fRestoreHP	,m_RoleAttr.sFinial.fRestoreHP));
		RoleAttrString.Append("\n" + GetAttrStr(199	,m_RoleAttrWithEquip.sFinial.fRestoreMP	,m_RoleAttr.sFinial.fRestoreMP));

		// A weapon skill line with its Cost is added only when a weapon skill template is found.
		S_WeaponSkill_Tmp pWeaponSkillTmp = pHeroData.GetWeaponSkillTmp(false,true);
		if(pWeaponSkillTmp != null)
		{
			RoleAttrString.Append("\n" + GameDataDB.StrID(197) + pWeaponSkillTmp.Cost);
		}

		m_RoleInfoTextMap.ShowText((int)StrID.RoleAttr,RoleAttrString.ToString());
	}
	//---------------------------------------------------------
	string GetAttrStr(int StrID,float FinialValue,float NoEquipValue)
	{
		// The gap is cut to an int, so differences smaller than 1 count as zero. Example: final
		// 150.7 and base 100.2 give 50, shown as the label, 150, then "[037001](+50)[-]". Final 90
		// and base 97 give -7, shown with "-" and, through Math.Abs, 7.
		int iEquipValue =(int)(FinialValue-NoEquipValue);
		string RoleAttrString = string.Empty;
		
		if(iEquipValue == 0)
		{
			RoleAttrString += string.Format("{0}{1}",GameDataDB.StrID(StrID),(int)FinialValue);
		}
		else
		{
			string ValueColor = "+";
			
			if(iEquipValue<0)
				ValueColor = "-";
			
			RoleAttrString = string.Format("{0}{1}{2}({3}{4})[-]",
			                               GameDataDB.StrID(StrID),(int)FinialValue,
			                               "[037001]",
			                               ValueColor,Math.Abs(iEquipValue));
		}

		return RoleAttrString;
	}
	//---------------------------------------------------------
	public bool IsShowRoleAttrUI()
	{
		// Reports the attribute panel's active flag, which OnDetailInfoBtn_Click toggles.
		return m_RoleAttrUI.active;
	}
	//---------------------------------------------------------
	public void ShowPetInfo()
	{
		S_PetData pPetData = UI_PetView.Instance.GetTargetPet();
		// A missing pet only logs a warning here; ShowPetInfoForOverride then returns on null.
		if(pPetData == null) Debug.LogWarning("ShowPetInfo:UI_PetView界面目前沒有顯示Pet");
		
		ShowPetInfoForOverride(pPetData);
	}
	//--------------------------------------------------
	public virtual void ShowPetInfoForOverride(S_PetData pPetData)
	{
		if(pPetData == null) return;

		S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();

		// A pet without a template logs its iPetID and leaves the panel unchanged.
		if(pPetTmp == null)
		{
			Debug.LogWarning("UIRole_AttrInfo.ShowPetInfo:無法取得PetID[" + pPetData.iPetID + "]的樣版");
			return;
		}

		m_RoleInfoTextMap.ShowText((int)StrID.RoleName,pPetTmp.GetName_WithColor());
		// Pet level uses iExpLv and number type No3, where heroes use iLevel and No2.
		UITools.ShowNumberSprite(pPetData.iExpLv, m_NumberSprites,UINumberType.No3,UINumberSide.Left);

		cUIDataViewSlot_PetPart.ShowExpLv(pPetData,m_ExpPrgBar,m_ExpDescLab);

		ShowPetAttr(pPetData);
	}
	//---------------------------------------------------------
	void ShowPetAttr(S_PetData pPetData)
	{
		if(pPetData == null) return;
		
		// Both results come from CalAttr_PetWeapon, and the second call adds a final true
		// argument. Each line shows the second result with its gap from the first.
		S_RoleAttr	     pPetOriginalAttr		= new S_RoleAttr();
		C_RoleValueCal.CalAttr_PetWeapon(pPetData,null,ref pPetOriginalAttr);
		
		S_RoleAttr	     pPetNowAttr		= new S_RoleAttr();
		C_RoleValueCal.CalAttr_PetWeapon(pPetData,null,ref pPetNowAttr,true);
		
		//顯示數值
		System.Text.StringBuilder RoleAttrString = new System.Text.StringBuilder();

		// Every pet line, the first included, starts with a newline, so this text opens with an
		// empty line. The stat order also differs from the hero list.
		RoleAttrString.Append("\n" + GetAttrStr(202	,pPetNowAttr.sFinial.fAttack	,pPetOriginalAttr.sFinial.fAttack));
		RoleAttrString.Append("\n" + GetAttrStr(204	,pPetNowAttr.sFinial.fFocus		,pPetOriginalAttr.sFinial.fFocus));
		RoleAttrString.Append("\n" + GetAttrStr(206	,pPetNowAttr.sFinial.fExplosive	,pPetOriginalAttr.sFinial.fExplosive));
		
		RoleAttrString.Append("\n" + GetAttrStr(200 ,pPetNowAttr.sFinial.fMaxHP		,pPetOriginalAttr.sFinial.fMaxHP));
		RoleAttrString.Append("\n" + GetAttrStr(203	,pPetNowAttr.sFinial.fDefine	,pPetOriginalAttr.sFinial.fDefine));
		
		RoleAttrString.Append("\n" + GetAttrStr(205	,pPetNowAttr.sFinial.fAgility	,pPetOriginalAttr.sFinial.fAgility));
		RoleAttrString.Append("\n" + GetAttrStr(207	,pPetNowAttr.sFinial.fStamina	,pPetOriginalAttr.sFinial.fStamina));

		m_RoleInfoTextMap.ShowText((int)StrID.RoleAttr,RoleAttrString.ToString());
	}
	//----------------------------
	void OnDetailInfoBtn_Click(NGUIElement Element,object UserData)
	{
		// Opening activates the panel, scales it in over 0.25 seconds only when the pet view is
		// hidden, and selects the button. Closing deactivates it, deselects the button and, when
		// the pet view is visible, shows that view's function buttons again.
		if(m_RoleAttrUI.active == false)
		{
			m_RoleAttrUI.SetActive(true);
			
			if(UI_PetView.Instance.IsVisible() == false) NGUIFade.ScaleIn(m_RoleAttrUI,0.25f,null);
			
			m_DetailBtn.OnSelected(true);
		}
		else
		{
			m_RoleAttrUI.SetActive(false);
			m_DetailBtn.OnSelected(false);
			if(UI_PetView.Instance.IsVisible()) UI_PetView.Instance.SetFunBtnVisible(true);
		}
	}

}
