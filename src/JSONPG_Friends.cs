/// <summary>
/// Packet classes for requesting a page of game friends and receiving an account-name list.
/// </summary>
public class JSONPG_CtoChS_RequestGameFriendData
{
    public int PKID = 5310;
    public int iPageNo;
}
public class JSONPG_ChStoC_GameFriendList
{
    public int PKID = 5311;
    public ENUM_FriendType emFriendType;
    public int size; 
    public string[] FriendAccountNameList;
}
