// Stand-in for Unity's RuntimePlatform: the platform Application.platform reports.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11
	}
}
