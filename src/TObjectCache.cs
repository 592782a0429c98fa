/*
 * Keeps one inactive instance per name. Each instance is built from an IAssetElement on first
 * request and parented under a single root GameObject whose name shows the counts.
 * GetObjectFromCache and AddObjectToCache fill the same dictionary, and Clear destroys the root
 * together with its children and starts over.
 */
using UnityEngine;
using System.Collections.Generic;

public class TObjectCache<T> where T:UnityEngine.Object
{
    private string m_Name;
    private Dictionary<string, T> m_GameObjectCache = new Dictionary<string, T>();

    private GameObject   m_RootObj;
    /// <summary>
    /// Counts the objects parented under the current root; only Clear resets it.
    /// </summary>
    private int          m_Count;
    public TObjectCache(string Name) 
    {
        m_Name = Name;
	}

    public void Clear()
    {
        m_GameObjectCache.Clear();
        if (m_RootObj != null)
        {
            GameObject.Destroy(m_RootObj);
        }
        m_RootObj = null;
        m_Count = 0;
    }
    
    //////////////////////////////////////////////////////////////////////////
    //取得物件
    public T GetObjectFromCache(string Name, IAssetElement pAsset, bool bShowNotLoadMessage = true)
    {
        T pObj = null;
        if (m_GameObjectCache.ContainsKey(Name)) //暫存器中取得
        {
            pObj = m_GameObjectCache[Name];
        }
        else //先檢查角色資料是否載入
        {
            // An unloaded asset is not cached, so a later call tries again.
            if (pAsset.IsLoaded() == false) //檢查資源類型的Model
            {
                if (bShowNotLoadMessage)
                {
                    Debug.LogWarning("角色[" + pAsset.GetName() + "]還未載入");
                }
                return null;
            }

            //資料載入後，產生物件，並放入暫存器
            pObj = pAsset.CreateGameObjectFromAssetAndRelease() as T; //使用資源中產生物件，之後就可以直接釋放資源
            if (pObj == null) 
            {
                Debug.LogWarning("資源[" + Name + "]無法載入");
                return null;
            }

            // Only GameObjects are hidden and parented; other Object types are stored as they are.
            GameObject pGameObject = pObj as GameObject;
            if (pGameObject != null)
            {
                pGameObject.SetActive(false);
            }

            m_GameObjectCache.Add(Name, pObj);
            AddRoot(pObj as GameObject);
        }

        if (pObj == null)
        {
            Debug.LogWarning("暫存器中無法取得[" + Name + "]的元件");
        }
        return pObj;
    }

    public bool AddObjectToCache(string Name, IAssetElement pAsset)
    {
        // Loading is checked before the cache, so an already cached name still returns false if
        // its asset is not loaded at that moment.
        if (pAsset.IsLoaded() == false) //檢查資源類型的Model
        {
            return false;
        }

        //先檢查角色資料是否載入
        if (m_GameObjectCache.ContainsKey(Name)) //暫存器中是否存在
        {
            return true; //不需要載入，直接回應已從暫存器中取得
        }

        //產生隱藏物件，並放入暫存器
        T pObj = pAsset.CreateGameObjectFromAssetAndRelease() as T; //使用資源中產生物件，之後就可以直接釋放資源
        if (pObj == null) 
        {
            Debug.LogWarning("資源[" + Name + "]無法產生 ");
            return false; //資源無法載入
        }
        
        GameObject pGameObject = pObj as GameObject;
        if (pGameObject != null)
        {
            pGameObject.SetActive(false);
        }
        m_GameObjectCache.Add(Name, pObj);
        AddRoot(pObj as GameObject);
        return true;
    }

    public void AddRoot(GameObject NewObj)
    {
        if (NewObj == null)
        {
            return;
        }
        if (m_RootObj == null)
        {
            m_RootObj = new GameObject();
        }

        // The object's local position is kept as an offset from the new root. For example, (1,2,0)
        // is still (1,2,0) after reparenting.
        Vector3 v3LocalPos = NewObj.transform.localPosition;
        NewObj.transform.parent = m_RootObj.transform;
        NewObj.transform.localPosition = Vector3.zero;
        NewObj.transform.localPosition += v3LocalPos;

        m_Count++;

        // For example, "EffectCache[3,3]" after three adds: the first number counts parented
        // objects and the second counts cached entries.
        m_RootObj.gameObject.name = string.Format("{0}[{1},{2}]", m_Name, m_Count, m_GameObjectCache.Count);
    }
}
