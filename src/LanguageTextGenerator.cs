/*
 * Returns a new TextAsset copy of a named language file from ResourceMgr. It returns null when the
 * name is empty, or when the entry is missing, not yet loaded, or cannot be copied.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////////////////////////////
//LanguageText
///////////////////////////////////////////////////////////////////////////////////////////////////////
public static class LanguageTextGenerator
{
    public static TextAsset GetText(string Name)
    {
        if (Name == null || Name.Length == 0)
        {
            return null;
        }

        //檢查有沒有此元件
        ILanguageText pLanguageText = ResourceMgr.GetResource<ILanguageText>(ENUM_GameResourceType.Language, new ResourceQuery(Name));
        if (pLanguageText == null)
        {
            Debug.LogWarning("資料庫中沒有[" + Name + "]料件");
            return null;
        }

        //資源還沒下載下來
        if (pLanguageText.IsLoaded() == false)
        {
            return null;
        }

        // The held asset is released after copying, so each later call depends on IsLoaded
        // fetching it again.
        TextAsset pTextAsset = pLanguageText.CreateGameObjectFromAssetAndRelease() as TextAsset;
        if (pTextAsset == null)
        {
            Debug.LogWarning("資料庫中[" + Name + "]料件,無法產生TextAsset");
            return null;
        }

        return pTextAsset;
    }
}
