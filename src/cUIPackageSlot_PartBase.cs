/*
 * Holds the state every package slot part shares: the slot object, a visibility flag, the clone,
 * clone-only-icon and new-UI flags, the shared common name area and an optional sort rule. Reset
 * and show calls are forwarded to that common area. Subclasses call InitPartBase from their Init
 * override before using any of it. The base Init, SetGameData and GetShowIcon only log a warning
 * and return nothing, false or null.
 */
using UnityEngine;

public class cUIPackageSlot_PartBase 
{
    protected GameObject                        m_PartGameObject;
    protected bool                              m_bVisible;
    protected bool                              m_bCloned;
    protected bool                              m_bCloneOnlyIcon;
    protected bool                              m_bNewUI;   /*是否為新進遊戲的M3*/
    protected cUIPackageSlot_Common             m_pCommonUI;
    protected I_GameDataSortRule                m_GameDataSortRule = null;    /*用來判斷被選取的UI會呈現什麼效果*/


    public cUIPackageSlot_PartBase()
    {
    }
    //--------------------------------------------------------------
    public void InitPartBase(GameObject PartGameObject, cUIPackageSlot_Common pCommon,int SlotPos)
    {
        m_PartGameObject    = PartGameObject;
        // A non-negative slot index is appended to the object name, so an object named Slot with
        // SlotPos 4 becomes Slot:SlotPos[4]. Negative indexes leave the name alone, and each call
        // appends again.
        if (SlotPos >= 0)
            m_PartGameObject.name += string.Format(":SlotPos[{0}]", SlotPos);
        // Marks the part visible without activating the object.
        m_bVisible          = true;
        m_pCommonUI         = pCommon;
    }
    //--------------------------------------------------------------
    public virtual void Release()
    {
        // After release, SetVisible still records the flag but no longer touches any object.
        m_PartGameObject    = null;
    }
    //--------------------------------------------------------------
    public virtual void Update()
    {
    }
    //--------------------------------------------------------------
    public void ResetCommonPart()
    {
        // Both common-area helpers need InitPartBase to have set a common UI first.
        m_pCommonUI.Reset();
    }
    //--------------------------------------------------------------
    public void ShowCommonPart( string Name, bool bNewItem = false)
    {
        m_pCommonUI.ShowInfo( Name, bNewItem );
    }
    //--------------------------------------------------------------
    public virtual void SetCloned( bool bValue)
    {
        m_bCloned = bValue;
    }
    //--------------------------------------------------------------
    public virtual void SetCloneOnlyIcon( bool bValue )
    {
        m_bCloneOnlyIcon = bValue;
    }
    //--------------------------------------------------------------
    public virtual void SetNewUI( bool bValue )
    {
        m_bNewUI    = bValue;
    }
    //--------------------------------------------------------------
    public virtual void SetGameDataSortRule( I_GameDataSortRule pGameDataSortRule )
    {
        m_GameDataSortRule  = pGameDataSortRule;    
    }
    //--------------------------------------------------------------
    public virtual void SetVisible( bool bValue )
    {
        m_bVisible   = bValue;
        if (m_PartGameObject != null)
            m_PartGameObject.SetActive(bValue);
    }
    //--------------------------------------------------------------
    public bool GetVisible()
    {
        return m_bVisible;
    }
    //--------------------------------------------------------------
    public virtual void Init(GameObject pTmpObj, cUIPackageSlot_Common pCommon, int SlotPos)
    {
        Debug.LogWarning("cUIPackageSlot_PartBase的子類別沒有實作Init()");
    }
    //--------------------------------------------------------------
    public virtual bool SetGameData( I_GameData pData )
    {
        Debug.LogWarning("cUIPackageSlot_PartBase的子類別沒有實作SetData()");
        return false;
    }
    //--------------------------------------------------------------
    public virtual GameObject GetShowIcon()
    {
        Debug.LogWarning("cUIPackageSlot_PartBase的子類別沒有實作GetShowIcon()");
        return null;
    }
};
