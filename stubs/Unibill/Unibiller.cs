// Stand-in for the in-app billing plug-in: no store here, so it answers unpaid. Initialise reads the
// inventory from Resources and reports ready; every purchase fails unless a test's own call to
// RecordPayment marked that item paid, and then the purchase completes and restore reports it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id, name, isoCurrencySymbol;
	public decimal priceInLocalCurrency;
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;
	static HashSet<string> paid = new HashSet<string>();

	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

	public static void Initialise()
	{
		TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
		AllPurchasableItems = JsonDocument.Parse(inventory.text).RootElement.EnumerateArray().Select(e => new PurchasableItem
		{
			Id = e.GetProperty("id").GetString(),
			name = e.GetProperty("name").GetString(),
			isoCurrencySymbol = e.GetProperty("currency").GetString(),
			priceInLocalCurrency = e.GetProperty("price").GetDecimal(),
		}).ToArray();
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static int GetPurchaseCount(PurchasableItem item) => paid.Contains(item.Id) ? 1 : 0;

	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		if (paid.Contains(item.Id)) onPurchaseCompleteEvent?.Invoke(new Unibill.PurchaseEvent { PurchasedItem = item, Receipt = "test receipt " + item.Id });
		else onPurchaseFailed?.Invoke(new Unibill.PurchaseFailedEvent { PurchasedItem = item });
	}

	public static void restoreTransactions() => onTransactionsRestored?.Invoke(true);

	/// <summary>For tests only: records a payment for the item, as a store would after a real purchase.</summary>
	public static void RecordPayment(string id) => paid.Add(id);

	internal static void Clear()
	{
		onBillerReady = null; onTransactionsRestored = null; onPurchaseFailed = null; onPurchaseCompleteEvent = null; onPurchaseDeferred = null;
		paid.Clear();
		AllPurchasableItems = new PurchasableItem[0];
	}
}

namespace Unibill
{
	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem;
		public string Receipt;
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem;
	}
}
