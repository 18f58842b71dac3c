// Stand-in for Unity's WWW: only the URL escaping the game uses (spaces become '+', as in Unity).
using System.Net;

namespace UnityEngine
{
	public sealed class WWW
	{
		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
