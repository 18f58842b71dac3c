// Stand-in for the Facebook SDK's FB: Init reports ready at once; nothing is sent or recorded.
using System;
using System.Collections.Generic;

public static class FB
{
	public static void Init(Action onInitComplete, string appId, bool cookie, bool logging, bool status, bool xfbml,
		bool frictionlessRequests, Action<bool> onHideUnity)
	{
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void ActivateApp()
	{
	}

	public static class AppEvents
	{
		public static void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
		}
	}
}
