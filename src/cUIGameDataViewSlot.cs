/*
 * Drives one list slot that can show any I_GameData, using a common part for name and icon plus
 * six typed sub-parts that each wrap a named child of the root. Init must run first, and
 * InitPackageSlot must run before ShowGameDataByParam, ShowEmpty or SetVisible, since each of them
 * touches the package slot. Showing data offers it to every sub-part; a part that declines is
 * hidden, and if all decline a warning is logged. The package slot only supplies the icon for the
 * common part and is then hidden.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

/// <summary>
/// 各種遊戲資料顯示於列表所用的Slot
/// </summary>
public class cUIGameDataViewSlot : cUISlotBase
{
    private I_GameData m_pGameData;
    private cUIDataViewSlot_Common m_Common = new cUIDataViewSlot_Common();
    private List<cUIDataViewSlot_PartBase> m_SubParts = new List<cUIDataViewSlot_PartBase>();
    private cUIPackageSlot m_PackagSlot;
    private GameObject m_BGType1;
    private GameObject m_BGType2;

    public cUIGameDataViewSlot()
    {
    }

    public void Init(GameObject pTmpObj)
    {
        m_RootGameObj = pTmpObj;

        InitCommonPart();
        InitSubPart();
    }

    /// <summary>
    /// Only the sub-parts are released; the common part and the package slot are not released here.
    /// </summary>
    public void Release()
    {
        foreach (var Part in m_SubParts)
            Part.Release();
        m_RootGameObj = null;
    }

    private void InitCommonPart()
    {
        GameObject pTmp = m_RootGameObj.GetGameObject("CommonInfo");
        m_Common.Init(pTmp);
        m_BGType1 = m_RootGameObj.GetGameObject("Background1");
        m_BGType2 = m_RootGameObj.GetGameObject("Background2");

        // Background 1 is the default after Init.
        SetBGType(1);
    }

    private void InitSubPart()
    {
        AddSubPart(new cUIDataViewSlot_ItemPart(), "ItemInfo");
        AddSubPart(new cUIDataViewSlot_StonePart(), "StoneInfo");
        AddSubPart(new cUIDataViewSlot_PetPart(), "PetInfo");
        AddSubPart(new cUIDataViewSlot_StorePart(), "StoreInfo");
        AddSubPart(new cUIDataViewSlot_FriendPart(), "FriendInfo");
        AddSubPart(new cUIDataViewSlot_DungeonPart(), "DungeonInfo");
    }

    private void AddSubPart(cUIDataViewSlot_PartBase pPart, string UIName)
    {
        GameObject pTmp = m_RootGameObj.GetGameObject(UIName);
        pPart.Init(pTmp, this, m_Common);
        m_SubParts.Add(pPart);
    }

    public void ShowGameDataByParam(cUIGameDataViewSlotParam pParam)
    {
        const bool bActive = true;

        if ((null == pParam) || (null == pParam.GameData)) {
            m_pGameData = null;
            ShowEmpty();
            return;
        }

        m_pGameData = pParam.GameData;

        m_RootGameObj.SetActive(bActive);
        m_Common.SetVisible(bActive);
        m_Common.SetGameData(m_pGameData);

        ShowPackageSlotIcon();
        bool UIVisibleSuccess = false;
        // A part that accepts the data is left as it set itself, and the rest are hidden;
        // UIVisibleSuccess becomes true if at least one part accepts.
        foreach (cUIDataViewSlot_PartBase Part in m_SubParts) {
            if (Part.SetGameData(pParam.GameData)) {
                UIVisibleSuccess |= bActive;
            } else {
                Part.SetVisible(false);
            }
        }

        if (!UIVisibleSuccess)
            Debug.LogWarning("cUIDataViewSlot還沒有設計某類I_GameData的顯示方式");
    }

    public void ShowEmpty()
    {
        // bActive is false, so the root stays active while the icon is destroyed and the common
        // part and every sub-part are hidden.
        const bool bActive = false;
        ShowPackageSlot(false);

        m_RootGameObj.SetActive(!bActive);
        m_Common.DestoryIcon();
        m_Common.SetVisible(bActive);
        foreach (cUIDataViewSlot_PartBase Part in m_SubParts)
            Part.SetVisible(bActive);
    }

    /// <summary>
    /// 0 shows both backgrounds, 1 or 2 shows only that one, and any other value hides both.
    /// </summary>
    public void SetBGType(int iType)
    {
        m_BGType1.SetActive(false);
        m_BGType2.SetActive(false);
        switch (iType) {
            case 0://全開
                m_BGType1.SetActive(true);
                m_BGType2.SetActive(true);
                break;
            case 1://Type1
                m_BGType1.SetActive(true);
                break;
            case 2://Type2
                m_BGType2.SetActive(true);
                break;
        }
    }

    public string GetTitle()
    {
        return m_Common.GetName();
    }

    public void SetTitle(string Title)
    {
        m_Common.SetName(Title);
    }

    public override void SetVisible(bool bValue)
    {
        base.SetVisible(bValue);
        m_PackagSlot.SetVisible(bValue);
    }

    //打包道具圖示
    public void InitPackageSlot(GameObject pGameObject)
    {
        // Parents the package slot object under the root at a fixed offset, where it starts hidden
        // and without its background.
        NGUICustomTools.AddGameObject(m_RootGameObj, pGameObject, new Vector3(-252.51f, -9.38f, 0f));
        m_PackagSlot = new cUIPackageSlot();
        m_PackagSlot.Init(pGameObject, -1);
        m_PackagSlot.ShowBackground(false);
        m_PackagSlot.SetVisible(false);
    }

    public void ShowPackageSlot(bool bValue)
    {
        m_PackagSlot.SetVisible(bValue);
    }

    public void SetPackageSlotGameData(I_GameData pGameData)
    {
        m_PackagSlot.SetGameData(pGameData);
    }

    /// <summary>
    /// Loads the current data into the package slot only to take its icon for the common part, then
    /// hides the slot again.
    /// </summary>
    public void ShowPackageSlotIcon()
    {
        SetPackageSlotGameData(m_pGameData);
        m_Common.ShowIcon(m_PackagSlot.GetShowIcon());
        m_PackagSlot.SetVisible(false);
    }

    public GameObject GetIcomGameObject()
    {
        return m_Common.GetIconGameObject();
    }

    public void SetStonePart_PreViewLvExpBar(int PreViewValue)
    {
        // Only the first stone part in m_SubParts gets the preview, and if there is none the call
        // does nothing.
        foreach (cUIDataViewSlot_PartBase Part in m_SubParts) {
            var TmpPart = Part as cUIDataViewSlot_StonePart;
            if (null == TmpPart)
                continue;
            TmpPart.ShowPreViewExp(PreViewValue);
            return;
        }
    }

    public void SetPetPart_PreViewSkillLvBar(int PreViewValue)
    {
        // Uses the same first-match lookup as the stone preview, here for the pet part.
        foreach (cUIDataViewSlot_PartBase Part in m_SubParts) {
            var TmpPart = Part as cUIDataViewSlot_PetPart;
            if (null == TmpPart)
                continue;

            TmpPart.ShowPreViewSkillLv(PreViewValue);
            return;
        }
    }
}

/// <summary>
/// Passed to ShowGameDataByParam; a null GameData, or a null param, shows the slot as empty.
/// </summary>
public class cUIGameDataViewSlotParam
{
    public I_GameData GameData;
}
