/*
 * Base for pet avatar assets, reporting the resource name "pet".
 */
using UnityEngine;


public abstract class IPetAvatar : TDataAsset<GameResourceType_Pet, UnityEngine.GameObject>
{
	public override string GetGameResourceName ()
	{
		return "pet";
	}
};
