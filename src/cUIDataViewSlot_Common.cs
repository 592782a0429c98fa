///////////////////////////////////////////////////////////////
/// 遊戲資料顯示的核心類別,用於顯示各種資料的結構
///////////////////////////////////////////////////////////
using System;
using UnityEngine;
using GameFramework;

/// <summary>
/// 這個類別作為資料顯示Slot的共同類別
/// 負責設定顯示出標題、名稱、顯示主體等基本資料。
/// 之後的詳細邏輯由cUIDataViewSlot_ptObjPart系列的子類別
/// 來顯示
/// </summary>
public class cUIDataViewSlot_Common
{
    // 根節點GameObject
    private GameObject m_RootGameObject = null;

    // 標題字
    private NGUILabel m_NameLab = null;

    // 解說文字
    private NGUILabel m_DescLab = null;

    // 問號按下去可以查詢更詳細資料的按鈕
    private NGUIButton m_QueryInfoBtn = null;

    // 圖示顯示位置控制物件
    private GameObject m_IconPosGameObject = null;

    // 要顯示的圖示
    private GameObject m_IconGameObject = null;

    // 遊戲資料
    private I_GameData m_TargetGameData = null;

    // 中心位置偏移
    private Vector3 m_IconPos = Vector3.zero;

    // 初始化
    public void Init(GameObject pTmpObj)
    {
        // Init must run before any other member, because every other method reads the fields set
        // here. Release only nulls the root, so SetVisible or GetGameObject used after Release
        // works on a null root.
        m_RootGameObject = pTmpObj;

        m_NameLab = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObject, "NameLab");
        m_DescLab = NGUICustomTools.GetChild<NGUILabel>(m_RootGameObject, "DescLab");

        // Only the placeholder's local position is kept, in m_IconPos. ShowIcon later parents each
        // real icon under the root at that offset, and the placeholder itself stays hidden.
        m_IconPosGameObject = NGUICustomTools.GetGameObject(m_RootGameObject, "IconPos", true);
        // Icon如果在Ngui Editor上有顯示出來,就一定要隱藏掉(Ngui的BUG有設定到子物件不會反應出來)
        m_IconPosGameObject.SetActive(false);
        m_IconPos = m_IconPosGameObject.transform.localPosition;

        // 設定查詢詳情按鈕        
        m_QueryInfoBtn = NGUICustomTools.SetButton(m_RootGameObject, "QueryInfoBtn", OnQueryInfoBtn_Cllick, null, 0, "sound001");
    }

    // 釋放
    public void Release()
    {
        m_RootGameObject = null;
        // 圖示比較沒辦法釋放 
    }

    // 設定是否可視
    public void SetVisible(bool bValue)
    {                
        m_RootGameObject.SetActive(bValue);        
    }


    // 設定資料物件
    public void SetGameData(I_GameData pGameData)
    {
        // The data is only stored here and nothing is redrawn. It is read later, when the query
        // button is clicked.
        m_TargetGameData = pGameData;
    }

    // 取得自己的Gameobject
    public GameObject GetGameObject()
    {
        return m_RootGameObject;
    }

    // 取得Icon位置物件
    public GameObject GetIconGameObject()
    {
        return m_IconPosGameObject;
    }

    // 只顯示訊息
    public void ShowInfo(String Name,String Desc)
    {
        // ShowInfo always turns the query button back on. A part that wants the button hidden,
        // such as the dungeon part or some friend views, must call ShowQueryIcon(false) after
        // ShowInfo, not before it.
        m_NameLab.Text = Name;
        m_DescLab.Text = Desc;
        ShowQueryIcon(true);
    }

    // 取得名字
    public String GetName()
    {
        return m_NameLab.Text;
    }

    // 設定名字
    public void SetName(String Name)
    {
        m_NameLab.Text = Name;       
    }

    // 顯示或隱藏查詢式圖示
    public void ShowQueryIcon(bool bValue)
    {
        m_QueryInfoBtn.SetVisible(bValue);
    }

    // 顯示圖示(已經產生出來的GameObject
    public void ShowIcon(GameObject IconGameObject)
    {
        // The previous icon is destroyed first, so only one icon is parented to the slot at a
        // time. The slot then owns the passed GameObject and destroys it on the next ShowIcon or
        // DestoryIcon.
        DestoryIcon();
        m_IconGameObject = IconGameObject;
        NGUICustomTools.AddGameObject(m_RootGameObject, m_IconGameObject, m_IconPos);
    }

    // 刪除Icon
    public void DestoryIcon()
    {
        if (m_IconGameObject != null)
        {
            // DestroyImmediate removes the object at once rather than at the end of the frame, so
            // a replacement added right after it never sits beside it.
            GameObject.DestroyImmediate(m_IconGameObject);
            m_IconGameObject = null;
        }
    }

    // 訊息
    private void OnQueryInfoBtn_Cllick(NGUIElement Element,System.Object UserData)
    {
        // m_TargetGameData comes only from SetGameData. Until that has been called with non-null
        // data, a click just logs this warning.
        if (m_TargetGameData == null)
        {
            Debug.LogWarning("OnQueryInfoBtn_Cllick:沒有可以顯示的資訊存在");
            return;
        }

        UI_PackageView.ShowMoreInfo(m_TargetGameData);
    }
}
