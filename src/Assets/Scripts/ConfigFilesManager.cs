/*
 * Finds config files and computes MD5 hashes of them. A file is read from a cached copy under the
 * app's persistent data folder when one exists, or else from Unity Resources under the path
 * without its extension. Hashes of the files listed in Configs/gameConfigFiles.xml are built
 * lazily on first access to FilesHashes. RecalculateMD5s rebuilds them after first raising
 * OnConfigUpdated so that config classes reload their data.
 */
namespace MelroLor
{
    using System.IO;
    using System.Xml.Serialization;
    using System.Security.Cryptography;
    using System.Collections.Generic;
    using UnityEngine;

    public class ConfigFilesManager
    {
        /// <summary>
        /// Null means the hashes have not been computed yet; the FilesHashes getter fills the table
        /// on first use.
        /// </summary>
        private static Dictionary<string, string> filesHashes = null;

        public static Dictionary<string, string> FilesHashes
        {
            get
            {
                if (filesHashes == null)
                {
                    filesHashes = new Dictionary<string, string>();
                    CalculateMD5ForConfigFiles();
                }
                return filesHashes;
            }
        }


        /// <summary>
        /// Static config classes subscribe here in their static constructors so they reload their
        /// tables from the current files.
        /// </summary>
        public static System.Action OnConfigUpdated;

        public static string GetConfigFilePath(string filePath)
        {
            string cachedFilePath = Application.persistentDataPath + Path.DirectorySeparatorChar + filePath;

            if (File.Exists(cachedFilePath))
            {
                return cachedFilePath;
            }
            // Resources.Load takes paths without an extension, so "Configs/bots.xml" becomes
            // "Configs/bots".
            return filePath.Substring(0, filePath.LastIndexOf("."));
        }

        public static void RecalculateMD5s()
        {
            // Clearing first is required because Dictionary.Add throws on a key that is already
            // present when the table is rebuilt.
            filesHashes.Clear();
            if (OnConfigUpdated != null)
            {
                OnConfigUpdated();
            }
            CalculateMD5ForConfigFiles();
        }

        static void CalculateMD5ForConfigFiles()
        {
            string[] gameConfigFiles = SerializationUtils.DeserializeXmlFile<string[]>("Configs/gameConfigFiles.xml");
            using (MD5 md5 = MD5.Create())
            {
                foreach (string filePath in gameConfigFiles)
                {
                    byte[] fileBytes = GetConfigFileBytes(filePath);
                    if (fileBytes != null)
                    {
                        // Hex digits of the hash with the dashes that BitConverter inserts
                        // removed, so "0A-1B" becomes "0A1B".
                        string hash = System.BitConverter.ToString(md5.ComputeHash(fileBytes)).Replace("-", string.Empty);
                        // Files found in neither location get no entry. A path listed twice in
                        // gameConfigFiles makes Add throw.
                        filesHashes.Add(filePath, hash);
                    }
                }
            }
        }

        public static TextReader GetConfigReader(string file)
        {
            string text = GetConfigFileText(file);
            if (text == null)
            {
                Debug.LogError("DeserializeXmlFile failed, file: " + file);
            }
            return new StringReader(text);
        }

        public static string GetConfigFileText(string path)
        {
            string filePath = GetConfigFilePath(path);

            if (File.Exists(filePath))
            { 
                return File.ReadAllText(filePath); 
            }

            // When the resolved path is not a file on disk, it is loaded as a TextAsset from
            // Resources, and null is returned if that also fails.
            TextAsset file = (TextAsset)Resources.Load<TextAsset>(filePath);
            if (null != file)
            {
                return file.text;
            }    
            return null;        
        }

        public static byte[] GetConfigFileBytes(string path)
        {
            string filePath = GetConfigFilePath(path);

            if (File.Exists(filePath))
            { 
                return File.ReadAllBytes(filePath); 
            }

            TextAsset file = (TextAsset)Resources.Load<TextAsset>(filePath);
            if (null != file)
            {
                return file.bytes;
            }
            return null;
        }
    }
}
