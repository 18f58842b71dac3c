/*
 * Connects Unibill in-app purchase events to game behaviour. Purchase outcomes go to the server,
 * the UI and analytics. Awake subscribes the handlers and then starts the biller, and OnDestroy
 * removes the same handlers. Every purchase outcome calls FinishPurchase, which stops the activity
 * indicator and unblocks the purchase panel. A successful purchase sends the item id and receipt
 * to the server through the network peer and then logs analytics events.
 */
using UnityEngine;
using Unibill;
using System.Collections.Generic;
using MelroLor.Rpc.Api;

public class IAPController : MonoBehaviour {

	/// <summary>
	/// The handlers are attached before Initialise, so events raised while the biller starts up
	/// still reach this component.
	/// </summary>
	void Awake () {
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseRefunded += onRefunded;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		//Call initialise
		Unibiller.Initialise(null);
	}

	private void onBillerReady(UnibillState state) {
		Debug.Log("onBillerReady:" + state);
	}
	
	private void onTransactionsRestored(bool success) {
		Debug.Log("Transactions restored.");
	}

	private void onPurchased(PurchaseEvent e) {
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		// Only the first 10 characters of the receipt are logged, and Min keeps Substring in range
		// when the receipt is shorter.
		Debug.Log ("Receipt: " + e.Receipt.Substring (0, System.Math.Min (10, e.Receipt.Length)));
		Debug.Log(string.Format ("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
		GlobalRpcApi.SendAddPremiumCurrency (PNetU.Net.Peer, e.PurchasedItem.Id, e.Receipt);
		FinishPurchase();
		LogPurchase (e);
	}

	private void onRefunded(PurchasableItem item) {
		Debug.Log("Purchase refunded: " + item.Id);
		FinishPurchase ();
	}

	private void onFailed(Unibill.PurchaseFailedEvent failedEvent) {
		Debug.Log("Purchase failed: " + failedEvent.PurchasedItem);
		FinishPurchase ();
		FindObjectOfType<UIStackManager> ().ShowMessagePopup (MelroLor.LocalizedStrings.Instance.GetString ("purchase_failed", MelroLor.LocalizedStrings.ELocale.None),
		                                                      string.Empty, null);
	}
	
	/// <summary>
	/// The purchase panel may not exist, so the blocker is only hidden when FindObjectOfType finds
	/// one.
	/// </summary>
	private void FinishPurchase() {
		Handheld.StopActivityIndicator ();
		IAPMenuPanel panel = FindObjectOfType (typeof(IAPMenuPanel)) as IAPMenuPanel;
		if (null != panel) {
			panel.uiBlocker.SetActive (false);
		}
	}

	private void LogPurchase( PurchaseEvent e ) {
		string packName = e.PurchasedItem.Id;
		Dictionary<string,object> packNameParam = new Dictionary<string, object> ();
		packNameParam.Add ("Pack name", packName);
		ApplicationManager.Instance.AnalyticsApi.LogEvent ("Gem pack purchased", packNameParam);
		// A count of 1 means this pack has just been bought for the first time. The same
		// dictionary is reused, so "Pack name" is removed here and added back only for the overall
		// first-purchase event.
		if (Unibiller.GetPurchaseCount (packName) == 1) {
			packNameParam.Remove ("Pack name");
			packNameParam.Add ("Hero level", FarmClient.Instance.Context.PlayerCharacter.CharacterLevel);
			// Days counts whole days since the stored first launch, plus one. For example, a first
			// launch 30 hours ago gives Days 1 and play day 2.
			System.TimeSpan diff = System.DateTime.Now - System.DateTime.Parse (PlayerPrefs.GetString ("first_launch"));
			packNameParam.Add ("Play day", diff.Days + 1);
			ApplicationManager.Instance.AnalyticsApi.LogEvent ("First purchase of " + packName, packNameParam);
			int count = 0;
			bool isFirst = true;
			// The loop adds up purchase counts across every item and stops once the total passes
			// 1. The event counts as the player's first purchase ever only when this purchase is
			// the only one.
			foreach (PurchasableItem item in Unibiller.AllPurchasableItems) {
				count += Unibiller.GetPurchaseCount (item.Id);
				if (count > 1) {
					isFirst = false;
					break;
				}
			}
			if (isFirst) {
				packNameParam.Add ("Pack name", packName);
				ApplicationManager.Instance.AnalyticsApi.LogEvent ("First purchase", packNameParam);
			}
		}
	}
	
	/// <summary>
	/// These unsubscriptions mirror Awake, so the Unibiller events hold no handlers of this
	/// destroyed component.
	/// </summary>
	private void OnDestroy() {
		FinishPurchase ();
		Unibiller.onBillerReady -= onBillerReady;
		Unibiller.onTransactionsRestored -= onTransactionsRestored;
		Unibiller.onPurchaseRefunded -= onRefunded;
		Unibiller.onPurchaseFailed -= onFailed;
		Unibiller.onPurchaseCompleteEvent -= onPurchased;
	}

}
