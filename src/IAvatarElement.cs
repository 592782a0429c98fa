/*
 * Base for player avatar parts. It records the part type and name. On request it clones the loaded
 * prefab, returns the first skinned mesh renderer found in the clone and keeps that renderer's
 * bone names for GetBoneNames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;




public abstract class IAvatarElement : TDataAsset<GameResourceType_Player, UnityEngine.GameObject>
{
	protected AvatarType	m_Type;
	protected StringHolder	m_Boneholder;

	public override string GetGameResourceName ()
	{
		return "player";
	}

	public virtual void SetData (AvatarType Type, string Name)
	{
		m_Name = Name;
		m_Type = Type;
	}

	public AvatarType GetAvatarType ()
	{
		return m_Type;
	}

	// 要把Avatar部分額實體化
	public SkinnedMeshRenderer GetSkinnedMeshRenderer ()
	{
		// Each call below makes a new clone and replaces the stored bone names; it returns null
		// when no asset is held, cloning fails or the clone has no skinned mesh renderer.
		if (m_GameObjectAsset == null)
		{
			return null;
		}

		GameObject Obj = GameObject.Instantiate (m_GameObjectAsset) as GameObject;
		if (Obj == null)
		{
			Debug.LogWarning ("無法產生[" + m_GameObjectAssetPath + "]的GameObject實體");
			return null;
		}

		SkinnedMeshRenderer xSMR = Obj.GetComponentInChildren<SkinnedMeshRenderer> ();
		if (xSMR == null)
		{
			Debug.LogWarning ("無法取得SkinnedMeshRender:" + m_GameObjectAssetPath);
			return null;
		}

		List<string> boneStrings = new List<string>();
		foreach (Transform item in xSMR.bones)
		{
			boneStrings.Add (item.name);
		}

		m_Boneholder = ScriptableObject.CreateInstance<StringHolder>();
		m_Boneholder.content = boneStrings.ToArray();

		return xSMR;
	}

	// 取得骨頭的名字借我們用
	public string[] GetBoneNames ()
	{
		// Valid only after a successful GetSkinnedMeshRenderer; before that the holder is null.
		return m_Boneholder.content;
	}
}
