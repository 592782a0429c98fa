/*
 * Builds the DBF resource registry. After the base init it reads the current DBF packing info and
 * adds one entry for each named file in GameDataDB.DBInfos. CreateResource makes each entry as a
 * Resource or an AssetBundle variant. ReleaseAssetBundle later frees only the AssetBundle-backed
 * entries.
 */
using UnityEngine;

public class DBFTextAssetDB : TResourceDB<IDBFTextAsset>
{
    /// <summary>
    /// Both fields are filled by GetNowPackingInfo in InitDB and then passed to CreateResource for
    /// every entry, so they must be read before the loop.
    /// </summary>
    private bool m_bInResource;
    private int  m_ResourcePackTime;

    public DBFTextAssetDB()
    {
    }

    public override bool InitDB(ENUM_ResourceType RType)
    {
        if (!base.InitDB(RType))
        {
            return false;
        }

        //讀取Resource的打包時間
        PackingInfoMgr.GetNowPackingInfo(ENUM_GameResourceType.DBF, ref m_bInResource, ref m_ResourcePackTime);

        foreach (S_GameDBInfo pInfo in GameDataDB.DBInfos)
        {
            string NewKey = pInfo.FileName;
            if (NewKey == null || NewKey.Length == 0)
            {
                continue;
            }

            IDBFTextAsset pNew = CreateResource<IDBFTextAsset, DBFTextAsset_Resource, DBFTextAsset_AssetBundle>(RType, m_bInResource, m_ResourcePackTime, pInfo.FileName);
            if (pNew != null)
            {
                //DBF不需要從網路上下載
                if (pNew is DBFTextAsset_AssetBundle)
                {
                    pNew.SetNeedDownLoadFromServer(false);
                }

                // Keys keep the file name's original case; the effect registry, by contrast,
                // lowercases its keys.
                m_DB.Add(NewKey, pNew);
            }
            else
            {
                Debug.LogWarning("DBFTextAssetDB:無法將[" + NewKey + "]加入資源庫");
            }
        }
        return true;
    }

    public override void ReleaseAssetBundle()
    {
        foreach (IAssetElement pAsset in m_DB.Values)
        {
            // Resource-backed entries are left alone; only entries whose location is AssetBundle
            // are released.
            if (pAsset.GetAssetLocation() == ENUM_AssetLocation.AssetBundle)
            {
                pAsset.Release();
            }
        }
    }
}
