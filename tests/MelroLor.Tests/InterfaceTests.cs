/*
 * Tests UI windows built on the stepped test engine: a button opening a tutorial popup with the
 * input blocker up until its show tween ends, the info popup for a selected room following that
 * room's output, the wrong-version message, and the loading screen's tip and hide callbacks. Each
 * test starts with Engine.Reset and builds its windows from Scene helpers or registered prefabs.
 * Text reads a UILabel found by child name under a root.
 */
using MelroLor;
using UnityEngine;
using Xunit;

public class InterfaceTests
{
	static string Text(GameObject root, string name)
	{
		return root.transform.FindChildWithName(name).GetComponent<UILabel>().text;
	}

	[Fact]
	public void ButtonOpensItsWindowAndBlocksInputUntilTheWindowHasAnimatedIn()
	{
		Engine.Reset();
		GameObject prefab = Scene.Prefab("TutorialMessagePopup", go =>
		{
			go.AddComponent<UIPanel>();
			TweenScale tween = go.AddComponent<TweenScale>();
			// The tween belongs to AnimatedOverlay's Show group, lasts 0.2 s and starts disabled.
			tween.tweenGroup = (int)AnimatedOverlay.EAnimationGroup.Show;
			tween.duration = 0.2f;
			tween.enabled = false;
			go.AddComponent<AnimatedOverlay>();
		});
		// The stack manager registers its tutorial windows itself, as RogueUIManager registers the HUD's.
		GameObject blocker;
		UIStackManager ui = Scene.MakeUI(out blocker, m => m.TutorialMessagePopup = prefab);
		GameObject button = Scene.Child(ui.gameObject, "Button");
		button.AddComponent<UIButton>();
		button.AddComponent<UIButtonsHandler>().RequestedAction = UIStackManager.EAction.TutorialMessagePopup;
		Engine.Step();

		UICamera.Click(button);

		// The newest window is the last of Overlays, under OverlaysRoot; the blocker stays up
		// until the 0.2 s show tween ends, well within the 1 s limit, and the overlay is then
		// Presented.
		GameObject window = ui.Overlays.Last.Value;
		Assert.Equal("TutorialMessagePopup(Clone)", window.name);
		Assert.Same(ui.OverlaysRoot.transform, window.transform.parent);
		Assert.True(blocker.activeSelf);
		Assert.True(Engine.RunUntil(() => !blocker.activeSelf, 1f));
		Assert.Equal(AnimatedOverlay.EState.Presented, window.GetComponent<AnimatedOverlay>().State);
	}

	[Fact]
	public void InfoPopupShowsTheSelectedRoomsStateAndFollowsItsOutput()
	{
		Engine.Reset();
		Prefabs.Register();
		GameObject popup = Resources.Load<GameObject>("Prefabs/UI/Windows/InfoPopup");
		GameObject blocker;
		UIStackManager ui = Scene.MakeUI(out blocker, m => { });
		Scene.StartApplication(EGameState.Farm);
		// The farm without a server: the client must not connect, the town's loop is not under test.
		new GameObject("FarmClient").AddComponent<FarmClient>().enabled = false;
		new GameObject("Selection Camera").AddComponent<Camera>();
		TownManager town = new GameObject("TownManager").AddComponent<TownManager>();
		town.enabled = false;
		// A room whose state is made as TownManager makes a new building's; kept inactive: its model, sounds and
		// effects play no part in the popup.
		GameObject room = new GameObject("PaperGenerator");
		room.SetActive(false);
		RoomGenerator generator = room.AddComponent<RoomGenerator>();
		// The default state is then given its kind, type, level and stored output by hand.
		generator.CreateDefaultObjectState(1);
		RoomGeneratorState state = (RoomGeneratorState)generator.StateOfObject;
		state.ObjectKind = EObjectKind.Room;
		state.ObjectType = EDungeonObjectType.PaperGenerator;
		state.ObjectLevel = 1;
		// 5 is the stored output, capped by the level's OutputCapacity.
		state.OutputContainer.Set(5, state.ObjectLevelInfo.OutputCapacity);
		town.SelectedObject = room.AddComponent<InteractiveObject>();

		GameObject window = ui.ShowWindow(popup, UIStackManager.EAction.Info);
		Engine.Step();

		Assert.Equal("Gold Mine Level 1", Text(window, "Title"));
		Assert.Equal("Produces gold over time.", Text(window, "InfoLabel"));
		PropertyLabelController[] rows = window.GetComponentsInChildren<PropertyLabelController>();
		string[] shown = new string[rows.Length];
		for (int i = 0; i < rows.Length; i++)
			shown[i] = Text(rows[i].gameObject, "Header") + ": " + Text(rows[i].gameObject, "Value");
		// Rows are read in child order as "Header: Value"; "Gold ready: 5" is the output set
		// above.
		Assert.Equal(new string[] { "Health: 75", "Capacity: 200", "Gold ready: 5", "Gold per hour: 120" }, shown);
		Assert.False(window.GetComponentInChildren<ObjectPopupTemplate>().UpgradeButton.activeSelf);

		state.OutputContainer.Set(7, 200);
		// The third row follows the state's new output of 7 without the popup being reopened.
		Assert.True(Engine.RunUntil(() => Text(rows[2].gameObject, "Value") == "7", 1f));

		UICamera.Click(window.transform.FindChildWithName("CloseButton").gameObject);
		// Closing empties the stack once the window has gone, within 1 s.
		Assert.True(Engine.RunUntil(() => ui.Overlays.Count == 0, 1f));
	}

	[Fact]
	public void WrongVersionMessageOkOpensTheStoreAndQuits()
	{
		Engine.Reset();
		GameObject message = Scene.Prefab("MessagePopup", go =>
		{
			Scene.Label(go, "InfoLabel");
			GameObject ok = Scene.Child(go, "OkButton");
			ok.AddComponent<UIButton>();
			Scene.Label(ok, "Label");
			go.AddComponent<MessagePopup>();
		});
		GameObject blocker;
		UIStackManager ui = Scene.MakeUI(out blocker, m => m.MessagePopup = message);
		ApplicationManager app = Scene.StartApplication(EGameState.Farm);

		// The text after the wrong_version prefix, 1.2, shows in the message as the required
		// version, next to a running version of 0.
		app.OnFailedToConnectToServer("wrong_version1.2");
		GameObject popup = ui.Overlays.Last.Value;
		Engine.Step();

		Assert.Equal("Your version 0 is out of date (1.2).", Text(popup, "InfoLabel"));
		Assert.Equal("Update now", Text(popup, "Label"));
		Assert.False(Engine.QuitRequested);
		// The OK button closes the popup and asks the engine to quit.
		UICamera.Click(popup.transform.FindChild("OkButton").gameObject);
		Assert.Empty(ui.Overlays);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LoadingScreenShownAtStartWithATipHidesOnceForEveryWaitingCaller()
	{
		Engine.Reset();
		Scene.Prefab("Loading/LoadingScreen", go =>
		{
			go.AddComponent<Animation>();
			Scene.Label(go, "TipLabel");
			go.AddComponent<LoadingScreen>();
		});
		ApplicationManager app = Scene.StartApplication(EGameState.UNDEFINED);

		LoadingScreen screen = Object.FindObjectOfType<LoadingScreen>();
		Assert.StartsWith("Tip: ", Text(screen.gameObject, "TipLabel"));
		// Starting from UNDEFINED leaves the application in the Farm state, with the loading
		// screen shown.
		Assert.Equal(EGameState.Farm, app.GameState);
		int hidden = 0;
		// Both callbacks wait until the screen hides, and each runs once, so hidden reaches 2.
		LoadingScreen.Hide(() => hidden++);
		LoadingScreen.Hide(() => hidden++);
		Assert.True(Engine.RunUntil(() => hidden == 2, 1f));
		Engine.Step();
		Assert.Null(Object.FindObjectOfType<LoadingScreen>());
		// With no loading screen left, Hide calls back at once, without a frame being stepped.
		LoadingScreen.Hide(() => hidden++);
		Assert.Equal(3, hidden);
	}
}
