using System;
using System.IO;
using MelroLor;
using MelroLor.Server;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The farm's jobs through the host's "Adventure" level against the server stand-in in the same process: the buttons over
// rooms, collecting, brewing and cancelling potions, shredding a monster and the pinch zoom.
public class FarmLevelTests
{
	// The paint generator's button, shown once it holds paint, collects only what the storage still takes.
	[Fact]
	public void GeneratorButtonCollectsPaintUpToTheStoragesCapacity()
	{
		Farm(server =>
		{
			RoomGenerator generator = null;
			foreach (RoomGenerator room in Object.FindObjectsOfType<RoomGenerator>())
				if (room.StateOfObject.ObjectType == EDungeonObjectType.PaintGenerator)
					generator = room;
			LimitedValue<int> paint = FarmClient.Instance.Context.Resources[EResourceType.Paint];
			// The storage is left 10 short of full, so only 10 of the generator's 30 paint can
			// move over and 20 stay behind.
			paint.CurValue = paint.MaxValue - 10;
			generator.StateOfObject.OutputContainer.CurValue = 30;
			AttachedButton button = null;
			// The button appears only after some frames, so the test steps until it is there.
			Assert.True(Scene.StepUntil(() => (button = ButtonOver(generator)) != null));

			UICamera.Click(button.gameObject);

			Assert.Equal(paint.MaxValue, paint.CurValue);
			Assert.Equal(20, generator.StateOfObject.OutputContainer.CurValue);
			Assert.NotNull(Object.FindObjectOfType<CollectResourceEffects>());
		});
	}

	// The brewery's button opens the potions menu; a Whirlwind queued twice can be cancelled once from the queue (a
	// part of its cost back), and the other is brewed and counted.
	[Fact]
	public void QueuedPotionIsCancelledFromTheQueueAndTheOtherIsCounted()
	{
		Farm(server =>
		{
			UserContext context = FarmClient.Instance.Context;
			AttachedButton brew = null;
			Assert.True(Scene.StepUntil(() => (brew = ButtonOver(TownManager.Instance.SkillFactory)) != null));
			UICamera.Click(brew.gameObject);
			GameObject card = GameObject.Find("RogueUI/Camera/BuildSkillsMenu(Clone)/StoreTemplateSpawner/StoreTemplate/ItemsRoot/ItemsScrollableView/Grid/name_CharacterWhirlwindCardItem/UpgradeButton");
			UICamera.Click(card);
			// Two clicks queue two Whirlwinds, one for each click.
			UICamera.Click(card);
			// Paint is read after both are queued, so the refund shows as a rise above this value.
			int paint = context.Resources[EResourceType.Paint].CurValue;
			GameObject remove = null;
			Assert.True(Scene.StepUntil(() => (remove = GameObject.Find("RogueUI/Camera/BuildSkillsMenu(Clone)/BuildQueuePanel/Grid/QueueItem(Clone)/RemoveSkill")) != null));

			UICamera.Click(remove);

			Assert.True(context.Resources[EResourceType.Paint].CurValue > paint);
			// The potion that is not cancelled must still brew, and the factory must end with no
			// process running.
			Assert.True(Scene.StepUntil(() => context.Resources[EResourceType.Whirlwind].CurValue == 1 && TownManager.Instance.SkillFactory.ProductionProcess == null));
		});
	}

	// A shredded monster's model goes (the shred FX hides it) and its collider no longer takes taps.
	[Fact]
	public void ShreddedMonsterLeavesTheScreen()
	{
		Farm(server =>
		{
			FarmMonsterObject monster = Object.FindObjectOfType<FarmMonsterObject>();
			TownManager.Instance.SelectedObject = monster.GetComponent<InteractiveObject>();
			Assert.True(Scene.StepUntil(() => Click("RogueUI/Camera/HUD/BuildingButtonsPanel/ShredButton")));
			Assert.True(Scene.StepUntil(() => Click("RogueUI/Camera/ShredPanel(Clone)/ShredButton")));

			Assert.False(monster.collider.enabled);
			Assert.True(Scene.StepUntil(() => !monster.Model.activeInHierarchy));
		});
	}

	// Two fingers moving apart zoom the farm's camera one way, moving together the other way.
	[Fact]
	public void PinchOutAndInChangeTheCamerasZoom()
	{
		Farm(server =>
		{
			DraggableCamera camera = Object.FindObjectOfType<FarmCamera>();
			float zoom = camera.Zoom;
			Device device = new Device();

			// The fingers start 80 px apart (600 and 680) and end 280 px apart (500 and 780),
			// which is a pinch out. The next line plays the same motion backwards.
			Run(device, "pinch 600 360 680 360 500 360 780 360");
			float pinchedOut = camera.Zoom;
			Run(device, "pinch 500 360 780 360 600 360 680 360");

			Assert.NotEqual(zoom, pinchedOut);
			// The two pinches must move the zoom in opposite directions.
			Assert.True(Math.Sign(pinchedOut - zoom) == -Math.Sign(camera.Zoom - pinchedOut));
		});
	}

	/// <summary>
	/// The finally block runs even when an assert fails, so no engine state or server is left over
	/// for the next test.
	/// </summary>
	static void Farm(Action<GameServer> job)
	{
		GameServer server = Scene.StartServer();
		try
		{
			Levels.Register();
			Application.LoadLevel("Adventure");
			Assert.True(Scene.StepUntil(() => TownManager.Instance != null && TownManager.Instance.IsDungeonLoaded));
			job(server);
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	// The button shown over a room (AttachedButton follows its model).
	static AttachedButton ButtonOver(RoomObjectBase room)
	{
		foreach (AttachedButton button in Object.FindObjectsOfType<AttachedButton>())
			if (button.GetComponent<OffsetScaler>().ObjectToFollow == room.Model)
				return button;
		return null;
	}

	static bool Click(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go != null)
			UICamera.Click(go);
		// The result tells StepUntil whether to try again on the next frame.
		return go != null;
	}

	// An input line as the host runs it: its frames, one a step.
	static void Run(Device device, string line)
	{
		device.Run(line);
		while (!device.Ready)
		{
			// The device gets its frame hook before each engine step until its line has run out.
			device.BeforeFrame();
			Engine.Step();
		}
	}
}
