/*
 * Registers game scenes as loadable assets and tracks their loading. Each scene is an ISceneData
 * in one of two forms. The Resource form is ready at once, while the AssetBundle form reports
 * loaded state and progress from the bundle loader. SceneDataDB.InitDB fills the table with fixed
 * scenes plus the dungeon maps. SceneDataGenerator queues requested scenes and, on each update
 * call, reports progress to their callbacks until they finish.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void SceneDataLoadCallback(string SceneName, bool IsFinishLoading, float fProgress, object parameters);
/// <summary>
/// A ScriptableObject that stores a string array as an asset.
/// </summary>
public  class StringHolder : ScriptableObject
{
    public string[] content;
}
public class GameResourceType_Scene : IGameResourceType
{
    public ENUM_GameResourceType emType = ENUM_GameResourceType.Scene;
}
public abstract class ISceneData : TDataAsset<GameResourceType_Scene, GameObject>
{
    public override string GetGameResourceName()
    {
        return "scenes";
    }
    #region 需由開始一路實做的狀態
    /// <summary>
    /// 是否已載入或轉換完成
    /// </summary>
    public abstract bool IsLoaded();
    /// <summary>
    /// 回傳載入進度的狀態
    /// </summary>
    public abstract float GetProgress();
    #endregion
}
public class SceneData_AssetBundle : ISceneData
{
    public SceneData_AssetBundle()
    {
        m_emAssetLocation = ENUM_AssetLocation.AssetBundle;
        m_DebugClassName = "SceneData_AssetBundle";
    }

    public override void SetName(string Name)
    {
        // Only the bundle path lookup gets the lowercased name. m_Name keeps the caller's casing,
        // and GetProgress uses it to find the download.
        m_Name = Name;
        //AssetBundle模式需要初始化m_AssetBundlePath
        GetAssetBundleInfo_FromResourcePath(Name.ToLower(), m_DebugClassName, 1);
    }
    public override bool IsLoaded()
    {
        if (!CheckAssetPath(m_DebugClassName))
        {
            return false;
        }
        return m_AssetBundleLoader.GetDownLoadScene_ByIAssetElement(this);
    }
    public override float GetProgress()
    {
        // Progress comes from the loader's WWW request for this scene, or 0 when no request exists
        // yet.
        WWW pWWW = m_AssetBundleLoader.GetWWW(m_Name);
        if (pWWW != null)
        {
            return pWWW.progress;
        }
        else
        {
            return 0;
        }
    }
}
public class SceneData_Resource : ISceneData
{
    public SceneData_Resource()
    {
        m_emAssetLocation = ENUM_AssetLocation.Resource;
        m_DebugClassName = "SceneData_Resource";
        m_ResourceRoot = "";
    }

    public override void SetName(string Name)
    {
        m_Name = Name;
        
        // The scene name itself serves as the asset path, under an empty resource root.
        m_GameObjectAssetPath = Name;
    }
    public override bool IsLoaded()
    {
        // Scenes kept as resources need no download, so they always report loaded and full
        // progress.
        return true;
    }
    public override float GetProgress()
    {
        return 1.0f;
    }
}
public class SceneDataDB : TResourceDB<ISceneData>
{
    //正式模式是否為網路上下載
    bool m_bInResource = false;
    int m_ResourcePackTime = 0;
    public override bool InitDB(ENUM_ResourceType RType)
    {
        if (!base.InitDB(RType))
        {
            return false;
        }

        // This reads the packing info of the Scene resource group, and that
        // sets where the opening, story and dungeon scenes load from.
        PackingInfoMgr.GetNowPackingInfo(ENUM_GameResourceType.Scene, ref m_bInResource, ref m_ResourcePackTime);

        //////////////////////////////////////////////////////////////////////////
        //    Scene
        AddResource(ENUM_ResourceType.Developer, "Start");
        // These fixed scenes are registered with the Developer type whatever RType is, while the
        // opening, story and dungeon maps use RType.
        AddResource(ENUM_ResourceType.Developer, "Loading");
        AddResource(ENUM_ResourceType.Developer, "Login");
        AddResource(ENUM_ResourceType.Developer, "SelectRole");
        AddResource(ENUM_ResourceType.Developer, "Lobby");
        AddResource(ENUM_ResourceType.Developer, "Dungeon");
        //活動開啟後使用
        AddResource(ENUM_ResourceType.Developer, "PetPVP");


        AddResource(RType, "opening");
        AddResource(RType, "story");

        // Dungeons are read in stored order, and a null entry is skipped without ending the walk.
        int iTotalDungeon = GameDataDB.DungeonDB.GetDataSize();
        GameDataDB.DungeonDB.ResetByOrder();
        for (int i = 0; i < iTotalDungeon; i++)
        {
            S_Dungeon_Tmp Tmp = GameDataDB.DungeonDB.GetDataByOrder();
            if (Tmp != null)
            {
                AddResource(RType, Tmp.MapName);
            }

        }
        return true;
    }

    //用來加入資源的
    void AddResource(ENUM_ResourceType RType, string SceneName)
    {
        if (SceneName == null
            || SceneName.Length == 0
            )
        {
            return;
        }
        // A name already present keeps its first element. Dungeons sharing a map, or a map named
        // like a fixed scene, are therefore added once.
        if (m_DB.ContainsKey(SceneName))
        {
            return;
        }

        ISceneData pData = CreateResource<ISceneData, SceneData_Resource, SceneData_AssetBundle>(RType, m_bInResource, m_ResourcePackTime, SceneName);
        if (pData != null)
        {
            m_DB.Add(SceneName, pData);
        }
        else
        {
            UnityEngine.Debug.LogWarning("SceneDataDB:無法將[" + SceneName + "]加入資源庫"); ;
        }
    }

    /// <summary>
    /// Bundle-loaded scenes are released but stay registered.
    /// </summary>
    public override void ReleaseAssetBundle()
    {
        //是檢查玩家目前是否出於AssetBundle的模式，如果是就需要把已下載的
        //部件全部釋放掉再重新下載
        foreach (IAssetElement pElement in m_DB.Values)
        {
            if (pElement.GetAssetLocation() == ENUM_AssetLocation.AssetBundle)
            {
                pElement.Release();
            }
        }
    }
}
public class OnLoadingSceneData
{
    public ISceneData SceneData;
    public SceneDataLoadCallback pCallBack;
    public bool IsDown;
}
public static class SceneDataGenerator
{
    /// <summary>
    /// Pending requests are keyed by scene name. m_CanRemoveScene gathers finished names during
    /// update, because entries can't be removed while the dictionary is being enumerated.
    /// </summary>
    static Dictionary<string, OnLoadingSceneData> m_OnLoadingScene = new Dictionary<string, OnLoadingSceneData>();
    static List<string> m_CanRemoveScene = new List<string>();
    public static void DownLoadScene(string SceneName, SceneDataLoadCallback callback)
    {
        // An unknown scene logs a warning, and the callback is never called.
        ISceneData pData = ResourceMgr.GetResource<ISceneData>(ENUM_GameResourceType.Scene, new ResourceQuery(SceneName));
        if (pData == null)
        {
            UnityEngine.Debug.LogWarning("要載入的場景不存在:" + SceneName);
            return;
        }

        // An already loaded scene completes at once through the callback and is never queued.
        if (pData.IsLoaded())
        {
            UnityEngine.Debug.Log("DownLoadScene:下載Scene[" + SceneName + "]完成");
            callback(SceneName, true, 1f, null);
            return;
        }

        UnityEngine.Debug.Log("加入一筆OnLoading資料:" + SceneName);
        OnLoadingSceneData pNew = new OnLoadingSceneData();
        pNew.SceneData = pData;
        pNew.pCallBack = callback;
        pNew.IsDown = false;
        // Dictionary.Add throws on a duplicate key, so a scene that is still pending can't be
        // requested again.
        m_OnLoadingScene.Add(SceneName, pNew);
    }
    /// <summary>
    /// Must be called repeatedly. Each call reports progress for every pending scene, or completion
    /// with progress 1 once IsLoaded turns true; that entry is then removed at the end of the call.
    /// </summary>
    public static void update()
    {
        m_CanRemoveScene.Clear();
        foreach (var pPair in m_OnLoadingScene)
        {
            OnLoadingSceneData sinPair = pPair.Value;
            //已經下載好的移除
            if (sinPair.IsDown == true)
            {
                m_CanRemoveScene.Add(pPair.Key);
                continue;
            }

            if (sinPair.SceneData.IsLoaded() == true)
            {
                UnityEngine.Debug.Log("Update:下載Scene[" + sinPair.SceneData.GetName() + "]完成");
                sinPair.IsDown = true;
                sinPair.pCallBack(sinPair.SceneData.GetName(), true, 1f, null);
                m_CanRemoveScene.Add(pPair.Key);

                continue;
            }
            float fProgress = sinPair.SceneData.GetProgress();
            sinPair.pCallBack(sinPair.SceneData.GetName(), false, fProgress, null);
            
        }

        foreach(string RemoveName in m_CanRemoveScene)
        {
            m_OnLoadingScene.Remove(RemoveName);
        }
    }
}
