// Stand-in for Prime31's Google in-app billing plugin: the store answers unpaid unless a test's own call set the next purchase paid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string orderId = "";
		public string productId = "";
		public string developerPayload = "";
		public string purchaseToken = "";
		public string originalJson = "";
		public string signature = "";

		public override string ToString()
		{
			return productId + " " + orderId;
		}
	}

	public class GoogleSkuInfo
	{
	}

	public static class GoogleIABManager
	{
#pragma warning disable 67	// raised by the real store only
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 67

		internal static void BillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		internal static void QueryInventorySucceeded(List<GooglePurchase> purchases)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(purchases, new List<GoogleSkuInfo>());
		}

		internal static void PurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}

		internal static void PurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(error, response);
		}

		internal static void ConsumeSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null)
				consumePurchaseSucceededEvent(purchase);
		}

		internal static void ConsumeFailed(string error)
		{
			if (consumePurchaseFailedEvent != null)
				consumePurchaseFailedEvent(error);
		}
	}

	// Purchases are held (as the store keeps them) until consumed.
	public static class GoogleIAB
	{
		static List<GooglePurchase> s_held = new List<GooglePurchase>();
		static bool s_nextPaid;

		// Test-only: the next purchaseProduct succeeds, once.
		public static void setNextPurchasePaid()
		{
			s_nextPaid = true;
		}

		// The receipt (originalJson) of a paid purchase of sku; the same for every purchase of that sku.
		public static string Receipt(string sku)
		{
			return "{\"orderId\":\"standin-" + sku + "\",\"productId\":\"" + sku + "\",\"purchaseToken\":\"standin-" + sku + "\"}";
		}

		public static void init(string publicKey)
		{
			Console.Out.WriteLine("buy: init");
			// publicKey is ignored and billingSupportedEvent fires inside this call, before init
			// returns; with Prime31 the answer comes later from the store.
			GoogleIABManager.BillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			// skus is ignored and the sku-info list is always empty; Prime31's query returns
			// details for the requested skus, and its events arrive later rather than inside the
			// call.
			GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(s_held));
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Console.Out.WriteLine("buy: purchase " + sku);
			if (!s_nextPaid)
			{
				GoogleIABManager.PurchaseFailed("purchase not paid", 1);
				return;
			}
			s_nextPaid = false;
			GooglePurchase p = new GooglePurchase();
			p.productId = sku;
			p.developerPayload = developerPayload ?? "";
			p.orderId = "standin-" + sku;
			p.purchaseToken = "standin-" + sku;
			p.originalJson = Receipt(sku);
			p.signature = "standin";
			s_held.Add(p);
			Console.Out.WriteLine("buy: paid " + p.originalJson);
			// The success event fires before purchaseProduct returns; with Prime31 it arrives
			// later through the manager, once the store has answered.
			GoogleIABManager.PurchaseSucceeded(p);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase p = s_held.Find(x => x.productId == sku);
			if (p == null)
			{
				GoogleIABManager.ConsumeFailed("not owned: " + sku);
				return;
			}
			s_held.Remove(p);
			Console.Out.WriteLine("buy: consume " + sku);
			GoogleIABManager.ConsumeSucceeded(p);
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			IEnumerable items = obj as IEnumerable;
			if (items == null || obj is string)
			{
				Debug.Log(obj);
				return;
			}
			List<string> texts = new List<string>();
			foreach (object item in items)
				texts.Add(item == null ? "null" : item.ToString());
			Debug.Log("[" + string.Join(", ", texts) + "]");
		}
	}
}
