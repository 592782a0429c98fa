/*
 * Looks up a DBF table by name through ResourceMgr and, when it is loaded, returns a new TextAsset
 * copy of it. Null comes back for an empty name, a missing or unloaded entry, or a copy that
 * cannot be made.
 */
using UnityEngine;


///////////////////////////////////////////////////////////////////////////////////////////////////////
//DBF
///////////////////////////////////////////////////////////////////////////////////////////////////////
public static class DBFGenerator
{
    public static TextAsset GetTextAsset(string DBFName)
    {
        if (DBFName == null || DBFName.Length == 0)
        {
            return null;
        }

        IDBFTextAsset pDBF = ResourceMgr.GetResource<IDBFTextAsset>(ENUM_GameResourceType.DBF , new ResourceQuery(DBFName));
        if (pDBF == null || pDBF.IsLoaded() == false)
        {
            Debug.LogError("無法載入遊戲資料庫[" + DBFName + "]");
            return null;
        }

        //資源還沒下載下來
        if (pDBF.IsLoaded() == false)
        {
            return null;
        }

        // CreateGameObjectFromAssetAndRelease instantiates a copy and then releases the held
        // asset, so a later call for the same name relies on IsLoaded fetching it again.
        TextAsset pTextAsset = pDBF.CreateGameObjectFromAssetAndRelease() as TextAsset;
        if (pTextAsset == null)
        {
            Debug.LogWarning("資料庫中[" + DBFName + "]料件,無法產生TextAsset");
            return null;
        }

        return pTextAsset;
    }
}
