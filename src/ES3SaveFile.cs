using ZENRIVAN.SaveX;
using System;
using System.Text;
using UnityEngine;

public class ES3SaveFile : IPlayerPrefs
{
    public ES3File ES => es3;
    private ES3File es3;
    private readonly IFileSystem fileSystem;
    private readonly string saveGameSpecifier;
    private bool isCrypted;

    private const string _cryptIndicator = "--c|--";
    private const string defaultJson = "{}";

    public ES3SaveFile(string saveGameSpecifier)
    {
        fileSystem = FilesystemFactory.FileSystem;
        this.saveGameSpecifier = saveGameSpecifier;

        TryLoadingSavegame();
    }

    private bool TryLoadingSavegame()
    {
        var settings = new ES3Settings() { location = ES3.Location.InternalMS };

        try
        {
            var data = loadData();
            isCrypted = data.StartsWith(_cryptIndicator);
            if (isCrypted)
            {
                data = data.Substring(_cryptIndicator.Length);
                data = decrypt(data, "SAVE_ENCRYPTION_KEY_PLACEHOLDER");
            }

            UnicodeEncoding unicode = new UnicodeEncoding();
            byte[] unicodeBytes = unicode.GetBytes(data);
            byte[] asciiBytes = Encoding.Convert(unicode, settings.encoding, unicodeBytes);
            es3 = new ES3File(asciiBytes, settings);
            fileSystem.DeleteFile(TmpBackupFilePath);
        }
        catch (Exception)
        {
            var path = this.FilePath;
            var backupPath = this.BackupFilePath;
            var tmpBackupPath = TmpBackupFilePath;
            if (fileSystem.FileExists(path))
            {
                fileSystem.CopyFile(path, path + "_corrupted_" + DateTime.UtcNow.Ticks, true);
                fileSystem.DeleteFile(tmpBackupPath);
            }
            if (fileSystem.FileExists(backupPath))
            {
                fileSystem.CopyFile(backupPath, path, true);
                fileSystem.CopyFile(backupPath, tmpBackupPath, true);
                fileSystem.DeleteFile(backupPath);
                return TryLoadingSavegame();
            }

            es3 = new ES3File(settings);
            return true;
        }

        if (!isCrypted)
        {
            Save();
        }

        return true;
    }

    private string decrypt(string data, string pw)
    {
        return Helper.DecryptString(data, pw);
    }

    public bool HasKey(string key)
    {
        return es3.KeyExists(key);
    }

    public void DeleteKey(string key)
    {
        es3.DeleteKey(key);
    }

    public void DeleteAll()
    {
        es3.Clear();
    }

    public void Save()
    {
        var raw = es3.LoadRawString();
        if (string.IsNullOrWhiteSpace(raw))
        {
            raw = defaultJson;
        }
        var encryptedJson = Helper.EncryptString(raw, "SAVE_ENCRYPTION_KEY_PLACEHOLDER");

        var path = this.FilePath;
        if (fileSystem.FileExists(path))
        {
            fileSystem.CopyFile(path, BackupFilePath, true);
        }
        fileSystem.WriteTextToFile(path, _cryptIndicator + encryptedJson);
    }

    public void SetInt(string key, int val)
    {
        es3.Save(key, val);
    }

    public void SetLong(string key, long val)
    {
        es3.Save(key, val);
    }

    public void SetString(string key, string val)
    {
        es3.Save(key, val);
    }

    public void SetFloat(string key, float val)
    {
        es3.Save(key, val);
    }

    public int GetInt(string key, int defaultValue = 0)
    {
        return es3.Load(key, defaultValue);
    }

    public long GetLong(string key, long defaultValue = 0)
    {
        return es3.Load(key, defaultValue);
    }

    public string GetString(string key, string defaultValue = "")
    {
        return es3.Load(key, defaultValue);
    }

    public float GetFloat(string key, float defaultValue = 0)
    {
        return es3.Load(key, defaultValue);
    }

    private string loadData()
    {
        var path = this.FilePath;
        var dir = System.IO.Path.GetDirectoryName(path);
        if (!fileSystem.DirectoryExists(dir))
        {
            Debug.Log("Creating base directory");
            fileSystem.CreateDirectory(dir);
        }

        if (!fileSystem.FileExists(path))
        {
            Debug.Log("Creating fresh savefile");
            fileSystem.WriteTextToFile(path, defaultJson);
            return defaultJson;
        }

        var content = fileSystem.ReadFileStream(path);
        return content;
    }

    private string FilePath
    {
        get
        {
            return fileSystem.PersistentPath(null, this.saveGameSpecifier);
        }
    }

    private string BackupFilePath
    {
        get
        {
            return this.FilePath + ".back";
        }
    }

    private string TmpBackupFilePath
    {
        get
        {
            return this.BackupFilePath + ".tmp";
        }
    }
}
