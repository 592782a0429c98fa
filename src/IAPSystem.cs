/*
 * Wraps the Unibill plugin for in-app purchases behind static methods and static state. Init
 * stores a message callback, subscribes to the ready event and starts the plugin, whose ready
 * handler records whether start-up failed critically. DoPurchase hooks the purchase events once,
 * stores the caller's three callbacks and starts the purchase; the plugin's completion, failure or
 * cancellation event later reaches the stored callbacks. Status text goes to the optional message
 * callback and to the Unity log.
 */
using UnityEngine;
using System.Collections.Generic;
using Unibill;
using Unibill.Impl;

/// <summary>
/// pHeader is the parsed Google Play header on that platform, an empty string on the App Store, and
/// null elsewhere or when the receipt holds no '{'.
/// </summary>
public delegate void PurchaseSuccessCallback(string ID, string Recepit, object pHeader);
public delegate void PurchaseFailedCallback(string ID, UnibillError[] pErrors);
public delegate void PurchaseCancelledCallback(string ID);

//使用外掛Unibiller 來達成 Android IAP & iOS AppStore,官方網站 http://unibiller.com/
//要注意的是 Editor依然會送假的收據
public static class IAPSystem
{
    /// <summary>
    /// Keeps the purchase handlers from being added more than once, as DoPurchase may run many
    /// times against the same static events.
    /// </summary>
    private static bool m_bCallbackSet =false;
    private static IAPSystemMsgCallback m_MsgCB = null;
    private static PurchaseSuccessCallback m_SuccessCB = null;
    private static PurchaseFailedCallback m_FailedCB = null;
    private static PurchaseCancelledCallback m_CancelledCB = null;

    /// <summary>
    /// Stays false until the plugin reports readiness; any state other than CRITICAL_ERROR counts
    /// as success.
    /// </summary>
    private static bool m_InitSuccess = false;
    public static void Init(IAPSystemMsgCallback pMsgCB)
    {
        m_MsgCB = pMsgCB;

        Unibiller.onBillerReady += onInitialised;            
        Unibiller.Initialise(null);
    }

    private static void onInitialised(UnibillState result)
    {
        ShowMsg("onInitialised:"+ result , false);
        if (result == UnibillState.CRITICAL_ERROR)
            m_InitSuccess = false;
        else
            m_InitSuccess = true;
    }
    
    public static bool IsInitSuccess()
    {
        return m_InitSuccess;
    }

    public static BillingPlatform GetBillingPlatform()
    {
        return Unibiller.BillingPlatform;
    }

    public static PurchasableItem[] GetAllPurchasableItems()
    {
        return Unibiller.AllPurchasableItems;
    }

    //若傳入的ID不存在會是null
    public static PurchasableItem GetPurchasableItem(string ID)
    {
        return Unibiller.GetPurchasableItemById(ID);
    }


    public static void DoPurchase(string ID, PurchaseSuccessCallback pSuccessCB ,
                                              PurchaseFailedCallback  pFailedCB ,
                                              PurchaseCancelledCallback pCancelledCB)
    {
        if (m_bCallbackSet == false)
        {
            Unibiller.onPurchaseCompleteEvent += onPurchaseCompleteEvent;
            Unibiller.onPurchaseFailed += onPurchaseFailed;
            Unibiller.onPurchaseCancelled += onPurchaseCancelled;
            m_bCallbackSet = true;
        }

        // These replace callbacks from any earlier DoPurchase, so whichever result arrives next
        // goes to the latest caller's callbacks.
        m_SuccessCB = pSuccessCB;
        m_FailedCB = pFailedCB;
        m_CancelledCB = pCancelledCB;
        
        
        Unibiller.initiatePurchase(ID, string.Empty);
    }


    private static void onPurchaseCompleteEvent(PurchaseEvent pPurchaseEvent)
    {
        PurchasableItem sItem = pPurchaseEvent.PurchasedItem;
        string Receipt = pPurchaseEvent.Receipt;

        string strMsg = string.Format("購買[{0}][{1}],成功:{2}", sItem.Id, sItem.name, Receipt);
        ShowMsg(strMsg);
        // A receipt without '{' is passed on untouched with a null header; otherwise the text from
        // the first '{' on is treated as JSON.
        int iTemp = Receipt.IndexOf("{");
        if (iTemp == -1)
        {
            if (m_SuccessCB != null)
                m_SuccessCB(sItem.Id, Receipt , null);
            return;
        }

        string ReceiptInfo = Receipt.Substring(iTemp);

        switch (GetBillingPlatform())
        {
            case BillingPlatform.GooglePlay:
                // The header's json and signature fields are filled by name from that JSON; the
                // callback still gets the full receipt, not the trimmed part.
                PurchaseReceipt_GooglePlay_Header sGooglePlayHeader = LitJson.JsonMapper.ToObject<PurchaseReceipt_GooglePlay_Header>(ReceiptInfo);
                if (m_SuccessCB != null)
                    m_SuccessCB(sItem.Id, Receipt, sGooglePlayHeader);
                break;

            case BillingPlatform.AppleAppStore:
                //iOS的收據在這邊不解析
                if (m_SuccessCB != null)
                    m_SuccessCB(sItem.Id, Receipt, string.Empty);
                break;
                
            default:
                if (m_SuccessCB != null)
                    m_SuccessCB(sItem.Id, Receipt, null);
                break;
        }


    }

    private static void onPurchaseFailed(PurchasableItem purchasedItem)
    {
        string strMsg = string.Empty;
        UnibillError[] Errors = Unibiller.Errors;
        // When set, the failure callback fires once: with the error array if it has entries,
        // otherwise with null below. The message shows only the last error.
        if ( Errors.Length > 0)
        {
            if (m_FailedCB != null)
                m_FailedCB(purchasedItem.Id , Errors);
            strMsg = string.Format("購買[{0}][{1}]錯誤:{2}", purchasedItem.Id, purchasedItem.name, Errors[Errors.Length-1]);
        }
        else
        {
            strMsg = string.Format("購買[{0}][{1}],失敗", purchasedItem.Id, purchasedItem.name);
        }

        ShowMsg(strMsg, true);
        if (m_FailedCB != null && Errors.Length == 0)
            m_FailedCB(purchasedItem.Id, null);

    }

    private static void onPurchaseCancelled(PurchasableItem purchasedItem) 
    {
        string strMsg = string.Format("取消[{0}][{1}]", purchasedItem.Id, purchasedItem.name);
        ShowMsg(strMsg, true);

        if (m_CancelledCB != null)
            m_CancelledCB(purchasedItem.Id);
    }




    /// <summary>
    /// Logs to the Unity console on every call; a set message callback also receives the text,
    /// prefixed with [Warning] for warnings.
    /// </summary>
    private static void ShowMsg(string Msg , bool bWarning = false)
    {
        if (m_MsgCB != null)
        {
            if (bWarning)
            {
                m_MsgCB("[Warning]" + Msg);
            }
            else
            {
                m_MsgCB(Msg);
            }
        }


        if (bWarning)
        {
            Debug.LogWarning(Msg);
        }
        else
        {
            Debug.Log(Msg);
        }
    }
}


//==============================================================
public class PurchaseReceipt_GooglePlay_Header
{
    public string json;
    public string signature;

}

/// <summary>
/// Field names match the keys of Google Play purchase data, so a JSON mapper can fill them by name.
/// </summary>
public class PurchaseReceipt_GooglePlay
{

    public string orderId;
    public string packageName;
    public string productId;
    public long purchaseTime;
    public int purchaseState;
    public string purchaseToken;

}

public class PurchaseReceipt_AppStore
{
    public string signature;
    public string purchase_info;
    public string environment;
    public string pod;
    public string signing_status;

    
    /// <summary>
    /// Reads text shaped like { "key" = "value"; ... }: empty input is swapped for the sample, the
    /// outer braces are stripped, pieces split on ';' each add one dictionary entry, and five keys
    /// are copied out with hyphens mapped to underscores; an absent key leaves its field empty.
    /// </summary>
    public void ParseData(string ReceiveInfo)
    {
        //可先用下面的模式測試
        if (ReceiveInfo.Length == 0) 
            ReceiveInfo = "{\"signature\" = \"Ai0N0Khs9CfIznONzSGTOvQ==\"; \"purchase-info\" = \"ewoJIm9yQiOwp9\"; \"environment\" = \"Sandbox\"; \"pod\" = \"100\"; \"signing-status\" = \"0\"; }";

        //去掉頭尾的大括號
        ReceiveInfo = ReceiveInfo.Substring(1, ReceiveInfo.Length - 2);
        
        string[] fields = ReceiveInfo.Split(new char[] { ';'});

        Dictionary<string, string> Datas = new Dictionary<string, string>();
        foreach (var item in fields)
        {
            AddField(item, Datas);
        }

        signature = GetFieldValue("signature", Datas);
        purchase_info = GetFieldValue("purchase-info", Datas);
        environment = GetFieldValue("environment", Datas);
        pod = GetFieldValue("pod", Datas);
        signing_status = GetFieldValue("signing-status", Datas);
    }

    /// <summary>
    /// The first quoted text is the name and the second the value: "pod" = "100" yields pod -&gt;
    /// 100. A piece without quotes adds nothing, a single quoted string gives an empty value, and a
    /// repeated name keeps its first value.
    /// </summary>
    private void AddField(string FieldStr, Dictionary<string, string> Fields )
    {
        
        int iIndex = FieldStr.IndexOf('\"');
        if (iIndex<0)
            return;

        string FieldName = string.Empty;
        string FieldValue = string.Empty;

         for (int iI = 0; iI < 100; iI++)
         {
             int iIndexEnd = FieldStr.IndexOf('\"', iIndex + 1);
             if (iIndexEnd < 0)
               break;

             string sTemp = FieldStr.Substring(iIndex + 1 , iIndexEnd - iIndex -1);
             if ( FieldName.Length == 0)
             {
                 FieldName =  sTemp;
             }
             else if ( FieldValue.Length == 0)
             {
                 FieldValue = sTemp;
             }
             else
             {
                 break;
             }

             iIndex = FieldStr.IndexOf('\"', iIndexEnd + 1);
             if (iIndex < 0)
                 break;
         }


         if ( Fields.ContainsKey( FieldName ) == false)
            Fields.Add(FieldName, FieldValue);
    }

    private string GetFieldValue(string FieldName, Dictionary<string, string> Fields)
    {
        if (Fields.ContainsKey(FieldName))
            return Fields[FieldName];

        return string.Empty;
    }

}
