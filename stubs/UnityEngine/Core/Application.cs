// Stand-in for Unity's Application: levels (built by the host through Engine.AddLevel), the data folder and the
// frame-rate setting.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataFolder;

		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					dataFolder = Environment.GetEnvironmentVariable("MELROLOR_DATA");
					if (string.IsNullOrEmpty(dataFolder))
						dataFolder = Path.Combine(Path.GetTempPath(), "MelroLor");
					Directory.CreateDirectory(dataFolder);
				}
				return dataFolder;
			}
			set { dataFolder = value; Directory.CreateDirectory(value); }
		}

		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string version { get; set; } = "1.0";

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void LoadLevel(int index) { Engine.RequestLevel(Engine.LevelName(index)); }

		/// <summary>
		/// Only logs here; Unity hands the address to the system, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static void Quit() { Engine.Quit(); }
	}
}
