/*
 * Shows one dungeon entry condition in a UI slot. Init binds the child widgets and hides the slot.
 * SetGameData then casts the incoming data, rejects empty conditions and unknown dungeons, and
 * hides all three icons. It then picks a renderer by the dungeon template's check type. The item
 * renderer shows the required item at the required quality, the dungeon renderer shows a star, and
 * each one turns on the reach icon when its check passes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;

public class cUIDungeonConditionSlot : cUISlotBase
{
    private NGUIButton m_Button;
    private NGUILabel m_DescLab;
    private NGUISprite m_ItemIcon;
    private NGUISprite m_StarIcon;
    private NGUISprite m_ReachIcon;

    /// <summary>
    /// Set only after a condition passes every check in SetDungeonConditionData; rejected input
    /// leaves the previous value in place.
    /// </summary>
    private S_DungeonCondition m_GameData;

    public cUIDungeonConditionSlot()
    {

    }

    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_RootGameObj = GameObjectParent;
        SetSlotPos(SlotPos);

        m_DescLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "DescLab");
        m_ItemIcon = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "ItemIcon");
        m_StarIcon = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "StarIcon");
        m_ReachIcon = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "ReachIcon");

        m_Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        m_Button.OnClickCallBack = OnSlot_Click;
        m_Button.SetClickSound("sound002");

        SetVisible(false);
    }

    public override void SetGameData(I_GameData pGameData)
    {
        // A value that is not an S_DungeonCondition becomes null through 'as', which is then only
        // logged as a warning.
        SetDungeonConditionData(pGameData as S_DungeonCondition);
    }

    public override I_GameData GetGameData()
    {
        return m_GameData;
    }

    private void SetDungeonConditionData(S_DungeonCondition pDungeonConditionData)
    {
        if (pDungeonConditionData == null)
        {
            Debug.LogWarning("SetDungeonData:傳入的資料是空的");
            return;
        }

        // A condition with no check type, or with both ID and value at zero, has nothing to show,
        // so the slot is hidden.
        if (pDungeonConditionData.m_emEnterCheckType == ENUM_EnterChecktype.Null ||
            (pDungeonConditionData.m_CheckID == 0 && pDungeonConditionData.m_CheckValue == 0))
        {
            SetVisible(false);
            return;
        }

        S_Dungeon_Tmp tmpData = GameDataDB.DungeonDB.GetData(pDungeonConditionData.m_DungeonDBFID);
        if (tmpData == null)
        {
            SetVisible(false);
            return;
        }

        m_GameData = pDungeonConditionData;

        // All icons are hidden first so a reused slot keeps none of the previous condition's
        // icons.
        m_ItemIcon.SetVisible(false);
        m_StarIcon.SetVisible(false);
        m_ReachIcon.SetVisible(false);

        // The branch follows the dungeon template's check type, not the condition's own
        // m_emEnterCheckType; any other type leaves every icon hidden.
        switch (tmpData.emEnterCheckType)
        {
            case ENUM_EnterChecktype.ArmonWeapon:
                ShowItemData(tmpData);
                break;
            case ENUM_EnterChecktype.Dungeon:
                ShowDungeonData(tmpData);
                break;
            default:
                break;
        }
    }

    void ShowItemData(S_Dungeon_Tmp pDungeonTmp)
    {
        if (pDungeonTmp == null)
            return;

        S_Item_Tmp tmpData = GameDataDB.ItemDB.GetData(m_GameData.m_CheckID);
        if (tmpData == null)
            return;

        // m_CheckValue holds the required quality as the enum's integer; for example, a value of 2
        // becomes the ENUM_Quality member whose value is 2.
        ENUM_Quality emQuality = (ENUM_Quality)m_GameData.m_CheckValue;

        S_ItemData itemData = new S_ItemData();
        itemData.iItemDBFID = m_GameData.m_CheckID;
        itemData.sCardData = new List<S_CardData>();
        itemData.m_emQulaity = emQuality;
        itemData.bClientData = true;

        m_DescLab.Text = string.Format("{0}\n{1}", GameDataDB.StrID(1500), itemData.GetItemName_WithColor());

        m_ItemIcon.SetVisible(true);
        NGUIGenerator.SetItemIcon(m_ItemIcon, itemData.GetItemSpriteName_WithColor());

        // The reach icon appears only when CheckEliteItem returns true for this item ID and
        // quality.
        if (pDungeonTmp.CheckEliteItem(m_GameData.m_CheckID, emQuality))
        {
            m_ReachIcon.SetVisible(true);
        }
    }

    void ShowDungeonData(S_Dungeon_Tmp pDungeonTmp)
    {
        if (pDungeonTmp == null)
            return;

        S_Dungeon_Tmp tmpData = GameDataDB.DungeonDB.GetData(m_GameData.m_CheckID);
        if (tmpData == null)
            return;

        m_DescLab.Text = GameDataDB.StrID(1501);

        m_StarIcon.SetVisible(true);

        // m_CheckID names the dungeon that must be cleared; a missing record or a score of 0 keeps
        // the reach icon hidden.
        S_DungeonData dungeonData = Project1App.RoleSys().GetDungeonData_ByDungeonID((int)m_GameData.m_CheckID);
        if (dungeonData != null && dungeonData.Score > 0)
        {
            m_ReachIcon.SetVisible(true);
        }
    }

    private void OnSlot_Click(NGUIElement Element, System.Object UserData)
    {
        if (m_GameData == null) return;
    }
}
