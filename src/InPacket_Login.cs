/*
 * Data contracts for the login and role packets exchanged as JSON with the servers. Each class
 * carries a PKID field initialised to its packet number and serialized with the other members.
 * VeldavelServerService reads that "PKID" value from incoming JSON to pick the registered listener
 * and the type to deserialize into. The numbers must therefore stay unique and match the PacketID
 * values the listeners are registered under.
 */
using UnityEngine;
using System.Runtime.Serialization;


//回報收到的GAMESERVER的IP,PORT,SID,AccountID
[DataContract]
public class JSONPG_StoC_GameServerInfo
{
    /// <summary>
    /// The initialiser gives every new instance its packet number, so an outgoing object needs no
    /// PKID assignment before it is serialized.
    /// </summary>
    [DataMember]
    public int PKID = 51; //封包編號

	//伺服器的版本
	[DataMember]
	public string Version;
	
    //遊戲世界名稱
	[DataMember]
	public string ServerName;
	
    //遊戲世界編號
	[DataMember]
	public int WorldID;
	
    //伺服器IP
	[DataMember]
	public string IP;
	
    //通訊埠號
	[DataMember]
	public int Port;
	
    //登入帳號的帳號編號
	[DataMember]
	public string AccountID;
	
    //登入驗證編號
	[DataMember]
	public string SID;


}


/// <summary>
/// AccountID is an int here and in the other packets, while JSONPG_StoC_GameServerInfo carries it
/// as a string.
/// </summary>
[DataContract]
public class JSONPG_StoC_AccountData
{
    /// <summary>
    /// Packet numbers run 100 to 108 across the following classes, one per class.
    /// </summary>
    [DataMember]
    public int PKID = 100; //封包編號

    [DataMember]
    public int AccountID;

    [DataMember]
    public int MaxRoleCount;

    [DataMember]
    public int RoleSize;


}

[DataContract]
public class JSONPG_StoC_RoleSampleData
{
    [DataMember]
    public int PKID = 101; //封包編號

    [DataMember]
    public int WorldID;

    [DataMember]
    public int RoleDBID;

    [DataMember]
    public string RoleName;


}

[DataContract]
public class JSONPG_CtoS_LoginRole
{
    [DataMember]
    public int PKID = 102; //封包編號

    [DataMember]
    public int AccountID;

    [DataMember]
    public int RoleDBID;

    [DataMember]
    public string RoleName;

}

[DataContract]
public class JSONPG_StoC_LoginRoleResult
{
    [DataMember]
    public int PKID = 103; //封包編號

    [DataMember]
    public int LoginRoleResult;

	[DataMember]
	public int iTimeDiff;
   
}

[DataContract]
public class JSONPG_CtoS_CreateRole
{
    [DataMember]
    public int PKID = 104; //封包編號

    [DataMember]
    public int AccountID;

    [DataMember]
    public string RoleName;

}

[DataContract]
public class JSONPG_StoC_CreateRoleResult
{
    [DataMember]
    public int PKID = 105; //封包編號

    [DataMember]
    public int CreateRoleResult;

}

[DataContract]
public class JSONPG_StoC_UpdateAccountData
{
    [DataMember]
    public int PKID = 106; //封包編號

    [DataMember]
    public int AccountID;

    [DataMember]
    public int MaxRoleCount;

    [DataMember]
    public int RoleSize;
   
}
 
[DataContract]
public class JSONPG_CtoS_DeleteRole
{
    [DataMember]
    public int PKID = 107; //封包編號

    [DataMember]
    public int AccountID;

    /// <summary>
    /// Whatever string the caller assigns is serialized unchanged, since this class does no hashing
    /// of its own.
    /// </summary>
    [DataMember]
    public string Password;

    [DataMember]
    public int RoleDBID;

}

[DataContract]
public class JSONPG_StoC_DeleteRoleResult
{
    [DataMember]
    public int PKID = 108; //封包編號

    [DataMember]
    public int DeleteRoleResult;

    /// <summary>
    /// The result carries RoleDBID alongside the result code.
    /// </summary>
    [DataMember]
    public int RoleDBID;

}
