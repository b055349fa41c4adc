/*
 * Keeps track of which skins are unlocked and which skin starts a run, as a save-game submodule.
 * Each change rewrites both keys into the shared ES3 file, saves the encyclopedia persistency too,
 * and then persists the file. Load fills each value from the file only while it is still empty in
 * memory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class CharacterSkinUnlockPersistency : ScriptableObject, ISubPersistencyModule {
    [SerializeField] private EncyclopediaPersistency encyclopediaPersistency;
    [SerializeField] SaveGameManager saveGameManager;

    public List<string> UnlockedSkinIds => unlockedSkinIds;

    private readonly List<string> unlockedSkinIds = new List<string>();
        
    private const string characterSkinUnlockKey = "skinUnlocks";
    private const string startCharacterSkinKey = "startSkinId";

    public event Action<string> OnStartSkinSet;
    
    public string StartSkinId => startSkinId;
    private string startSkinId;
    
    public void SetSkinUnlocked(string id) {
        // Duplicates are not checked, so unlocking the same id twice stores it twice.
        UnlockedSkinIds.Add(id);
        SaveAndPersist();
    }

    public void SetStartSkinId(string id) {
        startSkinId = id;
        // Listeners receive the new id before it is saved.
        OnStartSkinSet?.Invoke(startSkinId);
        SaveAndPersist();
    }

    private void SaveAndPersist() {
        Save(saveGameManager.ES3File);
        encyclopediaPersistency.Save(saveGameManager.ES3File);
        saveGameManager.Persist();
    }

    public void Save(ES3File es3) {
        es3.Save(characterSkinUnlockKey, unlockedSkinIds);
        es3.Save(startCharacterSkinKey, startSkinId);
    }
    
    public void Load(ES3File es3, float loadedVersion, float currentVersion) {
        if (unlockedSkinIds == null || unlockedSkinIds.Count==0) {
            // A missing key gives an empty list.
            List<string> loadedFile = es3.KeyExists(characterSkinUnlockKey) ? es3.Load<List<string>>(characterSkinUnlockKey) : new List<string>();
            if (loadedFile != null) {
                unlockedSkinIds.Clear();
                unlockedSkinIds.AddRange(loadedFile);
            }
        }
        if (string.IsNullOrEmpty(startSkinId)) {
            startSkinId = es3.KeyExists(startCharacterSkinKey) ? es3.Load<string>(startCharacterSkinKey) : string.Empty;
        }
    }

    public void Clear(ES3File es3) {
        // Only the unlock list is removed; the start skin key stays in the file.
        es3.DeleteKey(characterSkinUnlockKey);
    }
}
