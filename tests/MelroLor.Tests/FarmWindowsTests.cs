using System;
using System.IO;
using MelroLor;
using MelroLor.Server;
using UnityEngine;
using Xunit;

// The farm's windows as the host builds them, opened by their buttons against the server stand-in in the same process.
public class FarmWindowsTests : IDisposable
{
	const string UI = "RogueUI/Camera/";
	const string Stats = UI + "CharacterStats(Clone)/InventoryGroup/";

	/// <summary>
	/// xUnit builds a new instance of this class for each test, so each test gets its own server,
	/// and Dispose tears it down.
	/// </summary>
	readonly GameServer server = Scene.StartServer();

	public void Dispose()
	{
		// The engine is reset before the server stops, which is the same order FarmLevelTests
		// uses.
		Engine.Reset();
		server.Stop();
	}

	UserContext Farm()
	{
		Levels.Register();
		Application.LoadLevel("Adventure");
		Assert.True(Scene.StepUntil(() => TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded));
		return FarmClient.Instance.Context;
	}

	// An NGUI click on the active object at that path, once it is there and takes touches.
	static void Click(string path)
	{
		Assert.True(Scene.StepUntil(() => GameObject.Find(path) != null
			&& (GameObject.Find(path).collider == null || GameObject.Find(path).collider.enabled)), path);
		Engine.Step();
		UICamera.Click(GameObject.Find(path));
	}

	// The text of the label at that path, once its window has filled it.
	static string Text(string path)
	{
		// A label starts out empty and is filled later, so an empty text means the window is not
		// ready yet.
		Assert.True(Scene.StepUntil(() => GameObject.Find(path) != null && GameObject.Find(path).GetComponent<UILabel>().text != ""), path);
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	static int Gold(UserContext context)
	{
		return context.Resources[EResourceType.Gold].CurValue;
	}

	[Fact]
	public void HeroWindowShowsLevelStatsAndItems()
	{
		Farm();
		Click("CharacterButton");

		// The label can show an earlier value first, so the test steps until it reads Level 2.
		Assert.True(Scene.StepUntil(() => Text(Stats + "StatsGroup/CharacterInfo/LevelLabel") == "Level 2"));
		Assert.Equal("18", Text(Stats + "StatsGroup/CharacterInfo/Attack/Value"));
		Assert.Equal("165", Text(Stats + "StatsGroup/CharacterInfo/Health/Value"));
		Click(Stats + "EquippedSlotsGroup/Helm");
		Assert.Equal("Peasant Helm", Text(Stats + "StatsGroup/ItemInfo/NameLabel"));
		Click(Stats + "InventorySlotsGroup/Slot0");
		Assert.Equal("Peasant Sword", Text(Stats + "StatsGroup/ItemInfo/NameLabel"));
	}

	// Undressing into a full inventory is refused with the game's message; a sword worn frees a cell for the helm; an
	// armour scrapped pays its paper; a locked cell is bought for gems. The server's account follows each step.
	[Fact]
	public void InventoryWearsUndressesScrapsAndUnlocksAsTheServerKeepsIt()
	{
		UserContext context = Farm();
		UserContext account = server.Account.Context;
		Click("CharacterButton");
		Click(Stats + "EquippedSlotsGroup/Helm");
		// The first click selects the helm and the second tries to take it off, which a full
		// inventory refuses.
		Click(Stats + "EquippedSlotsGroup/Helm");
		Assert.Equal("Free some inventory space first.", Text(UI + "TutorialMessagePopup(Clone)/CharacterSpriteContainer/MessageSprite/MessageLabel"));
		// The popup is closed so that later clicks reach the inventory.
		UICamera.Click(GameObject.Find(UI + "TutorialMessagePopup(Clone)"));

		Click(Stats + "InventorySlotsGroup/Slot0");
		// Selecting and then clicking the sword puts it on and frees a cell, so undressing the
		// helm now succeeds.
		Click(Stats + "InventorySlotsGroup/Slot0");
		Click(Stats + "EquippedSlotsGroup/Helm");
		Click(Stats + "StatsGroup/ItemInfo/UnequipButton");
		Assert.True(Scene.StepUntil(() => account.PlayerCharacter.InventoryManager.GetDressedItem(EEquipSlotType.Sword) != null
			&& account.PlayerCharacter.InventoryManager.GetDressedItem(EEquipSlotType.Helm) == null));

		int paper = context.Resources[EResourceType.Paper].CurValue;
		EquipmentSlotController armour = null;
		foreach (EquipmentSlotController slot in GameObject.Find(Stats + "InventorySlotsGroup").GetComponentsInChildren<EquipmentSlotController>())
			if (armour == null && slot.Item != null && slot.Item.Info.SlotType == EEquipSlotType.Armor)
				armour = slot;
		UICamera.Click(armour.gameObject);
		Click(Stats + "StatsGroup/ItemInfo/ScrapButton");
		Click(UI + "DestroyEquipItem(Clone)/ShredButton");
		// The test waits for the server first, then checks that the client shows the same value.
		Assert.True(Scene.StepUntil(() => account.Resources[EResourceType.Paper].CurValue == paper + 5));
		Assert.Equal(paper + 5, context.Resources[EResourceType.Paper].CurValue);

		int gold = Gold(context);
		Click(Stats + "InventorySlotsGroup/Slot3");
		Click(UI + "SpendGemsPopup(Clone)/SpendButton");
		Assert.True(Scene.StepUntil(() => account.Resources[EResourceType.Slots].MaxValue == 3));
		Assert.Equal(gold - ConversionUtils.ConvertInventoryCellToPremium(3), Gold(account));
		Assert.Equal(Gold(account), Gold(context));
	}

	// With full experience the hero's level-up starts (paid in its resource), is cancelled (refunded), starts again and is
	// finished now for gems; the server sends the new level's XP maximum (heroes.xml).
	[Fact]
	public void HeroUpgradeStartsIsCancelledAndFinishesNowForGems()
	{
		// XP is filled on the server before login, so the client receives it with the account.
		server.Account.Context.Resources[EResourceType.XP].CurValue = server.Account.Context.Resources[EResourceType.XP].MaxValue;
		UserContext context = Farm();
		PlayerCharacterState hero = server.Account.Context.PlayerCharacter;
		EResourceType cost = hero.ObjectInfo.UpgradeResource;
		int paid = context.Resources[cost].CurValue;
		Click("CharacterButton");
		Click(Stats + "StatsGroup/CharacterInfo/LevelUpButton");
		Click(UI + "UpgradeCharacterPopup(Clone)/UpgradePopupTemplateSpawner/ObjectPopupTemplate/UpgradeButton");
		Assert.True(Scene.StepUntil(() => hero.IsUpgrading()));
		Assert.True(context.Resources[cost].CurValue < paid);

		Click(Stats + "StatsGroup/CharacterInfo/FinishNowButton/CancelButton");
		Assert.True(Scene.StepUntil(() => !hero.IsUpgrading()));
		Assert.Equal(paid, context.Resources[cost].CurValue);

		int gold = Gold(context);
		Click(Stats + "StatsGroup/CharacterInfo/LevelUpButton");
		Click(UI + "UpgradeCharacterPopup(Clone)/UpgradePopupTemplateSpawner/ObjectPopupTemplate/UpgradeButton");
		Click(Stats + "StatsGroup/CharacterInfo/FinishNowButton");
		Click(UI + "SpendGemsPopup(Clone)/SpendButton");
		Assert.True(Scene.StepUntil(() => hero.CharacterLevel == 3 && context.PlayerCharacter.CharacterLevel == 3));
		Assert.Equal("Level 3", Text(Stats + "StatsGroup/CharacterInfo/LevelLabel"));
		// The new level's XP maximum comes from the server after the level change.
		Assert.True(Scene.StepUntil(() => context.Resources[EResourceType.XP].MaxValue == ((MonsterLevelInfo)hero.ObjectLevelInfo).Xp));
		Assert.True(Gold(context) < gold);
		Assert.Equal(Gold(server.Account.Context), Gold(context));
	}

	// A level-up that ends by time: the client levels the hero up by itself, the server then sends the new level's XP
	// maximum. The finish-now offer left open then goes by itself, so no gems are asked for the finished level-up.
	[Fact]
	public void HeroUpgradeEndedByTimeTakesTheNewLevelsXpMaximum()
	{
		server.Account.Context.Resources[EResourceType.XP].CurValue = server.Account.Context.Resources[EResourceType.XP].MaxValue;
		UserContext context = Farm();
		Click("CharacterButton");
		Click(Stats + "StatsGroup/CharacterInfo/LevelUpButton");
		Click(UI + "UpgradeCharacterPopup(Clone)/UpgradePopupTemplateSpawner/ObjectPopupTemplate/UpgradeButton");
		Click(Stats + "StatsGroup/CharacterInfo/FinishNowButton");
		MonsterLevelInfo next = (MonsterLevelInfo)context.PlayerCharacter.ObjectInfo.GetLevelInfo(3);
		Assert.True(HostTests.Until(() => context.PlayerCharacter.CharacterLevel == 3 && context.Resources[EResourceType.XP].MaxValue == next.Xp, 8f));
		// The finish-now popup left open must close by itself once the level-up has ended.
		Assert.True(Scene.StepUntil(() => GameObject.Find(UI + "SpendGemsPopup(Clone)/SpendButton") == null));
	}

	[Fact]
	public void QuestsListTheirProgressAndAFinishedQuestPays()
	{
		UserContext context = Farm();
		int gold = Gold(context);
		Click(UI + "HUD/QuestsButton");
		string grid = UI + "QuestsPanel(Clone)/ScrollView/Grid/";
		Assert.Equal("0/1", Text(grid + "WinRaid/Progress"));
		Assert.Null(GameObject.Find(grid + "WinRaid/ClaimButton"));
		Assert.Equal("1/1", Text(grid + "BuildGoldMine/Progress"));

		Click(grid + "BuildGoldMine/ClaimButton");
		Assert.True(Scene.StepUntil(() => Gold(server.Account.Context) == gold + 10 && Gold(context) == gold + 10));
		Assert.Null(GameObject.Find(grid + "BuildGoldMine"));
	}

	[Fact]
	public void DailyRewardShowsOnANewDayAndPays()
	{
		// Marking the last claim as yesterday makes today a new day, so the reward window opens at
		// login.
		server.Account.DailyRewardDay = DateTime.UtcNow.Date.AddDays(-1);
		UserContext context = Farm();
		int gold = Gold(context);

		Assert.Equal("5", Text(UI + "DailyReward(Clone)/ButtonsGrid/Day1/AmountLabel"));
		Click(UI + "DailyReward(Clone)/ClaimButton");
		// The client's gold is asserted right after the click, with no stepping in between.
		Assert.Equal(gold + 5, Gold(context));
		Assert.True(Scene.StepUntil(() => GameObject.Find(UI + "DailyReward(Clone)") == null));
		Assert.Equal(Gold(server.Account.Context), Gold(context));
	}

	[Fact]
	public void LeaderboardAndBattleLogListTheServersEntries()
	{
		Farm();
		Click(UI + "HUD/TopRightAnchor/LeaderboardButton");
		Assert.True(Scene.StepUntil(() => UnityEngine.Object.FindObjectsOfType<LeaderboardItem>().Length == server.Account.Leaderboard().Count));
		Click(UI + "LeaderboardPanel(Clone)/CloseButton");

		Click(UI + "HUD/TopRightAnchor/MailButton");
		Assert.True(Scene.StepUntil(() => UnityEngine.Object.FindObjectsOfType<BattleLogItem>().Length == server.Account.BattleLog.Count));
		Assert.Contains(server.Account.BattleLog[0].AttackerName, Text(UI + "BattleLogPanel(Clone)/ScrollablePanel/LogItemsGrid/BattleLogItem(Clone)/AttackerLabel"));
	}

	[Fact]
	public void SettingsResetGivesTheFreshAccount()
	{
		UserContext context = Farm();
		Click(UI + "HUD/TopRightAnchor/SettingsButton");
		Click(UI + "Settings(Clone)/ResetButton");

		// A new Context instance shows that the farm was reloaded, not just refreshed.
		Assert.True(Scene.StepUntil(() => FarmClient.Instance != null && FarmClient.Instance.Context != context
			&& TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded));
		Assert.True(server.Account.IsNew);
		Assert.Equal(Gold(server.Account.Context), Gold(FarmClient.Instance.Context));
		// The fresh account's gold must differ from the gold held before the reset.
		Assert.NotEqual(Gold(context), Gold(FarmClient.Instance.Context));
	}

	// The brewery's refill preset (what brewing from the potions menu saves) asks one power strike more than the farm
	// has: the HUD's refill popup shows it and brews it for its essence.
	[Fact]
	public void RefillPopupBrewsTheMissingPotions()
	{
		// The preset is stored before the level loads, so the HUD reads it when it starts.
		PlayerPrefs.SetInt("refill_preset_" + ESkillType.CharacterPowerStrike, 3);
		UserContext context = Farm();
		int paint = context.Resources[EResourceType.Paint].CurValue;
		Click(UI + "HUD/TopRightAnchor/RefillButton");
		Assert.Equal("1", Text(UI + "RefillPopup(Clone)/Grid/RefillSkillIcon(Clone)/NewItemsCounter/ChargesAmountLabel"));
		string cost = Text(UI + "RefillPopup(Clone)/RefillPotionsButton/Cost");

		Click(UI + "RefillPopup(Clone)/RefillPotionsButton");
		// The price is taken from the popup's Cost label, so this check does not depend on the
		// number itself.
		Assert.True(Scene.StepUntil(() => server.Account.Context.Resources[EResourceType.Paint].CurValue == paint - int.Parse(cost)));
		Assert.Equal(paint - int.Parse(cost), context.Resources[EResourceType.Paint].CurValue);
	}
}
