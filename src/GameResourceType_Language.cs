/*
 * Tags language assets when used as TDataAsset's resource-type argument.
 */
using UnityEngine;

#region 語系檔
public class GameResourceType_Language : IGameResourceType
{
    public ENUM_GameResourceType emType = ENUM_GameResourceType.Language;
}
#endregion
