/*
 * Plain data holders with no logic: IAPOrder describes one purchase order with its cash and
 * virtual-currency amounts, while the two ServerCheck classes carry the account, package, product
 * and token fields used to verify a Google Play or App Store receipt.
 */
using UnityEngine;
public class IAPOrder
{
    public string orderId;            //訂單號碼   
    public string iapId;              //商品ID
    public double currencyAmount;     //現金
    public double virtualCurrencyAmount;//虛寶     
    public string paymentType;        //付款類型

}

//========================================================================
public class ServerCheck_GooglePlay
{
    //收據驗證要用的
    public string accountId { get; set; }
    public string orderId { get; set; }
    public string packageName { get; set; }
    public string productId { get; set; }
    public string token { get; set; }
    public long purchaseTime { get; set; }
    public string checkSum { get; set; }
}

public class ServerCheck_AppStore
{
    //收據驗證要用的
    public string accountId { get; set; }
    public string packageName { get; set; }
    public string productId { get; set; }
    public string token { get; set; }
    public string checkSum { get; set; }
}
