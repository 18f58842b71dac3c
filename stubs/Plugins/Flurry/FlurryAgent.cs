// Stand-in for the Flurry analytics SDK's FlurryAgent: sessions and events go nowhere.
using System.Collections.Generic;

public static class FlurryAgent
{
	public static void SetAppVersion(string version)
	{
	}

	public static void StartSession(string apiKey)
	{
	}

	public static void LogEvent(string eventName, Dictionary<string, object> parameters)
	{
	}

	public static void LogTimedEvent(string eventName, bool timed, Dictionary<string, object> parameters)
	{
	}

	public static void Dispose()
	{
	}
}
