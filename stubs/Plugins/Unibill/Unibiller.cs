// Stand-in for Unibill's Unibiller: there is no store, so billing answers unpaid and no purchase ever
// completes by itself; only a test's own call to SimulatePurchaseForTest completes one. The items on sale are the
// products of Configs/productsAndroid (id and name its key, title its Name, price its Price: what the store would list).
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	public static PurchasableItem[] AllPurchasableItems
	{
		get
		{
			List<PurchasableItem> items = new List<PurchasableItem>();
			TextAsset products = Resources.Load<TextAsset>("Configs/productsAndroid");
			if (products != null)
				foreach (XElement product in XDocument.Parse(products.text).Root.Elements("ProductInfo"))
					items.Add(new PurchasableItem((string)product.Attribute("key"), (string)product.Attribute("key"),
						(string)product.Attribute("Name"), (string)product.Attribute("Price")));
			return items.ToArray();
		}
	}

	// The settings are not read.
	public static void Initialise(object settings)
	{
		if (onBillerReady != null)
		{
			onBillerReady(UnibillState.CRITICAL_ERROR);
		}
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		return 0;
	}

	public static int GetPurchaseCount(string itemId)
	{
		return 0;
	}

	// Unpaid: the purchase fails at once.
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		if (onPurchaseFailed != null)
		{
			onPurchaseFailed(new Unibill.PurchaseFailedEvent(item));
		}
	}

	// TEST ONLY: completes a purchase of the item, as a store would after payment. Nothing in the game,
	// the host or any setting calls this; a test calls it to drive the purchase path.
	public static void SimulatePurchaseForTest(PurchasableItem item, string receipt)
	{
		if (onPurchaseCompleteEvent != null)
		{
			onPurchaseCompleteEvent(new PurchaseEvent(item, receipt));
		}
	}
}

// The only state this stand-in reports: no store could be reached.
public enum UnibillState
{
	CRITICAL_ERROR
}
