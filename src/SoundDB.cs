/*
 * Declares the sound asset element types. ISoundClip loads an AudioClip under the sound resource
 * group, with a Resource form rooted at Assetbundles/Sound/ and an AssetBundle form.
 */
using UnityEngine;

public class GameResourceType_Sound : IGameResourceType
{
    public ENUM_GameResourceType emType = ENUM_GameResourceType.Sound;
}
public abstract class ISoundClip : TDataAsset<GameResourceType_Sound, AudioClip>
{
    public override string GetGameResourceName()
    {
        return "sound";
    }
    /// <summary>
    /// An AudioClip is used as loaded rather than instantiated, so the asset itself is returned.
    /// </summary>
    public override UnityEngine.Object CreateGameObjectFromAssetAndRelease()
    {
        return GetGameObjectAsset();
    }
}
public class SoundClip_AssetBundle : ISoundClip
{
    public SoundClip_AssetBundle()
    {
        m_emAssetLocation = ENUM_AssetLocation.AssetBundle;
        m_DebugClassName = "SoundClip_AssetBundle";
    }
}
public class SoundClip_Resource : ISoundClip
{
    public SoundClip_Resource()
    {
        m_emAssetLocation = ENUM_AssetLocation.Resource;
        m_DebugClassName = "SoundClip_Resource";
        m_ResourceRoot = "Assetbundles/Sound/";
    }
}
