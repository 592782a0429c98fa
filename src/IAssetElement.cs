/*
 * Base for asset entries that holds a name, a resolved web path, a version number and a
 * download-needed flag. Its virtual hooks log a warning and return a default unless a subclass
 * overrides them. A subclass resolves its path through GetAssetBundleInfo_FromResourcePath, which
 * asks ResourceWebPathMgr for the path and version under the category returned by
 * GetGameResourceName. That method then compares the version with the one stored in PlayerPrefs
 * under the path, and sets the download flag when the stored one is lower. Without a
 * GetGameResourceName override, the category passed to the lookup is an empty string.
 */
using UnityEngine;

public class IAssetElement
{
    protected string                m_Name;
    protected string                m_GameObjectAssetPath;
    /// <summary>
    /// Version from ResourceWebPathMgr, compared with the PlayerPrefs value kept under the asset
    /// path.
    /// </summary>
    protected int                   m_GameObjectAssetVersion;

    /// <summary>
    /// Set to true by CheckReloadFromServer when the stored version is older, and changed otherwise
    /// only through SetNeedDownLoadFromServer.
    /// </summary>
    protected bool                  m_bDownLoadFromServer;
    protected ENUM_AssetLocation    m_emAssetLocation;

    public IAssetElement()
    {
    }

    public virtual void              SetName(string Name)
    {
        Debug.LogWarning("IAssetElement的子類型沒有實作SetName");
    }
    public virtual string            GetGameResourceName()
    {
        Debug.LogWarning("IAssetElement的子類型沒有實作GetGameResourceName");
        return string.Empty;
    }
    public virtual bool              IsLoaded()
    {
        Debug.LogWarning("IAssetElement的子類型沒有實作IsLoaded");
        return false;
    }
    public virtual Object            CreateGameObjectFromAssetAndRelease()
    {
        Debug.LogWarning("IAssetElement的子類型沒有實作CreateGameObjectFromAssetAndRelease");
        return null;
    }   
    public virtual void              Release()
    {
        Debug.LogWarning("IAssetElement的子類型沒有實作Release");
    }

    public string                   GetName()
    {
        return m_Name;
    }
    public int                      GetAssetVersionInt()
    {
        return m_GameObjectAssetVersion;
    }
    public string                   GetAssetPath()
    {
        return m_GameObjectAssetPath;
    }
    public virtual ENUM_AssetLocation     GetAssetLocation()
    {
        return m_emAssetLocation;
    }
    public bool                     NeedDownLoadFromServer()
    {
        return m_bDownLoadFromServer;
    }
    public void                     SetNeedDownLoadFromServer(bool bValue)
    {
        m_bDownLoadFromServer = bValue;
    }
    /// <summary>
    /// Type 0 turns "Hero" into "hero.assetbundle", and any other Type turns it into
    /// "hero.unity3d". The resulting name is the key for both the path and the version lookup.
    /// </summary>
    protected void                  GetAssetBundleInfo_FromResourcePath(string Name, string DebugInfo, int Type = 0)
    {
        Name = Name.ToLower();
        if (Type == 0)
        {
            Name += ".assetbundle";
        }
        else
        {
            Name += ".unity3d";
        }

        string ResourceType = this.GetGameResourceName();
        m_GameObjectAssetPath = ResourceWebPathMgr.GetPath(ResourceType,Name);
        m_GameObjectAssetVersion = ResourceWebPathMgr.GetVersionInt(ResourceType, Name);

        // An unresolved path only logs a warning, and the version check below still runs.
        if (m_GameObjectAssetPath == null || m_GameObjectAssetPath.Length == 0)
        {
            Debug.LogWarning("在" + DebugInfo + "中無法取得[" + Name + "]在ResourceWebPathMgr資源[" + ResourceType + "]中對應的目錄");
        }
        CheckReloadFromServer();
    }

    /// <summary>
    /// Returns false for a null or empty path, so callers can skip elements that have no web
    /// address.
    /// </summary>
    protected bool                  CheckAssetPath(string DebugInfo)
    {
        if (m_GameObjectAssetPath == null || m_GameObjectAssetPath.Length == 0)
        {
            Debug.LogWarning(DebugInfo + ".IsLoad->資源[" + m_Name + "]沒有對應的網路位址");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stored 3 with server version 5 logs and flags the asset. Stored 0, the default when there is
    /// no record, flags it without logging. The flag is only ever set to true here.
    /// </summary>
    void                            CheckReloadFromServer()
    {
        int nWantoLoadVerion = PlayerPrefs.GetInt(m_GameObjectAssetPath, 0);
        if (nWantoLoadVerion < m_GameObjectAssetVersion)
        {
            if (nWantoLoadVerion > 0)
            {
                Debug.Log("資源[" + m_GameObjectAssetPath + "]需重新下載version[" + m_GameObjectAssetVersion + "]");
            }
            SetNeedDownLoadFromServer(true);
        }
    }
}
