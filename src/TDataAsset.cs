/*
 * Wraps one loadable Unity asset of type T and bases loading, naming and release on where it
 * lives: local Resources or an AssetBundle. IsLoaded loads lazily and keeps the asset.
 * CreateGameObjectFromAssetAndRelease hands out an instantiated copy and then drops the kept
 * asset. Release clears it, and for bundle assets also tells the shared bundle loader. The loader
 * and the resource root are static, so each closed generic type shares one of each.
 */
using UnityEngine;

//真正的使用資源
public class TDataAsset<D, T> : IAssetElement
    where D : IGameResourceType
    where T : UnityEngine.Object //類型是遊戲物件或TextAsset
{
    //要求正確性,不可以暴露此資源給外部,要透過GetGameObjectAsset這個方法取得
    protected T m_GameObjectAsset; //實際的資源

    //各種資源共用的物件
    static protected AssetBundleLoader m_AssetBundleLoader = new AssetBundleLoader();
    /// <summary>
    /// Static in a generic class, so each TDataAsset&lt;D, T&gt; combination has its own value, as
    /// the loader above does. When it is empty, Resource_SetName uses the bare name as the path.
    /// </summary>
    static protected string m_ResourceRoot = string.Empty;

    protected string m_DebugClassName = "TDataAsset<T>";

    public override bool IsLoaded()
    {
        // Any location other than Resource or AssetBundle is logged and treated as not loaded.
        switch (m_emAssetLocation)
        {
            case ENUM_AssetLocation.Resource:
                return Resource_IsLoaded();
            case ENUM_AssetLocation.AssetBundle:
                 return AssetBundle_IsLoaded();
            default:
                Debug.LogWarning(m_DebugClassName + ".IsLoaded:沒有針對[" + m_emAssetLocation + "]設計");
                break;
        }
        return false;
    }
    //釋放出來的記憶體
    public override void Release()
    {
        switch (m_emAssetLocation)
        {
            case ENUM_AssetLocation.Resource:
                Resource_Release();
                break;
            case ENUM_AssetLocation.AssetBundle:
                 AssetBundle_Release();
                 break;
            default:
                Debug.LogWarning(m_DebugClassName + ".IsLoaded:沒有針對[" + m_emAssetLocation + "]設計");
                break;
        }
    }

    public T GetGameObjectAsset()
    {
        return m_GameObjectAsset;
    }

    public override Object CreateGameObjectFromAssetAndRelease()
    {
        if (m_GameObjectAsset == null)
        {
            Debug.LogWarning(m_DebugClassName + ".CreateGameObjectAssetAndRelease:資源還沒有取得");
            return null;
        }
        else
        {
            // The copy is made before Release, because Release drops the reference being copied.
            Object obj = UnityEngine.Object.Instantiate(m_GameObjectAsset);

            //產生之後，直接釋放
            Release();
            return obj;
        }
    }
 
    public override void SetName(string Name) 
    {
        switch (m_emAssetLocation)
        {
            case ENUM_AssetLocation.Resource:
                Resource_SetName(Name);
                break;
            case ENUM_AssetLocation.AssetBundle:
                AssetBundle_SetName(Name);
                break;
            default:
                Debug.LogWarning(m_DebugClassName + ".SetName:設定Name[" + Name  + "]沒有針對[" + m_emAssetLocation + "]設計");
                 break;
        }
    }
   
    protected void Resource_SetName(string Name)
    {
        m_Name = Name;
        m_GameObjectAssetPath = m_ResourceRoot + Name;
    }

    protected bool Resource_IsLoaded()
    {
         if (m_GameObjectAsset != null)
         {
             return true;
         }
         else
         {
             // A failed load leaves the field null, so the next call tries Resources.Load again.
             m_GameObjectAsset = Resources.Load(m_GameObjectAssetPath) as T;
             if (m_GameObjectAsset == null)
             {
                 Debug.LogWarning(m_DebugClassName + "指定的料件不存在:" + m_GameObjectAssetPath);
                 return false;
             }
             else
             {
                 return true;
             }
         }
    }
    protected void Resource_Release()
    {
        m_GameObjectAsset = null;
    }

    /// <summary>
    /// Hands a finished download to the loader shared by this closed generic type, where
    /// AssetBundle_IsLoaded later picks it up.
    /// </summary>
    static public void AddDataToAssetBundleLoader(string name, WWW www)
    {
        m_AssetBundleLoader.AddNewData_ForDownLoadSuccess(name, www);
    }

    protected void AssetBundle_SetName(string Name)
    {
        m_Name = Name;
        GetAssetBundleInfo_FromResourcePath(Name, m_DebugClassName);
    }

    protected bool AssetBundle_IsLoaded()
    {
        if (CheckAssetPath(m_DebugClassName) == false)
        {
            return false;
        }

        if (m_GameObjectAsset == null)
        {
            // Once the loader returns the asset it is kept, so the loader is asked only until it
            // first succeeds or until Release clears the field.
            m_GameObjectAsset = m_AssetBundleLoader.GetDownLoadT_ByIAssetElement<T>(this);
        }

        if (m_GameObjectAsset != null)
        {
            return true;
        }
        return false;
    }

    protected void AssetBundle_Release()
    {
        m_GameObjectAsset = null;
        // Besides dropping the local reference, the loader is told by name to release its copy.
        m_AssetBundleLoader.ReleaseAsset(GetName());
    }
}
