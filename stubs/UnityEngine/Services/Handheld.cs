// Stand-in for Unity's Handheld (device activity indicator): every call does nothing.
namespace UnityEngine
{
	public enum AndroidActivityIndicatorStyle
	{
		Small = 2
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}
}
