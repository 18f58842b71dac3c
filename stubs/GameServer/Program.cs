// Stand-in for the game server program: serves the client on 127.0.0.1 until stopped (Ctrl+C).
//   dotnet run --project stubs/GameServer                 both ports of Resources/Configs/applicationConfigs.xml
//   dotnet run --project stubs/GameServer -- 14000 14001  the farm port, then the raid port
//   dotnet run --project stubs/GameServer -- 14000 14001 7  and a seed for the server's dice (a raid's drops)
//   dotnet run --project stubs/GameServer -- 14001        one port, the farm's or the raid's as the config names it
// Give both ports to one program: the raid listener serves the dungeon the farm listener was asked for.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace MelroLor.Server
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("MelroLor game server STAND-IN (not the real server): one account from account.xml; the game's own code computes the game.");
			// the game's configs are read from the server's own Resources, never from what a client downloaded
			Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "ServerData");
			// In Unity, Application.persistentDataPath is read-only. The assignment above works
			// only because the UnityEngine linked here lets it be set.
			GameServer server = new GameServer();

			int farmPort = server.Configs.Port(ClientNetConfig.FARM_SERVER_CONFIG);
			int raidPort = server.Configs.Port(ClientNetConfig.RAID_SERVER_CONFIG);
			if (args.Length >= 3)
				server.Random = new System.Random(int.Parse(args[2]));
			if (args.Length >= 2)
			{
				server.Start(int.Parse(args[0]), int.Parse(args[1]));
			}
			else if (args.Length == 1 && int.Parse(args[0]) == raidPort)
			{
				server.StartRaid(raidPort);
			}
			else if (args.Length == 1)
			{
				server.StartFarm(int.Parse(args[0]));
			}
			else
			{
				server.Start(farmPort, raidPort);
			}

			ManualResetEvent stopped = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
			{
				e.Cancel = true;
				stopped.Set();
			};
			AppDomain.CurrentDomain.ProcessExit += delegate { stopped.Set(); };
			stopped.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
