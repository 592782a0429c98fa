using System.Collections.Generic;
using GameFramework;
using UnityEngine;

/// <summary>
/// Starts loading what a screen or a dungeon is about to need; CheckPreLoadSuccess tells when all
/// of it has loaded (asking an element whether it is loaded loads a packaged one).
/// </summary>
public static class ResourcePreLoad
{
    private static List<IAssetElement> m_Pending = new List<IAssetElement>();

    /// <summary>
    /// The prefabs of every screen that belongs to the function.
    /// </summary>
    public static void PreloadUIFunction(ENUM_Function emFunction)
    {
        foreach (IChildGUI pGUI in Project1App.instance.guiManager.GetAllGUI())
        {
            NGUIChild pChild = pGUI as NGUIChild;
            if (pChild != null && pChild.GetFunction() == emFunction)
            {
                Add(ResourceMgr.GetResource<INGUIElemt>(ENUM_GameResourceType.NGUI, new ResourceQuery(pChild.UIPrefabName())));
            }
        }
    }

    /// <summary>
    /// The dungeon's map scene, the avatars of its deployed mobs, and the pets' avatars.
    /// </summary>
    public static void PreloadDungeonResource(int DungeonDBFID, List<S_PetData> PetDatas)
    {
        S_Dungeon_Tmp pDungeon = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeon == null)
        {
            Debug.LogWarning("ResourcePreLoad:no dungeon [" + DungeonDBFID + "]");
        }
        else
        {
            if (!string.IsNullOrEmpty(pDungeon.MapName))
            {
                Add(ResourceMgr.GetResource<ISceneData>(ENUM_GameResourceType.Scene, new ResourceQuery(pDungeon.MapName)));
            }
            foreach (int DeployID in pDungeon.MobDeployID)
            {
                S_DungeonDeploy_Tmp pDeploy = GameDataDB.DungeonDeployDB.GetData(DeployID);
                if (pDeploy == null)
                {
                    continue;
                }
                foreach (int MobDBFID in pDeploy.MobDBFID)
                {
                    S_Mob_Tmp pMob = GameDataDB.MobDB.GetData(MobDBFID);
                    if (pMob != null)
                    {
                        Add(ResourceMgr.GetResource<IMobAvatar>(ENUM_GameResourceType.Monster, new ResourceQuery(pMob.AvatarID)));
                    }
                }
            }
        }
        foreach (S_PetData pPetData in PetDatas)
        {
            S_Pet_Tmp pPet = GameDataDB.PetDB.GetData(pPetData.iPetID);
            if (pPet != null)
            {
                Add(ResourceMgr.GetResource<IPetAvatar>(ENUM_GameResourceType.Pet, new ResourceQuery(pPet.AvatarID)));
            }
        }
    }

    private static void Add(IAssetElement pElement)
    {
        if (pElement != null && !m_Pending.Contains(pElement))
        {
            m_Pending.Add(pElement);
        }
    }

    public static bool CheckPreLoadSuccess()
    {
        // ISceneData declares its own IsLoaded (a scene is loaded by the loading state, not from Resources).
        m_Pending.RemoveAll(pElement => pElement is ISceneData ? ((ISceneData)pElement).IsLoaded() : pElement.IsLoaded());
        return m_Pending.Count == 0;
    }
}
