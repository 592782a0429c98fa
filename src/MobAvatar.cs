/*
 * Defines monster models as GameObject-backed TDataAsset entries, with a single AssetBundle
 * variant.
 */
using UnityEngine;

public abstract class IMobAvatar : TDataAsset<GameResourceType_Monster, GameObject>
{
    protected IMobAvatar(){}
    public override string GetGameResourceName()
    {
        return "monster";
    }
}

public class MobAvatar_AssetBundle : IMobAvatar
{
    public MobAvatar_AssetBundle()
    {
        m_emAssetLocation = ENUM_AssetLocation.AssetBundle;
        m_DebugClassName = "MobAvatar_AssetBundle";
    }

}
