using System;
using System.IO;
using MelroLor;
using MelroLor.Server;
using UnityEngine;
using Xunit;

public class StoreTutorialTests
{
	// The HUD's premium button with no window open: the gem store lists productsAndroid's products at the billing's
	// prices; a purchase answers unpaid, the game says so, the gems stay; closed, the store leaves the HUD, again and again.
	[Fact]
	public void GemStoreListsTheProductsAndAnUnpaidPurchaseKeepsTheGems()
	{
		GameServer server = Farm(false);
		try
		{
			// The balance before buying, to show the failed purchase left it as it was.
			int gems = FarmClient.Instance.Context.Resources[EResourceType.Gold].CurValue;
			Assert.True(HostTests.Click("RogueUI/Camera/HUD/TopLeftAnchor/PremiumBar/AddPremiumButton"));
			// The card appears before its price label is filled, so comparing prices earlier would
			// meet empty labels.
			Assert.True(HostTests.Until(() => GameObject.Find("RogueUI/Camera/TreasureMenu(Clone)/CardsGrid/gems_pack_1CardItem/Price") != null
				&& Label("RogueUI/Camera/TreasureMenu(Clone)/CardsGrid/gems_pack_1CardItem/Price") != "", 5f));
			foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
				Assert.Equal(item.localizedPriceString, Label("RogueUI/Camera/TreasureMenu(Clone)/CardsGrid/" + item.name + "CardItem/Price"));
			// The loop also passes on an empty list; the count makes sure all three products were
			// checked.
			Assert.Equal(3, Unibiller.AllPurchasableItems.Length);

			Assert.True(HostTests.Click("RogueUI/Camera/TreasureMenu(Clone)/CardsGrid/gems_pack_2CardItem/BuildButton"));
			Shown("RogueUI/Camera/MessagePopup(Clone)");
			Assert.Equal(LocalizedStrings.Instance.GetString("purchase_failed"), Label("RogueUI/Camera/MessagePopup(Clone)/InfoLabel"));
			Assert.Equal(gems, FarmClient.Instance.Context.Resources[EResourceType.Gold].CurValue);

			Assert.True(HostTests.Click("RogueUI/Camera/MessagePopup(Clone)/OkButton"));
			Assert.True(HostTests.Until(() => GameObject.Find("RogueUI/Camera/MessagePopup(Clone)") == null, 5f));
			// closed, and opened and closed again: the HUD stays
			for (int i = 0; i < 2; i++)
			{
				// The first pass finds the gem store still open under the closed popup; the second
				// reopens it from the HUD.
				if (i > 0)
					Assert.True(HostTests.Click("RogueUI/Camera/HUD/TopLeftAnchor/PremiumBar/AddPremiumButton"));
				Shown("RogueUI/Camera/TreasureMenu(Clone)");
				Assert.True(HostTests.Click("RogueUI/Camera/TreasureMenu(Clone)/StoreTemplateSpawner/StoreTemplate/CloseButton"));
				Assert.True(HostTests.Until(() => GameObject.Find("RogueUI/Camera/TreasureMenu(Clone)") == null, 5f));
			}
			Assert.NotNull(GameObject.Find("RogueUI/Camera/HUD/BuildButton"));
		}
		finally
		{
			// Runs even when an assertion fails, so the next test (tests run one at a time) starts
			// from a fresh world.
			Engine.Reset();
			server.Stop();
		}
	}

	// The HUD's build button opens the main store, and each of its cards the menu it names (the research menu lists the
	// monsters' and the potions' research), whose back button returns to the main store.
	[Fact]
	public void BuildButtonOpensTheStoreAndEachCardItsMenu()
	{
		GameServer server = Farm(false);
		try
		{
			// Paired by index with menus: the buildings' card and the monsters' card both open the
			// build menu.
			string[] cards = { "BuildingsCardGroup", "MonstersCardGroup", "SkillsCardGroup", "TreasuresCardGroup", "UpgradeCardGroup" };
			string[] menus = { "BuildMenu(Clone)", "BuildMenu(Clone)", "BuildSkillsMenu(Clone)", "TreasureMenu(Clone)", "ResearchMenu(Clone)" };
			Assert.True(HostTests.Click("RogueUI/Camera/HUD/BuildButton"));
			for (int i = 0; i < cards.Length; i++)
			{
				Shown("RogueUI/Camera/StoreMenu(Clone)");
				Assert.True(HostTests.Click("RogueUI/Camera/StoreMenu(Clone)/CardsGrid/" + cards[i] + "/BuildButton"));
				string menu = "RogueUI/Camera/" + menus[i];
				// The stack must name the new window and the store must be gone, since a found
				// path alone would not show the switch. menus[i] is read while i is still this
				// pass's.
				Assert.True(HostTests.Until(() => UIStackManager.Instance.GetCurrentWindow().name == menus[i]
					&& GameObject.Find("RogueUI/Camera/StoreMenu(Clone)") == null, 5f));
				Shown(menu);
				string grid = menu + "/StoreTemplateSpawner/StoreTemplate/ItemsRoot/ItemsScrollableView/Grid/";
				if (cards[i] == "UpgradeCardGroup")
					Assert.True(GameObject.Find(grid + "name_SpiderCardItem") != null && GameObject.Find(grid + "name_CharacterSelfHealCardItem") != null);
				Assert.True(HostTests.Click(menu + "/StoreTemplateSpawner/StoreTemplate/MainStoreButton"));
				Assert.True(HostTests.Until(() => GameObject.Find(menu) == null, 5f));
			}
			// After the last back button the main store is shown again.
			Shown("RogueUI/Camera/StoreMenu(Clone)");
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// A store window's premium button hides that window and opens the gem store, where that button is hidden.
	[Fact]
	public void StoreWindowsPremiumButtonOpensTheGemStore()
	{
		GameServer server = Farm(false);
		try
		{
			string bars = "/StoreTemplateSpawner/StoreTemplate/ResourceBars/PremiumBar/AddPremiumButton";
			Assert.True(HostTests.Click("RogueUI/Camera/HUD/BuildButton"));
			Shown("RogueUI/Camera/StoreMenu(Clone)");
			Assert.True(HostTests.Click("RogueUI/Camera/StoreMenu(Clone)" + bars));
			Shown("RogueUI/Camera/TreasureMenu(Clone)");
			Assert.True(HostTests.Until(() => GameObject.Find("RogueUI/Camera/StoreMenu(Clone)") == null, 5f));
			Assert.Null(GameObject.Find("RogueUI/Camera/TreasureMenu(Clone)" + bars));
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// A fresh account's tutorial (what the server gives a new or reset account) to its end: each message goes at a tap,
	// each step highlights the control it names and a click on it goes on: the skeleton summoned, the defence on one's
	// own dungeon (the hero walks to the skeleton's door and fights it), the raid on the tutorial's dungeon (the
	// skeleton guarding the gold mine, whose loot button then takes no click; once no door is left shut the skill
	// button, then the boss, and the raid ends with the throne), the hero's level-up, the brewery and its potions, the
	// quest's reward, the gold mine boosted, then the name: refused while empty, kept once typed, and the server no
	// longer counts the account new.
	[Fact]
	public void FreshAccountTutorialRunsToItsEnd()
	{
		GameServer server = Farm(true);
		// The first raid, the defence, gets 20 s, and the skeleton's death is then awaited for up
		// to 30 s.
		server.RaidMilliseconds = 20000;
		try
		{
			string store = "StoreTemplateSpawner/StoreTemplate/ItemsRoot/ItemsScrollableView/Grid/";
			Steps("", "HUD/BuildButton", "StoreMenu(Clone)/CardsGrid/MonstersCardGroup/BuildButton",
				"BuildMenu(Clone)/" + store + "skeleton_warrior_nameCardItem/UpgradeButton", "BuildingModeUI(Clone)/GameObject/OkButton");
			ActionButton();
			Assert.True(HostTests.Until(() => Skeleton() != null && Skeleton().IsDead, 30f));
			// the raid ends, back at the farm the defence has won
			Assert.True(HostTests.Until(() => GameObject.Find("RogueUI/Camera/TutorialMessagePopup(Clone)") != null, 40f));
			Steps("");
			// Set before the action button starts the next raid, which still has the skill and
			// boss steps to run.
			server.RaidMilliseconds = 180000;
			ActionButton();
			Steps("RaidUI/Camera/MatchingPopup(Clone)/AttackButton", "");
			// The loot button is there but its collider is off, so it takes no click.
			Assert.True(HostTests.Until(() => GameObject.Find("RaidUI/Camera/LootButton(Clone)/Background") != null
				&& !GameObject.Find("RaidUI/Camera/LootButton(Clone)/Background").collider.enabled, 20f));
			// the skill button's step comes once the hero has opened the castle
			Advance("RaidUI/Camera/SkillsManager(Clone)/Background/SkillsManagerGrid/SkillButton(Clone)", 40f);
			Assert.True(HostTests.Until(() => GameObject.Find("RaidUI/Camera/LevelEnd(Clone)/RaidResultLabel") != null, 40f));
			Assert.Equal("100%", Label("RaidUI/Camera/LevelEnd(Clone)/RaidResultLabel"));
			Assert.True(HostTests.Click("RaidUI/Camera/LevelEnd(Clone)/ReturnButton"));
			string hero = "CharacterStats(Clone)/InventoryGroup/StatsGroup/CharacterInfo/";
			Steps("", "HUD/CharButtonGroup/CharButtonGroupTablet/CharacterButton", hero + "LevelUpButton",
				"UpgradeCharacterPopup(Clone)/UpgradePopupTemplateSpawner/ObjectPopupTemplate/UpgradeButton", hero + "FinishNowButton",
				"CharacterStats(Clone)/CloseButton", "", "HUD/BuildButton", "StoreMenu(Clone)/CardsGrid/BuildingsCardGroup/BuildButton",
				"BuildMenu(Clone)/" + store + "skill_factory_nameCardItem/UpgradeButton", "BuildingModeUI(Clone)/GameObject/OkButton", "",
				"HUD/BuildingButtonsPanel/BuildButton", "");
			string potion = "BuildSkillsMenu(Clone)/" + store + "skill_power_chop_nameCardItem/UpgradeButton";
			// Five steps on the same card, since each brew is its own highlighted step.
			Steps(potion, potion, potion, potion, potion, "BuildSkillsMenu(Clone)/StoreTemplateSpawner/StoreTemplate/CloseButton",
				"HUD/BuildingButtonsPanel/BoostButton", "", "HUD/QuestsButton", "QuestsPanel(Clone)/ScrollView/Grid/SummonMonster/ClaimButton",
				"QuestsPanel(Clone)/CloseButtonPanel/CloseButton", "", "", "HUD/BuildButton", "StoreMenu(Clone)/CardsGrid/BuildingsCardGroup/BuildButton",
				"BuildMenu(Clone)/" + store + "paper_generator_nameCardItem/UpgradeButton", "BuildingModeUI(Clone)/GameObject/OkButton",
				"HUD/BuildingButtonsPanel/BoostButton", "", "HUD/BuildingButtonsPanel/BoostButton", "", "");

			string popup = "RogueUI/Camera/TutorialMessagePopup(Clone)";
			Assert.True(HostTests.Until(() => GameObject.Find(popup + "/TextInputGroup/TextInput") != null, 5f));
			// One frame so the input's scripts have started before its value is set.
			Engine.Step();
			UIInput input = GameObject.Find(popup + "/TextInputGroup/TextInput").GetComponent<UIInput>();
			input.value = "";
			// With an empty name the confirm button is not there to press.
			Assert.Null(GameObject.Find(popup + "/ConfirmButton"));
			input.value = "Melro";
			// The click is retried until it lands and the name has reached the server.
			Assert.True(HostTests.Until(() => HostTests.Click(popup + "/ConfirmButton") && server.Account.UserName == "Melro", 5f));
			Assert.False(server.Account.IsNew);
			Assert.True(TutorialController.Instance == null);
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// the skeleton in the raid on one's own dungeon
	static RaidMonsterState Skeleton()
	{
		// With no raid client yet this returns null, so the wait keeps polling.
		if (RaidClient.Instance == null)
			return null;
		foreach (RaidBaseState state in RaidClient.Instance.Context.SteeringRegistry.Values)
		{
			RaidMonsterState monster = state as RaidMonsterState;
			if (monster != null && monster.ObjectType == EDungeonObjectType.SkeletonWarrior)
				return monster;
		}
		return null;
	}

	// The message's button (the defence, the revenge), pressed until it takes the hero to a raid.
	static void ActionButton()
	{
		bool clicked = false;
		Assert.True(HostTests.Until(() =>
		{
			// Clicks until one lands; once the button is gone after a click, the wait holds only
			// when a raid client exists.
			if (HostTests.Click("RogueUI/Camera/TutorialMessagePopup(Clone)/ActionButton"))
				clicked = true;
			else if (clicked)
				return RaidClient.Instance != null;
			return false;
		}, 10f));
	}

	// The tutorial's steps in turn: "" the message on top, tapped away, else the control the step highlights, clicked.
	static void Steps(params string[] steps)
	{
		foreach (string step in steps)
		{
			if (step == "")
				Dismiss();
			else
				Advance(step);
		}
	}

	// The tutorial's message that waits for a tap goes away at one (once its block time is over); a message beside a
	// highlighted step (not modal) stays.
	static void Dismiss()
	{
		GameObject popup = null;
		Assert.True(HostTests.Until(() =>
		{
			// Only a modal message waits for a tap; a non-modal one beside a highlighted step
			// would never go away.
			TutorialMessagePopup modal = Array.Find(UnityEngine.Object.FindObjectsOfType<TutorialMessagePopup>(), m => m.Modal);
			popup = modal != null ? modal.gameObject : null;
			return popup != null;
		}, 10f));
		Assert.True(HostTests.Until(() =>
		{
			// Taps during the block time change nothing, so it clicks every frame. popup is never
			// reassigned here, so the wait ends when the destroyed object compares equal to null.
			if (popup != null)
				UICamera.Click(popup);
			return popup == null;
		}, 10f));
	}

	// The control a step highlights (under the farm's UI camera unless the path is a whole one), clicked once the
	// highlighter is on it (within seconds).
	static void Advance(string step, float seconds = 10f)
	{
		GameObject control = null;
		// Raid UI paths are given whole; all others sit under the farm's UI camera.
		string path = step.StartsWith("RaidUI/") ? step : "RogueUI/Camera/" + step;
		// Waiting for the highlighter to point at this control keeps the click from coming before
		// its step.
		Assert.True(HostTests.Until(() => (control = GameObject.Find(path)) != null
			&& Array.Exists(UnityEngine.Object.FindObjectsOfType<TutorialUIHighlighter>(), h => h.ClickableControl == control), seconds), step);
		Engine.Step();
		UICamera.Click(control);
	}

	// The host's farm against the server stand-in in this process, its dungeon loaded.
	static GameServer Farm(bool newAccount)
	{
		GameServer server = Scene.StartServer();
		// A reset account is new, which gives it the tutorial.
		if (newAccount)
			server.Account.Reset();
		// Levels are registered before Adventure is loaded by name.
		Levels.Register();
		Application.LoadLevel("Adventure");
		Assert.True(HostTests.Until(() => TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded, 10f));
		// One frame so the loaded scene's scripts have started.
		Engine.Step();
		return server;
	}

	// A window just shown: there, and its scripts started.
	static void Shown(string path)
	{
		Assert.True(HostTests.Until(() => GameObject.Find(path) != null, 5f), path);
		Engine.Step();
	}

	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}
}
