/*
 * Defines DBF tables as TextAsset-backed TDataAsset entries in two variants, AssetBundle and local
 * Resources. The Resource variant builds its load path from the current operator type.
 */
using UnityEngine;

//代表DBF元件
public abstract class IDBFTextAsset : TDataAsset<GameResourceType_DBF, TextAsset> 
{
    protected IDBFTextAsset(){}
    public override string GetGameResourceName()
    {
        return "dbf";
    }
}

public class DBFTextAsset_AssetBundle : IDBFTextAsset
{
    public DBFTextAsset_AssetBundle()
    {
        m_emAssetLocation = ENUM_AssetLocation.AssetBundle;
        m_DebugClassName = "DBFTextAsset_AssetBundle";
    }
}

public class DBFTextAsset_Resource : IDBFTextAsset
{
    /// <summary>
    /// Set on the first SetName and then shared by every instance, so later changes to
    /// NowOperatorType do not change it.
    /// </summary>
    static string DBF_Path = string.Empty;
    public DBFTextAsset_Resource()
    {
        m_emAssetLocation = ENUM_AssetLocation.Resource;
        m_DebugClassName = "DBFTextAsset_Resource";
    }

    //設定資源名稱
    public override void SetName(string Name)
    {
        m_Name = Name;
        if (DBF_Path.Length == 0)
        {
            // For example, operator type "TEST" gives path "Assetbundles/DBF/<name>", and any
            // other type X gives "Assetbundles/DBF_X/<name>".
            if (C_ResourceControl.NowOperatorType == "My" || C_ResourceControl.NowOperatorType == "TEST")
            {
                DBF_Path = "DBF";
            }
            else
            {
                DBF_Path = "DBF_" + C_ResourceControl.NowOperatorType;
            }
        }
   
        m_GameObjectAssetPath = "Assetbundles/" + DBF_Path + "/" + m_Name;
    }
}
