// Stand-in for the Google in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): no store here, so every purchase answers unpaid (purchaseFailedEvent) unless a test's own call to GoogleIAB.TestSetNextPurchasePaid makes the next one paid.
using System;
using System.Collections.Generic;
using System.Globalization;

public static class GoogleIAB
{
	/// <summary>Billing response code of a purchase the player did not pay (user cancelled).</summary>
	public const int RESPONSE_USER_CANCELED = 1;

	static readonly object s_Lock = new object();
	static bool s_NextPurchasePaid = false;
	static int s_OrderCount = 0;
	static readonly List<GooglePurchase> s_Owned = new List<GooglePurchase>();

	public static void init(string publicKey)
	{
	}

	/// <summary>Test hook, for tests only: the next purchase is paid (true) or answers unpaid (false, the default).</summary>
	public static void TestSetNextPurchasePaid(bool paid)
	{
		lock (s_Lock)
			s_NextPurchasePaid = paid;
	}

	public static void purchaseProduct(string sku)
	{
		purchaseProduct(sku, "");
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		GooglePurchase purchase = null;
		lock (s_Lock)
		{
			if (s_NextPurchasePaid)
			{
				s_NextPurchasePaid = false;
				purchase = GooglePurchase.Paid(sku, developerPayload, ++s_OrderCount);
				s_Owned.Add(purchase);
			}
		}
		if (purchase != null)
			PluginCallbacks.Post(delegate { GoogleIABManager.RaisePurchaseSucceeded(purchase); });
		else
			PluginCallbacks.Post(delegate { GoogleIABManager.RaisePurchaseFailed("Purchase not paid: no store on this device", RESPONSE_USER_CANCELED); });
	}

	/// <summary>Answers with the paid purchases not consumed yet; no product details.</summary>
	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> owned;
		lock (s_Lock)
			owned = new List<GooglePurchase>(s_Owned);
		PluginCallbacks.Post(delegate { GoogleIABManager.RaiseQueryInventorySucceeded(owned, new List<GoogleSkuInfo>()); });
	}

	public static void consumeProduct(string sku)
	{
		lock (s_Lock)
			s_Owned.RemoveAll(p => p.productId == sku);
	}
}

public static class GoogleIABManager
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error, response);
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}
}

public class GooglePurchase
{
	public string productId;
	public string originalJson;
	public string signature;

	internal static GooglePurchase Paid(string sku, string developerPayload, int orderNumber)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["orderId"] = "TEST." + orderNumber.ToString(CultureInfo.InvariantCulture);
		data["productId"] = sku;
		data["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		data["purchaseState"] = 0;
		data["developerPayload"] = developerPayload ?? "";
		data["purchaseToken"] = Guid.NewGuid().ToString("N");

		GooglePurchase p = new GooglePurchase();
		p.productId = sku;
		p.originalJson = MiniJSON.Json.Serialize(data);
		p.signature = "";
		return p;
	}
}

public class GoogleSkuInfo
{
}
