using System.IO;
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
			UILabel paperLabel = GameObject.Find("UI Root/Camera/HUD/TopLeftAnchor/DefenciveProgressBar/Label").GetComponent<UILabel>();
			Assert.True(Scene.StepUntil(() => paperLabel.text == paper.ToString()));
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}
}
