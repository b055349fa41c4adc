/*
 * Supplies one lazily created, shared IFileSystem whose default implementation forwards each file
 * and directory call directly to System.IO. Save locations are built under Unity's persistent data
 * folder unless a base folder is given.
 */
using UnityEngine;

namespace ZENRIVAN.SaveX
{
    public class FilesystemFactory
    {
        private static IFileSystem _instance;
        public static IFileSystem FileSystem
        {
            get
            {
                // The first read of FileSystem creates the instance, and every later read returns
                // that same object.
                if (_instance == null)
                {
                    _instance = new StandardUnityFileSystem();
                }
                return _instance;
            }
        }
    }

    public class StandardUnityFileSystem : IFileSystem
    {
        public void DeleteFile(string path)
        {
            System.IO.File.Delete(path);
        }

        /// <summary>
        /// The third argument is passed straight through as File.Copy's overwrite flag.
        /// </summary>
        public void CopyFile(string path, string backupPath, bool p2)
        {
            System.IO.File.Copy(path, backupPath, p2);
        }

        public bool FileExists(string path)
        {
            return System.IO.File.Exists(path);
        }

        public void CreateDirectory(string directoryName)
        {
            System.IO.Directory.CreateDirectory(directoryName);
        }

        public bool DirectoryExists(string directoryName)
        {
            return System.IO.Directory.Exists(directoryName);
        }

        public string PersistentPath(string baseFolder, string fileName)
        {
            // A null baseFolder falls back to Unity's persistent data path. For example, (null,
            // "ddsave") gives "<persistentDataPath>/ddsave".
            var baseFolderPath = baseFolder ?? Application.persistentDataPath;
            return baseFolderPath + "/" + fileName;
        }

        public string ReadFileStream(string path)
        {
            return System.IO.File.ReadAllText(path);
        }

        public void WriteTextToFile(string savePath, string text)
        {
            // CreateText creates the file or truncates an existing one, so the text fully replaces
            // the old contents.
            using (var writer = System.IO.File.CreateText(savePath))
            {
                writer.Write(text);
                writer.Flush();
            }
        }

        /// <summary>
        /// This implementation has nothing to release, so Close does nothing.
        /// </summary>
        public void Close()
        {
        }
    }
}
