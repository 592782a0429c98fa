///////////////////////////////////////////////////////////////
/// 遊戲資料顯示的核心類別,用於顯示各種資料的結構
///////////////////////////////////////////////////////////////
using UnityEngine;
using GameFramework;

/// <summary>
/// 這個類別是cUIDataViewSlot_PartBase的基礎類別
///
/// 要實作一個顯示類別的基本手續
/// 1.實作基本類別,設定Init()和SetGameData()兩個函式
/// 2.把類別加入cUIGameDataViewSlot區域中設定
/// 
/// 完成後cUIGameDataViewSlot、cUIDataViewSlot_Common這兩個類別
/// 共同類別並不用改變
/// </summary>
public class cUIDataViewSlot_PartBase 
{
    // 根節點
    protected GameObject m_PartGameObject = null;

    // 這個物件是否顯示
    protected bool m_bVisible = false;

    /// <summary>
    /// The owning slot. Subclasses call it to draw the package-slot icon and to set the package
    /// slot's data.
    /// </summary>
    protected cUIGameDataViewSlot m_ParentSlot = null;    

    // 共用部分的類別
    protected cUIDataViewSlot_Common m_pCommonUI = null;

    /// <summary>
    /// A part can't be used until InitPartBase runs, normally from the subclass's Init override.
    /// </summary>
    public cUIDataViewSlot_PartBase()
    {

    }

    // 初始化基礎類別
    public void InitPartBase(GameObject PartGameObject,cUIGameDataViewSlot ParentSlot, cUIDataViewSlot_Common pCommon)
    {
        // m_bVisible is set to true, but the GameObject's active state is left unchanged until
        // SetVisible is called.
        m_PartGameObject = PartGameObject;        
        m_bVisible = true;
        m_ParentSlot = ParentSlot;
        m_pCommonUI = pCommon;
    }

    // 釋放
    public virtual void Release()
    {
        // Only the root is cleared, so later SetVisible calls just update the flag. The parent
        // slot, the common UI and m_bVisible keep their values.
        m_PartGameObject = null;
    }

    // 顯示共通部分
    public void ShowCommonPart(string Name)
    {
    }


    // 設定是否可視
    public void SetVisible(bool bValue)
    {
        m_bVisible = bValue;

        // A Unity object converts to false when it is null or destroyed. SetVisible before Init,
        // or after Release, therefore changes only m_bVisible.
        if (m_PartGameObject)
        {   // 子類別有設定成功才設,沒有就算了
            m_PartGameObject.SetActive(bValue);            
        }
    }

    // 取得是否可視
    public bool GetVisible()
    {
        return m_bVisible;
    }

    // 實作初始化
    public virtual void Init(GameObject pTmpObj, cUIGameDataViewSlot pParentSlot,cUIDataViewSlot_Common pCommon)
    {
        // The base Init and SetGameData only log warnings. Each part subclass overrides both.
        Debug.LogWarning("cUIDataViewSlot_PartBase的子類別沒有實作Init()");
    }

    // 設定資料，並顯示
    public virtual bool SetGameData(I_GameData pData)
    {
        Debug.LogWarning("cUIDataViewSlot_PartBase的子類別沒有實作SetData()");
        // Returning false tells the caller that the data was not shown by this part.
        return false;
    }



}
