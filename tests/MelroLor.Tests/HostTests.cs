using System;
using System.IO;
using System.Threading;
using MelroLor;
using MelroLor.Server;
using UnityEngine;
using Xunit;

public class HostTests
{
	// The host's "Adventure" level against the server stand-in in the same process, reached through the debug login's
	// ConfigHolder: the client connects, syncs configs, logs in, the server's dungeon is instantiated and the HUD
	// shows the account's resources.
	[Fact]
	public void FarmLevelLoadsTheDungeonFromTheServer()
	{
		Engine.Reset();
		// A new empty directory per run, so nothing another test saved under the data path is read
		// back.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		GameServer server = new GameServer();
		// Ports of 0 let the system choose free ones; the farm's port is read back from FarmPort.
		server.Start(0, 0);
		try
		{
			ConfigHolder holder = new GameObject("ConfigHolder").AddComponent<ConfigHolder>();
			holder.ServerIp = "127.0.0.1";
			holder.ServerPort = server.FarmPort;
			Levels.Register();
			Application.LoadLevel("Adventure");

			Assert.True(Scene.StepUntil(() => TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded));
			UserContext context = FarmClient.Instance.Context;
			int served = 0;
			// Only the account's DungeonObjectState entries are counted. The client is expected to
			// have exactly that many dungeon objects.
			foreach (GridObjectState state in server.Account.Context.Registry.Values)
				if (state is DungeonObjectState)
					served++;
			Assert.True(served > 0);
			Assert.Equal(served, TownManager.Instance.DungeonObjects.Count);
			int paper = context.Resources[EResourceType.Paper].CurValue;
			Assert.Equal(server.Account.Context.Resources[EResourceType.Paper].CurValue, paper);
			UILabel paperLabel = GameObject.Find("RogueUI/Camera/HUD/TopLeftAnchor/DefenciveProgressBar/Label").GetComponent<UILabel>();
			// The HUD label may update frames after the resources arrive, so the test steps until
			// it matches.
			Assert.True(Scene.StepUntil(() => paperLabel.text == paper.ToString()));
		}
		finally
		{
			// Reset in finally, so a failed assertion does not leave this scene for the next test.
			Engine.Reset();
			server.Stop();
		}
	}

	// From the farm's Play on a fresh start (the potions reminder, put away by a tap, then the low-potions popup, answered
	// by its raid button) to a raid on the opponent the server stand-in finds (its first bot dungeon: the entrance, a
	// paper storage with the bot's 100 gold, a guard room), in the same process: attack from the matching popup, the hero
	// walks by the entrance's door (the corridor unfolds) and to the storage's door (the storage unfolds) as taps would
	// send him (its loot button shows), destroys the storage (its health bar shows), which the server's run of the raid
	// on his inputs sees too: with every storage
	// destroyed (100%, three stars) the raid ends by itself, and he returns from the level end to the farm, whose
	// resources hold the loot and the medals the matching popup offered for a win.
	[Fact]
	public void RaidFromTheFarmBringsTheLootOfADestroyedStorageBack()
	{
		GameServer server = Scene.StartServer();
		try
		{
			// what the farm has once the search for an opponent is paid
			int paper = server.Account.Context.Resources[EResourceType.Paper].CurValue - server.Account.Context.GetFindNextCost();
			AttackFromTheFarm();
			int medals = RaidClient.Instance.MedalsWin;
			Assert.True(medals > 0);
			SteeringRegistry raid = RaidClient.Instance.Context.SteeringRegistry;
			RaidCharacterComponent hero = (RaidCharacterComponent)raid.MainCharacter.RaidComponent;
			LootableObjectState storage = null;
			foreach (RaidBaseState state in raid.Values)
				if (state is LootableObjectState && ((LootableObjectState)state).FarmRoom.ObjectType == EDungeonObjectType.PaperStorage)
					storage = (LootableObjectState)state;
			RaidDoorState storageDoor = null;
			foreach (RaidBaseState state in raid.Values)
				if (state is RaidDoorState && ((RaidDoorState)state).RaidRoomState == storage)
					storageDoor = (RaidDoorState)state;

			// A fixed point next to the entrance's door, valid only for the first bot dungeon's
			// layout.
			hero.HeadFor(new Vector3(2.3f, 0f, -27.7f));
			Assert.True(Until(() => storageDoor.RaidCorridorState.UnfoldingState == EUnfoldingState.Unfolded, 10f));
			hero.HeadFor(storageDoor);
			Assert.True(Until(() => storage.UnfoldingState == EUnfoldingState.Unfolded, 10f));
			// The storage's loot button shows as the sprite named "goldIcon".
			Assert.True(Until(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<UISprite>(), icon => icon.name == "goldIcon"), 1f));
			hero.HeadFor(storage);
			// the server's run of the raid, a hit ahead of the client's, ends it: three stars
			Assert.True(Until(() => RaidClient.Instance.LatestStars == 3, 20f));
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<HealthBar>(), bar => bar.Creature == storage && bar.HealthbarRoot.activeSelf);

			Assert.True(Until(() => Click("RaidUI/Camera/LevelEnd(Clone)/ReturnButton"), 10f));
			Assert.True(Until(() => FarmClient.Instance != null && TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded, 10f));
			Assert.Equal(paper + 100, FarmClient.Instance.Context.Resources[EResourceType.Paper].CurValue);
			// Client and server must agree on the looted total.
			Assert.Equal(paper + 100, server.Account.Context.Resources[EResourceType.Paper].CurValue);
			// The medals can arrive after the farm has loaded, so the test waits up to 1 s for
			// them.
			Assert.True(Until(() => FarmClient.Instance.Context.Resources[EResourceType.Medals].CurValue == medals, 1f));
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// A monster the hero kills may drop an item (here the server's dice always roll a drop, and the first item of the
	// spider's drop level, equipment.xml's PeasantHelm2): a spider put in the opponent's entrance, where the hero comes
	// in, fights him and dies; the drop shows over it (FXDropMarker), the level end after the surrender lists it, and
	// back on the farm the hero has it, in the surplus since his inventory is full, as the account keeps it. The raid,
	// lost (no star), takes the medals the matching popup put at stake.
	[Fact]
	public void KilledMonsterDropsAnItemTheAccountKeeps()
	{
		GameServer server = Scene.StartServer();
		try
		{
			// With Sample always 0.0, NextDouble and the bounded Next calls always return their
			// lowest value, so every drop roll succeeds.
			server.Random = new Dice();
			UserContext cave = server.Account.Bots[0].Context;
			DungeonObjectState spider = Account.NewState(EDungeonObjectType.Spider, 99, cave);
			// The spider stands in the entrance, where the hero comes in, so the fight starts
			// without any input.
			spider.MoveToPoint(-1, -13);
			Account.Place(spider);
			// A known 50 medals, so the loss can be measured against it.
			server.Account.Context.Resources[EResourceType.Medals].CurValue = 50;
			AttackFromTheFarm();
			int medals = 50 - RaidClient.Instance.MedalsLose;
			RaidCreatureState monster = null;
			foreach (RaidBaseState state in RaidClient.Instance.Context.SteeringRegistry.Values)
				if (state is RaidMonsterState && ((RaidMonsterState)state).UnfoldingState == EUnfoldingState.Unfolded)
					monster = (RaidCreatureState)state;

			Assert.True(Until(() => monster.IsDead && UnityEngine.Object.FindObjectOfType<FXDropMarker>() != null, 20f));
			Assert.True(Click("RaidUI/Camera/HUD/BottomAnchor/SurrenderButton"));
			Assert.True(Until(() => GameObject.Find("RaidUI/Camera/LevelEnd(Clone)/ReturnButton") != null, 10f));
			Assert.Equal("Peasant Helm", GameObject.Find("RaidUI/Camera/LevelEnd(Clone)/ItemsLabel").GetComponent<UILabel>().text);
			Assert.True(Click("RaidUI/Camera/LevelEnd(Clone)/ReturnButton"));
			Assert.True(Until(() => FarmClient.Instance != null && TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded, 10f));
			// The drop is expected as the fifth inventory entry, in the surplus slot on both the
			// client and the account.
			EquipItem found = FarmClient.Instance.Context.PlayerCharacter.InventoryManager.EquipItems[4];
			Assert.Equal("PeasantHelm2", found.Type);
			Assert.Equal(EEquipSlotType.Surplus, found.InventorySlot);
			Assert.Equal(EEquipSlotType.Surplus, server.Account.Context.PlayerCharacter.InventoryManager.EquipItems[4].InventorySlot);
			Assert.True(medals < 50 && medals == FarmClient.Instance.Context.Resources[EResourceType.Medals].CurValue);
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	/// <summary>
	/// A Random whose every sample is 0.0.
	/// </summary>
	class Dice : System.Random
	{
		protected override double Sample()
		{
			return 0.0;
		}
	}

	// The farm loaded, then Play on a fresh start (the potions reminder put away by a tap, then the low-potions popup
	// answered by its raid button), and the attack from the matching popup on the opponent found (its find-next button
	// showing what the next search costs), until the raid runs.
	// Reminders keeps in a static that a reminder is up: after an earlier test left one up, Play shows no reminder.
	static void AttackFromTheFarm()
	{
		Levels.Register();
		Application.LoadLevel("Adventure");
		Assert.True(Scene.StepUntil(() => TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded));
		// Click returns false until the Play button exists. Play counts only once one of the two
		// popups has appeared.
		Assert.True(Until(() => Click("RogueUI/Camera/HUD/PlayButton") && (GameObject.Find("RogueUI/Camera/TutorialMessagePopup(Clone)") != null
			|| GameObject.Find("RogueUI/Camera/BrewMorePotionsPopup(Clone)") != null), 5f));
		// A reminder is shown only when none is already up (see above), so this step may be
		// skipped. Tapping continues until the popup is gone, and then Play is pressed again.
		if (GameObject.Find("RogueUI/Camera/TutorialMessagePopup(Clone)") != null)
			Assert.True(Until(() => !Click("RogueUI/Camera/TutorialMessagePopup(Clone)"), 5f) && Click("RogueUI/Camera/HUD/PlayButton"));
		Assert.True(Click("RogueUI/Camera/BrewMorePotionsPopup(Clone)/RaidButton"));
		Assert.True(Until(() => GameObject.Find("RaidUI/Camera/MatchingPopup(Clone)/FindNextButton/CostLabel") != null
			&& GameObject.Find("RaidUI/Camera/MatchingPopup(Clone)/FindNextButton/CostLabel").GetComponent<UILabel>().text == "(gold_icon) 15", 10f));
		Assert.True(Click("RaidUI/Camera/MatchingPopup(Clone)/AttackButton"));
		Assert.True(Until(() => RaidManager.Instance.RaidTimerIsOn, 10f));
	}

	// Frames stepped in real time (the raid's logic ticks on the clock) until the condition holds or the time is up.
	internal static bool Until(Func<bool> condition, float seconds)
	{
		// A wall-clock deadline. The condition is checked once more after the loop, so a condition
		// met on the last frame still counts.
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		while (!condition() && DateTime.UtcNow < end)
		{
			Engine.Step();
			// Lets real time pass between frames, since the raid's logic only advances as time
			// passes.
			Thread.Sleep(10);
		}
		return condition();
	}

	// An NGUI click on the object at that path, when it is there.
	internal static bool Click(string path)
	{
		GameObject go = GameObject.Find(path);
		// GameObject.Find returns null for missing and inactive objects alike.
		if (go == null)
			return false;
		UICamera.Click(go);
		return true;
	}
}
