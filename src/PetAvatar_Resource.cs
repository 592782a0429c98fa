/*
 * Pet avatar element read from Resources; building one sets the shared pet resource root.
 */
using UnityEngine;


public class PetAvatar_Resource : IPetAvatar
{
	public PetAvatar_Resource ()
	{
		m_emAssetLocation = ENUM_AssetLocation.Resource;
		m_DebugClassName = "PetAvatar_Resource";
		TDataAsset<GameResourceType_Pet, UnityEngine.GameObject>.m_ResourceRoot = "Assetbundles/Pet/";
	}
}
