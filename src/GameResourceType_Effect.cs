/*
 * Tags effect assets when used as TDataAsset's resource-type argument.
 */
using UnityEngine;

#region Effect資源
public class GameResourceType_Effect : IGameResourceType
{
    public ENUM_GameResourceType emType = ENUM_GameResourceType.Effect;
}
#endregion
