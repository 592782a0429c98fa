/*
 * Holds the data classes for role-sync messages, both server-to-client (StoC) and client-to-server
 * (CtoS). Each class starts its PKID at a fixed number, and no two classes in this file share one.
 * JsonSlot_RoleSync registers a listener for each StoC class, reads the fields, and passes them to
 * the role system, the dungeon system or the UI. It also fills and sends the CtoS classes. Some
 * string fields start as string.Empty, so a newly built instance never holds null in them.
 */
using System;
using GameFramework;

public class JSONPG_StoC_RoleSync_BaseRoleData
{
    /// <summary>
    /// Every class below opens with a PKID like this one. The value is set by the field
    /// initializer, so a new instance already carries its identifier and senders never assign it.
    /// </summary>
    public int PKID = 200;
    public string RoleName;
    public int NowSelectedHeroID;
    public int AP;
    public int SP;
    public int MaxItemBody;
    public int MaxWeaponCard;
    public int MaxPet;
    public int BodyMoney;
    public int ItemMallMoneyGift;
    public int ItemMallMoney;
    public int ItemMallMoneySum;
    public int VIPLevel;
    public int GMVIPLevel;
    public int PVPScore;
    public int Fame;
    public int PVPPetPos;
}

/// <summary>
/// One item together with three card slots, stored flat. The C0_, C1_ and C2_ field groups become
/// the S_CardData entries at slot indices 0, 1 and 2 of the item.
/// </summary>
public class JSONPG_StoC_RoleSync_ItemData
{
    public int PKID = 220;
    public int GameObjID;
    public int HeroID;
    public int ItemPos;
    public int emType;
    /// <summary>
    /// The handler passes this to DateTime.Parse without checking it, unlike the card times below,
    /// which it checks.
    /// </summary>
    public string iCreateTime = string.Empty;
    public int iCoolDown;
    public int iCount;
    public int iDurable;
    public int iLv;
    public int iEquipHeroID;
    public int iItemDBFID;
    public int iSerial;
    /// <summary>
    /// The handler passes this array reference into S_ItemData unchanged.
    /// </summary>
    public int[] iStone;
    public string szName = string.Empty;
    /// <summary>
    /// Read as a flag by the handler: 0 gives false and any other value gives true. It is only used
    /// for Body bag items.
    /// </summary>
    public int NewItem;
    public int C0_emCardType;
    public int C0_iCardDBFID;
    public int C0_iExp;
    public int C0_iLv;
    public int C0_iSerial;
    public int C0_iRAPID1;
    public int C0_iRAPID2;
    /// <summary>
    /// When this is empty the handler replaces it with a default date string before parsing. The
    /// same applies to C1_ and C2_ below.
    /// </summary>
    public string C0_iCreateTime = string.Empty;
    public int C1_emCardType;
    public int C1_iCardDBFID;
    public int C1_iExp;
    public int C1_iLv;
    public int C1_iSerial;
    public int C1_iRAPID1;
    public int C1_iRAPID2;
    public string C1_iCreateTime = string.Empty;
    public int C2_emCardType;
    public int C2_iCardDBFID;
    public int C2_iExp;
    public int C2_iLv;
    public int C2_iSerial;
    public int C2_iRAPID1;
    public int C2_iRAPID2;
    public string C2_iCreateTime = string.Empty;
}

public class JSONPG_StoC_RoleSync_BindOpenID
{
    public int PKID = 221;
    public string BindOpenID;
}

public class JSONPG_StoC_RoleSync_HP
{
    public int PKID = 222;
    public int GameObjID;
    public int HP;
}

public class JSONPG_StoC_RoleSync_MP
{
    public int PKID = 223;
    public int GameObjID;
    public int MP;
}

public class JSONPG_StoC_RoleSync_Lv
{
    public int PKID = 241;
    public int GameObjID;
    public int Lv;
}

/// <summary>
/// Changes one value of a hero the client already holds. emHeroSyncType picks the field that
/// IntValue overwrites.
/// </summary>
public class JSONPG_StoC_RoleSync_Hero_Value
{
    public int PKID = 242;
    public ENUM_HeroSyncType emHeroSyncType;
    public int HeroID;
    public int IntValue;
}

public class JSONPG_CtoS_ClientSetSelectedHeroID
{
    public int PKID = 243;
    public int HeroID;
}

public class JSONPG_StoC_RoleSyncWeaponCardBook
{
    public int PKID = 244;
    public int[] WeaponCardBook;
}

public class JSONPG_StoC_RoleSyncWeaponCardBookFlag
{
    public int PKID = 245;
    public int FlagID;
    public int Value;
}

public class JSONPG_StoC_RoleSyncPetBook
{
    public int PKID = 246;
    public int[] PetBook;
}

public class JSONPG_StoC_RoleSyncPetBookFlag
{
    public int PKID = 247;
    public int FlagID;
    public int Value;
}

public class JSONPG_StoC_RoleSyncGameRefreshEvent
{
    public int PKID = 248;
    public int Pos;
    public int emType;
    public int ParamID;
    public int ParamCount;
}

public class JSONPG_StoC_RoleSyncColdDown
{
    public int PKID = 249;
    public int Pos;
    public int emType;
    public int DeadlineTime;
    public int ParamID;
}

public class JSONPG_StoC_RoleSyncPetTraining
{
    public int PKID = 250;
    public int Pos;
    public int Type;
    public int State;
    public int[] PetPos;
    public int FinishTime;
    public int GiftBoxID;
    public int RefreshCount;
}

public class JSONPG_StoC_RoleSyncPetPVP
{
    public int PKID = 240;
    public int Pos;
    public ENUM_PVPRoleType emRoleType;
    public ENUM_PetPVPTeamType emTeamType;
    public int[] PetPos;
}

/// <summary>
/// A single card. The handler casts emBagType to ENUM_CardType and stores the card only when that
/// cast gives WeaponCard.
/// </summary>
public class JSONPG_StoC_RoleSync_CardData
{
    public int PKID = 225;
    public int emBagType;
    public int HeroID;
    public int CardPos;
    public int emCardType;
    public int iCardDBFID;
    public string iCreateTime = string.Empty;
    public int iExp;
    public int iLv;
    public int iSerial;
    public int iRoleAttrPlusID1;
    public int iRoleAttrPlusID2;
    public int NewCard;
}

public class JSONPG_StoC_RoleSync_PlayerAvatar
{
    public int PKID = 226;
    public int GameObjID;
    public int PlayerGraph_iSex;
    public int PlayerGraph_iFaceType;
    public int PlayerGraph_iHeadItemDBID;
    public int PlayerGraph_iBodyItemDBID;
    public int PlayerGraph_iWeaponItemDBID;
}

/// <summary>
/// The handler passes these six fields to SyncDungeonData in the order they are declared.
/// </summary>
public class JSONPG_StoC_RoleSync_DungeonData
{
    public int PKID = 227;
    public int iD;
    public int iC;
    public int iS;
    public int iR;
    public int iF;
    public int iT;
}

/// <summary>
/// emType chooses which role-system setter receives IntValue. The handler never reads FloatValue.
/// </summary>
public class JSONPG_StoC_RoleSync_Value
{
    public int PKID = 228;
    public ENUM_RoleSyncType emType;
    public int IntValue;
    public float FloatValue;
}

public class JSONPG_StoC_RoleSync_ItemBuff
{
    public int PKID = 229;
    public int iPos;
    public int iBuffID;    //效果代表數字
    public int iCount;     //時間/次數
}

public class JSONPG_StoC_RoleSync_StoreBuy
{
    public int PKID = 236;
    public int iPos;
    public int iStoreID;		//商店編號
    public int iCount;			//剩餘數量
}

public class JSONPG_StoC_RoleSync_DropWeaponCard
{
    public int PKID = 230;
    public int Pos;
    public int Type;
    public int Count;
}

public class JSONPG_StoC_RoleSync_CoolDown
{
    public int PKID = 232;
    public int Pos;
    public int CoolDown;
}

/// <summary>
/// Holds the whole settings array. JSONPG_CtoS_ClientUpdateSetting sends back a single Pos/Value
/// pair.
/// </summary>
public class JSONPG_StoC_RoleSync_ClientSetting
{
    public int PKID = 233;
    public int[] ClientSetting;
}

public class JSONPG_CtoS_ClientUpdateSetting
{
    public int PKID = 234;
    public int Pos;
    public int Value;
}

/// <summary>
/// emRoleType decides where the handler sends the hero: Null goes to the player's own role,
/// PVPDungeon to the dungeon system, and RoleQuery to the role-view UI.
/// </summary>
public class JSONPG_StoC_RoleSync_Hero
{
    public int PKID = 235;
    public int iHeroID;
    public int iExp;    
    public int iLevel;
    public int iHP;
    public int iMP;
    public ENUM_PVPRoleType emRoleType;
    public int iPVPGameObjID;
}

public class JSONPG_StoC_RoleSync_RewardData
{
    public int PKID = 237;
    public int Pos;
    public string Name;
    /// <summary>
    /// The handler parses this into a date only when it is not empty.
    /// </summary>
    public string AddTime = string.Empty;
    public int Type;
    public int GiftBoxID;
}

public class JSONPG_StoC_RoleSync_Pet
{
    public int PKID = 238;
    public int PetPos;
    public int iPetID;
    public int bLocked;
    public int iExp;
    public int iExpLv;
    public int iStoneExp;
    public int iStoneExpLv;
    public int iUsedHeroID;
    public int iRefreshAttrCount;
    public int iEvolutionCount;
    public int emPetTrainingState;
    public int iAttrBaseValue;
    public int iAttack_Sum;
    public int iAttack_Last;
    public int iFocus_Sum;
    public int iFocus_Last;
    public int iExplosive_Sum;
    public int iExplosive_Last;
    public int iMaxAP_Sum;
    public int iAgility_Sum;
    public int iDefine_Sum;
    public int iStamina_Sum;
    /// <summary>
    /// The handler assigns this array to the pet data by reference.
    /// </summary>
    public int[] ElementValue;
    public ENUM_PVPRoleType emRoleType;
    public int iPVPGameObjID;
}

public class JSONPG_CtoS_ClientUpdateChannelNo
{
    public int PKID = 239;
    public int ChannelNo;
}

public class JSONPG_StoC_RoleSync_AddHP
{
    public int PKID = 251;
    public int GameObjID;
    public int AddHP;
}

public class JSONPG_StoC_RoleSync_AddMP
{
    public int PKID = 252;
    public int GameObjID;
    public int AddMP;
}

public class JSONPG_StoC_RoleSync_APCountdown
{
    public int PKID = 260;
    /// <summary>
    /// The handler sends this value both to the title bar and to the local-notification data.
    /// </summary>
    public int CountdownSecs;
}

public class JSONPG_CtoS_QueryRoleInfo
{
    public int PKID = 270;
    public int GameObjID;
}

public class JSONPG_CtoS_GetGameRefreshEvent
{
    public int PKID = 271;
    public int GameRefreshEventID;
}

public class JSONPG_CtoS_GMCommandLite
{
    public int PKID = 297;
    public string cmd;
}

public class JSONPG_StoC_GMCommand
{
    public int PKID = 298;
    public string GMCommand;
}

public class JSONPG_StoC_RoleSync_Done
{
    public int PKID = 299;
    /// <summary>
    /// Null marks the end of the player's own sync. RoleQuery marks the end of data for a role
    /// being viewed.
    /// </summary>
    public ENUM_PVPRoleType emRoleType;
    public int GameObjID;
}
