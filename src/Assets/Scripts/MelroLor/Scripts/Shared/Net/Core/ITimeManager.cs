namespace MelroLor
{
	public interface ITimeManager
	{
		//This field does not reset on application pause 
		long CurrentUtcTime { get; }
		
		//These fields reset on application pause
		DeltaTimeManager DeltaTime { get; }

		bool ShouldTick();
		long Tick();
		
		//Empty elapsed time and set last tick to current time, as if this app was just opened
		long ForceSetTime();
	}
}
