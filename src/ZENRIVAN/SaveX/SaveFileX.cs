/*
 * Stores string key–value entries in an XML file and serves them like player prefs. The
 * constructor resolves the path, loads or creates the file, and builds a dictionary used by every
 * lookup. Setters store each value as its ToString text, update the entry list and rebuild the
 * dictionary. Nothing reaches disk until Save. Save writes a ".tmp" file first and then copies it
 * over the real file, and load uses that file and a ".back" copy to recover from unreadable XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace ZENRIVAN.SaveX
{
    /// <summary>
    /// XmlSerializer writes this type's public Entries list and needs the public parameterless
    /// constructor to read it back.
    /// </summary>
    [Serializable]
    public class SerializableSaveFile
    {
        public List<Entry> Entries;
        public SerializableSaveFile()
        {
            Entries = new List<Entry>();
        }

        public void DeleteKey(string key)
        {
            // Every entry with that key is removed, duplicates included.
            Entries.RemoveAll(s => s.Key == key);
        }
    }

    public class SaveFileX : IPlayerPrefs, IClosableSaveFile
    {
        private readonly SerializableSaveFile saveFile;
        private readonly string savePath;
        /// <summary>
        /// Rebuilt from Entries after each change. ToDictionary throws if two entries share a key,
        /// so Entries must keep keys unique.
        /// </summary>
        private IDictionary<string, string> saveFileDictionary;

        /// <summary>
        /// The field initializer runs before the constructor body, so the file system is ready when
        /// the path is resolved.
        /// </summary>
        private readonly IFileSystem fileSystem = FilesystemFactory.FileSystem;

        public SaveFileX(string fileName, string baseFolder = null)
        {
            savePath = fileSystem.PersistentPath(baseFolder, fileName);
            // The entry list must exist before refreshLookup builds the dictionary from it.
            saveFile = load(savePath);
            refreshLookup();
        }

        public void Close()
        {
            fileSystem.Close();
        }

        public bool HasKey(string key)
        {
            return saveFileDictionary.ContainsKey(key);
        }

        public void DeleteKey(string key)
        {
            saveFile.DeleteKey(key);
            refreshLookup();
        }

        public void DeleteAll()
        {
            saveFile.Entries.Clear();
            refreshLookup();
        }

        public void Save()
        {
            save(saveFile);
        }

        public void SetInt(string key, int val)
        {
            set(key, val);
        }

        public void SetLong(string key, long val)
        {
            set(key, val);
        }

        public void SetString(string key, string val)
        {
            set(key, val);
        }

        public void SetFloat(string key, float val)
        {
            set(key, val);
        }

        /// <summary>
        /// A missing key or unparsable text gives the default. For example, a stored "abc" returns
        /// defaultValue.
        /// </summary>
        public int GetInt(string key, int defaultValue = 0)
        {
            if (!saveFileDictionary.ContainsKey(key))
            {
                return defaultValue;
            }
            int result;
            if (!int.TryParse(saveFileDictionary[key], out result))
            {
                return defaultValue;
            }
            return result;
        }

        public long GetLong(string key, long defaultValue = 0L)
        {
            if (!saveFileDictionary.ContainsKey(key))
            {
                return defaultValue;
            }
            long result;
            if (!long.TryParse(saveFileDictionary[key], out result))
            {
                return defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Values of any type come back as their stored text, so SetInt(key, 5) followed by
        /// GetString(key) gives "5".
        /// </summary>
        public string GetString(string key, string defaultValue = "")
        {
            if (saveFileDictionary.ContainsKey(key))
            {
                return saveFileDictionary[key];
            }
            return defaultValue;
        }

        public float GetFloat(string key, float defaultValue = 0f)
        {
            if (!saveFileDictionary.ContainsKey(key))
            {
                return defaultValue;
            }
            float result;
            if (!float.TryParse(saveFileDictionary[key], out result))
            {
                return defaultValue;
            }
            return result;
        }

        private void refreshLookup()
        {
            saveFileDictionary = saveFile.Entries.ToDictionary(s => s.Key, s => s.Value);
        }

        private void set<T>(string key, T val)
        {
            // Every type is stored as its ToString text, which the typed getters parse back.
            var stringVal = val.ToString();
            if (!saveFileDictionary.ContainsKey(key))
            {
                saveFile.Entries.Add(new Entry(key, stringVal));
            }
            else
            {
                // The dictionary mirrors Entries, so a key found there always has a matching entry
                // for First to update.
                saveFile.Entries
                    .First(s => s.Key == key).Value = stringVal;
            }
            refreshLookup();
        }

        private static XmlSerializer createXmlSerializerForSaveFile()
        {
            return new XmlSerializer(typeof(SerializableSaveFile));
        }

        /// <summary>
        /// This creates the missing directory, and it writes and returns an empty save when no file
        /// exists yet.
        /// </summary>
        private SerializableSaveFile load(string path)
        {
            var baseDir = System.IO.Path.GetDirectoryName(path);
            if (!fileSystem.DirectoryExists(baseDir))
            {
                Debug.Log("Creating base directory");
                fileSystem.CreateDirectory(baseDir);
            }

            if (!fileSystem.FileExists(path))
            {
                Debug.Log("Creating fresh savefile");
                var serializableSaveFile = new SerializableSaveFile();
                save(serializableSaveFile);
								Debug.Log (fileSystem.FileExists(path));
                return serializableSaveFile;
            }
			
            var serializer = createXmlSerializerForSaveFile();
            var backupPath = path + ".back";
            try
            {
                Debug.Log("Try reading file");
                SerializableSaveFile readSerializableSaveFile;
                using (var reader = XmlReader.Create(new StringReader(fileSystem.ReadFileStream(path))))
                {
                    Debug.Log(reader);
                    readSerializableSaveFile = serializer.Deserialize(reader) as SerializableSaveFile;
                }
                // Once the file parses, it is copied to ".back" so the last readable version is
                // kept for recovery.
                fileSystem.CopyFile(path, backupPath, true);
                return readSerializableSaveFile;
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
                // Recovery tries a leftover ".tmp" from an interrupted save first, then the
                // ".back" copy, and otherwise deletes the file. It then calls load again on the
                // result.
                var tmpPath = path + ".tmp";
                if (fileSystem.FileExists(tmpPath))
                {
                    fileSystem.CopyFile(tmpPath, path, true);
                    fileSystem.DeleteFile(tmpPath);
                }
                else if (fileSystem.FileExists(backupPath))
                {
                    fileSystem.CopyFile(backupPath, path, true);
                }
                else
                {
                    fileSystem.DeleteFile(path);
                }
                return load(path);
            }
        }

        private void save(SerializableSaveFile saveFileContent)
        {
            var serializer = createXmlSerializerForSaveFile();
            var sB = new StringBuilder();
            // The XML is indented, with one attribute per line and no XML declaration.
            var writerSettings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true,
                NewLineOnAttributes = true
            };
            using (var writer = XmlWriter.Create(sB, writerSettings))
            {
                serializer.Serialize(writer, saveFileContent);
            }
            // Writing to ".tmp" first means a failure during the write leaves the real file
            // untouched.
            var tmpPath = savePath + ".tmp";
            try
            {
                fileSystem.WriteTextToFile(tmpPath, sB.ToString());
                fileSystem.CopyFile(tmpPath, savePath, true);
                fileSystem.DeleteFile(tmpPath);
            }
            catch (Exception)
            {
                // On failure the ".tmp" file is written again and left in place, where load picks
                // it up if the main file cannot be read.
                fileSystem.WriteTextToFile(tmpPath, sB.ToString());
            }
        }
    }
}
