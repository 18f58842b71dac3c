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
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		GameServer server = new GameServer();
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
			foreach (GridObjectState state in server.Account.Context.Registry.Values)
				if (state is DungeonObjectState)
					served++;
			Assert.True(served > 0);
			Assert.Equal(served, TownManager.Instance.DungeonObjects.Count);
			int paper = context.Resources[EResourceType.Paper].CurValue;
			Assert.Equal(server.Account.Context.Resources[EResourceType.Paper].CurValue, paper);
			UILabel paperLabel = GameObject.Find("RogueUI/Camera/HUD/TopLeftAnchor/DefenciveProgressBar/Label").GetComponent<UILabel>();
			Assert.True(Scene.StepUntil(() => paperLabel.text == paper.ToString()));
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// From the farm's Play on a fresh start (the potions reminder, put away by a tap, then the low-potions popup, answered
	// by its raid button) to a raid on the opponent the server stand-in finds (its first bot dungeon: the entrance, a
	// paper storage with the bot's 100 gold, a guard room), in the same process: attack from the matching popup, the hero
	// walks by the entrance's door (the corridor unfolds) and to the storage's door (the storage unfolds) as taps would
	// send him, destroys the storage, which the server's run of the raid on his inputs sees too: with every storage
	// destroyed (100%, three stars) the raid ends by itself, and he returns from the level end to the farm, whose
	// resources hold the loot.
	[Fact]
	public void RaidFromTheFarmBringsTheLootOfADestroyedStorageBack()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		GameServer server = new GameServer();
		server.Start(0, 0);
		ApplicationConfig.Instance.Networks["Farm"].Port = server.FarmPort;
		ApplicationConfig.Instance.Networks["Raid"].Port = server.RaidPort;
		try
		{
			Levels.Register();
			Application.LoadLevel("Adventure");
			Assert.True(Scene.StepUntil(() => TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded));
			// what the farm has once the search for an opponent is paid
			int paper = FarmClient.Instance.Context.Resources[EResourceType.Paper].CurValue - FarmClient.Instance.Context.GetFindNextCost();

			Assert.True(Until(() => Click("RogueUI/Camera/HUD/PlayButton") && GameObject.Find("RogueUI/Camera/TutorialMessagePopup(Clone)") != null, 5f));
			Assert.True(Until(() => !Click("RogueUI/Camera/TutorialMessagePopup(Clone)"), 5f));
			Assert.True(Click("RogueUI/Camera/HUD/PlayButton") && Click("RogueUI/Camera/BrewMorePotionsPopup(Clone)/RaidButton"));
			Assert.True(Until(() => Click("RaidUI/Camera/MatchingPopup(Clone)/AttackButton"), 10f));
			Assert.True(Until(() => RaidManager.Instance.RaidTimerIsOn, 10f));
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

			hero.HeadFor(new Vector3(2.3f, 0f, -27.7f));
			Assert.True(Until(() => storageDoor.RaidCorridorState.UnfoldingState == EUnfoldingState.Unfolded, 10f));
			hero.HeadFor(storageDoor);
			Assert.True(Until(() => storage.UnfoldingState == EUnfoldingState.Unfolded, 10f));
			hero.HeadFor(storage);
			Assert.True(Until(() => storage.IsDead && RaidClient.Instance.LatestStars == 3, 20f));

			Assert.True(Until(() => Click("RaidUI/Camera/LevelEnd(Clone)/ReturnButton"), 10f));
			Assert.True(Until(() => FarmClient.Instance != null && TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded, 10f));
			Assert.Equal(paper + 100, FarmClient.Instance.Context.Resources[EResourceType.Paper].CurValue);
			Assert.Equal(paper + 100, server.Account.Context.Resources[EResourceType.Paper].CurValue);
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// Frames stepped in real time (the raid's logic ticks on the clock) until the condition holds or the time is up.
	static bool Until(Func<bool> condition, float seconds)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		while (!condition() && DateTime.UtcNow < end)
		{
			Engine.Step();
			Thread.Sleep(10);
		}
		return condition();
	}

	// An NGUI click on the object at that path, when it is there.
	static bool Click(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
			return false;
		UICamera.Click(go);
		return true;
	}
}
