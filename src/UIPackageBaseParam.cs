/*
 * Holds the settings a package screen passes to its package view: selection, slot, button, sort
 * and weapon-type callbacks, title and empty-list text, button entries and display flags. The
 * constructor fills in the default empty-list text. SetFunBtn appends one button entry per call.
 * The screens in the other files hand the whole object to SetPackageFuncByParam each time they
 * show.
 */
using UnityEngine;
using System.Collections.Generic;


// 背包按鈕設定
public class PackageBase_BtnSetting
{
	/// <summary>
	/// Nothing here or in SetFunBtn rejects repeats, so the same button value can appear in more
	/// than one entry.
	/// </summary>
	public ENUM_PGBtn emBtn;
	public bool bVisible;
	/// <summary>
	/// SetFunBtn stores null here when no handler is given.
	/// </summary>
	public NGUIEventCallBack pCB;
	/// <summary>
	/// SetFunBtn sets this and Style to 0 unless the caller supplies them.
	/// </summary>
	public int StrID;
	public int Style;
}
	
// 背包可顯示尺寸
public class S_ShowSize
{
	// 物品背包
	public bool bItemPackageSize;
	
	// 寶石背包
	public bool bStonePackageSize;
	
	// 寵物背包
	public bool bPetPackageSize;
}

public class UIPackageBaseParam {
	
	// 道具選擇的回呼
	public GameDataOnSelectedCallBack GameDataOnSelectedCB;
	
	// 點選欄位回呼
	public PackageSlotOnClickCallBack PackageSlotOnClickCB;
	
	// 功能選單按鍵點選回呼
	public FunBtnOnClickCallBack FunBtnOnClickCB;
	
	public SortChangeCallBack       SortChangeCB;
	public WeaponTypeChangeCallBack WeaponTypeChangeCB;
	
	
	// 設定標題文字
	public string strTitle = string.Empty;
	// 設定背包沒道具時顯示的文字
	public string strNoItemLabText = string.Empty;
	// 背包按鈕的設定
	public List<PackageBase_BtnSetting> BtnSetting = new List<PackageBase_BtnSetting>();
	public bool bPackageSlotShowCheckBox = false;
	public bool bPackageSlotLongPress    = true;
	// 可以顯示尺寸的設定
	public S_ShowSize ShowSize = new S_ShowSize();	
	// 使否自動處理Target
	public bool bAutoShowSelectedTarget = true;
	// 是否自動選取第1個欄位
	public bool bAutoSelectSlot = true;
	//是否顯示擁有的金錢
	public bool bShowMoney = false;
	//是否顯示選取商半功能
	public bool bShowSelectHint = true;
	public bool bShowFriendSize = false;
	public bool bShowFriendApplySize = false;
	public bool bPackageViewDraggable = true;
	
	public int BackGroundType = -1;
	
	public bool bShowBackgroundForButton = true;	// 如果有0(世界好友) 1(邀請名單) 是否有背景樣式

	public UIPackageBaseParam()
	{
		// Replaces the string.Empty initializer with the text for string ID 132, so callers only
		// assign strNoItemLabText to override that default.
		strNoItemLabText = GameDataDB.StrID( 132 );
	}
	
	// 設定功能按鍵
	public void SetFunBtn( ENUM_PGBtn emBtn, bool bVisible, NGUIEventCallBack pCB = null, int StrID = 0, int Style = 0 )
	{
		PackageBase_BtnSetting setting = new PackageBase_BtnSetting();
		setting.emBtn     = emBtn;
		setting.bVisible  = bVisible;
		setting.pCB       = pCB;
		setting.StrID     = StrID;
		setting.Style     = Style;

		// Appends rather than replaces, so entries keep call order and configuring a button twice
		// leaves both entries in the list.
		BtnSetting.Add( setting );
	}
}
