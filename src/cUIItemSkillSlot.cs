/*
 * Drives one consumable item skill button: it shows the item's icon and owned count, runs a fixed
 * 45-second cooldown shown as the icon's fill, and uses the item when cast. InitItemSkillSlot
 * binds the widgets and sets the item ID. RefreshSlot reads the owned count, which CastItemSkill
 * later checks. UpdateCoolDown must be called each frame with the elapsed time so the cooldown
 * expires.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class cUIItemSkillSlot
{
    private const float ITEM_SKILL_COOLDOWN = 45.0f;

    public NGUIButton Button;
    private GameObject m_RootGameObj = null;

    // UI
    private NGUISprite m_IconSprite = null;
    private List<NGUISprite> m_LvNumberSprites = new List<NGUISprite>();    // 目前擁有的數量

    private int m_ItemDBFID = 0;
    /// <summary>
    /// Cached count: it is updated only by RefreshSlot, not by casting, so it needs a refresh after
    /// an item is used.
    /// </summary>
    private int m_ItemCount = 0;
    private float m_CoolDown = 0.0f;
    private bool m_bActive = true;

    // 重整Slot
    public void RefreshSlot()
    {
        // 更新擁有數量
        m_ItemCount = Project1App.RoleSys().GetItemBodyCount_ByDBFID(m_ItemDBFID);
        UITools.ShowNumberSprite(m_ItemCount, m_LvNumberSprites, UINumberType.No5, UINumberSide.Left);
    }

    // 更新冷卻秒數
    public void UpdateCoolDown(float timeDelta)
    {
        if (m_CoolDown <= 0.0f)
        {
            m_IconSprite.SetFillAmount(1.0f);
            return;
        }

        // Example: with 30 seconds left, the fill is (45 - 30) / 45, about 0.33, and it reaches 1
        // once the cooldown ends.
        m_CoolDown -= timeDelta;
        if (m_CoolDown <= 0.0f)
        {
            m_IconSprite.SetFillAmount(1.0f);
            return;
        }

        // 更新目前比例
        float fillAmount = (ITEM_SKILL_COOLDOWN - m_CoolDown) / ITEM_SKILL_COOLDOWN;
        m_IconSprite.SetFillAmount(fillAmount);
    }

    public void InitItemSkillSlot(GameObject GameObjectParent, object UserData, int ItemDBFID)
    {
        m_RootGameObj = GameObjectParent;

        // 取得子階層Slot
        Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        m_IconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "IconSprite");

        // Three digit sprites hold the owned count.
        UITools.InitNumberSprite(GameObjectParent, "Number", "Sprite", m_LvNumberSprites, 3);

        Button.SetUserData(UserData);

        // 更新道具資料
        m_ItemDBFID = ItemDBFID;
        S_WeaponSkill_Tmp ItemSkillTmp = S_Item_Tmp.GetItemCastWeaponSkillTmp(m_ItemDBFID);
        // Without a weapon skill template for this item, the icon keeps whatever sprite it already
        // had.
        if (ItemSkillTmp == null)
        {
            return;
        }
        m_IconSprite.SetSpriteName(ItemSkillTmp.Icon);
    }

    // 釋放，進入關卡時沒有載入將釋放
    public void Release()
    {
        m_LvNumberSprites.Clear();
        m_RootGameObj = null;
    }

    public void SetActive(bool bValue)
    {
        if (m_RootGameObj != null)
        {
            m_RootGameObj.SetActive(bValue);
        }
        // The flag is stored even when there is no root object to toggle.
        m_bActive = bValue;
    }

    public bool IsActive()
    {
        return m_bActive;
    }

    // 施放道具技能
    public bool CastItemSkill()
    {
        // 還在冷卻當中
        if (m_CoolDown > 0.0f)
        {
            return false;
        }

        // 已經沒有這道具
        if (m_ItemCount <= 0)
        {
            return false;
        }

        // Casting is blocked while the pause or revive screen is open, or while the boss camera is
        // running.
        if (UI_DungeonPause.Instance.IsVisible() || UI_DungeonRevive.Instance.IsVisible())
        {
            return false;
        }
        
        if (Project1App.instance.DungeonSystem.IsBossCameraEnable())
        {
            return false;
        }

        // 重置冷卻
        m_CoolDown = ITEM_SKILL_COOLDOWN;
        // Calling with zero elapsed time sets the fill to 0 at once, so the icon empties in the
        // same frame as the cast.
        UpdateCoolDown(0.0f);

        // 使用道具
        Project1App.instance.ItemSys.UseItem(m_ItemDBFID);

        // Log記錄
        JsonSlot_Dungeon.PlayerCastSkill(0, m_ItemDBFID);

        return true;
    }
}
