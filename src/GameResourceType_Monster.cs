/*
 * Tags monster assets when used as TDataAsset's resource-type argument.
 */
using UnityEngine;

#region 怪物資源
public class GameResourceType_Monster : IGameResourceType
{
    public ENUM_GameResourceType emType = ENUM_GameResourceType.Monster;
}
#endregion
