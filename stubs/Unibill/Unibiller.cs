// Stand-in for the Unibill billing plug-in: items come from the inventory resource; billing answers unpaid.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id;
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem;
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseDeferred;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	public static PurchasableItem[] AllPurchasableItems = new PurchasableItem[0];
	public static string[] Errors = new string[0];

	// Inventory (the resource InAppManager checks): {"items":[{"id":"...","name":"...","price":"..."},...]}; only id is read.
	public static void Initialise()
	{
		List<PurchasableItem> items = new List<PurchasableItem>();
		TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
		if (inventory != null)
			using (JsonDocument doc = JsonDocument.Parse(inventory.text))
				foreach (JsonElement e in doc.RootElement.GetProperty("items").EnumerateArray())
					items.Add(new PurchasableItem { Id = e.GetProperty("id").GetString() });
		AllPurchasableItems = items.ToArray();
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(PurchasableItem item)
	{
		// No store is reached here: every purchase fails at once through onPurchaseFailed, whereas
		// Unibill hands the purchase to the platform's billing and reports the outcome later.
		onPurchaseFailed?.Invoke(item);
	}

	public static void restoreTransactions()
	{
		// Restores report success at once, with nothing restored.
		onTransactionsRestored?.Invoke(true);
	}

	public static void CompletePurchaseForTest(PurchasableItem item)
	{
		onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item });
	}

	public static void Reset()
	{
		onBillerReady = null;
		onTransactionsRestored = null;
		onPurchaseCancelled = null;
		onPurchaseFailed = null;
		onPurchaseDeferred = null;
		onPurchaseCompleteEvent = null;
		AllPurchasableItems = new PurchasableItem[0];
	}
}
