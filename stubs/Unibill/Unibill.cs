// Stand-in for Unibill (Outlinegames): a store with no payment service. The catalogue holds the product ids the game asks for; every purchase fails (unpaid) a frame later; a restore answers after a second with what a test's own call (CompletePurchaseForTest) paid.
using System;
using System.Collections.Generic;
using Unibill.Impl;

namespace Unibill.Impl
{
	public enum BillingPlatform { GooglePlay, AmazonAppStore, AppleAppStore }
}

public enum PurchaseType { Consumable, NonConsumable, Subscription }

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class ProductDefinition { }

public class PurchasableItem
{
	public string Id { get; private set; }
	public PurchaseType PurchaseType { get; private set; }
	/// <summary>No store details: price "1" as the game's own billing layer sets when product details are unavailable.</summary>
	public decimal priceInLocalCurrency { get { return 1m; } }
	public string localizedPriceString { get { return "1"; } }
	public string isoCurrencySymbol { get { return ""; } }

	internal PurchasableItem(string id, PurchaseType type) { Id = id; PurchaseType = type; }
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }

	internal PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
}

public static class Unibiller
{
	static readonly Dictionary<string, PurchasableItem> catalogue = new Dictionary<string, PurchasableItem>();
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
	static readonly Dictionary<string, decimal> balances = new Dictionary<string, decimal>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<bool> onTransactionsRestored;

	public static bool Initialised { get; private set; }
	public static BillingPlatform BillingPlatform { get { return BillingPlatform.GooglePlay; } }

	public static void Initialise(List<ProductDefinition> runtimeProducts)
	{
		StandInDriver.Later(() =>
		{
			Initialised = true;
			if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
		});
	}

	public static PurchasableItem[] AllNonConsumablePurchasableItems
	{
		get
		{
			List<PurchasableItem> items = new List<PurchasableItem>();
			foreach (PurchasableItem item in catalogue.Values)
				if (item.PurchaseType == PurchaseType.NonConsumable)
					items.Add(item);
			return items.ToArray();
		}
	}

	/// <summary>Adds the id to the catalogue the first time it is asked for. Currency packs and the
	/// starter pack are consumable (the game credits currency for them), everything else unlocks once.</summary>
	public static PurchasableItem GetPurchasableItemById(string unibillPurchasableId)
	{
		PurchasableItem item;
		if (catalogue.TryGetValue(unibillPurchasableId, out item))
			return item;
		string id = unibillPurchasableId;
		bool consumable = id.Contains("gold.") || id.Contains("gems.") || id.EndsWith("starterpack");
		item = new PurchasableItem(id, consumable ? PurchaseType.Consumable : PurchaseType.NonConsumable);
		catalogue[id] = item;
		return item;
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
	}

	public static decimal GetCurrencyBalance(string currencyIdentifier)
	{
		decimal balance;
		return balances.TryGetValue(currencyIdentifier, out balance) ? balance : 0m;
	}

	public static bool DebitBalance(string currencyIdentifier, decimal amount)
	{
		decimal balance = GetCurrencyBalance(currencyIdentifier);
		if (balance < amount)
			return false;
		balances[currencyIdentifier] = balance - amount;
		return true;
	}

	/// <summary>Nothing is paid here: the purchase fails a frame later.</summary>
	public static void initiatePurchase(PurchasableItem purchasable, string developerPayload = "")
	{
		StandInDriver.Later(() =>
		{
			if (onPurchaseFailed != null) onPurchaseFailed(purchasable);
		});
	}

	/// <summary>The store answers after a second, as after a round trip to its server.</summary>
	public static void restoreTransactions()
	{
		StandInDriver.Later(() =>
		{
			if (onTransactionsRestored != null) onTransactionsRestored(true);
		}, 30);
	}

	public static void clearTransactions()
	{
		purchaseCounts.Clear();
	}

	/// <summary>TEST ONLY: completes a purchase of the product as if it were paid (crediting the
	/// currency amount given, if any) and raises onPurchaseCompleteEvent. Nothing in the game or host calls this.</summary>
	public static void CompletePurchaseForTest(string id, string currencyIdentifier = null, decimal amount = 0m)
	{
		PurchasableItem item = GetPurchasableItemById(id);
		purchaseCounts[id] = GetPurchaseCount(item) + 1;
		if (currencyIdentifier != null)
			balances[currencyIdentifier] = GetCurrencyBalance(currencyIdentifier) + amount;
		if (onPurchaseCompleteEvent != null)
			onPurchaseCompleteEvent(new PurchaseEvent(item));
	}
}
