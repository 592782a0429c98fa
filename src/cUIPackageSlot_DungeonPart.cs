/*
 * Fills one backpack slot with dungeon-list data. SetGameData casts the item and fetches the
 * dungeon template from GameDataDB. It then sets the shared common part (the name), the type icon
 * and five star checkboxes, plus a lock sprite for elite dungeons. The stars and the elite lock
 * both read the role system's per-dungeon progress: no record means zero stars, or locked.
 * GetShowIcon clones the part's GameObject, after first stripping it down to the bare icon when in
 * icon-only mode. Elite dungeons that are found locked but unlockable are recorded in a static
 * dictionary shared by every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

/// <summary>
/// 背包中的單元格可顯示的副本資料（此物件不可覆用）
/// </summary>
public class cUIPackageSlot_DungeonPart : cUIPackageSlot_PartBase
{
	//=========================================================
	//  Common Member
	//=========================================================
	/// <summary>
	/// 存放副本列表的資料
	/// </summary>
	protected S_DungeonListData m_pDungeonListData = null;

	//=========================================================
	//  Private Member
	//=========================================================
	/// <summary>
	/// 背景用的圖示
	/// </summary>
	private NGUISprite m_IconSprite = null;
	/// <summary>
	/// 是否解鎖的圖示
	/// </summary>
	private NGUISprite m_LockSprite = null;
	/// <summary>
	/// 集合要使用星星的物件
	/// </summary>
	private List<NGUICheckBox> m_Stars = new List<NGUICheckBox>();

	//=========================================================
	//  Public Member
	//=========================================================
	/// <summary>
	/// 初始化番物件
	/// </summary>
	/// <param name="pTmpObj">原始物件</param>
	/// <param name="pCommon">共同部份的副本</param>
	/// <param name="SlotPos">欄位位置</param>
	public override void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon, int SlotPos)
	{
		this.InitPartBase(pTmpObj, pCommon, SlotPos);

		this.m_IconSprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "DungeonIconSprite");
		this.m_LockSprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "DungeonLockSprite");
		// The list is cleared first so a repeated Init does not append a second set. The loop
		// binds the children DungeonStarSlot1 through DungeonStarSlot5, and ShowStar indexes them
		// from 0.
		this.m_Stars.Clear();
		const int iStarMaxCount = 5;
		for (int i = 1; i <= iStarMaxCount; i++)
		{
			this.m_Stars.Add(NGUICustomTools.GetChild<NGUICheckBox>(pTmpObj, string.Format("DungeonStarSlot{0}", i)));
		}
	}

	/// <summary>
	/// 釋放相關資源
	/// </summary>
	public override void Release()
	{
		this.m_Stars.Clear();

		base.Release();
	}

	/// <summary>
	/// 設置可顯示的在背包格上的資料
	/// </summary>
	/// <param name="pData">可顯示的資料</param>
	/// <returns>若有顯示，傳回true，若無則傳回false，若有錯誤則傳回false</returns>
	public override bool SetGameData(I_GameData pData)
	{
		if (pData == null)
		{
			return false;
		}
		this.m_pDungeonListData = pData as S_DungeonListData;
		if (this.m_pDungeonListData == null)
		{
			return false;
		}

		base.SetVisible(true);

		S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(this.m_pDungeonListData.DungeonDBFID);
		if (pDungeonTmp == null)
		{
			// A missing template hides the slot but still returns true, because the item was of
			// the right type.
			Debug.LogWarning("DungeonDBFID[" + this.m_pDungeonListData.DungeonDBFID + "]的樣版資料");
			this.SetVisible(false);
			return true;
		}

		// 重置共同部份
		this.ResetCommonPart();
		// With the new UI, the common part is shown with an empty name instead of the template
		// name.
		if (this.m_bNewUI)
		{
			this.ShowCommonPart(string.Empty, false);
		}
		else
		{
			this.ShowCommonPart(pDungeonTmp.Name, false);
		}

		// icon
		this.SetIcon(pDungeonTmp);
		this.ShowDungeonStar();
		// The lock is hidden first so a lock left from earlier data does not persist.
		// ShowEliteInfo turns it back on only for elite dungeons that have no progress record.
		this.m_LockSprite.SetVisible(false);
		if (pDungeonTmp.emDungeonType == ENUM_DungeonType.Elite)
		{
			this.ShowEliteInfo(pDungeonTmp);
		}

		// In icon-only mode everything is hidden again, including the stars and lock just set, and
		// only the background icon is left visible.
		if (this.m_bCloneOnlyIcon == true)
		{
			// 只有要產生icon時
			this.HideAllIcon();
			this.m_IconSprite.SetVisible(true);
		}

		return true;
	}

	/// <summary>
	/// 將所有icon隱藏
	/// </summary>
	private void HideAllIcon()
	{
		this.m_IconSprite.SetVisible(false);
		this.m_LockSprite.SetVisible(false);
		this.ShowStar(0);
	}

	/// <summary>
	/// 取得可以顯示的icon
	/// </summary>
	/// <returns>可顯示的物件</returns>
	public override GameObject GetShowIcon()
	{
		if (this.m_pDungeonListData == null)
		{
			return null;
		}

		// The hiding is applied to this slot itself before Instantiate, so both the clone and the
		// on-screen slot end up showing only the icon.
		if (this.m_bCloneOnlyIcon)
		{
			// 只有要產生icon時
			this.HideAllIcon();
			this.m_IconSprite.SetVisible(true);
		}

		// 回傳複製的icon
		return UnityEngine.Object.Instantiate(this.m_PartGameObject) as GameObject;
	}

	/// <summary>
	/// 設定icon所要使用的小圖
	/// </summary>
	/// <param name="pDungeonTmp">副本樣版</param>
	private void SetIcon(S_Dungeon_Tmp pDungeonTmp)
	{
		if (pDungeonTmp == null)
		{
			return;
		}

		string strIconSpriteName = string.Empty;
		switch (pDungeonTmp.emDungeonType)
		{
		case ENUM_DungeonType.Main:
		{
			strIconSpriteName = "PackageView_IconDungeon1";
			break;
		}
		case ENUM_DungeonType.Elite:
		{
			strIconSpriteName = "PackageView_IconDungeon2";
			break;
		}
		default:
		{
			Debug.LogWarning("沒有支援類型[" + pDungeonTmp.emDungeonType + "]顯示Icon的名稱 ");
			break;
		}
		}

		// For an unsupported dungeon type the sprite name stays empty.
		this.m_IconSprite.SetSpriteName(strIconSpriteName);
		this.m_IconSprite.MakePixelPerfect();
	}

	/// <summary>
	/// 顯示副本星等
	/// </summary>
	private void ShowDungeonStar()
	{
		S_DungeonData pDungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID(this.m_pDungeonListData.DungeonDBFID);
		if (pDungeonData == null)
		{
			this.ShowStar(0);
		}
		else
		{
			// Class is used directly as the number of stars to check, counting from the first
			// slot.
			this.ShowStar(pDungeonData.Class);
		}
	}

	/// <summary>
	/// 顯示星星
	/// </summary>
	/// <param name="StarCount">星星數量</param>
	private void ShowStar(int StarCount)
	{
		// All stars are unchecked first, so a count smaller than before clears the extra stars,
		// and ShowStar(0) leaves all five unchecked.
		foreach (NGUICheckBox cCheckBox in this.m_Stars)
		{
			cCheckBox.SetChecked(false);
		}

		for (int i = 0; i < StarCount; i++)
		{
			this.m_Stars[i].SetChecked(true);
		}
	}

	/// <summary>
	/// 顯示精英副本資訊
	/// </summary>
	/// <param name="pDungeonTmp">副本樣版</param>
	private void ShowEliteInfo(S_Dungeon_Tmp pDungeonTmp)
	{
		if (pDungeonTmp == null)
		{
			return;
		}

		S_DungeonData pDungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID(pDungeonTmp.GUID);
		// Any progress record counts as unlocked, which leaves the lock hidden.
		if (pDungeonData != null)
		{
			// 已解鎖
			return;
		}

		this.m_LockSprite.SetVisible(true);
		if (pDungeonTmp.IsEliteDungeUnlock(pDungeonTmp))
		{
			// The stored value is always 1. The key is the dungeon GUID, so repeated calls for the
			// same dungeon overwrite one entry.
			cUIPackageSlot_DungeonPart.NeedUnlockEliteDungeon[pDungeonTmp.GUID] = 1;
		}
	}

	/// <summary>
	/// The dictionary is static, so its entries persist across slots and redraws; nothing in this
	/// class removes them.
	/// </summary>
	public static Dictionary<int, int> NeedUnlockEliteDungeon = new Dictionary<int, int>();
}
