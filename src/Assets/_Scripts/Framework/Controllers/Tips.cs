using System.Collections.Generic;
using UnityEngine;

namespace MelroLor
{
	// A tip for the loading screen: one of the localized strings whose key starts with "tip_".
	public class Tips
	{
		public const string TIP_KEY_PREFIX = "tip_";

		private static Tips instance = null;
		public static Tips Instance {
			get {
				if (instance == null) {
					instance = new Tips();
				}
				return instance;
			}
		}

		public string GetTip() {
			LocalizedStrings strings = LocalizedStrings.Instance;
			if (strings.Strings == null) {
				return string.Empty;
			}

			List<string> keys = new List<string>();
			foreach (string key in strings.Strings.Keys) {
				if (key.StartsWith(TIP_KEY_PREFIX)) {
					keys.Add(key);
				}
			}
			if (keys.Count == 0) {
				return string.Empty;
			}
			return strings.GetString(keys[Random.Range(0, keys.Count)]);
		}
	}
}
