/*
 * On Start, sets the child StoreTemplate's title to the treasures text and hides its premium
 * button and grid; IAPCardItem toggles uiBlocker.
 */
using UnityEngine;
using MelroLor;

public class IAPMenuPanel : MonoBehaviour
{
	public GameObject uiBlocker;

	void Start()
	{
		StoreTemplate storeTemplate = GetComponentInChildren<StoreTemplate>();
		if (null != storeTemplate)
		{
			storeTemplate.SetTitle(LocalizedStrings.Instance.GetString("shop_treasures"));
			storeTemplate.EnablePremiumButton(false);
			storeTemplate.EnableGrid = false;
		}
	}
}
