// Stand-in for the OpenIAB billing plug-in (OnePF): no store here, so every purchase answers unpaid.
// Only a test's own call may mark a SKU paid (paidByTest) or add an owned purchase (owned).
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING }
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public Dictionary<string, string> storeKeys;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public string[] prefferedStoreNames, availableStoreNames;
		public SearchStrategy storeSearchStrategy;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Purchase
	{
		public string Sku;
		public override string ToString () { return "Purchase " + Sku; }
	}

	public class Inventory
	{
		readonly List<Purchase> purchases;
		public Inventory (IEnumerable<Purchase> purchases) { this.purchases = purchases.ToList (); }
		public Purchase GetPurchase (string sku) { return purchases.FirstOrDefault (p => p.Sku == sku); }
		public override string ToString () { return "Inventory [" + string.Join (", ", purchases) + "]"; }
	}

	public static class OpenIABEventManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<Purchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
		public static Action<int, string> purchaseFailedEvent;
	}

	public static class OpenIAB
	{
		public static readonly Dictionary<string, string> skuMap = new Dictionary<string, string> ();
		public static readonly HashSet<string> paidByTest = new HashSet<string> ();
		public static readonly List<Purchase> owned = new List<Purchase> ();

		public static void mapSku (string sku, string storeName, string storeSku) { skuMap [storeName + "/" + sku] = storeSku; }
		/// <summary>
		/// Ignores its options and reports billing supported at once, inside the call, with no
		/// store to ask.
		/// </summary>
		public static void init (Options options) { OpenIABEventManager.billingSupportedEvent?.Invoke (); }

		public static void queryInventory (string[] skus)
		{
			// The SKUs asked for are ignored; the inventory holds every purchase in owned.
			OpenIABEventManager.queryInventorySucceededEvent?.Invoke (new Inventory (owned));
		}

		public static void purchaseProduct (string sku, string developerPayload)
		{
			if (!paidByTest.Contains (sku)) {
				OpenIABEventManager.purchaseFailedEvent?.Invoke (-1005, "not paid: " + sku);
				return;
			}
			Purchase purchase = new Purchase { Sku = sku };
			owned.Add (purchase);
			OpenIABEventManager.purchaseSucceededEvent?.Invoke (purchase);
		}

		public static void consumeProduct (Purchase purchase)
		{
			owned.Remove (purchase);
			OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke (purchase);
		}
	}
}
