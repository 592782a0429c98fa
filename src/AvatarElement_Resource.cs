/*
 * A player avatar element loaded from Resources, which maps each avatar part to its own subfolder
 * under the player root.
 */
using UnityEngine;


public class AvatarElement_Resource : IAvatarElement
{
	public AvatarElement_Resource ()
	{
		m_emAssetLocation = ENUM_AssetLocation.Resource;
		m_DebugClassName = "PlayerAvatar_Resource";
		// The root is a static of the closed generic base, so building any instance sets it for
		// every player element.
		TDataAsset<GameResourceType_Player, UnityEngine.GameObject>.m_ResourceRoot = "Assetbundles/Player/";
	}

	// 設定此資料的相關 Type跟 Name
	public override void SetData (AvatarType Type, string Name)
	{
		base.SetData (Type, Name);

		// Name is appended to the part folder, e.g. Head with "h01" gives
		// "Assetbundles/Player/1_head/h01"; an unlisted type keeps the previous path.
		switch (Type)
		{
		case AvatarType.Root:
			m_GameObjectAssetPath = "Assetbundles/Player/0_avatar/" + Name;
			break;
		case AvatarType.Head:
			m_GameObjectAssetPath = "Assetbundles/Player/1_head/" + Name;
			break;
		case AvatarType.Body:
			m_GameObjectAssetPath = "Assetbundles/Player/2_body/" + Name;
			break;
		case AvatarType.Weapon:
			m_GameObjectAssetPath = "Assetbundles/Player/3_weapon/" + Name;
			break;
		default:
			Debug.LogWarning ("捏定的Avatar型別[" + Type + "]沒有設定對應的Resource目錄");
			break;
		}
	}
}
