// Stand-in for the game's server: the farm and the raid listeners over one account, in one process. A test can host
// it: new GameServer(accountFile, resourcesFolder), Start(0, 0), then FarmPort/RaidPort, and Stop().
using System;
using System.Collections.Generic;
using System.IO;

namespace MelroLor.Server
{
	public class GameServer
	{
		// every request, and the raid timer, runs under this lock: the account is shared by both listeners
		internal readonly object Sync = new object();

		public readonly Account Account;
		public readonly ConfigFiles Configs;

		// how long the look at an opponent's dungeon before the attack, and the raid itself, last
		public long PreviewMilliseconds = 30000;
		public long RaidMilliseconds = 180000;
		// the server's dice (a raid's drops): the program's seed argument or a test can set it
		public Random Random = new Random();

		FarmService farm;
		RaidService raid;

		// account.xml and Resources/ beside the program
		public GameServer() : this(Path.Combine(AppContext.BaseDirectory, "account.xml"), Path.Combine(AppContext.BaseDirectory, "Resources"))
		{
		}

		// resourcesFolder: the server's own copy of the game's Resources folder (the one holding Configs/)
		public GameServer(string accountFile, string resourcesFolder)
		{
			Configs = new ConfigFiles(resourcesFolder);
			Account = Account.Load(accountFile);

			// The game's configs are shared by everything in the process. Load all the server reads now, on the
			// starting thread (setting a raid up once touches them all); and when a client runs in the same process
			// (a test), let the reload it does after each config sync wait for the request the server is serving, and
			// the server's next request wait for the reload.
			RaidBuilder.Build(Account.Bots.Count > 0 ? Account.Bots[0].Context : Account.Context, Account.Context, new List<RaidObject>());
			ConversionUtils.ConvertTimeToPremium(0);
			Action reload = ConfigFilesManager.OnConfigUpdated;
			ConfigFilesManager.OnConfigUpdated = delegate
			{
				lock (Sync)
				{
					if (reload != null)
						reload();
				}
			};
		}

		public int FarmPort { get; private set; }
		public int RaidPort { get; private set; }

		// Each returns the port listened on (useful with 0).
		public int StartFarm(int port)
		{
			farm = new FarmService(this);
			FarmPort = farm.Start(port);
			return FarmPort;
		}

		public int StartRaid(int port)
		{
			raid = new RaidService(this);
			RaidPort = raid.Start(port);
			return RaidPort;
		}

		public void Start(int farmPort, int raidPort)
		{
			StartFarm(farmPort);
			StartRaid(raidPort);
		}

		public void Stop()
		{
			if (farm != null)
				farm.Stop();
			if (raid != null)
				raid.Stop();
			farm = null;
			raid = null;
		}

		// the server's clock: milliseconds since 1970 (UTC), what the client's TimeManager aligns to
		public static long Now
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		}
	}
}
