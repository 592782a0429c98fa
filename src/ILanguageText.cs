/*
 * Defines language files as TextAsset-backed TDataAsset entries, stored either in an AssetBundle
 * or under Resources.
 */
using UnityEngine;

//代表語系檔元件
public abstract class ILanguageText : TDataAsset<GameResourceType_Language, TextAsset> 
{
    protected ILanguageText(){}
    public override string GetGameResourceName()
    {
        return "language";
    }
}

public class LanguageText_AssetBundle : ILanguageText
{
    public LanguageText_AssetBundle()
    {
        m_emAssetLocation = ENUM_AssetLocation.AssetBundle;
        m_DebugClassName = "LanguageText_AssetBundle";
    }
}

public class LanguageText_Resource : ILanguageText
{
    public LanguageText_Resource()
    {
        m_emAssetLocation = ENUM_AssetLocation.Resource;
        m_DebugClassName = "LanguageText_Resource";
        // m_ResourceRoot is static for each closed TDataAsset type, so this sets the root shared
        // by all language assets. Resource_SetName prepends it, giving for example
        // "Assetbundles/Language/Client_EN".
        m_ResourceRoot = "Assetbundles/Language/";
    }  
}
