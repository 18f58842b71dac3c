// Stand-in for Unity's SystemInfo: a device id made once and kept in "DeviceId.txt" under
// Application.persistentDataPath (so it survives PlayerPrefs.DeleteAll, like a real device's), and this
// machine's description.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string deviceId;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					string file = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
					if (File.Exists(file))
						deviceId = File.ReadAllText(file).Trim();
					if (string.IsNullOrEmpty(deviceId))
					{
						deviceId = Guid.NewGuid().ToString("N");
						File.WriteAllText(file, deviceId);
					}
				}
				return deviceId;
			}
		}

		public static string deviceModel { get { return "PC"; } }

		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}
}
