/*
 * Every request for a kind goes through GetDB, which builds the kind's IResourceDB through
 * CreateDB on first use, keeps it in m_DBs and initialises it. All downloads run through
 * DownloadElement. The shared m_Loader fetches the bundle, HandOver passes the WWW to the static
 * loader of the element's type, and the version is saved in PlayerPrefs under the element's path.
 * PreLoadResource fetches one kind's preload list one element at a time.
 * PrepareDownloadNewResource fills m_NewElements from existing DBs, and several
 * DownloadNewResourceWithMultiCoroutine runs then drain it through the shared cursor
 * m_NextNewElement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The resource databases, one per ENUM_GameResourceType, created on first use in the resource
/// mode of C_ResourceControl.NowResourceType, and the downloads of their bundle-backed elements.
/// </summary>
public static class ResourceMgr
{
    /// <summary>
    /// At most one DB per kind. A kind that CreateDB has no DB for is never stored, so each GetDB
    /// for it builds nothing and warns again.
    /// </summary>
    private static Dictionary<ENUM_GameResourceType, IResourceDB> m_DBs = new Dictionary<ENUM_GameResourceType, IResourceDB>();
    /// <summary>
    /// One loader serves every download, including the parallel runs of
    /// DownloadNewResourceWithMultiCoroutine.
    /// </summary>
    private static AssetBundleLoader m_Loader = new AssetBundleLoader();
    /// <summary>
    /// Index into m_NewElements of the next element to hand out; it only grows until
    /// PrepareDownloadNewResource or Init sets it back to 0.
    /// </summary>
    private static int m_NextNewElement;

    /// <summary>
    /// Elements whose server version is newer than the one this device holds.
    /// </summary>
    public static List<IAssetElement> m_NewElements = new List<IAssetElement>();

    public static void Init()
    {
        // DBs made after this read C_ResourceControl.NowResourceType anew, while kept ones would
        // stay in the mode they were built in; no bundles are released here.
        m_DBs.Clear();
        m_NewElements.Clear();
        m_NextNewElement = 0;
    }

    public static void InitResourceDB()
    {
        // Builds every DB now instead of on first use, so each InitDB runs here. Null is skipped
        // because CreateDB has no DB for it and GetDB would only log a warning.
        foreach (ENUM_GameResourceType emType in System.Enum.GetValues(typeof(ENUM_GameResourceType)))
        {
            if (emType != ENUM_GameResourceType.Null)
            {
                GetDB(emType);
            }
        }
    }

    public static void InitResourceDB_ForUnitTest(ENUM_GameResourceType emType)
    {
        GetDB(emType);
    }

    private static IResourceDB CreateDB(ENUM_GameResourceType emType)
    {
        switch (emType)
        {
            case ENUM_GameResourceType.DBF: return new DBFTextAssetDB();
            case ENUM_GameResourceType.Effect: return new EffectElementDB();
            case ENUM_GameResourceType.Monster: return new MobAvatarDB();
            case ENUM_GameResourceType.Language: return new LanguageTextDB();
            case ENUM_GameResourceType.Pet: return new PetAvatarDB();
            case ENUM_GameResourceType.NGUI: return new NGUIElemtDB();
            case ENUM_GameResourceType.Sound: return new SoundClipDB();
            case ENUM_GameResourceType.Player: return new PlayerAvatarDB();
            case ENUM_GameResourceType.Scene: return new SceneDataDB();
        }
        return null;
    }

    private static IResourceDB GetDB(ENUM_GameResourceType emType)
    {
        IResourceDB pDB;
        if (m_DBs.TryGetValue(emType, out pDB))
        {
            return pDB;
        }
        pDB = CreateDB(emType);
        if (pDB == null)
        {
            Debug.LogWarning("ResourceMgr:no resource DB for [" + emType + "]");
            return null;
        }
        // Stored before InitDB runs, so a GetDB for the same kind reached from inside InitDB finds
        // this DB rather than building a second.
        m_DBs.Add(emType, pDB);
        pDB.InitDB(C_ResourceControl.NowResourceType);
        return pDB;
    }

    /// <summary>
    /// Gives null when the kind has no DB or when the DB's element is not a T, since as yields null
    /// on a type mismatch.
    /// </summary>
    public static T GetResource<T>(ENUM_GameResourceType emType, ResourceQuery Query) where T : IAssetElement
    {
        IResourceDB pDB = GetDB(emType);
        if (pDB == null)
        {
            return null;
        }
        return pDB.GetResource(Query) as T;
    }

    public static int GetPreLoadAssetSize(ENUM_GameResourceType emType)
    {
        IResourceDB pDB = GetDB(emType);
        // A kind with no DB counts as 0.
        return pDB == null ? 0 : pDB.GetPreLoadAssetSize();
    }

    /// <summary>
    /// Downloads every bundle-backed element of the kind; packaged elements load when first used.
    /// </summary>
    public static IEnumerator PreLoadResource(ENUM_GameResourceType emType)
    {
        // Each download runs to the end before the next starts. AddResourceValue is called once
        // per listed element whether it was already loaded, freshly downloaded or failed, since
        // DownloadElement ends quietly on failure.
        IResourceDB pDB = GetDB(emType);
        if (pDB == null)
        {
            yield break;
        }
        List<IAssetElement> pList = new List<IAssetElement>();
        pDB.GetPreLoadAsset(pList);
        foreach (IAssetElement pElement in pList)
        {
            if (!pElement.IsLoaded())
            {
                yield return Project1App.instance.StartCoroutine(DownloadElement(pElement));
            }
            UI_IOnLoading.Instance.AddResourceValue(pElement.GetName());
        }
    }

    public static void PrepareDownloadNewResource()
    {
        // Rebuilds the queue from scratch and rewinds the cursor. Only DBs already in m_DBs add to
        // it, so InitResourceDB (or the matching GetDB calls) has to come first for a full list.
        m_NewElements.Clear();
        m_NextNewElement = 0;
        foreach (IResourceDB pDB in m_DBs.Values)
        {
            pDB.GetNeedReDownLoadAsset(m_NewElements);
        }
    }

    /// <summary>
    /// Several of these run at once; each takes the next element not yet taken.
    /// </summary>
    public static IEnumerator DownloadNewResourceWithMultiCoroutine()
    {
        // Coroutines take turns on one thread, and m_NextNewElement is read and advanced in one
        // step with no yield between, so no element goes to two runners. With 5 queued and 2
        // runners, the first takes 0 and the second takes 1. Whichever finishes first takes 2, and
        // both stop once the index reaches 5.
        while (m_NextNewElement < m_NewElements.Count)
        {
            IAssetElement pElement = m_NewElements[m_NextNewElement++];
            yield return Project1App.instance.StartCoroutine(DownloadElement(pElement));
            UI_IOnLoading.Instance.AddResourceValue(pElement.GetName());
        }
    }

    private static IEnumerator DownloadElement(IAssetElement pElement)
    {
        string URL = pElement.GetAssetPath();
        // No path means nothing to fetch; the element keeps its stored version and its download
        // flag.
        if (URL == null || URL.Length == 0)
        {
            yield break;
        }
        DownLoadData pLoadData = new DownLoadData();
        yield return Project1App.instance.StartCoroutine(m_Loader.DoDownLoad_UnityCache(pElement.GetName(), URL, pElement.GetAssetVersionInt(), pLoadData));
        // A failed download leaves the stored version and the need-download flag unchanged.
        if (!pLoadData.bSuccess)
        {
            yield break;
        }
        HandOver(pElement, pLoadData.www);
        // The version now held on this device, read back by IAssetElement.CheckReloadFromServer.
        PlayerPrefs.SetInt(URL, pElement.GetAssetVersionInt());
        // Cleared last, after the data is handed over and the version is saved.
        pElement.SetNeedDownLoadFromServer(false);
    }

    private static void HandOver(IAssetElement pElement, WWW www)
    {
        string Name = pElement.GetName();
        // The first matching type picks the loader, so an element that is both an IMobAvatar and
        // an IAvatarElement goes to IMobAvatar's. An element of none of these types is only
        // logged, yet DownloadElement still saves its version.
        if (pElement is IDBFTextAsset) IDBFTextAsset.AddDataToAssetBundleLoader(Name, www);
        else if (pElement is ILanguageText) ILanguageText.AddDataToAssetBundleLoader(Name, www);
        else if (pElement is IEffectElement) IEffectElement.AddDataToAssetBundleLoader(Name, www);
        else if (pElement is IMobAvatar) IMobAvatar.AddDataToAssetBundleLoader(Name, www);
        else if (pElement is IPetAvatar) IPetAvatar.AddDataToAssetBundleLoader(Name, www);
        else if (pElement is INGUIElemt) INGUIElemt.AddDataToAssetBundleLoader(Name, www);
        else if (pElement is ISoundClip) ISoundClip.AddDataToAssetBundleLoader(Name, www);
        else if (pElement is IAvatarElement) IAvatarElement.AddDataToAssetBundleLoader(Name, www);
        else if (pElement is ISceneData) ISceneData.AddDataToAssetBundleLoader(Name, www);
        else Debug.LogWarning("ResourceMgr:no loader for [" + Name + "]");
    }

    public static void ReleaseAssetBundle(ENUM_GameResourceType emType)
    {
        IResourceDB pDB;
        // A kind whose DB was never made is skipped rather than created just to be released.
        if (m_DBs.TryGetValue(emType, out pDB))
        {
            pDB.ReleaseAssetBundle();
        }
    }

    public static void ReleaseAssetBundleAll()
    {
        // The DBs stay registered, so later lookups reach the same DB objects.
        foreach (IResourceDB pDB in m_DBs.Values)
        {
            pDB.ReleaseAssetBundle();
        }
    }
}
