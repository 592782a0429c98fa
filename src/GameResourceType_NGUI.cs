/*
 * Type tag whose field names the NGUI resource category.
 */
using UnityEngine;


public class GameResourceType_NGUI : IGameResourceType
{
	public ENUM_GameResourceType emType = ENUM_GameResourceType.NGUI;
}
