/*
 * Type tag whose field names the player resource category.
 */
using UnityEngine;
using UnityEngine.Rendering;


public class GameResourceType_Player : IGameResourceType
{
	public ENUM_GameResourceType emType = ENUM_GameResourceType.Player;
}
