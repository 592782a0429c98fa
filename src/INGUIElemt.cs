/*
 * Base for NGUI prefab assets, reporting the resource name "ngui".
 */
using UnityEngine;



public abstract class INGUIElemt : TDataAsset<GameResourceType_NGUI, UnityEngine.GameObject>
{
	public override string GetGameResourceName ()
	{
		return "ngui";
	}
}
