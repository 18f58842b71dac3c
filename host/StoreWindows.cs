// The stores the HUD opens, as the editor saved them: the main store (RogueUIManager.StoreObject, EAction.OpenStore), a
// card per menu it opens, and the gem store (TreasureMenuObject, EAction.TreasureMenu), a card per product of
// Configs/productsAndroid. Each holds the scripts and named children its code finds; they draw nothing.
using System;
using MelroLor;
using UnityEngine;

public static class StoreWindows
{
	public static void Register()
	{
		// the project's script execution order: a store's list is ready before the window's script sets its title
		Engine.ExecutionOrder[typeof(StoreTemplate)] = -100;

		// "StoreMenu(Clone)/CardsGrid/BuildingsCardGroup" (the tutorials): each card opens its menu (StoreCardItem)
		Make.Prefab("Prefabs/UI/Windows/StoreMenu", go =>
		{
			Windows.Window(go);
			Windows.Store(go);
			GameObject grid = Make.Child(go, "CardsGrid");
			grid.AddComponent<UIGrid>();
			foreach (EMenuType target in new EMenuType[] { EMenuType.Rooms, EMenuType.Monsters, EMenuType.Skills, EMenuType.Treasures,
				EMenuType.Upgrade, EMenuType.Equipment })
				StoreCard(Make.Child(grid, (target == EMenuType.Rooms ? "Buildings" : target.ToString()) + "CardGroup"), target);
			go.AddComponent<MainStoreMenu>();
		});

		// the gem store: the products, their prices from the billing, and the blocker shown while a purchase runs
		Make.Prefab("Prefabs/UI/Windows/TreasureMenu", go =>
		{
			Windows.Window(go);
			Windows.Store(go);
			GameObject blocker = Make.Child(go, "UIBlocker");
			blocker.AddComponent<BoxCollider>();
			blocker.SetActive(false);
			GameObject grid = Make.Child(go, "CardsGrid");
			grid.AddComponent<UIGrid>();
			foreach (EProductSlot slot in Enum.GetValues(typeof(EProductSlot)))
				ProductCard(Make.Child(grid, slot + "CardItem"), slot);
			go.AddComponent<IAPMenuPanel>().uiBlocker = blocker;
		});
	}

	static void StoreCard(GameObject go, EMenuType target)
	{
		go.AddComponent<UISprite>();
		GameObject button = Make.Child(go, "BuildButton");
		button.AddComponent<BoxCollider>();
		button.AddComponent<GrayscaleButton>();
		Make.Child(go, "ObjectSprite").AddComponent<GrayscaleSprite>();
		Make.Child(go, "ComingSoonSprite").AddComponent<UISprite>().gameObject.SetActive(false);
		Make.Label(Make.Child(go, "NewItemsCounter"), "CounterLabel", "");
		GameObject locked = Make.Child(go, "LockedSprite");
		locked.AddComponent<UISprite>();
		Make.Label(locked, "LockedLabel", "");
		locked.SetActive(false);
		Make.Child(go, TutorialUIHighlighter.ARROW_SNAP_POINT);
		go.AddComponent<StoreCardItem>().OpenMenuTarget = target;
	}

	static void ProductCard(GameObject go, EProductSlot slot)
	{
		Make.Button(go, "BuildButton", null);
		Make.Child(go, "ObjectSprite").AddComponent<UISprite>();
		Make.Label(Make.Child(go, "GemsAmountGroup"), "GemsAmount", "");
		Make.Label(go, "Title", "");
		Make.Label(go, "Price", "");
		go.AddComponent<IAPCardItem>().productSlot = slot;
	}
}
