using System;
using System.Diagnostics;

namespace MelroLor
{
	// The game's clock, a static front over an ITimeManager: server time in milliseconds since 1970 (UTC), learnt at
	// login; the prediction offset the raid replay shifts it by; and the 30 ms logic tick, on a monotonic clock.
	public static class TimeManager
	{
		public const long TickMilliseconds = 30;

		static readonly Clock clock = new Clock();

		public static long PredictionOffset { get; set; }

		// Server time now, without the prediction offset. Setting it aligns the local clock with the server's.
		public static long CurrentServerTime
		{
			get { return clock.ServerTime; }
			set { clock.ServerOffset = value - Clock.LocalTime; }
		}

		public static long CurrentUtcTime { get { return clock.CurrentUtcTime; } }
		public static DeltaTimeManager DeltaTime { get { return clock.DeltaTime; } }

		public static bool ShouldTick()
		{
			return clock.ShouldTick();
		}

		public static long Tick()
		{
			return clock.Tick();
		}

		public static long ForceSetTime()
		{
			return clock.ForceSetTime();
		}

		class Clock : ITimeManager
		{
			readonly Stopwatch monotonic = Stopwatch.StartNew();
			readonly DeltaTimeManager deltaTime = new DeltaTimeManager();
			long lastTick;
			public long ServerOffset;

			public static long LocalTime { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }
			public long ServerTime { get { return LocalTime + ServerOffset; } }
			public long CurrentUtcTime { get { return ServerTime + PredictionOffset; } }
			public DeltaTimeManager DeltaTime { get { return deltaTime; } }

			public bool ShouldTick()
			{
				return monotonic.ElapsedMilliseconds - lastTick >= TickMilliseconds;
			}

			// Returns the milliseconds still to catch up after this tick.
			public long Tick()
			{
				lastTick += TickMilliseconds;
				return monotonic.ElapsedMilliseconds - lastTick;
			}

			public long ForceSetTime()
			{
				lastTick = monotonic.ElapsedMilliseconds;
				deltaTime.Reset();
				return CurrentUtcTime;
			}
		}
	}
}
