/*
 * Resource query carrying an avatar part type and an asset name.
 */
using System;
using UnityEngine;


public class PlayerResourceQuery : ResourceQuery
{
	public AvatarType	Type;	// Avatar部位
	public string		Name;	// 料件名

	public PlayerResourceQuery (AvatarType Type, string Name)
	{
		this.Type = Type;
		this.Name = Name;
	}
}
