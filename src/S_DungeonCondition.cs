using UnityEngine;

class S_DungeonCondition : I_GameData
{
    /// <summary>
    /// GUID of the dungeon whose check fields filled this entry.
    /// </summary>
    public int m_DungeonDBFID;
    //使用】進場條件 - 檢查類型 - 0:無 1:角色副本ID 2:怪物副本ID 3:神器副本ID
    public ENUM_EnterChecktype m_emEnterCheckType;
    //使用】進場條件 - 需先通關的副本ID
    public int m_CheckID;
    //使用】進場條件 - 需先通關的星星數量
    public int m_CheckValue;
}
