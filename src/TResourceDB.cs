/*
 * Dictionary-backed base for resource tables keyed by ID. InitDB must run first, because it
 * creates the dictionary that the other methods read. GetResource and GetNeedReDownLoadAsset warn
 * and return when the dictionary is missing. The scans filter elements either by the
 * download-needed flag or by the AssetBundle location.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class TResourceDB<T> : IResourceDB
    where T : IAssetElement
{
    protected Dictionary<string, T> m_DB;

    protected TResourceDB()
    {
    }
    /// <summary>
    /// A second call returns false and keeps the existing entries. RType is not used.
    /// </summary>
    public override bool            InitDB(ENUM_ResourceType RType)
    {
        if (m_DB != null)
        {
            return false;
        }
        m_DB = new Dictionary<string, T>();
        return true;
    }
    /// <summary>
    /// Returns null with a warning for a missing table, a null query or a null ID. An unknown ID
    /// returns null without a warning.
    /// </summary>
    public override IAssetElement   GetResource(ResourceQuery Query)
    {
        if (m_DB == null)
        {
            Debug.LogWarning("GetResource:資源的DB沒有被初始過");
            return null;
        }
        if (Query == null)
        {
            Debug.LogWarning("查詢條件是空的");
            return null;
        }
        if (Query.ID == null)
        {
            Debug.LogWarning("查詢條件的ID是空的");
            return null;
        }
        if (m_DB.ContainsKey(Query.ID))
        {
            return m_DB[Query.ID];
        }
        return null;
    }
    /// <summary>
    /// Appends to the caller's list without clearing it, so repeated calls accumulate duplicates.
    /// </summary>
    public override void            GetNeedReDownLoadAsset(List<IAssetElement> pList)
    {
        if (m_DB == null)
        {
            Debug.LogWarning("GetNeedReDownLoadAsset:資源的DB沒有被初始過");
            return;
        }

        IAssetElement Element;
        foreach (var Key in m_DB.Values)
        {
            Element = Key;

            if (Element.NeedDownLoadFromServer())
            {
                pList.Add(Element);
            }
        }
    }
    /// <summary>
    /// Collects the elements whose location is AssetBundle, again appending to the caller's list.
    /// </summary>
    public override void            GetPreLoadAsset(List<IAssetElement> pList)
    {
        IAssetElement Element;
        foreach (var Key in m_DB.Values)
        {
            Element = Key;
            if (Element.GetAssetLocation() == ENUM_AssetLocation.AssetBundle)
            {
                pList.Add(Key);
            }
        }
    }
    /// <summary>
    /// Counts the same elements GetPreLoadAsset collects. For example, 3 bundle entries among 5
    /// give 3.
    /// </summary>
    public override int             GetPreLoadAssetSize()
    {
        int PreLoadCount = 0;
        IAssetElement Element;
        foreach (var Key in m_DB.Values)
        {
            Element = Key;
            if (Element.GetAssetLocation() == ENUM_AssetLocation.AssetBundle)
            {
                PreLoadCount = PreLoadCount + 1;
            }
            
        }

        return PreLoadCount;
    }
}
