/*
 * Hosts one data-view slot built from a UI template. Init finds the CommonInfo node and six named
 * sub-part nodes, and initializes each part with this slot and the shared common part.
 * ShowGameDataByParam gives the data to the common part and then to every sub part in list order,
 * hiding any part that rejects it. A separately attached package slot renders the icon, which is
 * copied into the common part before the slot is hidden. Init must run first, and InitPackageSlot
 * must run before any call that shows, hides or fills the package slot.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;


public class cUIGameDataViewNewSlot : cUISlotBase
{
    #region Member

    /// <summary>
    /// Holds the data shown now; ShowPackageSlotIcon reads it, and it becomes null after an empty
    /// show.
    /// </summary>
    private I_GameData m_pGameData;

    private cUIDataViewNewSlot_Common m_Common = new cUIDataViewNewSlot_Common();
    /// <summary>
    /// Filled by AddSubPart; the list order decides the order in which parts are offered data.
    /// </summary>
    private List<cUIDataViewNewSlot_PartBase> m_SubParts = new List<cUIDataViewNewSlot_PartBase>();

    /// <summary>
    /// Stays null until InitPackageSlot runs.
    /// </summary>
    private cUIPackageSlot m_PackagSlot;

    private GameObject m_BGType1;
    private GameObject m_BGType2;
    #endregion


    public void Init(GameObject pTmpObj)
    {
        m_RootGameObj = pTmpObj;

        InitCommonPart();

        InitSubPart();
    }

    public void Release()
    {
        foreach (var tmpPart in m_SubParts)
            tmpPart.Release();

        m_RootGameObj = null;
    }

    private void InitCommonPart()
    {
        GameObject tmpCommonPart = NGUICustomTools.GetGameObject(m_RootGameObj, "CommonInfo", true);
        m_Common.Init(tmpCommonPart);

        m_BGType1 = NGUICustomTools.GetGameObject(m_RootGameObj, "Background1", true);
        m_BGType2 = NGUICustomTools.GetGameObject(m_RootGameObj, "Background2", true);
        // The slot starts with only Background1 shown.
        SetBGType(1);
    }

    private void InitSubPart()
    {
        AddSubPart(new cUIDataViewNewSlot_ItemPart(),       "ItemInfo");
        AddSubPart(new cUIDataViewNewSlot_StonePart(),      "StoneInfo");
        AddSubPart(new cUIDataViewNewSlot_PetPart(),        "PetInfo");
        AddSubPart(new cUIDataViewNewSlot_StorePart(),      "StoreInfo");
        AddSubPart(new cUIDataViewNewSlot_FriendPart(),     "FriendInfo");
        AddSubPart(new cUIDataViewNewSlot_DungeonPart(),    "DungeonInfo");
    }

    private void AddSubPart(cUIDataViewNewSlot_PartBase pPart , string UIName)
    {
        GameObject tmpUIPart = NGUICustomTools.GetGameObject(m_RootGameObj, UIName , true);
        pPart.Init(tmpUIPart, this, m_Common);
        m_SubParts.Add(pPart);
    }

    public void ShowGameDataByParam(cUIGameDataViewSlotParam pParam)
    {
        // A missing param or missing data clears the stored data and falls back to the empty view.
        if (pParam == null || pParam.GameData == null)
        {
            m_pGameData = null;
            ShowEmpty();
            return;
        }

        m_pGameData = pParam.GameData;

        // Activates the root before filling, so the view shows even if it was hidden.
        m_RootGameObj.SetActive(true);

        //顯示Common part
        m_Common.SetVisible(true);
        m_Common.SetGameData(m_pGameData);
        ShowPackageSlotIcon();

        bool bShowDataTypeFound = false;
        const bool TRUE = true;
        //開始顯示好的道具的資料說明
        foreach (var tmpPart in m_SubParts)
        {
            // Every part gets the data, not just the first match, so more than one part can accept
            // it. This loop only hides rejecting parts and never shows accepting ones.
            if (tmpPart.SetGameData(pParam.GameData) == TRUE)
                bShowDataTypeFound |= TRUE;
            else
                tmpPart.SetVisible(false);
        }

        // When no part accepts the data, the common part is still left showing.
        if (bShowDataTypeFound == false)
            Debug.LogWarning("cUIDataViewSlot還沒有設計某類I_GameData的顯示方式");

    }

    /// <summary>
    /// Keeps the root active but removes the common icon and hides the common part, every sub part
    /// and the package slot, leaving an empty frame.
    /// </summary>
    public void ShowEmpty()
    {
        ShowPackageSlot(false);

        m_RootGameObj.SetActive(true);
        m_Common.DestoryIcon();
        m_Common.SetVisible(false);
        foreach (cUIDataViewNewSlot_PartBase SubPart in m_SubParts)
        {
            SubPart.SetVisible(false);
        }
    }

    /// <summary>
    /// Both backgrounds are cleared first, so 0 shows both, 1 and 2 show one each, and any other
    /// value shows neither.
    /// </summary>
    public void SetBGType(int iType)
    {
        m_BGType1.SetActive(false);
        m_BGType2.SetActive(false);

        switch (iType)
        {
            case 0:
                {
                    m_BGType1.SetActive(true);
                    m_BGType2.SetActive(true);
                }
                break;
            case 1:
                m_BGType1.SetActive(true);
                break;
            case 2:
                m_BGType2.SetActive(true);
                break;
        }

    }
    #region Common Part 整個UI群的標題
    /// <summary>
    /// 設定標題名稱
    /// </summary>
    public void SetTitle(string Title) 
    {
        m_Common.SetName(Title);
    }

    public string GetTitle()
    {
        return m_Common.GetName();
    }
    #endregion

    #region VIP Part
    /// <summary>
    /// Also toggles the package slot, so InitPackageSlot must have run before this is called.
    /// </summary>
    public override void SetVisible(bool bValue)
    {
        base.SetVisible(bValue);

        m_PackagSlot.SetVisible(bValue);
    }


    /// <summary>
    /// Attaches the given object under the root at Pos. It is set up through SetNewUI, SetCloned
    /// and SetCloneOnlyIcon with its background off, and left hidden.
    /// </summary>
    public void InitPackageSlot(GameObject pGameObject, UnityEngine.Vector3 Pos)
    {
        NGUICustomTools.AddGameObject(m_RootGameObj, pGameObject, Pos);
        m_PackagSlot = new cUIPackageSlot();
        m_PackagSlot.Init(pGameObject, -1);
        m_PackagSlot.SetNewUI(true);
        m_PackagSlot.SetCloned(true);
        m_PackagSlot.SetCloneOnlyIcon(true);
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
    /// Feeds the current data to the package slot and hands its icon to the common part. The slot
    /// is then hidden so only the common copy is seen.
    /// </summary>
    public void ShowPackageSlotIcon()
    {
        SetPackageSlotGameData(m_pGameData);
        m_Common.ShowIcon(m_PackagSlot.GetShowIcon());
        m_PackagSlot.SetVisible(false);
    }

    public GameObject GetIcomGameObject()
    {
        return m_Common.GetIconGameObject() ;
    }
    #endregion

    #region 寶石經驗值扣分預覽
    /// <summary>
    /// Forwards the preview value to the first stone part in the list and stops; does nothing when
    /// no stone part exists.
    /// </summary>
    public void SetStonePart_PreViewLvExpBar(int PreViewValue)
    {
        foreach (cUIDataViewNewSlot_PartBase SubPart in m_SubParts)
        {
            cUIDataViewNewSlot_StonePart tmpObj = SubPart as cUIDataViewNewSlot_StonePart;

            if (tmpObj == null)
                continue;
            
            tmpObj.ShowPreViewExp(PreViewValue);

            break;
        }
    }
    #endregion

    #region 寵物出戰預覽
    /// <summary>
    /// Same lookup as the stone preview, but for the first pet part.
    /// </summary>
    public void SetPetPart_PreViewSkillLvBar(int PreViewValue)
    {
        foreach (cUIDataViewNewSlot_PartBase SubPart in m_SubParts)
        {
            cUIDataViewNewSlot_PetPart tmpObj = SubPart as cUIDataViewNewSlot_PetPart;

            if (tmpObj == null)
                continue;

            tmpObj.ShowPreViewSkillLv(PreViewValue);

            break;
        }
    }
    #endregion
}
