//----------------------------------------------------------------------
//* Class: S_Store_Tmp
//* Desc: 商店道具表設定
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;

//樣版
public class S_Store_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public string Name; //名稱
    public string Name_EN; //名稱
    public ENUM_StoreType emStoreType; //道具類型
    public int SecertStoreType; //#1隱藏的存貨清單類型 隱藏的存貨清單類型 => 1:定期商店 2:命運轉盤
    public ENUM_StoreItemType emStoreItemType; //-----前端顯示配置-----|前端商店清單分類
    public string PromoIconNo;
    //購買物品
    public int ItemID;
    public int BuyCount; //一次購買的道具數量
    public int MoneyCost;
    public int ItemMallCost;
    public int CashCast;
    //時間限定
    public ENUM_TimeSaleType emTimeSaleType;//, #Enumeration #1優惠商品種類 None => "無", TimeSale => "限時", #1最大可購入次數
    public ENUM_TimeSaleContent emTimeSaleContent;//, #Enumeration #1優惠商品是否可以反覆購買 Once => "只出現一次", Daily => "每日", Weekly => "每週", #1每次增加數量及價格(欄位4/5)
    //6000以內的購入上限使用 #1購入上限比6000大時使用相對一日
    //數字型態請改寫為正數
    public int TimeSaleCount;
    public int MaxTimes; //只出現一次購買後下架，每日購買後隔日才出現(自動運算)  每週購買後七天後才出現 (自動運算)

    //時間起始請使用GMT time
    public string BeginTime;
    public string EndTime; //限時優惠時間設定


    public string GooglePlayID;
    public string iOSID;


   
    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_Store_Tmp()
    {
    }
    

    /// <summary>
    /// 唯一的 GUID
    /// </summary>
    public int GetGUID()
    {
        return GUID;
    }
   
    /// <summary>
    /// 解析 Tmp
    /// </summary>
    /// <param name="JsonString"></param>
    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
		if (Record is S_Store_Tmp == false)
		{ return; }
		
		Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
    }

    /// <summary>
    /// 取得同一項物件的最便宜的一筆交易ID
    /// </summary>
    static public S_Store_Tmp GetLowerPriceID(int ItemDBFID)
    {
        int MaxCount = GameDataDB.StoreDB.GetDataSize();
        GameDataDB.StoreDB.ResetByOrder();

        S_Store_Tmp iChangeLab_UseItemLab_Tmp = null;
        // 1000000 is the starting ceiling, so a price at or above it is never picked.
        int iChangeLabPrice = 1000000;

        S_Store_Tmp iNormalStore_Tmp = null;
        int iNormalPrice = 1000000;

        for (int i = 0; i < MaxCount; i++)
        {
            S_Store_Tmp iTmp = GameDataDB.StoreDB.GetDataByOrder();
            if (iTmp == null)
            {
                continue;
            }
            if (iTmp.emStoreItemType != ENUM_StoreItemType.NormalItem)
            {
                //只取得一般道具, 排除 唾沫 物品內容
                continue;
            }

            if (iTmp.ItemID != ItemDBFID)
            {
                continue;
            }


            //比大小 
            if (iTmp.ItemMallCost != 0 && iTmp.ItemMallCost < iChangeLabPrice)
            {
                //目前比較便宜,改採用換跡符的購買方式
                iChangeLabPrice = iTmp.ItemMallCost;
                iChangeLab_UseItemLab_Tmp = iTmp;
            }

            if (iTmp.MoneyCost != 0 && iTmp.MoneyCost < iNormalPrice)
            {
                //目前比較便宜,改採用換跡符的購買方式
                iNormalPrice = iTmp.MoneyCost;
                iNormalStore_Tmp = iTmp;
            }
        }

        if (iNormalStore_Tmp == null && iChangeLab_UseItemLab_Tmp == null)
        {
            //使用物品買，都找不到，測試阻絕
            return null;
        }


        // Any ItemMallCost offer wins over a MoneyCost offer whatever the prices; MoneyCost is
        // used only when no ItemMallCost offer exists.
        if (iChangeLab_UseItemLab_Tmp != null)
        {
            return iChangeLab_UseItemLab_Tmp;
        }
        else
        {
            return iNormalStore_Tmp;
        }        

    }
}
