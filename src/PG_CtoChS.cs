/// <summary>
/// Plain data classes for packets about PVP matches, PVP ranking, role data and friend pets, with
/// no methods. Each class is a set of public fields with zero, null or ENUM_*_None defaults. It
/// also has a PKID field set by its initializer, so a new instance already carries its number and
/// callers fill only the data fields. No two classes here share a PKID. Array fields such as
/// BuffItemIDs, AccountName and PetPos stay null unless assigned. Flags like bChangeTarget,
/// HelperFriend and GetPVPReward are ints. Several classes hold only PKID, so their type alone is
/// the message.
/// </summary>
public class JSONPG_CtoChS_RequestRolePVPData
{//请求角色pvp数据
	public int WorldID = 0;
	public int RoleDBID = 0;

    public int PKID = 5150;
}

public class JSONPG_CtoChS_StartPVP
{//开始
	public int TargetWorldID = 0;
	public int TargetRoleDBID = 0;
	public int PracticeMode = 0;
	public int[] BuffItemIDs = null;
	public ENUM_PVPType emPVPType = ENUM_PVPType.ENUM_PVPType_None;

    public int PKID = 5102;
}

public class JSONPG_CtoS_GetRoleFullData
{//获取角色全量数据
	public int WorldID = 0;
	public int RoleDBID = 0;

    public int PKID = 5105;
}

public class JSONPG_CtoChS_PickupPVPTarget
{//请求拉一个人做对手
	public int RoleDBID = 0;
	public int bChangeTarget = 0;
	public ENUM_PVPType emPVPType = ENUM_PVPType.ENUM_PVPType_None;

    public int PKID = 5152;
}

public class JSONPG_ChStoC_RolePVPData
{//服务器通知客户端角色的PVP数据
	public int FriendID = 0;
	public int WorldID = 0;
	public int RoleDBID = 0;
	public string RoleName = null;
	public string AccountName = null;
	public int PVPScore = 0;
	public int Hero1Lv = 0;
	public int Hero2Lv = 0;
	public int PetCount = 0;
	public int PetPVPAttackVal = 0;
	public int PetPVPDefendVal = 0;
	public int PetPVPAttackLvAvg = 0;
	public int PetPVPDefendLvAvg = 0;
	public int PetPVPTotalWinCount = 0;
	public int iPetID = 0;
	public int iExp = 0;
	public int iExpLv = 0;
	public int iStoneExp = 0;
	public int iStoneExpLv = 0;
	public int iAttack_Sum = 0;
	public int iAttack_Last = 0;
	public int iFocus_Sum = 0;
	public int iFocus_Last = 0;
	public int iExplosive_Sum = 0;
	public int iExplosive_Last = 0;
	public int iMaxAP_Sum = 0;
	public int iAgility_Sum = 0;
	public int iDefine_Sum = 0;
	public int iStamina_Sum = 0;
	public ENUM_RolePVPData_GameSystem emGameSystem = ENUM_RolePVPData_GameSystem.ENUM_RolePVPData_GameSystem_None;
	public int Rank = 0;
	public int GetPVPReward = 0;	// 是否已经领取PVP奖励
	public string Talk = null;
	public int Pos = 0;
	public int PetPVPRank = 0;

    public int PKID = 5151;
}

public class JSONPG_CtoS_StartPVPPractice
{
	public int[] BuffItemIDs = null;

    public int PKID = 5153;
}

public class JSONPG_CtoS_RequestChangePVPTarget
{

    public int PKID = 5154;
}

public class JSONPG_CtoChS_GetHelpRoleList
{

    public int PKID = 5156;
}

public class JSONPG_CtoChS_GetPVPRank
{//请求pvp排行数据 
	public ENUM_PVPType emPVPType = ENUM_PVPType.ENUM_PVPType_None;
	public int PageNo = 0;	// 请求页码数

    public int PKID = 5200;
}

public class JSONPG_CtoChS_GetPVPRankReward
{//客户端申请领取奖励

    public int PKID = 5201;
}

public class JSONPG_StoC_GetPVPRankReward
{//服務器通知客戶端

	public int PVPRank = 0;
	public int GiftBoxID = 0;

    public int PKID = 5204;
}

public class JSONPG_CtoChS_QueryRolePVPDataByAccountName
{//请求玩家PVP数据
	public string[] AccountName = null;

    public int PKID = 5205;
}

public class JSONPG_CtoChS_RequestFriendPet
{//请求好友PET数据
	public string AccountName = null;

    public int PKID = 5221;
}

public class JSONPG_ChStoC_RequestFriendPetResult
{//服务端通知对方指派好友宠物的请求结果
	public int result = 0;
	public string AccountName = null;

    public int PKID = 5222;
}

public class JSONPG_CtoChS_RequestAssertFriendPetList
{//请求好友宠物列表
    public int PKID = 5223;
}

public class JSONPG_ChStoC_AssertedFriendPetList
{//服務端通知好友宠物列表
	public string[] AccountName = null;

    public int PKID = 5224;
}

public class JSONPG_ChStoC_ResetAssertedFriendPetList
{//服务端通知客户端重置好友宠物列表

    public int PKID = 5225;
}

public class JSONPG_CtoChS_SetUseFriendPet
{//设置是否启用好友宠物
	public int HelperFriend = 0;
	public string AccountName = null;

    public int PKID = 5226;
}

public class JSONPG_CtoChS_SetFriendTalk
{//设置好友对话
	public string strTalk = null;

    public int PKID = 5228;
}

public class JSONPG_CtoS_SetPetPVPTeam
{//请求设置排队位置宠物
	public int TeamPos = 0;
	public int[] PetPos = null;

    public int PKID = 5250;
}
