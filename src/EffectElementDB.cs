/*
 * Builds the effect resource registry from the magic-skill-effect table. Every effect resource
 * name that any row references is lowercased and added once, as a Resource or AssetBundle element
 * according to the effect packing info. Non-local entries whose name contains "ui_effect" are
 * offered for preloading, and AssetBundle entries can be released on demand.
 */
using UnityEngine;
using System.Collections.Generic;

//Effect資源庫
public class EffectElementDB : TResourceDB<IEffectElement>
{
    public EffectElementDB()
    {
    }

	public override bool InitDB(ENUM_ResourceType RType)
	{
        if (!base.InitDB(RType))
        {
            return false;
        }

        bool m_bInResource = false;
        int m_ResourcePackTime = 0;

        PackingInfoMgr.GetNowPackingInfo(ENUM_GameResourceType.Effect, ref m_bInResource, ref m_ResourcePackTime);

        List<string> AllEffectName = new List<string>();

        // ResetByOrder rewinds the cursor that GetDataByOrder advances, so the loop walks the rows
        // from the start. A null row ends the walk early, even if DBSize has not been reached.
        GameDataDB.MagicSkillEffectDB.ResetByOrder();
        int DBSize = GameDataDB.MagicSkillEffectDB.GetDataSize();
        for (int Count = 0; Count < DBSize; ++Count)
        {
            S_MagicSkillEffect_Tmp pTmp = GameDataDB.MagicSkillEffectDB.GetDataByOrder();
            if (pTmp == null)
            {
                break;
            }

            // The same list is reused for every row, so it is emptied before each fill to keep
            // names from earlier rows out.
            AllEffectName.Clear();
			pTmp.GetEffectResourceName(AllEffectName);
            foreach (string Name in AllEffectName)
            {
                if (Name.Length == 0) //代表不需要產生
                {
                    continue;
                }

                // Lowercasing makes names that differ only in case share one entry. For example,
                // "Fire_A" and "fire_a" both become key "fire_a", and the second one is skipped by
                // the ContainsKey check.
                string NewKey = Name.ToLower();
                if (m_DB.ContainsKey(NewKey))
                {
                    continue;
                }

                IEffectElement pNew = CreateResource<IEffectElement, EffectElement_Resource, EffectElement_AssertBundle>(RType, m_bInResource, m_ResourcePackTime, NewKey);
                if (pNew != null)
                {
                    m_DB.Add(NewKey, pNew);
                }
                else
                {
                    Debug.LogWarning("EffectElementDB:無法將[" + NewKey + "]加入資源庫");
                }
            }
        }

        return true;
	}

    //取得含有ui_effect的名稱
    public override void GetPreLoadAsset(List<IAssetElement> pList)
    {
        foreach (IAssetElement pAsset in m_DB.Values)
        {
            if(pAsset.GetAssetLocation() == ENUM_AssetLocation.Resource) //本機端的都不需要下載
            {
                continue;
            }
            if(pAsset.GetName().IndexOf("ui_effect") < 0)
            {
                continue;
            }

            pList.Add(pAsset);
        }
    }

    public override int GetPreLoadAssetSize()
    {
        // The size comes from running the same filter into a throwaway list, so it matches the
        // number of assets GetPreLoadAsset would add for the current registry.
        List<IAssetElement> pList = new List<IAssetElement>();
        GetPreLoadAsset(pList);
        return pList.Count;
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
