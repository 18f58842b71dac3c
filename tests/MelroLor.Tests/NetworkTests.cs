/*
 * Runs the client's network code against a PNetS server in the same process. Connect resets the
 * engine, points persistent data at a fresh temp folder, starts the server on port 0 and hands the
 * returned port to the client, then steps the scene until the server has approved the player and
 * the client peer reports Connected. Each test then drives one server-to-client path: global RPCs
 * reaching FarmClient's state, a room change that leads to the config hash exchange and the login
 * RPC, and an instantiation whose payload becomes a client-side registry object. Every test resets
 * the engine and stops the server in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Lidgren.Network;
using MelroLor;
using MelroLor.Rpc;
using MelroLor.Rpc.Api;
using PNet;
using PNetS;
using UnityEngine;
using Xunit;
using NetworkView = PNetU.NetworkView;
using Object = UnityEngine.Object;

public class NetworkTests
{
	// The farm level's network objects (ApplicationManager, the debug login's ConfigHolder pointing at the server's
	// port, FarmClient) connect to a server half on 127.0.0.1, which approves the player.
	static Player Connect(Server server)
	{
		// Reset first, so scene objects left by an earlier test are gone before the level starts.
		Engine.Reset();
		// A random folder per connection, so config files written during one test are not read by
		// the next.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Player player = null;
		string hail = null;
		// The handler reads the hail the client sends with its connect request and approves it
		// before recording the player, so the wait below sees a player only after approval.
		server.PlayerConnecting += delegate(Player connecting, NetIncomingMessage message)
		{
			hail = message.ReadString();
			server.Approve(connecting);
			player = connecting;
		};
		ConfigHolder holder = new GameObject("ConfigHolder").AddComponent<ConfigHolder>();
		holder.PlayerId = 7;
		holder.ServerIp = "127.0.0.1";
		// Start(0) returns the port actually bound, and the client is pointed at that port.
		holder.ServerPort = server.Start(0);
		Scene.StartApplication(EGameState.Farm);
		new GameObject("FarmClient").AddComponent<FarmClient>();
		// StepUntil pumps the scene until both sides agree: the server has the player and the
		// client's Lidgren peer is Connected.
		Assert.True(Scene.StepUntil(() => player != null && PNetU.Net.Peer.Status == NetConnectionStatus.Connected));
		Assert.Equal(ApplicationConfig.Instance.ProtocolVersion, hail);
		return player;
	}

	[Fact]
	public void GlobalRpcsFromTheServerReachTheFarmClientsHandlers()
	{
		Server server = new Server();
		try
		{
			Player player = Connect(server);
			GlobalRpcApi.SendUpdateTypeLevels(player.Net, new Dictionary<EResearchType, byte> { { EResearchType.Spider, 3 } });
			GlobalRpcApi.SendDailyReward(player.Net, 2);

			// The wait is only on the later RPC; the type-level check right after relies on the
			// earlier RPC having been handled by then.
			Assert.True(Scene.StepUntil(() => FarmClient.Instance.DailyLevel == 2));
			Assert.Equal(3, FarmClient.Instance.Context.GetLevel(EResearchType.Spider));
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}

	[Fact]
	public void ARoomChangeLeadsTheClientThroughConfigDownloadToLogin()
	{
		Server server = new Server();
		try
		{
			Player player = Connect(server);
			string sentBotsHash = null;
			string login = null;
			server.RpcReceived += delegate(Player from, byte rpcId, NetIncomingMessage message)
			{
				// The client's config request carries its file hashes; the reply sends bots.xml
				// with different contents, which the client must store.
				if (rpcId == (byte)GlobalRpc.SendConfigFile)
				{
					StringDictionarySerializer hashes = new StringDictionarySerializer();
					hashes.OnDeserialize(message);
					sentBotsHash = hashes.dictionary["Configs/bots.xml"];
					ConfigsInfo bots = new ConfigsInfo();
					bots.FileName = "Configs/bots.xml";
					bots.FileBytes = Encoding.UTF8.GetBytes("<BotLevels><Level DungeonId=\"42\"/></BotLevels>");
					server.RPC(from, rpcId, new ObjectArraySerializer<ConfigsInfo>(new List<ConfigsInfo> { bots }));
				}
				else if (rpcId == (byte)GlobalRpc.UserInitialization)
					login = message.ReadString();
			};
			server.ChangeRoom(player, "Farm");

			Assert.True(Scene.StepUntil(() => login != null));
			// The login is the ConfigHolder's player id (7), an "@", then the device id.
			Assert.Equal("7@" + SystemInfo.deviceUniqueIdentifier, login);
			Assert.Equal(42, BotsConfig.GetDungeonByLevel(0));
			// The stored hash must differ from the one the client reported, which shows the
			// downloaded bytes replaced its copy.
			Assert.NotEqual(sentBotsHash, ConfigFilesManager.FilesHashes["Configs/bots.xml"]);
		}
		finally
		{
			Engine.Reset();
			server.Stop();
			// The downloaded bots.xml went into this test's folder; a new folder and recalculated
			// hashes keep it away from later tests.
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			ConfigFilesManager.RecalculateMD5s();
		}
	}

	[Fact]
	public void AnInstantiatedRoomTakesItsStateFromRpcZeroThroughTheOverrides()
	{
		Server server = new Server();
		try
		{
			Player player = Connect(server);
			GameObject prefab = new GameObject("PaperGenerator");
			prefab.SetActive(false);
			prefab.AddComponent<BaseDungeonObject>();
			// Machine_L2 starts inactive; the last assert shows that applying the received level-1
			// state switched it on.
			Scene.Child(prefab, "Machine_L2").SetActive(false);
			Resources.Register("Prefabs/Farm/Rooms/PaperGenerator", prefab);
			prefab.SetActive(true);
			// The client context needs a root for the received room to nest under, which the last
			// assert checks.
			GridUtils.CreateRoot(FarmClient.Instance.Context);

			UserContext serverContext = new UserContext();
			GridUtils.CreateRoot(serverContext);
			DungeonObjectState room = new DungeonObjectState(5, serverContext);
			serverContext.Registry.Root.NestObject(room);
			room.ObjectKind = EObjectKind.Room;
			room.ObjectType = EDungeonObjectType.PaperGenerator;
			room.ObjectLevel = 1;
			room.MoveToPoint(3, 4);
			NetworkView view = server.Instantiate(player, "Prefabs/Farm/Rooms/PaperGenerator", 0, Vector3.zero, Quaternion.identity);
			// The server-side state is sent along with the instantiation; the client rebuilds it
			// in its own context under the same key.
			view.SendInstantiationFinished(RPCMode.Server, room);

			Assert.True(Scene.StepUntil(() => FarmClient.Instance.Context.Registry.ContainsKey(5)));
			BaseDungeonObject received = Object.FindObjectOfType<BaseDungeonObject>();
			// Same instance: the component's state is the one registered in the client registry.
			Assert.Same(FarmClient.Instance.Context.Registry[5], received.StateOfObject);
			Assert.Equal(EDungeonObjectType.PaperGenerator, received.StateOfObject.ObjectType);
			Assert.Equal(4, received.StateOfObject.ShapeOfObject.Y);
			Assert.Same(FarmClient.Instance.Context.Registry.Root, received.StateOfObject.Parent);
			Assert.True(received.transform.Find("Machine_L2").gameObject.activeSelf);
		}
		finally
		{
			Engine.Reset();
			server.Stop();
		}
	}
}
