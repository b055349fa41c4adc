// Stand-in for Easy Save 3's ES3Settings: where a file lives (location, path) and the text encoding of its data.
using System.IO;
using System.Text;

public class ES3Settings
{
    public ES3.Location location = ES3.Location.File;
    public string path = "SaveFile.es3";
    public Encoding encoding = Encoding.UTF8;

    public ES3Settings(string path = null)
    {
        if (path != null) this.path = path;
    }

    /// <summary>The file's path: as given if absolute, else under Application.persistentDataPath.</summary>
    public string FullPath => Path.IsPathRooted(path) ? path : Path.Combine(UnityEngine.Application.persistentDataPath, path);
}
