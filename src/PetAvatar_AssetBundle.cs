/*
 * Marks a pet avatar element as loaded from an AssetBundle.
 */
using UnityEngine;




public class PetAvatar_AssetBundle : IPetAvatar
{
	public PetAvatar_AssetBundle ()
	{
		m_emAssetLocation = ENUM_AssetLocation.AssetBundle;
		m_DebugClassName = "PetAvatar_AssetBundle";
	}
};
