/*
 * Defines effect prefabs as GameObject-backed TDataAsset entries, loaded either from an
 * AssetBundle or from local Resources.
 */
using UnityEngine;

public abstract class IEffectElement : TDataAsset<GameResourceType_Effect, GameObject>
{
    protected IEffectElement(){}

    public override string GetGameResourceName()
    {
        return "effect";
    }
}

public class EffectElement_AssertBundle : IEffectElement
{
    public EffectElement_AssertBundle()
    {
        m_emAssetLocation = ENUM_AssetLocation.AssetBundle;
        m_DebugClassName = "EffectElement_AssertBundle";
    }

}

public class EffectElement_Resource : IEffectElement
{
    public EffectElement_Resource()
    {
        m_emAssetLocation = ENUM_AssetLocation.Resource;
        m_DebugClassName = "EffectElement_Resource";
    }

    //設定資源名稱
    public override void SetName(string Name)
    {
        m_Name = Name;

        // The folder is the name up to its last underscore: "fire_hit_01" loads
        // "Assetbundles/Effect/fire_hit/fire_hit_01". For a name without an underscore,
        // LastIndexOf returns -1 and Substring throws.
        int LastLine = Name.LastIndexOf('_');
        string PathName = string.Format("Effect/{0}/{1}", Name.Substring(0, LastLine), Name);

        m_GameObjectAssetPath = "Assetbundles/" + PathName; 
    }
}
