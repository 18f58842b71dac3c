using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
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
			int gems = FarmClient.Instance.Context.Resources[EResourceType.Gold].CurValue;
			Assert.True(HostTests.Click("RogueUI/Camera/HUD/TopLeftAnchor/PremiumBar/AddPremiumButton"));
			Assert.True(HostTests.Until(() => GameObject.Find("RogueUI/Camera/TreasureMenu(Clone)/CardsGrid/gems_pack_1CardItem/Price") != null
				&& Label("RogueUI/Camera/TreasureMenu(Clone)/CardsGrid/gems_pack_1CardItem/Price") != "", 5f));
			foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
				Assert.Equal(item.localizedPriceString, Label("RogueUI/Camera/TreasureMenu(Clone)/CardsGrid/" + item.name + "CardItem/Price"));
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
			Engine.Reset();
			server.Stop();
		}
	}

	// The HUD's build button opens the main store, and each of its cards the menu it names.
	[Fact]
	public void BuildButtonOpensTheStoreAndEachCardItsMenu()
	{
		GameServer server = Farm(false);
		try
		{
			string[] cards = { "BuildingsCardGroup", "MonstersCardGroup", "SkillsCardGroup", "TreasuresCardGroup", "UpgradeCardGroup" };
			string[] menus = { "BuildMenu(Clone)", "BuildMenu(Clone)", "BuildSkillsMenu(Clone)", "TreasureMenu(Clone)", "ResearchMenu(Clone)" };
			for (int i = 0; i < cards.Length; i++)
			{
				Assert.True(HostTests.Click("RogueUI/Camera/HUD/BuildButton"));
				Shown("RogueUI/Camera/StoreMenu(Clone)");
				Assert.True(HostTests.Click("RogueUI/Camera/StoreMenu(Clone)/CardsGrid/" + cards[i] + "/BuildButton"));
				string menu = "RogueUI/Camera/" + menus[i];
				Assert.True(HostTests.Until(() => UIStackManager.Instance.GetCurrentWindow().name == menus[i]
					&& GameObject.Find("RogueUI/Camera/StoreMenu(Clone)") == null, 5f));
				Shown(menu);
				Assert.True(HostTests.Click(menu + "/StoreTemplateSpawner/StoreTemplate/CloseButton"));
				Assert.True(HostTests.Until(() => GameObject.Find(menu) == null, 5f));
			}
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// A new account's tutorial: after its first message, each step highlights the control it names (build button, the
	// store's monsters card, the skeleton's card, the placement's OK) and a click on it goes on, until the skeleton is
	// summoned and the defence tutorial follows.
	[Fact]
	public void FreshAccountTutorialHighlightsEachStepUntilTheSkeletonIsSummoned()
	{
		GameServer server = Farm(true);
		try
		{
			Assert.True(HostTests.Until(() => !HostTests.Click("RogueUI/Camera/TutorialMessagePopup(Clone)")
				&& UnityEngine.Object.FindObjectOfType<TutorialUIHighlighter>() != null, 10f));
			string[] steps = { "HUD/BuildButton", "StoreMenu(Clone)/CardsGrid/MonstersCardGroup/BuildButton",
				"BuildMenu(Clone)/StoreTemplateSpawner/StoreTemplate/ItemsRoot/ItemsScrollableView/Grid/skeleton_warrior_nameCardItem/UpgradeButton",
				"BuildingModeUI(Clone)/GameObject/OkButton" };
			foreach (string step in steps)
				Advance(step);
			Assert.True(HostTests.Until(() => TutorialController.Instance.CurrentTutorial is DefenceTutorial, 10f));
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// The tutorial's last part on an account without generators (as a new one): a gold mine built and boosted as each
	// step highlights, then the hero's name: refused while empty or the prompt, taken once typed; the server keeps it and
	// the account is no longer new.
	[Fact]
	public void EconomyTutorialTakesOnlyATypedNameAndTheServerKeepsIt()
	{
		XDocument account = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "account.xml"));
		account.Root.Element("dungeon").Elements("object").Where(o => ((string)o.Attribute("type")).EndsWith("Generator")).Remove();
		string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		account.Save(file);
		GameServer server = Farm(false, file);
		try
		{
			server.Account.IsNew = true;
			TutorialController tutorial = Tutorial();
			tutorial.CurrentTutorial = tutorial.gameObject.AddComponent<EconomyTutorial>();
			Dismiss();
			Dismiss();
			foreach (string step in new string[] { "HUD/BuildButton", "StoreMenu(Clone)/CardsGrid/BuildingsCardGroup/BuildButton",
				"BuildMenu(Clone)/StoreTemplateSpawner/StoreTemplate/ItemsRoot/ItemsScrollableView/Grid/paper_generator_nameCardItem/UpgradeButton",
				"BuildingModeUI(Clone)/GameObject/OkButton" })
				Advance(step);
			Dismiss();
			Advance("HUD/BuildingButtonsPanel/BoostButton");
			Dismiss();
			Dismiss();

			string popup = "RogueUI/Camera/TutorialMessagePopup(Clone)";
			Assert.True(HostTests.Until(() => GameObject.Find(popup + "/TextInputGroup/TextInput") != null, 5f));
			Engine.Step();
			UIInput input = GameObject.Find(popup + "/TextInputGroup/TextInput").GetComponent<UIInput>();
			input.value = LocalizedStrings.Instance.GetString("tutorial_prompt_name");
			Assert.Null(GameObject.Find(popup + "/ConfirmButton"));
			input.value = "Melro";
			Assert.True(HostTests.Until(() => HostTests.Click(popup + "/ConfirmButton") && server.Account.UserName == "Melro", 5f));
			Assert.False(server.Account.IsNew);
			Assert.Equal("Melro", FarmClient.Instance.Context.UserName);
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// The raid tutorial (after the defence one): its message's button takes the hero to a raid, where the matching
	// popup's attack button is highlighted and a click on it goes on to the auto-attack message and the raid.
	[Fact]
	public void RaidTutorialHighlightsTheAttackButtonAndGoesOnAtItsClick()
	{
		GameServer server = Farm(false);
		try
		{
			TutorialController tutorial = Tutorial();
			tutorial.CurrentTutorial = tutorial.gameObject.AddComponent<RaidTutorial>();
			Assert.True(HostTests.Until(() =>
			{
				HostTests.Click("RogueUI/Camera/TutorialMessagePopup(Clone)/ActionButton");
				return RaidClient.Instance != null;
			}, 10f));
			Advance("RaidUI/Camera/MatchingPopup(Clone)/AttackButton");
			Dismiss("RaidUI/Camera/TutorialMessagePopup(Clone)");
			Assert.True(HostTests.Until(() => RaidManager.Instance.RaidTimerIsOn, 10f));
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// The tutorial's controller as TutorialController.Init leaves it, with what its OnLevelWasLoaded finds.
	static TutorialController Tutorial()
	{
		TutorialController.Init();
		TutorialController tutorial = TutorialController.Instance;
		tutorial.UIManager = UIStackManager.Instance;
		tutorial.SceneTouchController = UnityEngine.Object.FindObjectOfType<PPTouchController>();
		return tutorial;
	}

	// The message on top goes away at a tap (once its block time is over).
	static void Dismiss(string path = "RogueUI/Camera/TutorialMessagePopup(Clone)")
	{
		GameObject popup = null;
		Assert.True(HostTests.Until(() => (popup = GameObject.Find(path)) != null, 10f));
		Assert.True(HostTests.Until(() =>
		{
			if (popup != null)
				UICamera.Click(popup);
			return popup == null;
		}, 10f));
	}

	// The control a step highlights (under the farm's UI camera unless the path is a whole one), clicked once the
	// highlighter is on it.
	static void Advance(string step)
	{
		GameObject control = null;
		string path = step.StartsWith("RaidUI/") ? step : "RogueUI/Camera/" + step;
		Assert.True(HostTests.Until(() => (control = GameObject.Find(path)) != null
			&& Array.Exists(UnityEngine.Object.FindObjectsOfType<TutorialUIHighlighter>(), h => h.ClickableControl == control), 10f), step);
		Engine.Step();
		UICamera.Click(control);
	}

	// The host's farm against the server stand-in in this process, its dungeon loaded.
	static GameServer Farm(bool newAccount, string accountFile = null)
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		GameServer server = accountFile == null ? new GameServer()
			: new GameServer(accountFile, Path.Combine(AppContext.BaseDirectory, "Resources"));
		server.Account.IsNew = newAccount;
		server.Start(0, 0);
		ApplicationConfig.Instance.Networks["Farm"].Port = server.FarmPort;
		ApplicationConfig.Instance.Networks["Raid"].Port = server.RaidPort;
		Levels.Register();
		Application.LoadLevel("Adventure");
		Assert.True(HostTests.Until(() => TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded, 10f));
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
