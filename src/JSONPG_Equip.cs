/// <summary>
/// Carries equipment requests and the enchant result between client and server. The two request
/// classes hold a fixed PKID, and JsonSlot_Equip's static EquipItem and ItemEnchance fill them and
/// send them through VeldavelServerService, with EquipItem turning its bool into 1 or 0. The reply
/// JSONPG_StoC_ItemEnchanceResult is registered in initServerHandler.
/// </summary>
public class JSONPG_CtoS_EquipItem
{
    public int PKID = 950;
    //玩家裝備武器
    public int HeroID;
    public int ItemPos;
    public int ChangeWeaponCard;	// 1=自動會換卡片，0=不會換(但沒裝過裝備會換)
}
public class JSONPG_CtoS_ItemEnchance
{
    public int PKID = 951;
    public int ItemPos;
    public ENUM_MoneyType emMoneyType;
}
public class JSONPG_StoC_ItemEnchanceResult
{
    public int PKID = 952;
    public int Result;
}
public class JsonSlot_Equip : BaseHandler
{

	public JsonSlot_Equip(GameFramework.NetGameApplication gameApplication):base(gameApplication)
        {	
		}
	protected override void initServerHandler()
        {   
           registerServerListener(PacketID.ENUM_JSONPG_StoC_ItemEnchanceResult, typeof(JSONPG_StoC_ItemEnchanceResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_ItemEnchanceResult));
        }
    private void _JSONPG_StoC_ItemEnchanceResult(object data)
    {
        JSONPG_StoC_ItemEnchanceResult getdata = data as JSONPG_StoC_ItemEnchanceResult;
        // Result is passed on as a raw int, and the enchant panel decides what it means.
        UI_ItemEnchance.Instance.ItemEnchanceResult(getdata.Result);
    }
        public static void EquipItem(int HeroID,int ItemPos,bool ChangeWeaponCard)
        {
            JSONPG_CtoS_EquipItem getdata = new JSONPG_CtoS_EquipItem();
            getdata.ItemPos = ItemPos;
            getdata.HeroID = HeroID;
            getdata.ChangeWeaponCard = ChangeWeaponCard ? 1 : 0;
            VeldavelServerService.send(getdata);
        }

        public static void ItemEnchance(int ItemPos, ENUM_MoneyType emMoneyType)
        {
            JSONPG_CtoS_ItemEnchance getdata = new JSONPG_CtoS_ItemEnchance();
            getdata.ItemPos = ItemPos;
            getdata.emMoneyType = emMoneyType;
            VeldavelServerService.send(getdata);
        }
	
}
