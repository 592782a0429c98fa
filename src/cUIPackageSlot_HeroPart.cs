/*
 * Fills one backpack slot with a hero's icon and level. SetGameData casts the item to S_HeroData;
 * an empty hero leaves the slot visible with every icon hidden. Otherwise ShowNormalInfo reads the
 * hero template, picks a hard-coded icon sprite by template GUID and writes the level digits.
 * Icon-only mode, applied in SetGameData and again in GetShowIcon before cloning, hides everything
 * but the icon. ShowCheckedVisible lets callers toggle the selection overlay separately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

/// <summary>
/// 背包中的格子可顯示的角色資料（此物件不可覆用）
/// </summary>
public class cUIPackageSlot_HeroPart : cUIPackageSlot_PartBase
{
	//=========================================================
	//  Protected Member
	//=========================================================
	/// <summary>
	/// 角色資訊（除外套之外，可顯示的角色共同資料）
	/// </summary>
	protected S_HeroData m_pHeroData = null;

	//=========================================================
	//  Private Member
	//=========================================================
	/// <summary>
	/// 顯示角色icon的物件
	/// </summary>
	private NGUISprite m_IconSprite = null;
	/// <summary>
	/// 選擇時所顯示的icon
	/// </summary>
	private NGUISprite m_CheckedSprite = null;
	/// <summary>
	/// 等級圖示
	/// </summary>
	private NGUISprite m_HeroLvIcon = null;
	/// <summary>
	/// 顯示等級數字的物件
	/// </summary>
	private List<NGUISprite> m_HeroLvSprites = new List<NGUISprite>();

	//=========================================================
	//  Public Member
	//=========================================================
	/// <summary>
	/// 初始化物件
	/// </summary>
	/// <param name="pTmpObj">原始物件</param>
	/// <param name="pCommon">共同成員</param>
	/// <param name="SlotPos">物件位置</param>
	public override void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon, int SlotPos)
	{
		this.InitPartBase(pTmpObj, pCommon, SlotPos);

		this.m_IconSprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "HeroIconSprite");
		this.m_CheckedSprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "HeroCheckedSprite");
		this.m_HeroLvIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "HeroLvSprite");
		// Level digit sprites under the Number child are gathered into m_HeroLvSprites, which
		// Release clears.
		UITools.InitNumberSprite(pTmpObj, "Number", "Sprite", this.m_HeroLvSprites, 3);
	}

	/// <summary>
	/// 釋放相關資源
	/// </summary>
	public override void Release()
	{
		this.m_HeroLvSprites.Clear();

		base.Release();
	}

	/// <summary>
	/// 設置要顯示的資料
	/// </summary>
	/// <param name="pData">要顯示的資料</param>
	/// <returns>是否有顯示，若失敗傳回false，若成功則傳回true</returns>
	public override bool SetGameData(I_GameData pData)
	{
		if (pData == null)
		{
			return false;
		}

		// 可顯示的角色資料
		this.m_pHeroData = pData as S_HeroData;
		if (this.m_pHeroData == null)
		{
			return false;
		}
		// The slot is made visible before the empty check, so an empty hero still occupies a
		// visible, blank slot.
		base.SetVisible(true);
		if (this.m_pHeroData.IsEmpty() == true)
		{
			this.ResetCommonPart();
			this.m_IconSprite.SetVisible(false);
			this.m_CheckedSprite.SetVisible(false);
			this.HideAllIcon();
			return true;
		}

		// 顯示一般資料
		this.ShowNormalInfo();

		if (this.m_bCloneOnlyIcon == true)
		{
			// 只有要產生icon時
			this.HideAllIcon();
			this.m_IconSprite.SetVisible(true);
		}

		return true;
	}

	/// <summary>
	/// 隱藏所有icon
	/// </summary>
	private void HideAllIcon()
	{
		this.m_IconSprite.SetVisible(false);
		this.m_CheckedSprite.SetVisible(false);
		this.m_HeroLvIcon.SetVisible(false);
		// Passing -1 clears the level digits; ShowNormalInfo writes them with the same No2 type
		// and left side.
		UITools.ShowNumberSprite(-1, this.m_HeroLvSprites, UINumberType.No2, UINumberSide.Left);
	}

	/// <summary>
	/// 顯示一般資簥
	/// </summary>
	private void ShowNormalInfo()
	{
		S_Hero_Tmp pHeroTmp = this.m_pHeroData.GetHeroTmp();
		if (pHeroTmp == null)
		{
			// Without a template, the method returns before touching the icon, the level or the
			// common part.
			Debug.LogWarning("cUIPackageSlot_HeroPart.ShowNormalInfo():無法取得角色[" + this.m_pHeroData.iHeroID + "]的樣版");
			return;
		}

		this.m_CheckedSprite.SetVisible(false);

		// 共同部份顯示
		this.ResetCommonPart();

		// icon 
		this.m_IconSprite.SetVisible(true);
		string strIconSpriteName = string.Empty;
		// Only GUID 1 and 2 have a sprite; any other GUID sets an empty sprite name while the icon
		// stays visible.
		switch (pHeroTmp.GUID)
		{
		case 1:
		{
			strIconSpriteName = "role_herobtn_1a";
			break;
		}
		case 2:
		{
			strIconSpriteName = "role_herobtn_2a";
			break;
		}
		}

		this.m_IconSprite.SetSpriteName(strIconSpriteName);

		// lv
		this.m_HeroLvIcon.SetVisible(true);
		// iLevel goes straight into the digit sprites, and HideAllIcon clears them again in
		// icon-only mode.
		UITools.ShowNumberSprite(this.m_pHeroData.iLevel, this.m_HeroLvSprites, UINumberType.No2, UINumberSide.Left);
	}

	/// <summary>
	/// 是否顯示勾選到的框框
	/// </summary>
	/// <param name="bValue">判斷值</param>
	public void ShowCheckedVisible(bool bValue)
	{
		// SetGameData, ShowNormalInfo and HideAllIcon only ever hide this sprite, so the checked
		// overlay stays until one of them runs again.
		this.m_CheckedSprite.SetVisible(bValue);
	}

	/// <summary>
	/// 取得可以顯示的icon
	/// </summary>
	/// <returns>可顯示的物件</returns>
	public override GameObject GetShowIcon()
	{
		if (this.m_pHeroData == null)
		{
			return null;
		}

		// The hiding happens on the live slot before Instantiate, so the clone and the slot both
		// show only the icon.
		if (this.m_bCloneOnlyIcon)
		{
			// 只有要產生icon時
			this.HideAllIcon();
			this.m_IconSprite.SetVisible(true);
		}

		// 回傳複製的icon
		return UnityEngine.Object.Instantiate(this.m_PartGameObject) as GameObject;
	}
}
