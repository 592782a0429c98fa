// Stand-in for the Unibill billing plugin on Google Play: it initialises with the products of the game's inventory
// (Resources/unibillInventory.json: purchasableItems, each with its id, name, Google Play id and the price the store shows for it), and no payment is
// ever made here, so a purchase fails through onPurchaseFailed (PURCHASE_NOT_APPROVED); without an inventory it reports
// CRITICAL_ERROR. Only a test's own Unibiller.TestSetStore / TestApproveNextPurchase calls set another store or let a purchase succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Unibill;
using Unibill.Impl;

namespace Unibill.Impl
{
	public enum BillingPlatform { GooglePlay, AppleAppStore, FakeStore }
}

namespace Unibill
{
	public enum UnibillState { SUCCESS, CRITICAL_ERROR }

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }

		public PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
	}
}

public enum UnibillError { BILLING_NOT_AVAILABLE, PURCHASE_NOT_APPROVED }

public class PurchasableItem
{
	public string Id;			// the game's id for the item
	public string LocalId;		// the item's id on the current store
	public string name;
	public string localizedPriceString;
	public Dictionary<BillingPlatform, string> platformBundles = new Dictionary<BillingPlatform, string>();
}

public static class Unibiller
{
	static PurchasableItem[] s_Items = new PurchasableItem[0];
	static bool s_HasStore;
	static string s_ApprovedReceipt;
	static readonly List<UnibillError> s_Errors = new List<UnibillError>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseCancelled;

	public static BillingPlatform BillingPlatform { get; private set; } = BillingPlatform.FakeStore;
	public static PurchasableItem[] AllPurchasableItems { get { return s_Items; } }
	public static UnibillError[] Errors { get { return s_Errors.ToArray(); } }

	// Test hook: a store on this platform offering these items, for the next Initialise.
	public static void TestSetStore(BillingPlatform platform, params PurchasableItem[] items)
	{
		BillingPlatform = platform;
		s_Items = items;
		s_HasStore = true;
	}

	// Test hook: the next purchase completes with this receipt instead of failing.
	public static void TestApproveNextPurchase(string receipt)
	{
		s_ApprovedReceipt = receipt;
	}

	public static void Initialise(List<PurchasableItem> runtimeProducts)
	{
		s_Errors.Clear();
		UnityEngine.TextAsset inventory = s_HasStore ? null : UnityEngine.Resources.Load("unibillInventory") as UnityEngine.TextAsset;
		if (inventory != null)
		{
			JsonArray items = JsonNode.Parse(inventory.text)["purchasableItems"] as JsonArray;
			s_Items = items == null ? new PurchasableItem[0] : items.Select(n => new PurchasableItem { Id = (string)n["id"], LocalId = (string)n["GooglePlay"], name = (string)n["name"],
				localizedPriceString = (string)n["localizedPriceString"],
				platformBundles = { [BillingPlatform.GooglePlay] = (string)n["GooglePlay"] } }).ToArray();
			BillingPlatform = BillingPlatform.GooglePlay;
			s_HasStore = s_Items.Length > 0;
		}
		if (!s_HasStore) s_Errors.Add(UnibillError.BILLING_NOT_AVAILABLE);
		onBillerReady?.Invoke(s_HasStore ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return Array.Find(s_Items, i => i.Id == id || i.LocalId == id);
	}

	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		PurchasableItem item = GetPurchasableItemById(purchasableId);
		s_Errors.Clear();
		if (item == null) { s_Errors.Add(UnibillError.BILLING_NOT_AVAILABLE); return; }
		string receipt = s_ApprovedReceipt;
		s_ApprovedReceipt = null;
		if (receipt != null) { onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item, receipt)); return; }
		s_Errors.Add(UnibillError.PURCHASE_NOT_APPROVED);
		onPurchaseFailed?.Invoke(item);
	}
}
