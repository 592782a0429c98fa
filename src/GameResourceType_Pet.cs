/*
 * Type tag whose field names the pet resource category.
 */
using UnityEngine;



public class GameResourceType_Pet : IGameResourceType
{
	public ENUM_GameResourceType emType = ENUM_GameResourceType.Pet;
}
