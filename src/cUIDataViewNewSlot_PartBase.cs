/*
 * Holds the state every slot part shares: its root GameObject, a visibility flag, the parent slot
 * and the common UI. Subclasses override Init, call InitPartBase first to store these, and
 * override SetGameData; the base versions of both only log a warning.
 */
using UnityEngine;

public class cUIDataViewNewSlot_PartBase
{
    protected GameObject m_PartGameObject;
    /// <summary>
    /// Keeps the last value given to SetVisible, even after Release has dropped the GameObject.
    /// </summary>
    protected bool m_bVisible;

    protected cUIGameDataViewNewSlot m_ParentSlot;
    protected cUIDataViewNewSlot_Common m_pCommonUI;

    public void InitPartBase(GameObject PartGameObject, cUIGameDataViewNewSlot ParentSlot, cUIDataViewNewSlot_Common pCommon)
    {
        m_PartGameObject = PartGameObject;
        // A newly initialised part counts as visible until SetVisible says otherwise.
        m_bVisible = true;

        m_ParentSlot = ParentSlot;
        m_pCommonUI = pCommon;
    }

    public virtual void Release()
    {
        m_PartGameObject = null;
    }

    public void ShowCommonPart(string Name)
    {
    }

    /// <summary>
    /// 設定UI摷顯示狀態,但是無法設定NGUI的showhover與showpress
    /// </summary>
    public void SetVisible(bool bValue)
    {
        m_bVisible = bValue;

        // Unity's object test is false for both null and destroyed objects, so after Release only
        // the flag changes.
        if (m_PartGameObject)
        {
            m_PartGameObject.SetActive(bValue);
        }
    }

    public bool GetVisible()
    {
        return m_bVisible;
    }

    public virtual void Init(GameObject pTmpObj, cUIGameDataViewNewSlot pParentSlot, cUIDataViewNewSlot_Common pCommon)
    {
        Debug.LogWarning("cUIDataViewSlot_PartBase的子類別沒有實作Init()");
    }

    public virtual bool SetGameData(I_GameData pData)
    {
        Debug.LogWarning("cUIDataViewSlot_PartBase的子類別沒有實作SetData()");
        return false;
    }
}
