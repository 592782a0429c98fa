/*
 * Singleton package screen that lists the previewed PVP role's pets. It opens through the function
 * bar with a next-page fade, and on Show it fills the view with the pet list cached by
 * UI_PVPRoleView. Its only active button returns to that view.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;

public class UI_PVPRolePetPackage : UI_IPackagebaseNew
{
	const string				GUI_PREFAB_PATH = "";
	static UI_PVPRolePetPackage _instance = null;
	
	private UI_PVPRolePetPackage():
		base(string.Empty)
	{
	}
	
	public static UI_PVPRolePetPackage Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new UI_PVPRolePetPackage();
			}
			return _instance;
		}
	}
	
	public override void Initialize()
	{
		if( IsInitialize() == true )
			return;
		
		base.Initialize();
		
		SetPackageBaseParam();
	}
	
	/// <summary>
	/// Only the previous-page button is enabled; every other package button is switched off.
	/// </summary>
	protected virtual void SetPackageBaseParam()
	{
		m_PackageBaseParam = new UIPackageBaseParam();
		// Set Title
		m_PackageBaseParam.strTitle = GameDataDB.StrID(899);
		// Set Btn
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null, 0, 0);
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null, 0, 0);
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtnUp_Click, 72, 0);
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null, 0, 0);
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, false, null, 0, 0);
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, false, null, 0, 0);
	}
	
	public override void Show()
	{
		base.Show();

		ShowPVPRolePet();
	}
	
	public void SetShowPet()
	{
		SetFadeInType_NextPage();

		UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
	}
	
	/// <summary>
	/// Passes the role view's own list reference into the filter rule, so the screen shows whatever
	/// pets were synced by the last query.
	/// </summary>
	void ShowPVPRolePet()
	{
		List<S_PetData> pPetDatas = UI_PVPRoleView.Instance.GetPetData();
		
		FilterRule_PVPRolePet pFilterRule = new FilterRule_PVPRolePet();
		pFilterRule.m_FilterPet = pPetDatas;
		m_PackageBase.ShowPackageView(pFilterRule, false, true);
	}
	
	void OnPrevBtnUp_Click( NGUIElement Element, object UserData )
	{
		UI_PVPRoleView.Instance.Show_ForReturn();
	}
}
