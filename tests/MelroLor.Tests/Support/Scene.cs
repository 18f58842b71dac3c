using System;
using System.IO;
using System.Threading;
using MelroLor;
using MelroLor.Server;
using UnityEngine;

// What the tests of several areas build the same way: prefabs, a level's UI, the application's root, and frames
// stepped while networking threads work.
internal static class Scene
{
	internal static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	internal static UILabel Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UILabel>();
	}

	// A prefab: built inactive so it gets no messages, then kept as an asset.
	internal static GameObject Prefab(string path, Action<GameObject> build)
	{
		// The last segment of the path: "Windows/StoreMenu" gives "StoreMenu"; with no '/', -1 + 1
		// = 0 keeps it whole.
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		go.SetActive(false);
		build(go);
		Resources.Register("Prefabs/UI/" + path, go);
		// Active again once kept, so copies made from it start active.
		go.SetActive(true);
		return go;
	}

	// The UI of a level: its camera, the input blocker and the stack manager with the window prefabs it is given.
	internal static UIStackManager MakeUI(out GameObject blocker, Action<UIStackManager> prefabs)
	{
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		blocker = new GameObject("InputBlockerCollider");
		GameObject ui = new GameObject("UI");
		// Inactive until OverlaysRoot and the prefabs are set, so the manager's start-up messages
		// find them.
		ui.SetActive(false);
		UIStackManager manager = ui.AddComponent<UIStackManager>();
		manager.OverlaysRoot = Child(ui, "Overlays");
		prefabs(manager);
		ui.SetActive(true);
		return manager;
	}

	internal static ApplicationManager StartApplication(EGameState state)
	{
		ApplicationManager app = new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
		app.GameState = state;
		// One frame so the manager's scripts start with the state already set.
		Engine.Step();
		return app;
	}

	// The server stand-in in process, on ports of its own that the client's config then names, and a fresh data folder.
	internal static GameServer StartServer()
	{
		// Drops the previous test's world; the random folder keeps one account's saved data from
		// another's.
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		GameServer server = new GameServer();
		// Zero ports let the server take its own, and the ones it took go into the config the
		// client connects with.
		server.Start(0, 0);
		ApplicationConfig.Instance.Networks["Farm"].Port = server.FarmPort;
		ApplicationConfig.Instance.Networks["Raid"].Port = server.RaidPort;
		return server;
	}

	// Networking runs on real threads: frames are stepped with short sleeps until the condition holds.
	internal static bool StepUntil(Func<bool> condition)
	{
		// At most 300 frames with 10 ms sleeps, about 3 s or more; the condition is checked once
		// more after the last one.
		for (int i = 0; i < 300 && !condition(); i++)
		{
			Engine.Step();
			Thread.Sleep(10);
		}
		return condition();
	}
}
