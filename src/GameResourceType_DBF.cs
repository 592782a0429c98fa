/*
 * Tags DBF assets when used as TDataAsset's resource-type argument.
 */
using UnityEngine;

#region DBF資源
public class GameResourceType_DBF : IGameResourceType
{
    public ENUM_GameResourceType emType = ENUM_GameResourceType.DBF;
}
#endregion
