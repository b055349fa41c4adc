namespace ZENRIVAN.SaveX
{
    /// <summary>The file operations the save files use, so that a platform can bring its own storage.</summary>
    public interface IFileSystem
    {
        bool DirectoryExists(string directoryName);
        void CreateDirectory(string directoryName);
        bool FileExists(string path);
        void DeleteFile(string path);
        void CopyFile(string path, string backupPath, bool p2);
        string PersistentPath(string baseFolder, string fileName);
        string ReadFileStream(string path);
        void WriteTextToFile(string savePath, string text);
        void Close();
    }
}
