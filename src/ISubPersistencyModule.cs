/// <summary>
/// Save, load and clear against an ES3File. Load receives both the saved and the current version
/// numbers.
/// </summary>
public interface ISubPersistencyModule {
    void Save(ES3File es3);

    void Load(ES3File es3, float loadedVersion, float currentVersion);

    void Clear(ES3File es3);
}
