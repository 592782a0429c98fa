/*
 * Presents one inventory-style slot whose look depends on the type of I_GameData it receives. Init
 * binds a shared common part (frame, check box, name, function button) and then nine typed
 * sub-parts, each to a named child of the slot object, and hands every sub-part the same common
 * part and slot position. SetGameData offers the data to every sub-part in turn. Sub-parts that
 * accept it show themselves, the rest are hidden, and if none accepts it the whole slot is hidden.
 * Setters for common widgets go only to m_Common, while mode setters such as SetCloned and
 * SetNewUI also fan out to the sub-parts.
 */
using UnityEngine;
using System.Collections.Generic;

public class cUIPackageSlot : cUISlotBase
{
    /// <summary>
    /// Last data passed to SetGameData, possibly null; both GetGameData overloads read it back.
    /// </summary>
    I_GameData m_pGameData;
    public NGUIButton Button;
    public NGUIButton FunButton;

    cUIPackageSlot_Common       m_Common        = new cUIPackageSlot_Common();
    /// <summary>
    /// Filled once by InitSubPart; its order is the order in which SetGameData, GetShowIcon and
    /// Update visit the parts.
    /// </summary>
    List<cUIPackageSlot_PartBase> m_SubParts    = new List<cUIPackageSlot_PartBase>();

    public cUIPackageSlot()
    {
 
    }

    public override void Init(GameObject GameObjectParent, int SlotPos = 0)
    {
        m_RootGameObj = GameObjectParent;
        // The position must be stored before InitSubPart runs, because AddPart passes m_SlotPos on
        // to each sub-part.
        SetSlotPos(SlotPos);

        Button = GameFramework.NGUICustomTools.GetChild<NGUIButton>(m_RootGameObj);
        Button.SetClickSound("sound002");

        // The common part is built first because every sub-part receives m_Common in AddPart, and
        // FunButton only exists once it is built.
        InitCommonPart();
        InitSubPart();
    }

    public void Release()
    {
        foreach (cUIPackageSlot_PartBase var in m_SubParts)
        {
            var.Release();
        }

        m_RootGameObj = null;
    }

    public void SetSelectedFrameVisible(bool bValue)
    {
        m_Common.SetSelectedFrameVisible(bValue);
    }

    public void SetDisableSpriteVisible(bool bValue)
    {
        m_Common.SetDisableSpriteVisible(bValue);
    }

    public void SetCloned(bool bValue)
    {
        m_Common.SetCloned(bValue);

        foreach (var var in m_SubParts)
        {
            var.SetCloned(bValue);
        }
    }
    /// <summary>
    /// Unlike SetCloned and SetNewUI, this reaches only the sub-parts, not the common part.
    /// </summary>
    public void SetCloneOnlyIcon(bool bValue)
    {
        foreach (var var in m_SubParts)
        {
            var.SetCloneOnlyIcon(bValue);
        }
    }

    public void SetNewUI(bool bValue)
    {
        m_Common.SetNewUI(bValue);

        foreach (var var in m_SubParts)
        {
            var.SetNewUI(bValue);
        }
    }
    
    public void SetGameDataSortRule(I_GameDataSortRule pGameDataSortRule)
    {
        m_Common.SetGameDataSortRule(pGameDataSortRule);

        foreach (var var in m_SubParts)
        {
            var.SetGameDataSortRule(pGameDataSortRule);
        }
    }

    public void Update()
    {
        foreach (var var in m_SubParts)
        {
            var.Update();
        }
    }

    void InitCommonPart()
    {
        GameObject tmpObj = GameFramework.NGUICustomTools.GetGameObject(m_RootGameObj, "Common");
        m_Common.Init(tmpObj);
        FunButton = m_Common.FunBtn;
    }

    void InitSubPart()
    {
        // Each part type is added exactly once, so the typed SetXxxPart_ helpers below find a
        // single match. The order here also decides which part's icon GetShowIcon tries first.
        AddPart(new cUIPackageSlot_ItemPart(), "ItemInfo");
        AddPart(new cUIPackageSlot_StonePart(), "StoneInfo");
        AddPart(new cUIPackageSlot_PetPart(), "PetInfo");
        AddPart(new cUIPackageSlot_SkillPart(), "SkillInfo");
        AddPart(new cUIPackageSlot_StorePart(), "StoreInfo");
        AddPart(new cUIPackageSlot_FriendPart(), "FriendInfo");
        AddPart(new cUIPackageSlot_DungeonPart(), "DungeonInfo");
        AddPart(new cUIPackageSlot_VIPInfoPart(), "VIPInfo");
        AddPart(new cUIPackageSlot_HeroPart(), "HeroInfo");
    }

    void AddPart(cUIPackageSlot_PartBase pPart, string UIName)
    {
        // Each part is bound to the child of the slot root whose name is UIName, and receives the
        // shared common part and this slot's position.
        GameObject tmpObj = GameFramework.NGUICustomTools.GetGameObject(m_RootGameObj, UIName);
        pPart.Init(tmpObj, m_Common, m_SlotPos);

        m_SubParts.Add(pPart);
    }

    public override void SetGameData(I_GameData pGameData)
    {
        const bool bContinue = true;

        m_pGameData = pGameData; 
        // No data hides the whole slot, including every sub-part, through SetVisible.
        if (m_pGameData == null) 
        {
            SetVisible(false);
            return;
        }

        bool bAnySetSuccess = false;

        // Every part is asked, not just until the first match, so a part that accepted earlier
        // data but rejects this data is hidden here. Example: store data makes
        // cUIPackageSlot_StorePart return true and stay visible, while the item, pet and other
        // parts return false and are hidden.
        foreach (cUIPackageSlot_PartBase var in m_SubParts)
        {
            bool bSuccess = var.SetGameData(pGameData);
            if (bSuccess)
            {
                // bContinue is a constant true, so this OR just sets the flag once any part has
                // accepted the data.
                bAnySetSuccess |= bContinue;
            }
            else
            {
                var.SetVisible(false);
            }
        }

        // Reached when no part accepts this data type; the slot is then hidden instead of showing
        // an empty frame.
        if (bAnySetSuccess == false)
        {
            Debug.LogWarning("cUIPackageSlot.SetGameData還沒有設計某類I_GameData的顯示方式");
            SetVisible(false);
        }
    }

    public override I_GameData GetGameData()
    {
        return m_pGameData;
    }

    public T GetGameData<T>() where T : I_GameData
    {
        // Returns null both when there is no data and when the stored data is not a T.
        if (m_pGameData == null) { return null; }

        return m_pGameData as T;
    }

    public GameObject GetShowIcon()
    {
        //表示自己不應該被顯示, 因為其他拖曳來的Data,看看能不能被我的Part顯示
        GameObject tmpObj = null;

        // The first part that returns a non-null object wins, in InitSubPart order. The store and
        // VIP parts return null when they hold no data of their own type.
        foreach (cUIPackageSlot_PartBase var in m_SubParts)
        {
            tmpObj = var.GetShowIcon();
            if (tmpObj != null)
            {
                return tmpObj;
            }
        }

        Debug.LogWarning("cUIPackageSlot.GetShowIcon還沒有設計取得某類I_GameData顯示Icon");
        return null;
    }

    public void SetFunButtonVisible(bool bValue)
    {
        m_Common.SetFunBtnVisible(bValue);
    }

    public void ShowCheckBox(bool bValue)
    {
        m_Common.ShowCheckBox(bValue);
    }

    public void SetChecked(bool bValue)
    {
        m_Common.SetChecked(bValue);
    }

    public bool IsChecked()
    {
        return m_Common.IsChecked();
    }

    public bool IsCheckedBoxVisible()
    {
        return m_Common.IsCheckBoxVisible();
    }

    public void ShowBackground(bool bValue)
    {
        m_Common.ShowBackground(bValue);
    }
    public void ShowNameVisible(bool bValue)
    {
        m_Common.ShowNameVisible(bValue);
    }
    public void SetName(string Name)
    {
        m_Common.SetName(Name);
    }

    public void SetItemPart_ShowStoneVisible(bool bValue)
    {
        foreach (var var in m_SubParts)
        {
            // Finds the one item part by type, applies the setting and stops; the pet, hero and
            // stone helpers below follow the same pattern.
            cUIPackageSlot_ItemPart pItemPart = var as cUIPackageSlot_ItemPart;
            if (pItemPart == null)
            {
                continue;
            }
            pItemPart.ShowStoneVisible(bValue);
            break;
        }
    }

    public void SetItemPart_ShowCheckedVisible(bool bValue)
    {
        foreach (var var in m_SubParts)
        {
            cUIPackageSlot_ItemPart pItemPart = var as cUIPackageSlot_ItemPart;
            if (pItemPart == null)
            {
                continue;
            }
            pItemPart.ShowCheckedVisible(bValue);
            break;
        }
    }

    public void SetHeroPart_ShowCheckedVisible(bool bValue)
    {
        foreach (var var in m_SubParts)
        {
            cUIPackageSlot_HeroPart pHeroPart = var as cUIPackageSlot_HeroPart;
            if (pHeroPart == null)
            {
                continue;
            }
            pHeroPart.ShowCheckedVisible(bValue);
            break;
        }
    }

    public void SetPetPart_ShowCheckedVisible(bool bValue)
    {
        foreach (var var in m_SubParts)
        {
            cUIPackageSlot_PetPart pPetPart = var as cUIPackageSlot_PetPart;
            if (pPetPart == null)
            {
                continue;
            }
            pPetPart.ShowCheckedVisible(bValue);
            break;
        }
    }
    public void SetPetPart_ShowDisableVisible(bool bValue)
    {
        foreach (var var in m_SubParts)
        {
            cUIPackageSlot_PetPart pPetPart = var as cUIPackageSlot_PetPart;
            if (pPetPart == null)
            {
                continue;
            }
            pPetPart.ShowDisableVisible(bValue);
            break;
        }
    }
 
    public void SetPetPart_SetStrengthenEffectVisible(bool bValue)
    {
        foreach (var var in m_SubParts)
        {
            cUIPackageSlot_PetPart pPetPart = var as cUIPackageSlot_PetPart;
            if (pPetPart == null)
            {
                continue;
            }
            pPetPart.SetStrengthenEffectVisible(bValue);
            break;
        }
    }

    public void SetStonePart_ShowCheckedVisible(bool bValue)
    {
        foreach (var var in m_SubParts)
        {
            cUIPackageSlot_StonePart pStonePart = var as cUIPackageSlot_StonePart;
            if (pStonePart == null)
            {
                continue;
            }
            pStonePart.ShowCheckedVisible(bValue);
            break;
        }
    }

    public void SetStonePart_ShowDisableVisible(bool bValue)
    {
        foreach (var var in m_SubParts)
        {
            cUIPackageSlot_StonePart pStonePart = var as cUIPackageSlot_StonePart;
            if (pStonePart == null)
            {
                continue;
            }
            pStonePart.ShowDisableVisible(bValue);
            break;
        }
    }

    public override void SetVisible(bool bValue)
    {
        // Showing the slot makes every sub-part visible, including ones whose type does not match;
        // SetGameData hides the non-matching ones again.
        base.SetVisible(bValue);

        foreach (cUIPackageSlot_PartBase var in m_SubParts)
        {
            var.SetVisible(bValue);
        }
    }
}
