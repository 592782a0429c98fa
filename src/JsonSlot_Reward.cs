/*
 * Sends reward requests to the server and passes the server's replies to reward UI singletons.
 * Each static method fills a CtoS packet and calls VeldavelServerService.send. The matching StoC
 * reply arrives through a listener registered in initServerHandler. ReceiveReward pairs with
 * UI_RewardList, CheckAccountReward and ReceiveAccountReward with UI_RewardBar, and
 * ReceiveSerialReward with UI_RewardIDInput. The class stores nothing, so each reply is passed on
 * as soon as it arrives.
 */
using GameFramework;

public class JSONPG_CtoS_ReceiveReward
{
    public int PKID = 1750;
    public int RewardPos;
}

public class JSONPG_StoC_ReceiveReward_Result
{
    public int PKID = 1751;
    public int RewardPos;
    public int GiftBoxID;
}

public class JSONPG_CtoS_CheckAccountReward
{
    /// <summary>
    /// The request carries no field besides its PKID.
    /// </summary>
    public int PKID = 1760;
}

public class JSONPG_StoC_AccountReward
{
    public int PKID = 1761;
    public int RewardCount;
}

public class JSONPG_CtoS_ReceiveAccountReward
{
    public int PKID = 1762;
    public int RewardID;
}

public class JSONPG_StoC_ReceiveAccountReward_Result
{
    public int PKID = 1763;
    public int RewardID;
    public ENUM_GetAccountRewardResult Result;
}

public class JSONPG_CtoS_ReceiveSerialReward
{
    public int PKID = 1770;
    public string SerialNo;
}

public class JSONPG_StoC_ReceiveSerialReward_Result
{
    public int PKID = 1771;
    public string SerialNo;
    public int GiftBoxID;
    public ENUM_GetSerialRewardResult Result;
}


public class JsonSlot_Reward : BaseHandler
{
    public JsonSlot_Reward(NetGameApplication gameApplication)
        : base(gameApplication)
    {
    }

    protected override void initServerHandler()
    {
        // Each registration links a PacketID to the payload class and the callback. The callback
        // receives the payload as object, and its as-cast must name this same class, or the cast
        // gives null.
        registerServerListener(PacketID.ENUM_JSONPG_StoC_ReceiveReward_Result, typeof(JSONPG_StoC_ReceiveReward_Result),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_ReceiveReward_Result));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_AccountReward, typeof(JSONPG_StoC_AccountReward),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_AccountReward));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_ReceiveAccountReward_Result, typeof(JSONPG_StoC_ReceiveAccountReward_Result),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_ReceiveAccountReward_Result));
        registerServerListener(PacketID.ENUM_JSONPG_StoC_ReceiveSerialReward_Result, typeof(JSONPG_StoC_ReceiveSerialReward_Result),
            new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_ReceiveSerialReward_Result));
    }

    /// <summary> 領取結果 </summary>
    private void _JSONPG_StoC_ReceiveReward_Result(object data)
    {
        JSONPG_StoC_ReceiveReward_Result jsPkt = data as JSONPG_StoC_ReceiveReward_Result;
        // The reply gives back the RewardPos that was requested, together with the GiftBoxID the
        // UI list receives.
        UI_RewardList.Instance.ReceiveRewardResult(jsPkt.RewardPos, jsPkt.GiftBoxID);
    }

    /// <summary> 帳號獎勵資訊 </summary>
    private void _JSONPG_StoC_AccountReward(object data)
    {
        JSONPG_StoC_AccountReward jsPkt = data as JSONPG_StoC_AccountReward;
        UI_RewardBar.Instance.CheckAccountRewardResult(jsPkt.RewardCount);
    }


    /// <summary> 領取帳號獎勵結果 </summary>
    private void _JSONPG_StoC_ReceiveAccountReward_Result(object data)
    {
        JSONPG_StoC_ReceiveAccountReward_Result jsPkt = data as JSONPG_StoC_ReceiveAccountReward_Result;
        // Only Result reaches the UI. The RewardID in the reply is not passed on.
        UI_RewardBar.Instance.GetAccountRewardResult(jsPkt.Result);
    }

    /// <summary> 領取序號獎勵結果 </summary>
    private void _JSONPG_StoC_ReceiveSerialReward_Result(object data)
    {
        JSONPG_StoC_ReceiveSerialReward_Result jsPkt = data as JSONPG_StoC_ReceiveSerialReward_Result;
        // The UI receives the result, the serial number that was sent and the gift box ID, in that
        // order.
        UI_RewardIDInput.Instance.ReceiveSerialRewardResult(jsPkt.Result, jsPkt.SerialNo, jsPkt.GiftBoxID);
    }

    /// <summary> 領取獎勵 </summary>
    public static void ReceiveReward( int RewardPos )
    {
        JSONPG_CtoS_ReceiveReward jsPkt = new JSONPG_CtoS_ReceiveReward();
        jsPkt.RewardPos = RewardPos;
        // PKID is already set by the field initializer, so only RewardPos needs to be filled in.
        VeldavelServerService.send(jsPkt);
    }

    public static void CheckAccountReward()
    {
        JSONPG_CtoS_CheckAccountReward jsPkt = new JSONPG_CtoS_CheckAccountReward();
        VeldavelServerService.send(jsPkt);
    }

    public static void ReceiveAccountReward( int RewardID )
    {
        JSONPG_CtoS_ReceiveAccountReward jsPkt = new JSONPG_CtoS_ReceiveAccountReward();
        jsPkt.RewardID = RewardID;
        VeldavelServerService.send(jsPkt);
    }

    /// <summary>
    /// The serial text is put into the packet as it was given, with no trimming or checks here.
    /// </summary>
    public static void ReceiveSerialReward( string SerialNo )
    {
        JSONPG_CtoS_ReceiveSerialReward jsPkt = new JSONPG_CtoS_ReceiveSerialReward();
        jsPkt.SerialNo = SerialNo;
        VeldavelServerService.send(jsPkt);
    }
}
