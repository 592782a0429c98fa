/*
 * Opens an external Android payment activity through Unity's Java bridge, passing the current
 * Unity activity, the account ID and a fixed code string to a static Java method.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

public static class PaymentSystem
{
    //特別增加 Zalvanor Payment SDK(商城越獄通道)
    public static void ZalvanorPayment(string AccountID)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass jc2 = new AndroidJavaClass("tw.com.nortano.p1paymentsdk.MainActivity");
        string strAccount = AccountID;
        string strCode = "46";
        jc2.CallStatic("ZalvanorPayment", jo, strAccount , strCode);
    }
}
