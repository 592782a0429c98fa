/*
 * Monster avatar element read from Resources; building one sets the shared monster resource root.
 */
using UnityEngine;


public class MobAvatar_Resource : IMobAvatar
{
	public MobAvatar_Resource ()
	{
		m_emAssetLocation = ENUM_AssetLocation.Resource;
		m_DebugClassName = "MobAvatar_Resource";
		TDataAsset<GameResourceType_Monster, UnityEngine.GameObject>.m_ResourceRoot = "Assetbundles/Monster/";
	}
}
