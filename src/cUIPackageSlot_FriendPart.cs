/*
 * Fills one backpack slot with friend data. SetGameData first hides every icon and resets the
 * common part, then branches on friend type. Game, NPC and helper friends show their PVP pet's
 * icon, level, quality and evolution stars; Facebook friends show a profile picture and an invite
 * marker. After that it layers on the gift hint, an optional forced empty-pet background, the
 * friend-point number and icon-only mode. Each of these later steps may hide what earlier steps
 * showed, so their order decides the final look. The gift and friend-point helpers are static and
 * work on whatever sprites they are given.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

/// <summary>
/// 背包中的格子可顯示的好友資料（此物件不可覆用）
/// </summary>
public class cUIPackageSlot_FriendPart : cUIPackageSlot_PartBase
{
	//=========================================================
	//  Protected Member
	//=========================================================
	/// <summary>
	/// 好友資料
	/// </summary>
	protected S_FriendData m_pFriendData = null;

	//=========================================================
	//  Private Member
	//=========================================================
	/// <summary>
	/// 沒有資料時所顯示的icon
	/// </summary>
	private NGUISprite m_EmptyIcon = null;
	/// <summary>
	/// 顯示icon的物件
	/// </summary>
	private NGUISprite m_IconSprite = null;
	/// <summary>
	/// 顯示等級的數字物件
	/// </summary>
	private NGUISprite m_PetLvIcon = null;
	/// <summary>
	/// 顯示寵物品質的物件
	/// </summary>
	private NGUISprite m_PetQualitySprite = null;
	/// <summary>
	/// 顯示寵物階級的圖示
	/// </summary>
	private NGUISprite m_PetRankIcon = null;
	/// <summary>
	/// 社交網站類型的提示圖示
	/// </summary>
	private NGUISprite m_SocialIcon = null;
	/// <summary>
	/// 邀請加入遊戲的圖示
	/// </summary>
	private NGUISprite m_InviteIcon = null;
	/// <summary>
	/// 提示禮物的圖示
	/// </summary>
	private NGUISprite m_GiftIcon = null;
	/// <summary>
	/// 沒有寵物資料時的背景圖
	/// </summary>
	private NGUISprite m_PictureBG = null;
	/// <summary>
	/// 顯示圖片的物件
	/// </summary>
	private NGUITexture m_Picture = null;

	/// <summary>
	/// 顯示寵物等級的物件集合
	/// </summary>
	private List<NGUISprite> m_PetLvSprites = new List<NGUISprite>();
	/// <summary>
	/// 顯示寵物升星的物件
	/// </summary>
	private cUIPetEvolutionStar m_PetEvolutionStar = new cUIPetEvolutionStar();

	/// <summary>
	/// 顯示好友友情點數的根物件
	/// </summary>
	private GameObject m_FriendOpintObj = null;
	/// <summary>
	/// 顯示好友友情點數的物件集合
	/// </summary>
	private List<NGUISprite> m_FriendOpint = new List<NGUISprite>();

	//=========================================================
	//  Public Member
	//=========================================================
	/// <summary>
	/// 初始化物件的相關資訊
	/// </summary>
	/// <param name="pTmpObj">原始物件</param>
	/// <param name="pCommon">共同部份的副本</param>
	/// <param name="SlotPos">顯示位置</param>
	public override void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon, int SlotPos)
	{
		this.InitPartBase(pTmpObj, pCommon, SlotPos);

		this.m_EmptyIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetEmptyIcon");
		this.m_IconSprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetIconSprite");
		this.m_PetLvIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetLvSprite");
		this.m_PetQualitySprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetQualitySprite");
		this.m_PetRankIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendPetRankSprite");
		this.m_SocialIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendSocialIcon");
		this.m_InviteIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendInviteIcon");
		this.m_GiftIcon = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "FriendGiftIcon");
		this.m_PictureBG = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "PictureBG");
		this.m_Picture = NGUICustomTools.GetChild<NGUITexture>(pTmpObj, "Picture");
		this.m_FriendOpintObj = NGUICustomTools.GetGameObject(pTmpObj, "FriendPoint", true);
		// Friend-point digit sprites under the FriendPointNumber child are gathered into
		// m_FriendOpint; pet level digits under Number go into m_PetLvSprites further down.
		UITools.InitNumberSprite(pTmpObj, "FriendPointNumber", "Sprite", this.m_FriendOpint, 3);

		// keep org texture
		if (cUIPackageSlot_FriendPart.ORG_TEXTURE == null)
		{
			// Only the first instance to run Init while the field is null stores its picture
			// texture. The field is static, so every later slot shares that same reference.
			cUIPackageSlot_FriendPart.ORG_TEXTURE = this.m_Picture.GetTexture();
		}

		// 物件初始化後顯示的共同資訊
		UITools.InitNumberSprite(pTmpObj, "Number", "Sprite", this.m_PetLvSprites, 3);
		this.m_PetEvolutionStar.Init(pTmpObj, "PetStar", UIStarType.No2);
	}

	/// <summary>
	/// 釋放相關資源
	/// </summary>
	public override void Release()
	{
		this.m_PetLvSprites.Clear();
		this.m_PetEvolutionStar.Release();
		this.m_FriendOpint.Clear();

		base.Release();
	}

	/// <summary>
	/// This texture is shared by every instance and is set once by Init; nothing in this class
	/// writes it again.
	/// </summary>
	public static Texture ORG_TEXTURE = null;

	/// <summary>
	/// 設定可顯示好友資料
	/// </summary>
	/// <param name="pData">好友資料</param>
	/// <returns>是否有顯示，若失敗傳回false，若成功則傳回true</returns>
	public override bool SetGameData(I_GameData pData)
	{
		if (pData == null)
		{
			return false;
		}

		// 可顯示的好友資料
		this.m_pFriendData = pData as S_FriendData;
		if (this.m_pFriendData == null)
		{
			return false;
		}
		// Empty friend data returns true before the slot is made visible or cleared, so the slot
		// keeps whatever it showed before.
		if (this.m_pFriendData.IsEmpty() == true)
		{
			Debug.LogWarning("cUIPackageSlot_FriendPart.SetGameData:顯示的資料是空的");
			return true;
		}

		base.SetVisible(true);
		// HideAllIcon runs before any branch so each display path starts from a blank slot,
		// including the gift icon, the friend-point group and the star row.
		this.HideAllIcon();
		this.ResetCommonPart();
		switch (this.m_pFriendData.GetFriendType())
		{
		// Game, NPC and helper friends all use the same pet display.
		case ENUM_FriendType.Game:
		case ENUM_FriendType.Npc:
		case ENUM_FriendType.Helper:
		{
			// 遊戲中的好友
			this.ShowGameFriendInfo();
			break;
		}
		case ENUM_FriendType.Facebook:
		{
			// facebook的好友
			this.ShowFacebookFriendInfo();
			break;
		}
		default:
		{
			Debug.LogWarning("cUIPackageSlot_FriendPart:沒有針對[" + this.m_pFriendData.GetFriendType() + "]設計顯示方式");
			break;
		}
		}

		// 送禮提示
		cUIPackageSlot_FriendPart.SetGiftIcon(this.m_pFriendData, this.m_GiftIcon);
		
		// Because this runs after SetGiftIcon, it also hides the gift hint just shown and any pet
		// or Facebook picture, leaving only the empty-pet background.
		if (this.m_pFriendData.bForceShowPictureBG)
		{
			// 強制使用空寵物的圖示
			this.HideAllIcon();
			this.m_PictureBG.SetVisible(true);
		}

		// 顯示友情點數
		if (this.m_bNewUI == false)
		{
			// HideAllIcon already deactivated the friend-point group, so under the new UI it stays
			// hidden.
			cUIPackageSlot_FriendPart.ShowFriendPoint(this.m_pFriendData, this.m_FriendOpintObj, this.m_FriendOpint);
		}

		// Icon-only mode hides everything again, including the gift hint, the background and the
		// friend points, then shows only the pet icon sprite.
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
		this.m_EmptyIcon.SetVisible(false);
		this.m_IconSprite.SetVisible(false);
		this.m_PetLvIcon.SetVisible(false);
		this.m_PetQualitySprite.SetVisible(false);
		this.m_PetRankIcon.SetVisible(false);
		this.m_SocialIcon.SetVisible(false);
		this.m_InviteIcon.SetVisible(false);
		this.m_GiftIcon.SetVisible(false);
		this.m_PictureBG.SetVisible(false);
		this.m_Picture.SetVisible(false);
		// Passing -1 to ShowNumberSprite is how the level digits are cleared here; ShowFriendPoint
		// passes the same -1 for unknown friend types.
		UITools.ShowNumberSprite(-1, this.m_PetLvSprites, UINumberType.No3, UINumberSide.Left);
		this.m_FriendOpintObj.SetActive(false);
		this.m_PetEvolutionStar.Reset();
	}

	/// <summary>
	/// 顯示遊戲內有記錄的朋友資料
	/// </summary>
	private void ShowGameFriendInfo()
	{
		// 取得寵物資料
		S_PetData pPetData = this.m_pFriendData.GetPVPPetData();
		// A missing or empty pet shows only the empty-pet icon and skips the social icon and the
		// level.
		if (pPetData == null || pPetData.IsEmpty())
		{
			this.m_EmptyIcon.SetVisible(true);
			return;
		}
		S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
		if (pPetTmp == null)
		{
			Debug.LogWarning("cUIPackageSlot_FriendPart.ShowGameFriendInfo:無法取得寵物[" + pPetData.iPetID + "]的樣版");
			return;
		}

		this.m_IconSprite.SetVisible(true);
		this.m_IconSprite.SetSpriteName(pPetTmp.Icon);
		this.SetSocialIcon();

		this.m_PetLvIcon.SetVisible(true);
		// The level digits come from the pet's iExpLv and are placed with UINumberSide.Left.
		UITools.ShowNumberSprite(pPetData.iExpLv, this.m_PetLvSprites, UINumberType.No3, UINumberSide.Left);

		// PvP時不強制要顯示的資料
		if (this.m_pFriendData.bForceShowPictureBG == false)
		{
			// Quality and evolution stars are skipped when the empty-pet background is forced;
			// SetGameData then hides the pet display anyway.
			this.m_PetQualitySprite.SetVisible(true);
			UITools.ShowQuality(this.m_PetQualitySprite, pPetTmp.emQuality, UINumberType.No3);
			this.m_PetEvolutionStar.ShowPetInfo(pPetData);
		}

		// 走到這裡強制要隱藏等級、品質與星數
		if (this.m_pFriendData.bHideOnFinishDungeon)
		{
			// This check runs after the quality block, so it overrides that block whatever the
			// value of bForceShowPictureBG.
			this.m_PetLvIcon.SetVisible(false);
			this.m_PetQualitySprite.SetVisible(false);
			this.m_PetEvolutionStar.Reset();
		}
	}

	/// <summary>
	/// 顯示Facebook的朋友資料
	/// </summary>
	private void ShowFacebookFriendInfo()
	{
		FacebookRole pFacebookRole = this.m_pFriendData.GetFacebookRole();
		if (pFacebookRole == null)
		{
			Debug.LogWarning("ShowFacebookFriendInfo:取得的FacebookRole是空的");
			return;
		}

		// Without a picture texture, the plain background stands in for the photo.
		if (pFacebookRole.Picture != null)
		{
			this.m_Picture.SetVisible(true);
			this.m_Picture.SetTexture(pFacebookRole.Picture);
		}
		else
		{
			this.m_PictureBG.SetVisible(true);
		}

		// 是否已安裝遊戲
		this.m_InviteIcon.SetVisible(pFacebookRole.AppInstalled == false);

		this.SetSocialIcon();
	}

	/// <summary>
	/// 設定社群網站提示圖示
	/// </summary>
	private void SetSocialIcon()
	{
		// 社交網站類型的圖示
		string SocialSpriteName = string.Empty;
		// A match with the player's own account name takes priority over friend type. NPC, helper
		// and unknown types fall through with an empty name, and the icon is then hidden.
		if (this.m_pFriendData.GetAccountName() == Project1App.RoleSys().GetAccountName())
		{
			SocialSpriteName = "PackageView_SocialIcon_Self";
		}
		else
		{
			switch (this.m_pFriendData.GetFriendType())
			{
			case ENUM_FriendType.Facebook:
			{
				SocialSpriteName = "PackageView_SocialIcon_FB";
				break;
			}
			case ENUM_FriendType.Game:
			{
				SocialSpriteName = "PackageView_IconFriend";
				break;
			}
			}
		}

		if (SocialSpriteName.Length == 0)
		{
			// 不須顯示
			this.m_SocialIcon.SetVisible(false);
			return;
		}

		this.ShowSocialIcon(SocialSpriteName);
	}

	/// <summary>
	/// 顯示社交類型的icon
	/// </summary>
	/// <param name="SpriteName">圖示名稱</param>
	private void ShowSocialIcon(string SpriteName)
	{
		// On the friend query UI the icon is left as it was; because SetGameData ran HideAllIcon
		// earlier, it stays hidden there.
		if (this.m_pFriendData.bShowOnFriendQueryUI)
		{
			// 不須顯示
			return;
		}

		this.m_SocialIcon.SetVisible(true);
		this.m_SocialIcon.SetSpriteName(SpriteName);
	}

	/// <summary>
	/// 顯示送禮圖示
	/// </summary>
	public static void SetGiftIcon(S_FriendData pFriendData, NGUISprite pGiftIcon)
	{
		// This helper only ever shows the gift icon and never hides it, so callers must hide it
		// beforehand, as SetGameData does through HideAllIcon.
		if (pFriendData.bShowOnFriendQueryUI)
		{
			// 不需要判斷送禮物
			return;
		}

		ENUM_FriendType emFriendType = pFriendData.GetFriendType();
		if (emFriendType != ENUM_FriendType.Game && emFriendType != ENUM_FriendType.Facebook)
		{
			// 需要遊戲或是facebook才需要顯示禮物
			return;
		}
        
		string GiftIconSpriteName = string.Empty;
		// 此好友士氣要送禮物給自己
		string strAccountName = pFriendData.GetAccountName();
		// The checks run in order. A pending gift from this friend wins; only otherwise is the
		// send limit checked, and if sending is still allowed no icon is set.
		if (Project1App.instance.FriendSys.CheckGiveMeGift(strAccountName))
		{
			GiftIconSpriteName = "PackageView_ButtonIcon2";
		}
		// 已無法再送禮物給此好友
		else if (Project1App.instance.FriendSys.CheckCanSendGive(strAccountName) == false)
		{
			GiftIconSpriteName = "PackageView_ButtonIcon4";
		}

		if (GiftIconSpriteName.Length > 0)
		{
			pGiftIcon.SetVisible(true);
			pGiftIcon.SetSpriteName(GiftIconSpriteName);
			pGiftIcon.MakePixelPerfect();
		}
	}

	/// <summary>
	/// 顯示好友提供的友情點數
	/// </summary>
	/// <param name="pFriendData">好友資料</param>
	/// <param name="pFriendOpintObj">好友物件</param>
	/// <param name="pFriendOpint">友情點數數字集合</param>
	public static void ShowFriendPoint(S_FriendData pFriendData, GameObject pFriendOpintObj, List<NGUISprite> pFriendOpint)
	{
		// 是否能顯示
		pFriendOpintObj.SetActive(pFriendData.bShowOnEnterDungeon);
		// Returning here leaves the group inactive, as set on the line above.
		if (pFriendData.bShowOnEnterDungeon == false)
		{
			return;
		}

		int iFriendPoint = -1;
		switch (pFriendData.GetFriendType())
		{
		case ENUM_FriendType.Game:
		{
			// Game and Facebook friends give 10 points, and NPC and helper friends give 5. An
			// unknown type keeps -1, the same value HideAllIcon uses to clear the level digits.
			iFriendPoint = 10;
			break;
		}
		case ENUM_FriendType.Npc:
		{
			iFriendPoint = 5;
			break;
		}
		case ENUM_FriendType.Helper:
		{
			iFriendPoint = 5;
			break;
		}
		case ENUM_FriendType.Facebook:
		{
			iFriendPoint = 10;
			break;
		}
		default:
		{
			Debug.LogWarning("此好友類型[" + pFriendData.GetFriendType() + "]無法給序好友點數");
			break;
		}
		}
		UITools.ShowNumberSprite(iFriendPoint, pFriendOpint, UINumberType.No3, UINumberSide.Right);
	}

	/// <summary>
	/// 取得可以顯示的icon
	/// </summary>
	/// <returns>可顯示的物件</returns>
	public override GameObject GetShowIcon()
	{
		if (this.m_pFriendData == null)
		{
			return null;
		}

		// The hiding is applied to the live slot before Instantiate, so the clone and the slot
		// both show only the icon.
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
