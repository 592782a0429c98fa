/*
 * Singleton package screen that lists the items the previewed PVP role equips on its current hero.
 * SetShowEquipItem opens it through the function bar with a next-page fade, and Show then turns on
 * item comparison and fills the view from UI_PVPRoleView.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;


public class UI_PVPRoleEquipItemPackage : UI_IPackagebaseNew
{
	const string				GUI_PREFAB_PATH = "";
	static UI_PVPRoleEquipItemPackage _instance = null;
	
	private UI_PVPRoleEquipItemPackage():
		base(string.Empty)
	{
	}
	
	public static UI_PVPRoleEquipItemPackage Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new UI_PVPRoleEquipItemPackage();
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
	/// All buttons are disabled except the previous-page button, which returns to the role view.
	/// The values 72 and 0 are passed through to SetFunBtn unchanged.
	/// </summary>
	protected virtual void SetPackageBaseParam()
	{
		m_PackageBaseParam = new UIPackageBaseParam();
		// Set Title
		m_PackageBaseParam.strTitle = GameDataDB.StrID(897);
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
		// Turns on item comparison before the list is drawn, so the rows can be built with it
		// active.
		GameDataShowRule_Item.SetShowCompareItem(true);

		ShowPVPRoleEquipItem();
	}
	
	public void SetShowEquipItem()
	{
		SetFadeInType_NextPage();

		UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
	}
	
	/// <summary>
	/// Reads the hero ID from the role view at show time, so the list follows whichever hero was
	/// last previewed.
	/// </summary>
	void ShowPVPRoleEquipItem()
	{
		List<S_ItemData> ItemDatas = UI_PVPRoleView.Instance.GetEquiItem(UI_PVPRoleView.Instance.GetNowHeroID());
		
		FilterRule_PVPRoleEquipItem pFilterRule = new FilterRule_PVPRoleEquipItem();
		pFilterRule.m_FilterItemBody = ItemDatas;
		m_PackageBase.ShowPackageView(pFilterRule, false, true);
	}
	
	void OnPrevBtnUp_Click( NGUIElement Element, object UserData )
	{
		UI_PVPRoleView.Instance.Show_ForReturn();
	}
}
