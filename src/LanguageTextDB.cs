/*
 * Builds the language file registry with two fixed entries, each created as a Resource or
 * AssetBundle variant according to the language packing info. AssetBundle variants are marked as
 * not needing a server download, and ReleaseAssetBundle frees only those variants.
 */
using UnityEngine;

public class LanguageTextDB : TResourceDB<ILanguageText>
{
    private bool m_bInResource;
    private int m_ResourcePackTime;

    public LanguageTextDB()
    {
    }

    public override bool InitDB(ENUM_ResourceType RType)
    {
        if (!base.InitDB(RType))
        {
            return false;
        }

        // The packing info has to be read before AddResource runs, since AddResource passes these
        // fields to CreateResource.
        PackingInfoMgr.GetNowPackingInfo(ENUM_GameResourceType.Language, ref m_bInResource, ref m_ResourcePackTime);

        //加入預設語系，有可能會來源端選所沒有設定到的語系
        AddResource(RType, "Client_TC");
        AddResource(RType, "Client_EN");
        return true;
    }

    private void AddResource(ENUM_ResourceType RType, string LanguageName)
    {
        // The literal text "null" is rejected along with null and empty. An already registered
        // name is skipped, so repeated calls add nothing.
        if (LanguageName == null || LanguageName.Length == 0 || LanguageName == "null")
        {
            return;
        }

        if (m_DB.ContainsKey(LanguageName))
        {
            return;
        }

        ILanguageText pNew = CreateResource<ILanguageText, LanguageText_Resource, LanguageText_AssetBundle>(RType, m_bInResource, m_ResourcePackTime, LanguageName);
        if (pNew != null)
        {
            //語系檔不需要從網路上下載
            if (pNew is LanguageText_AssetBundle)
            {
                pNew.SetNeedDownLoadFromServer(false);
            }

            m_DB.Add(LanguageName, pNew);
        }
        else
        {
            Debug.LogWarning("LanguageTextDB:無法將[" + LanguageName + "]加入資源庫");
        }
    }

    public override void ReleaseAssetBundle()
    {
        foreach (IAssetElement pAsset in m_DB.Values)
        {
            if (pAsset.GetAssetLocation() == ENUM_AssetLocation.AssetBundle)
            {
                pAsset.Release();
            }
        }
    }
}
