/*
 * Value record of a player role's world, currencies, slot limits, VIP levels, scores and fame,
 * with init to blank most fields and ToString for a readable dump. Because it is a struct,
 * assigning it copies every field, so changing a copy does not reach the original.
 */
using System.Text;

public struct S_BaseRoleData
{
    public int WorldID;                 //世界編號
    public int RoleDBID;				//屬於角色資料
    public string RoleName;			//角色名稱	
    public int NowSelectedHeroID;		//辨識當前在使用哪個主角
    public int AP;						//體力
    public int SP;						//魂力
    public int MaxItemBody;			//目前道具欄位數量
    public int MaxWeaponCard;			//目前卡片欄位數量
    public int MaxPet;				//目前寵物欄位數量
    public int BodyMoney;				//金錢遊戲貨幣
    public int ItemMallMoneyGift;		//金錢道具商城送的版本
    public int ItemMallMoney;			//金錢道具商城販售版本
    public int ItemMallMoneySum;		//金錢道具商城的總合
    public int VIPLevel;				//會員等級
    public int GMVIPLevel;				//遊戲祕技用VIP等級
    public int PVPScore;				//PVP競技場積分
    public int Fame;					//名聲
	public int PVPPetPos;				//玩家PVP寵物配置所在位置

    //--------------------------------------------
    public void init()
    {
        // init sets the name to an empty string and each field it touches to zero; fields not
        // listed here keep their current values.
        RoleDBID = 0;
        RoleName = string.Empty;
        NowSelectedHeroID = 0;
        MaxItemBody = 0;
        MaxWeaponCard = 0;
        MaxPet = 0;
        BodyMoney = 0;
        ItemMallMoneyGift = 0;
        ItemMallMoney = 0;
        ItemMallMoneySum = 0;
        VIPLevel = 0;
        GMVIPLevel = 0;
        PVPScore = 0;
        Fame = 0;

    }

    /// <summary>
    /// Each Append adds a newline-prefixed name:value pair, so the result lists one field per line
    /// after the opening entry.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("RoleDBID:" + RoleDBID);

        sb.Append("\n RoleDBID:" + RoleDBID);
        sb.Append("\n RoleName:" + RoleName);
        sb.Append("\n AP:" + AP);
        sb.Append("\n SP:" + SP);
        sb.Append("\n MaxItemBody:" + MaxItemBody);
        sb.Append("\n MaxWeaponCard:" + MaxWeaponCard);
        sb.Append("\n MaxPet:" + MaxPet);
        sb.Append("\n BodyMoney:" + BodyMoney);
        sb.Append("\n ItemMallMoneyGift:" + ItemMallMoneyGift);
        sb.Append("\n ItemMallMoney:" + ItemMallMoney);
        sb.Append("\n ItemMallMoneySum:" + ItemMallMoneySum);
        sb.Append("\n VIPLevel:" + VIPLevel);
        sb.Append("\n Fame:" + Fame);

        return sb.ToString();
    }
}
