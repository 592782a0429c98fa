/*
 * Keeps one DropItemSprite per drop ID. CreateDropItem stores a sprite only if the ID is new and
 * the sprite initialises; DeleteDropItem and ClearAllDropItemSprite destroy them; PickupDropItem
 * sends a pick-up request for known IDs without removing anything locally.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 管理副本中的掉落物, 每個掉落物編號對應一個 DropItemSprite
/// </summary>
public class DropItemSystem
{
	Dictionary<int, DropItemSprite> m_DropItemIDtoSprite = new Dictionary<int, DropItemSprite>();

	public void Initialize()
	{
	}

	/// <summary>
	/// 掉落物的動作由各自的 Sprite 處理, 這裡沒有每幀要做的事
	/// </summary>
	public void Update()
	{
	}

	public void CreateDropItem(S_DropItemObjGrpahic DropItemGraphic)
	{
		if (DropItemGraphic == null)
		{
			return;
		}
		// A repeated ID keeps the existing sprite and creates nothing.
		if (m_DropItemIDtoSprite.ContainsKey(DropItemGraphic.DropItemObjID))
		{
			Debug.LogWarning("掉落物[" + DropItemGraphic.DropItemObjID + "]已存在");
			return;
		}

		DropItemSprite Sprite = new DropItemSprite();
		if (!Sprite.Initial(DropItemGraphic))
		{
			Debug.LogWarning("建立DropItem Sprite[" + DropItemGraphic.DropItemObjID + "]失敗");
			return;
		}
		m_DropItemIDtoSprite.Add(DropItemGraphic.DropItemObjID, Sprite);
	}

	/// <summary>
	/// 刪除掉落物; bPicked 為 true 時表示是被玩家拾取而消失
	/// </summary>
	public void DeleteDropItem(int DropItemObjID, bool bPicked)
	{
		DropItemSprite Sprite;
		if (!m_DropItemIDtoSprite.TryGetValue(DropItemObjID, out Sprite))
		{
			return;
		}
		// Removed from the map before it is destroyed; unknown IDs are ignored.
		m_DropItemIDtoSprite.Remove(DropItemObjID);
		if (Sprite != null)
		{
			Sprite.DestroyDropItemSprite(bPicked);
		}
	}

	/// <summary>
	/// 向伺服器送出拾取指令 (PetID 為拾取的寵物, -1 為玩家)
	/// </summary>
	public void PickupDropItem(int DropItemObjID, int PetID)
	{
		if (!m_DropItemIDtoSprite.ContainsKey(DropItemObjID))
		{
			return;
		}
		JsonSlot_DropItem.PickUpItem(DropItemObjID, PetID);
	}

	public DropItemSprite GetDropItem(int DropItemObjID)
	{
		DropItemSprite Sprite;
		m_DropItemIDtoSprite.TryGetValue(DropItemObjID, out Sprite);
		return Sprite;
	}

	public Dictionary<int, DropItemSprite> GetAllDropItem()
	{
		// Returns the live dictionary, so callers see later changes and must not iterate it while
		// items are created or deleted.
		return m_DropItemIDtoSprite;
	}

	public void ClearAllDropItemSprite()
	{
		foreach (DropItemSprite Sprite in m_DropItemIDtoSprite.Values)
		{
			if (Sprite != null)
			{
				// Cleared items count as not picked.
				Sprite.DestroyDropItemSprite(false);
			}
		}
		m_DropItemIDtoSprite.Clear();
	}
}
