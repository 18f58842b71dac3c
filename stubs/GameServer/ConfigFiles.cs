// Stand-in for the game server's config store: its own copy of Resources/Configs. Answers the protocol version and
// ports (applicationConfigs.xml) and the config files whose MD5 differs from the client's (gameConfigFiles.xml lists
// them), hashed the way the client's ConfigFilesManager hashes them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace MelroLor.Server
{
	public class ConfigFiles
	{
		readonly string folder;
		readonly ApplicationConfig application;

		// folder: the one holding Configs/ (a copy of the game's Resources folder)
		public ConfigFiles(string folder)
		{
			this.folder = folder;
			using (StreamReader reader = new StreamReader(FullPath("Configs/applicationConfigs.xml")))
				application = (ApplicationConfig)Serializer(typeof(ApplicationConfig)).Deserialize(reader);
		}

		public string ProtocolVersion
		{
			get { return application.ProtocolVersion; }
		}

		public int Port(string networkKey)
		{
			return application.Networks[networkKey].Port;
		}

		// The files the client lacks or holds in another version (none when all hashes match).
		public List<ConfigsInfo> Differing(Dictionary<string, string> clientHashes)
		{
			List<ConfigsInfo> files = new List<ConfigsInfo>();
			string[] names;
			using (StreamReader reader = new StreamReader(FullPath("Configs/gameConfigFiles.xml")))
				names = (string[])Serializer(typeof(string[])).Deserialize(reader);
			using (MD5 md5 = MD5.Create())
			{
				foreach (string name in names)
				{
					string path = FullPath(name);
					if (!File.Exists(path))
						continue;
					byte[] bytes = File.ReadAllBytes(path);
					string hash = BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", string.Empty);
					string clientHash;
					if (clientHashes.TryGetValue(name, out clientHash) && clientHash == hash)
						continue;
					ConfigsInfo info = new ConfigsInfo();
					info.FileName = name;
					info.FileBytes = bytes;
					files.Add(info);
				}
			}
			return files;
		}

		string FullPath(string name)
		{
			return Path.Combine(folder, name.Replace('/', Path.DirectorySeparatorChar));
		}

		static XmlSerializer Serializer(Type type)
		{
			if (GeneratedContractSingleton.Instance.CanSerialize(type))
				return GeneratedContractSingleton.Instance.GetSerializer(type);
			return new XmlSerializer(type);
		}
	}
}
