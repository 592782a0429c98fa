/// <summary>
/// Friend-system packet classes and JsonSlot_Friend. Its static helpers build client requests and
/// send them with VeldavelServerService.SendToCh, where the item and healing ball helpers use send.
/// Its callbacks route server results to Project1App.instance.FriendSys. Most result packets carry
/// an AccountName, which is passed to FriendSys together with the outcome. The callbacks for
/// deleting an application and deleting a friend also hide UI_WaitRespone whatever Result they
/// receive, so the wait panel closes after either reply.
/// </summary>
public class JSONPG_CtoChS_RequestGameFriendApplyData
{
    public int iPageNo;
    public int PKID = 5312;

}

public class JSONPG_CtoChS_RequestFBFriendData
{
    public int PageNo;
    public int PKID = 5313;

}

public class JSONPG_CtoChS_AddFBFriendData
{
    /// <summary>
    /// FriendID here is an array of strings, unlike the single int FriendID in
    /// JSONPG_CtoChS_QueryFriendExist.
    /// </summary>
    public string[] FriendID;
    public int PKID = 5314;

}

public class JSONPG_CtoChS_QueryFriendExist
{
    public int FriendID;
    public int PKID = 5320;

}

public class JSONPG_ChStoC_QueryFriendExistResult
{
    public int FriendID;
    /// <summary>
    /// Result is a plain int; the callback acts only when it equals 0.
    /// </summary>
    public int Result;
    public int PKID = 5321;

}

public class JSONPG_CtoChS_ApplyToBeAFriend
{
    public string AccountName;
    public int PKID = 5322;

}

public class JSONPG_ChStoC_ApplyToBeAFriendResult
{
    public string AccountName;
    /// <summary>
    /// Unlike the int Result on the delete replies, this one is typed as ENUM_ApplyFriend_Result
    /// and is passed to FriendSys without interpretation.
    /// </summary>
    public ENUM_ApplyFriend_Result Result;
    public int PKID = 5323;

}

public class JSONPG_CtoChS_AggreeBeAFriend
{
    public string AccountName;
    public int PKID = 5324;

}

public class JSONPG_ChStoC_AggreeBeAFriendResult
{
    public string AccountName;
    public ENUM_AddFriend_Result Result;
    public int PKID = 5325;

}

public class JSONPG_CtoChS_DelApplyToBeAFriend
{
    public string AccountName;
    public int PKID = 5326;

}

public class JSONPG_ChStoC_DelApplyToBeAFriendResult
{
    public string AccountName;
    public int Result;
    public int PKID = 5327;

}

public class JSONPG_CtoChS_DelGameFriend
{
    public string AccountName;
    public int PKID = 5328;

}

public class JSONPG_ChStoC_DelGameFriendResult
{
    public string AccountName;
    public int Result;
    public int PKID = 5329;

}

public class JSONPG_CtoChS_SendGiftToFriend
{
    public string AccountName;
    public int PKID = 5350;

}

public class JSONPG_ChStoC_SendGiftToFriendResult
{
    public string AccountName;
    public ENUM_SendGiftResult Result;
    public int PKID = 5351;

}

public class JSONPG_CtoChS_ReceiveGiftFromFriend
{
    public string AccountName;
    /// <summary>
    /// Sent exactly as the caller of ReceiveGiftFromFriend supplies it; this file does not compute
    /// or check it.
    /// </summary>
    public int NowApGiftCount;
    public int PKID = 5352;

}

public class JSONPG_ChStoC_ReceiveGiftFromFriendResult
{
    public string AccountName;
    public ENUM_GetGiftResult Result;
    /// <summary>
    /// The receive reply carries two outcomes: Result as ENUM_GetGiftResult and SendBackResult as
    /// ENUM_SendGiftResult, the same type used by the send-gift reply; both go to
    /// RecevieMyGiftResult.
    /// </summary>
    public ENUM_SendGiftResult SendBackResult;
    public int PKID = 5353;

}

public class JSONPG_CtoChS_GetHaveSendGiftList
{
    public int Pos;
    public int PKID = 5354;

}

public class JSONPG_ChStoC_SendHaveSendGiftList
{
    /// <summary>
    /// An array of names, passed to FriendSys as received, null or empty included.
    /// </summary>
    public string[] AccountName;
    public int PKID = 5355;

}

public class JSONPG_CtoChS_GetMyGiftList
{
    public int Pos;
    public int PKID = 5356;

}

public class JSONPG_ChStoC_SendMyGiftList
{
    public string[] AccountName;
    public int PKID = 5357;

}


public class JsonSlot_Friend : BaseHandler
{
    public JsonSlot_Friend(GameFramework.NetGameApplication gameApplication)
        : base(gameApplication)
    {

    }

    //------------------------------------------------------------------------------------------------------------
    protected override void initServerHandler()
    {
        // Registers only server-to-client packets; the requests below are fire-and-forget from
        // this class's side.
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_GameFriendList, typeof(JSONPG_ChStoC_GameFriendList), _JSONPG_ChStoC_GameFriendList);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_QueryFriendExistResult, typeof(JSONPG_ChStoC_QueryFriendExistResult), _JSONPG_ChStoC_QueryFriendExistResult);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_ApplyToBeAFriendResult, typeof(JSONPG_ChStoC_ApplyToBeAFriendResult), _JSONPG_ChStoC_ApplyToBeAFriendResult);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_DelApplyToBeAFriendResult, typeof(JSONPG_ChStoC_DelApplyToBeAFriendResult), _JSONPG_ChStoC_DelApplyToBeAFriendResult);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_AggreeBeAFriendResult, typeof(JSONPG_ChStoC_AggreeBeAFriendResult), _JSONPG_ChStoC_AggreeBeAFriendResult);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_DelGameFriendResult, typeof(JSONPG_ChStoC_DelGameFriendResult), _JSONPG_ChStoC_DelGameFriendResult);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_SendGiftToFriendResult, typeof(JSONPG_ChStoC_SendGiftToFriendResult), _JSONPG_ChStoC_SendGiftToFriendResult);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_ReceiveGiftFromFriendResult, typeof(JSONPG_ChStoC_ReceiveGiftFromFriendResult), _JSONPG_ChStoC_ReceiveGiftFromFriendResult);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_SendHaveSendGiftList, typeof(JSONPG_ChStoC_SendHaveSendGiftList), _JSONPG_ChStoC_SendHaveSendGiftList);
        registerServerListener(PacketID.ENUM_JSONPG_ChStoC_SendMyGiftList, typeof(JSONPG_ChStoC_SendMyGiftList), _JSONPG_ChStoC_SendMyGiftList);
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_GameFriendList(object data)
    {
        JSONPG_ChStoC_GameFriendList aPacket = data as JSONPG_ChStoC_GameFriendList;

        // The names are copied element by element into a new List, so FriendSys gets its own list
        // rather than the packet's array.
        System.Collections.Generic.List<string> aData = new System.Collections.Generic.List<string>();
        // size is tested first, so size 2 with names [a, b] adds both, while size 0 with names [a]
        // adds none; a null or empty name list also yields an empty list.
        if( aPacket.size>0 && aPacket.FriendAccountNameList!=null && aPacket.FriendAccountNameList.Length>0)
        {
            int iNum = aPacket.FriendAccountNameList.Length;
            for( int i=0;i<iNum;i++)
            {
                aData.Add( aPacket.FriendAccountNameList[i]);
            }
        }
        // Runs even when no names were copied, so AddFriendList is called for the friend type with
        // an empty list in that case.
        Project1App.instance.FriendSys.AddFriendList(aPacket.emFriendType, aData);
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_QueryFriendExistResult(object data)
    {
        JSONPG_ChStoC_QueryFriendExistResult aPacket = data as JSONPG_ChStoC_QueryFriendExistResult;

        // Only a Result of 0 is acted on, reporting false and null to QueryByFriendIDResult; any
        // other Result leaves this callback without a FriendSys call.
        if (aPacket.Result == 0)
        {
            Project1App.instance.FriendSys.QueryByFriendIDResult(false, null);
        }
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_ApplyToBeAFriendResult(object data)
    {
        JSONPG_ChStoC_ApplyToBeAFriendResult aPacket = data as JSONPG_ChStoC_ApplyToBeAFriendResult;

        Project1App.instance.FriendSys.ApplyToBeAFriendResult(aPacket.AccountName, aPacket.Result);
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_DelApplyToBeAFriendResult(object data)
    {
        JSONPG_ChStoC_DelApplyToBeAFriendResult aPacket = data as JSONPG_ChStoC_DelApplyToBeAFriendResult;

        // FriendSys drops the application only on Result 1; the wait panel is hidden after every
        // Result, so it closes on failure as well.
        if (aPacket.Result == 1)
        {
            Project1App.instance.FriendSys.DelApplyFriendData(aPacket.AccountName);
        }
        UI_WaitRespone.Instance.Hide();
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_AggreeBeAFriendResult(object data)
    {
        JSONPG_ChStoC_AggreeBeAFriendResult aPacket = data as JSONPG_ChStoC_AggreeBeAFriendResult;

        Project1App.instance.FriendSys.AggreeToBeAFriendResult(aPacket.AccountName, aPacket.Result);
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_DelGameFriendResult(object data)
    {
        JSONPG_ChStoC_DelGameFriendResult aPacket = data as JSONPG_ChStoC_DelGameFriendResult;

        // Same pattern as the application delete: FriendSys changes only on Result 1, and the wait
        // panel hides for every Result.
        if (aPacket.Result == 1)
        {
            Project1App.instance.FriendSys.DelGameFriendData(aPacket.AccountName);
        }
        UI_WaitRespone.Instance.Hide();
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_SendGiftToFriendResult(object data)
    {
        JSONPG_ChStoC_SendGiftToFriendResult aPacket = data as JSONPG_ChStoC_SendGiftToFriendResult;

        Project1App.instance.FriendSys.SendGiftToFriendResult(aPacket.AccountName, aPacket.Result);
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_ReceiveGiftFromFriendResult(object data)
    {
        JSONPG_ChStoC_ReceiveGiftFromFriendResult aPacket = data as JSONPG_ChStoC_ReceiveGiftFromFriendResult;

        Project1App.instance.FriendSys.RecevieMyGiftResult(aPacket.AccountName, aPacket.Result, aPacket.SendBackResult);
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_SendHaveSendGiftList(object data)
    {
        JSONPG_ChStoC_SendHaveSendGiftList aPacket = data as JSONPG_ChStoC_SendHaveSendGiftList;

        Project1App.instance.FriendSys.UpdateHaveSendFrienList(aPacket.AccountName);
    }

    //------------------------------------------------------------------------------------------------------------
    void _JSONPG_ChStoC_SendMyGiftList(object data)
    {
        JSONPG_ChStoC_SendMyGiftList aPacket = data as JSONPG_ChStoC_SendMyGiftList;

        Project1App.instance.FriendSys.UpdateMyGiftList(aPacket.AccountName);
    }

    /// <summary>
    /// The paging helpers pass the page number through unchanged; no bounds check is done here.
    /// </summary>
    public static void RequestGameFriendData( int iPageNo)
    {

        JSONPG_CtoChS_RequestGameFriendData aNewPacket = new JSONPG_CtoChS_RequestGameFriendData
        {
            iPageNo=iPageNo
        };

        VeldavelServerService.SendToCh(aNewPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void RequestGameFriendApplyData(int iPageNo)
    {

        JSONPG_CtoChS_RequestGameFriendApplyData aNewPacket = new JSONPG_CtoChS_RequestGameFriendApplyData
        {
            iPageNo = iPageNo
        };

        VeldavelServerService.SendToCh(aNewPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void QueryFriendExist(int FriendID)
    {
        // Identifies the player by an int id, while the apply, agree, delete and gift helpers
        // identify the other player by an AccountName string.
        JSONPG_CtoChS_QueryFriendExist aPacket = new JSONPG_CtoChS_QueryFriendExist
        {
            FriendID = FriendID
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void ApplyToBeAFriend(string AccountName)
    {
        JSONPG_CtoChS_ApplyToBeAFriend aPacket = new JSONPG_CtoChS_ApplyToBeAFriend
        {
            AccountName = AccountName
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void DelApplyToBeAFriend(string AccountName)
    {
        JSONPG_CtoChS_DelApplyToBeAFriend aPacket = new JSONPG_CtoChS_DelApplyToBeAFriend
        {
            AccountName = AccountName
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void AggreeBeAFriend(string AccountName)
    {
        JSONPG_CtoChS_AggreeBeAFriend aPacket = new JSONPG_CtoChS_AggreeBeAFriend
        {
            AccountName = AccountName
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void DelGameFriend(string AccountName)
    {
        JSONPG_CtoChS_DelGameFriend aPacket = new JSONPG_CtoChS_DelGameFriend
        {
            AccountName = AccountName
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void SendGiftToFriend(string AccountName)
    {
        JSONPG_CtoChS_SendGiftToFriend aPacket = new JSONPG_CtoChS_SendGiftToFriend
        {
            AccountName = AccountName
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void ReceiveGiftFromFriend(string AccountName, int NowApGiftCount)
    {
        // Both values are sent together in one packet; NowApGiftCount comes from the caller, not
        // from FriendSys.
        JSONPG_CtoChS_ReceiveGiftFromFriend aPacket = new JSONPG_CtoChS_ReceiveGiftFromFriend
        {
            AccountName = AccountName,
            NowApGiftCount = NowApGiftCount
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void GetHaveSendGiftList(int Pos)
    {
        // Pos is forwarded unchanged; the reply comes back as a bare array of account names with
        // no position field.
        JSONPG_CtoChS_GetHaveSendGiftList aPacket = new JSONPG_CtoChS_GetHaveSendGiftList
        {
            Pos = Pos
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void GetMyGiftList(int Pos)
    {
        JSONPG_CtoChS_GetMyGiftList aPacket = new JSONPG_CtoChS_GetMyGiftList
        {
            Pos = Pos
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    //------------------------------------------------------------------------------------------------------------
    public static void RequestFBFriendData(int PageNo)
    {
        JSONPG_CtoChS_RequestFBFriendData aPacket = new JSONPG_CtoChS_RequestFBFriendData
        {
            PageNo = PageNo
        };

        VeldavelServerService.SendToCh(aPacket);
    }

    public static void AddFBFriendData(System.Collections.Generic.List<string> FriendIDs)
    {
        // ToArray copies the list, so later changes to the caller's list do not alter the packet;
        // FriendIDs must not be null, or this line throws before anything is sent, and an empty
        // list sends an empty array.
        string[] aFriendIDs = FriendIDs.ToArray();

        JSONPG_CtoChS_AddFBFriendData aPacket = new JSONPG_CtoChS_AddFBFriendData
        {
            FriendID = aFriendIDs
        };

        VeldavelServerService.SendToCh(aPacket);
    }

}
