// Stand-in for NGUI's UIAtlas: a list of named sprites with their sizes; holds no texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sp in spriteList) if (sp.name == name) return sp;
		return null;
	}
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}
