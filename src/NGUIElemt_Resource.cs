/*
 * NGUI element read from Resources; building one sets the shared NGUI resource root.
 */
using UnityEngine;




public class NGUIElemt_Resource : INGUIElemt
{
	public NGUIElemt_Resource ()
	{
		m_emAssetLocation = ENUM_AssetLocation.Resource;
		m_DebugClassName = "NGUIElemt_Resource";
		TDataAsset<GameResourceType_NGUI, UnityEngine.GameObject>.m_ResourceRoot = "Assetbundles/NGUI/";
	}

	/// <summary>
	/// "Guide01" gives "Assetbundles/NGUI/UserGuideUI/Guide01"; the root is already set because
	/// this instance's constructor ran.
	/// </summary>
	public void SetUserGuideUI (string UserGuideUIName)
	{
		m_Name = UserGuideUIName;
		m_GameObjectAssetPath = TDataAsset<GameResourceType_NGUI, UnityEngine.GameObject>.m_ResourceRoot + "UserGuideUI/" + UserGuideUIName;
	}
}
