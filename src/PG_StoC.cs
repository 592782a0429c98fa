/// <summary>
/// Data classes for role packets: the player's GameObjID, adding, removing, placing, moving and
/// killing role objects, plus the outgoing position report. Each holds public fields with zero or
/// null defaults and a PKID fixed by its initializer. The numbers 600 to 606 are all distinct. Of
/// these classes, JsonSlot_Moving sends only the 603 one and registers the rest. Position and
/// direction travel as separate X, Y and Z floats, which the handlers reassemble.
/// JSONPG_StoC_NewRoleData flattens stats and avatar into PlayerGraph_ fields that its handler
/// copies into an S_PlayerGraph.
/// </summary>
public class JSONPG_StoC_PlayerRoleGameObjID
{   //服務器告知給客戶端，玩家正在控制的GameObjID
    public int PlayerRoleGameObjID = 0;
    public int PKID = 600;
};

public class JSONPG_StoC_NewRoleData
{
    public float DirX = 0f;
    public float DirY = 0f;
    public float DirZ = 0f;
    public int GameObjID = 0;
    public int PlayerGraph_emGameObjType = 0;
    public int PlayerGraph_iRoleTemplateID = 0;
    public int PlayerGraph_iRoleDBID = 0;
    public string PlayerGraph_strRoleName = null;
    public string PlayerGraph_strGuildName = null;
    public int PlayerGraph_iLv = 0;
    public int PlayerGraph_iMaxHP = 0;
    public int PlayerGraph_iHP = 0;
    public int PlayerGraph_iMaxMP = 0;
    public int PlayerGraph_iMP = 0;
    public float PlayerGraph_dMoveSpeed = 0f;
    public int PlayerGraph_iAttackabled = 0;
    public int PlayerGraph_iPVP = 0;
    public int PlayerGraph_iSex = 0;
    public int PlayerGraph_iFaceType = 0;
    public int PlayerGraph_iHeadItemDBID = 0;
    public int PlayerGraph_iBodyItemDBID = 0;
    public int PlayerGraph_iWeaponItemDBID = 0;
    public float PosX = 0f;
    public float PosY = 0f;
    public float PosZ = 0f;
    public int ServerType = 0;

    public int PKID = 601;
}

public class JSONPG_StoC_DelRoleData
{
    public int GameObjID = 0;

    public int PKID = 602;
}

public class JSONPG_CtoS_RoleDataSetPosition
{
    public float DirX = 0f;
    public float DirY = 0f;
    public float DirZ = 0f;
    public float PosX = 0f;
    public float PosY = 0f;
    public float PosZ = 0f;

    public int PKID = 603;
}

public class JSONPG_StoC_RoleDataSetPosition
{
    public float DirX = 0f;
    public float DirY = 0f;
    public float DirZ = 0f;
    public int GameObjID = 0;
    public float PosX = 0f;
    public float PosY = 0f;
    public float PosZ = 0f;

    public int PKID = 604;
}

public class JSONPG_StoC_RoleDataMoveTo
{
    public float DirX = 0f;
    public float DirY = 0f;
    public float DirZ = 0f;
    public int GameObjID = 0;
    public float MoveSpeed = 0f;
    public float PosX = 0f;
    public float PosY = 0f;
    public float PosZ = 0f;

    public int PKID = 605;
}

public class JSONPG_StoC_RoleDead
{
    public int GameObjID = 0;

    public int PKID = 606;
}
