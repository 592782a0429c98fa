using UnityEngine;

//MessageInfo, 用於PVP可選闖蕩時,本場角色資料來源
public enum ENUM_PVPRoleType
{
    ///MessageInfo, 無效
    Null = 0,
    ///MessageInfo, 來自PVP戰鬥
    PVPDungeon = 1,
    ///MessageInfo, 來自查詢頁面
    RoleQuery = 2,

}
