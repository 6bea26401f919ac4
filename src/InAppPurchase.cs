/*
 * Runs in-app purchases through the Kongregate bridge and hands each completion to a callback
 * registered for that product. Buy stores a callback under the full product id and records the
 * item being bought on FM2_PowerUpBase. It then sends only the last dot-separated part of the id
 * to Kongregate. When Kongregate reports success it calls PurchaseSuccessful with the prefixed id,
 * which looks up the callback and runs it. PauseGame and ResumeGame share saved time-scale and
 * button state, so they must be called as a pair, pause first.
 */
using System.Collections.Generic;
using UnityEngine;

public static class InAppPurchase
{
	public delegate void PurchaseEvent();

	private static bool eventsEnabled = false;

	private static List<AppStoreItem> receivedItems = null;

	private static bool googleIAB_inited = false;

	private static bool canMakePayments = false;

	private static bool restorePurchasesCompleted = true;

	private static AppStoreItem[] savedCollectedItems = null;

	private static bool productsReceived = false;

	/// <summary>
	/// Holds one callback per product id. A later registration for the same id is ignored with a
	/// warning, so the first callback stays in effect.
	/// </summary>
	private static Dictionary<string, PurchaseEvent> purchaseEvents = new Dictionary<string, PurchaseEvent>();

	/// <summary>
	/// Written by PauseGame and read by ResumeGame. Because it starts at 0, calling ResumeGame with
	/// no PauseGame before it sets the time scale to 0.
	/// </summary>
	private static float TimeScale = 0f;

	private static bool BoxEnabled = false;

	private static void Log(string title, string message)
	{
		Debug.Log("[InAppPurchase][" + title + "] - " + message);
	}

	private static void Error(string title, string message)
	{
		Debug.LogError("[InAppPurchase][" + title + "] - " + message);
	}

	private static void Warning(string title, string message)
	{
		Debug.LogWarning("[InAppPurchase][" + title + "] - " + message);
	}

	public static bool CanMakePayments
	{
		get
		{
			return false;
		}
	}

	public static bool RestorePurchaseCompeted
	{
		get
		{
			return restorePurchasesCompleted;
		}
	}

	private static void EnableEvents()
	{
		if (!eventsEnabled)
		{
			eventsEnabled = true;
		}
	}

	public static void ReceiveItemsInfo(AppStoreItem[] items)
	{
		EnableEvents();
	}

	public static bool IsProductsReceived
	{
		get
		{
			return productsReceived;
		}
	}

	private static void ProductListReceived(List<StoreKitProduct> productList)
	{
	}

	private static void PurchaseSuccessful(StoreKitTransaction transaction)
	{
	}

	/// <summary>
	/// An empty or omitted id does nothing; any other id runs the callback registered for it.
	/// </summary>
	public static void AfterVerification(string productIdentifier = "")
	{
		if (!string.IsNullOrEmpty(productIdentifier))
		{
			RunEvent(productIdentifier);
		}
	}

	/// <summary>
	/// Kongregate.PurchaseComplete passes the id with its fixed prefix added back. It therefore
	/// matches the key given to Buy only when that id used the same prefix.
	/// </summary>
	public static void PurchaseSuccessful(string itemID)
	{
		if (!string.IsNullOrEmpty(itemID))
		{
			Log("PurchaseSuccessful", itemID);
			RunEvent(itemID);
		}
		else
		{
			Error("PurchaseSuccessful", "itemID == " + itemID);
		}
	}

	private static void PurchaseFailed(string error)
	{
		Error("PurchaseFailed", error);
	}

	private static void PurchaseCanceled(string error)
	{
		Error("PurchaseCanceled", error);
	}

	private static void RestoreFinish()
	{
		Log("Restore Purchases", "Finish");
		restorePurchasesCompleted = true;
	}

	private static void RestoreFailed(string error)
	{
		Error("Restore Purchases", "Failed: " + error);
		restorePurchasesCompleted = true;
	}

	private static void AddEvent(string id, PurchaseEvent completeEvent)
	{
		if (!purchaseEvents.ContainsKey(id))
		{
			purchaseEvents.Add(id, completeEvent);
			Log("AddEvent", "Event of \"" + id + "\"");
		}
		else
		{
			Warning("AddEvent", "Event of \"" + id + "\" is already added to purchaseEvents");
		}
	}

	/// <summary>
	/// A missing id is logged, not thrown. A callback that throws carries the exception to the
	/// caller and skips the finish log.
	/// </summary>
	private static void RunEvent(string id)
	{
		if (purchaseEvents.ContainsKey(id))
		{
			Log("RunEvent", "start of \"" + id + "\"");
			purchaseEvents[id]();
			Log("RunEvent", "finish of \"" + id + "\"");
		}
		else
		{
			Error("RunEvent", "purchaseEvents not contains event of \"" + id + "\"");
		}
	}

	public static void RegisterItemAsEventListener(string id, PurchaseEvent completeEvent)
	{
		AddEvent(id, completeEvent);
		EnableEvents();
	}

	/// <summary>
	/// Scans back to the last '.' and removes everything up to and including it; for example
	/// "a.b.coinpack05" gives "coinpack05". With no dot the loop stops at -1, so Remove(0, 0)
	/// returns the id whole.
	/// </summary>
	private static string GetWebID(string itemID)
	{
		int i;
		for (i = itemID.Length - 1; i > -1 && itemID[i] != '.'; i--)
		{
		}
		return itemID.Remove(0, i + 1);
	}

	/// <summary>
	/// The callback is registered before the purchase request is sent, so it is already present
	/// when the success message arrives. Buying the same id again keeps the first callback.
	/// Kongregate.PurchaseFailed notifies the item stored in _purchasedItem.
	/// </summary>
	public static void Buy(FM2_PowerUpBase fm2_item, string id, PurchaseEvent completeEvent, bool nonConsumable)
	{
		RegisterItemAsEventListener(id, completeEvent);
		FM2_PowerUpBase._purchasedItem = fm2_item;
		Kongregate.PurchaseItem(GetWebID(id));
	}

	public static void RestorePurchases()
	{
		Debug.Log("RESTORE PURCHASES");
	}

	public static bool IsActivityShowed
	{
		get;
		private set;
	}

	private static void ShowActivity()
	{
	}

	private static void HideActivity()
	{
	}

	/// <summary>
	/// Saves the current time scale and the box button listener's enabled state, then freezes time
	/// and disables the listener. A second PauseGame before ResumeGame would save the already-zero
	/// scale.
	/// </summary>
	public static void PauseGame()
	{
		IsActivityShowed = true;
		TimeScale = Time.timeScale;
		Time.timeScale = 0f;
		BoxEnabled = BoxButtonListener.GetInstance().enabled;
		BoxButtonListener.GetInstance().enabled = false;
		if (RevivalTimer321.Instance != null)
		{
			RevivalTimer321.Instance.Stop();
		}
	}

	/// <summary>
	/// Puts back exactly what PauseGame saved and restarts the revival timer if one exists.
	/// </summary>
	public static void ResumeGame()
	{
		IsActivityShowed = false;
		Time.timeScale = TimeScale;
		BoxButtonListener.GetInstance().enabled = BoxEnabled;
		if (RevivalTimer321.Instance != null)
		{
			RevivalTimer321.Instance.Play();
		}
	}
}
