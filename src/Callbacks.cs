/// <summary>
/// Callback signatures for a purchase ID that succeeds with a receipt, fails with errors, or is
/// cancelled.
/// </summary>
public delegate void PurchaseSuccessCallback(string ID, string Receipt, object pReceiptInfo);
public delegate void PurchaseFailedCallback(string ID, UnibillError[] Errors);
public delegate void PurchaseCancelledCallback(string ID);
