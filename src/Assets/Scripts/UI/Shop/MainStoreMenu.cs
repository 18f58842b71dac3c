/*
 * On Start, gives the child StoreTemplate the store title and hides its back button and grid, if
 * there is a StoreTemplate.
 */
using UnityEngine;
using MelroLor;

public class MainStoreMenu : MonoBehaviour
{
	void Start()
	{
		StoreTemplate storeTemplate = GetComponentInChildren<StoreTemplate>();
		if (null != storeTemplate)
		{
			storeTemplate.SetTitle(LocalizedStrings.Instance.GetString("store_title"));
			storeTemplate.EnableBackButton(false);
			storeTemplate.EnableGrid = false;
		}
	}
}
