/*
 * Marks a player avatar element as loaded from an AssetBundle.
 */
using UnityEngine;




public class AvatarElement_AssetBundle : IAvatarElement
{
	public AvatarElement_AssetBundle ()
	{
		m_emAssetLocation = ENUM_AssetLocation.AssetBundle;
		m_DebugClassName = "PlayerAvatar_AssetBundle";
	}
};
