// Stand-in for Unibill's PurchasableItem, PurchaseEvent and PurchaseFailedEvent: plain data.
public class PurchasableItem
{
	public PurchasableItem(string id, string name, string localizedTitle, string localizedPriceString)
	{
		Id = id;
		this.name = name;
		this.localizedTitle = localizedTitle;
		this.localizedPriceString = localizedPriceString;
	}

	public string Id { get; private set; }
	public string name { get; private set; }
	public string localizedTitle { get; private set; }
	public string localizedPriceString { get; private set; }

	public override string ToString()
	{
		return Id;
	}
}

public class PurchaseEvent
{
	public PurchaseEvent(PurchasableItem purchasedItem, string receipt)
	{
		PurchasedItem = purchasedItem;
		Receipt = receipt;
	}

	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }
}

namespace Unibill
{
	public class PurchaseFailedEvent
	{
		public PurchaseFailedEvent(PurchasableItem purchasedItem)
		{
			PurchasedItem = purchasedItem;
		}

		public PurchasableItem PurchasedItem { get; private set; }
	}
}
