/*
 * Coordinates the game save. It writes a version code and delegates to every sub-persister listed
 * as an asset. It loads with version-based cleanup of old keys first, and flushes through Persist.
 * Callers such as PrestigeManager call Save and then Persist, so data is first written into the
 * ES3File and then the file wrapper's own Save runs.
 */
using System.Linq;
using System.Security.Cryptography;
using ES3Types;
using JetBrains.Annotations;
using ZENRIVAN.SaveX;
using UnityEngine;

[CreateAssetMenu(menuName = "Persistency/SaveGameManager")]
public class SaveGameManager : ScriptableObject
{
    [SerializeField] private int versionCode;
    [SerializeField] private ScriptableObject[] subPersisterProviders;
    private ISubPersistencyModule[] subPersisters;
    private const string sfVersionKey = "sf_version";

    public ES3File ES3File => (SaveFactory.SaveFile as ES3SaveFile).ES;

    private void resolveSubPersisters()
    {
        // Resolved once and cached; provider assets that do not implement ISubPersistencyModule
        // are silently dropped.
        if (subPersisters == null && subPersisterProviders != null)
            subPersisters = subPersisterProviders
                .Select(s => s as ISubPersistencyModule)
                .Where(s => s != null).ToArray();
    }

    public void Save()
    {
        resolveSubPersisters();

        var es3 = ES3File;
        es3.Save(sfVersionKey, versionCode);

        foreach (var subPersister in subPersisters)
        {
            subPersister.Save(es3);
        }
    }

    public void Load()
    {
        resolveSubPersisters();

        var es3 = ES3File;
        float loadedVersion = CurrentSaveFileVersion(es3);
        // Saves older than version 105, including ones with no version key, lose the "userLevel"
        // entry before any module loads.
        if (loadedVersion < 105f)
        {
            es3.DeleteKey("userLevel");
        }

        foreach (var subPersister in subPersisters)
        {
            // Each module gets both versions, so it can migrate data itself.
            subPersister.Load(es3, loadedVersion, versionCode);
        }
    }

    public static float CurrentSaveFileVersion(ES3File es3)
    {
        float loadedVersion =0f;
        // A missing version key yields 0, which Load treats as the oldest format.
        if (es3.KeyExists(sfVersionKey))
        {
            loadedVersion = (float)es3.Load<int>(sfVersionKey);
        }

        return loadedVersion;
    }

    public void Persist()
    {
        (SaveFactory.SaveFile as ES3SaveFile).Save();
    }
}
