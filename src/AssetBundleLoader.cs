using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the finished bundle downloads of one resource kind by asset name and hands out their
/// main asset.
/// </summary>
public class AssetBundleLoader
{
    private Dictionary<string, WWW> m_Downloads = new Dictionary<string, WWW>();

    public void AddNewData_ForDownLoadSuccess(string Name, WWW www)
    {
        ReleaseAsset(Name);
        m_Downloads[Name] = www;
    }

    public WWW GetWWW(string Name)
    {
        WWW www;
        m_Downloads.TryGetValue(Name, out www);
        return www;
    }

    public T GetDownLoadT_ByIAssetElement<T>(IAssetElement pElement) where T : Object
    {
        WWW www = GetWWW(pElement.GetName());
        if (www == null || www.error != null || www.assetBundle == null)
        {
            return null;
        }
        return www.assetBundle.mainAsset as T;
    }

    /// <summary>
    /// A scene bundle only has to be downloaded; the scene itself is loaded by name.
    /// </summary>
    public bool GetDownLoadScene_ByIAssetElement(IAssetElement pElement)
    {
        WWW www = GetWWW(pElement.GetName());
        return www != null && www.isDone && www.error == null;
    }

    public void ReleaseAsset(string Name)
    {
        WWW www = GetWWW(Name);
        if (www == null)
        {
            return;
        }
        if (www.error == null && www.assetBundle != null)
        {
            www.assetBundle.Unload(false);
        }
        m_Downloads.Remove(Name);
    }

    /// <summary>
    /// Downloads through the cache, keyed by URL and version, and reports into pLoadData.
    /// </summary>
    public IEnumerator DoDownLoad_UnityCache(string Name, string URL, int Version, DownLoadData pLoadData)
    {
        WWW www = WWW.LoadFromCacheOrDownload(URL, Version);
        pLoadData.www = www;
        yield return www;

        if (www.error != null)
        {
            Debug.LogWarning("AssetBundleLoader:[" + Name + "] download from [" + URL + "] failed: " + www.error);
            pLoadData.bFaild = true;
            yield break;
        }
        pLoadData.theAssetBundle = www.assetBundle;
        pLoadData.bSuccess = true;
    }
}
