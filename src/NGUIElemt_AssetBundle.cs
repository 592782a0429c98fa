/*
 * Marks an NGUI element as loaded from an AssetBundle.
 */
using UnityEngine;




public class NGUIElemt_AssetBundle : INGUIElemt
{
	public NGUIElemt_AssetBundle ()
	{
		m_emAssetLocation = ENUM_AssetLocation.AssetBundle;
		m_DebugClassName = "NGUIElemt_AssetBundle";
	}
};
