/*
 * Shows one in-app purchase card for the store product whose name matches productSlot, and starts
 * its purchase. Start finds the product in Unibiller.AllPurchasableItems, fills the sprite,
 * amount, title and price from it and IAPConfig, and deactivates the card if nothing matches.
 * Holding the button toggles the menu's uiBlocker. A click runs Load, which raises the blocker,
 * starts the handheld activity indicator and then calls Unibiller.initiatePurchase.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using MelroLor;

public class IAPCardItem : MonoBehaviour
{
	public EProductSlot productSlot;
	private PurchasableItem purchasableItem;
	private IAPMenuPanel	iapMenu;
	// Use this for initialization
	public void Start()
	{
		purchasableItem = GetPurchasableItem();
		
		UIButton openButton = transform.FindChild("BuildButton").gameObject.GetComponent<UIButton>();
		UIEventListener.Get(openButton.gameObject).onClick += OnOpenButtonClick;
		UIEventListener.Get(openButton.gameObject).onPress += OnOpenButtonPress;

		if (purchasableItem != null)
		{
			ProductInfo productInfo = IAPConfig.Instance.GetProductInfo(purchasableItem.Id);
			transform.FindChild("ObjectSprite").GetComponent<UISprite>().spriteName = productInfo.SpriteName;
			transform.FindChild("GemsAmountGroup/GemsAmount").GetComponent<UILabel>().text = LocalizedStrings.Instance.GetFormatString("premium_amount_format", productInfo.Amount);
			// If the store's title is just the slot name, the button's collider is switched off
			// and the Title label is left unchanged.
			if(purchasableItem.localizedTitle == productSlot.ToString())
			{
				openButton.collider.enabled = false;
			}
			else
			{
				string title = purchasableItem.localizedTitle;
				// Removes each parenthesised part, matched non-greedily, so "100 Gems (My Game)"
				// becomes "100 Gems ".
				title = Regex.Replace(title, @"\(.*?\)", string.Empty);
				transform.FindChild("Title").GetComponent<UILabel>().text = title;
			}
			
			transform.FindChild("Price").GetComponent<UILabel>().text = purchasableItem.localizedPriceString;
		}
		else
		{
			gameObject.SetActive(false);
		}
		iapMenu = FindObjectOfType(typeof(IAPMenuPanel)) as IAPMenuPanel;
	}
	
	private void OnOpenButtonClick(GameObject go)
	{
		AnimatedOverlay animatedOverlay = null;
		
		// Checks this transform first and then each parent, stopping at the first AnimatedOverlay
		// found.
		for (Transform parentTransform = transform;
			 null == animatedOverlay && null != parentTransform;
			 animatedOverlay = parentTransform.GetComponent<AnimatedOverlay>(), parentTransform = parentTransform.parent)
		{
		}
		
		if (null == animatedOverlay)
		{
			Debug.LogError("No animatedOverlay in parents of " + this);
		}
		
		MakePurchase();
	}

	private void OnOpenButtonPress(GameObject go, bool pressed)
	{
		if (null != iapMenu)
		{
			iapMenu.uiBlocker.SetActive(pressed);
		}
	}
	
	private PurchasableItem GetPurchasableItem()
	{
		var list = Unibiller.AllPurchasableItems;
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].name == productSlot.ToString())
			{
				return list[i];
			}
		}

		Debug.LogError("No such product: " + productSlot);
		return null;
	}
	
	private void MakePurchase()
	{
		Debug.Log("Make Purchase of " + purchasableItem.name);
		StartCoroutine(Load());
	}

	public IEnumerator Load()
	{
		UnityEngine.Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		if (null != iapMenu)
		{
			iapMenu.uiBlocker.SetActive(true);
		}
		UnityEngine.Handheld.StartActivityIndicator();

		// The purchase call waits until the end of this frame, after the blocker and indicator
		// have been switched on.
		yield return new WaitForEndOfFrame();

		Unibiller.initiatePurchase(purchasableItem, string.Empty);
	}
}
