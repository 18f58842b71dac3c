// The tutorials' prefabs: the highlighter over the control a step asks for (UIStackManager.TutorialUIHighlighter: its
// arrow and the blocker that stops the other controls), the blocker (TutorialUIBlocker) and the raid tutorial's
// arrow over the object to tap (Prefabs/Tutorial/ArrowPointerSprite). They draw nothing.
using UnityEngine;

public static class TutorialPrefabs
{
	public const string Highlighter = "Prefabs/Tutorial/TutorialUIHighlighter";
	public const string Blocker = "Prefabs/Tutorial/TutorialUIBlocker";

	public static void Register()
	{
		Make.Prefab(Highlighter, go =>
		{
			go.AddComponent<UIPanel>();
			Make.Child(go, "Blocker").AddComponent<BoxCollider>();
			Make.Set(go.AddComponent<TutorialUIHighlighter>(), "arrowSprite", Make.Child(go, "ArrowSprite").AddComponent<UISprite>());
		});
		Make.Prefab(Blocker, go =>
		{
			go.AddComponent<UIPanel>();
			go.AddComponent<BoxCollider>();
		});
		// the raid camera's cinematic bars (RaidCamera.ShowCinematic, DefenceTutorial)
		Make.Prefab("Prefabs/Raid/Cinematic", go => Make.Child(go, "Bars").AddComponent<AnimatedOverlay>());
		Make.Prefab("Prefabs/Tutorial/ArrowPointerSprite", go =>
		{
			go.AddComponent<UISprite>();
			go.AddComponent<OffsetScaler>();
		});
	}

	// Sets a UI root's tutorial prefabs, as both levels' roots hold them.
	public static void Set(UIStackManager ui)
	{
		ui.TutorialMessagePopup = Resources.Load<GameObject>("Prefabs/UI/Popups/TutorialMessagePopup");
		ui.TutorialUIHighlighter = Resources.Load<GameObject>(Highlighter);
		ui.TutorialUIBlocker = Resources.Load<GameObject>(Blocker);
	}
}
