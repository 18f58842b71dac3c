// Stand-in for Unity's Time: the frame clock, advanced by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		/// <summary>
		/// Counted from this class's static setup; Unity counts from startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)System.Diagnostics.Stopwatch.GetElapsedTime(startTicks).TotalSeconds; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }

		static readonly long startTicks = System.Diagnostics.Stopwatch.GetTimestamp();
	}
}
