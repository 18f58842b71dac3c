using UnityEngine;

namespace MelroLor
{
	// Seconds since the last frame, read as (float)TimeManager.DeltaTime; 0 in the frame the clock was reset (after a pause).
	public class DeltaTimeManager
	{
		int resetFrame = -1;

		public float Seconds
		{
			get { return resetFrame == Time.frameCount ? 0f : Time.deltaTime; }
		}

		public void Reset()
		{
			resetFrame = Time.frameCount;
		}

		public static explicit operator float(DeltaTimeManager deltaTime)
		{
			return deltaTime.Seconds;
		}
	}
}
