/*
 * Keeps a per-day history of forced missions, parts totals, gained items, powers and weapons, and
 * character snapshots, and writes it to and reads it from an ES3 save file. The tracker fills the
 * history through the Add methods. Loading clears everything and then replays the stored data
 * through the same Add methods. Items and powers are saved as id strings and looked up again on
 * load, and weapons go through the weapon persistency conversions. Queries rebuild mission objects
 * from the stored mission ids and map settings by asking the matching generators.
 */
using RandomNumberGeneration;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DayTrackingPersistency : ScriptableObject, ISubPersistencyModule
{
    const string forcedMissionsKey = "daytrack_forcedMission";
    const string daysToPartsKey = "daytrack_daysToParts";
    const string itemsAddedKey = "daytrack_itemsAdded";
    const string powersAddedKey = "daytrack_powersAdded";
    const string charactersKey = "daytrack_character";
    const string weaponsAddedKey = "daytrack_weaponsAdded";
    /// <summary>
    /// Each dictionary is keyed by day number. Apart from forced missions, which are appended per
    /// day, a new value replaces the old one for its day.
    /// </summary>
    readonly Dictionary<int, Character[]> daysToCharacters = new Dictionary<int, Character[]>();
    readonly Dictionary<int, float> daysToParts = new Dictionary<int, float>();
    readonly Dictionary<int, ForcedDayInfo[]> forcedMissions = new Dictionary<int, ForcedDayInfo[]>();
    readonly Dictionary<int, BaseItemDefinition[]> itemsAdded = new Dictionary<int, BaseItemDefinition[]>();
    readonly Dictionary<int, SpecialPowerDefinition[]> powersAdded = new Dictionary<int, SpecialPowerDefinition[]>();
    readonly Dictionary<int, InventoryWeapon[]> weaponsAdded = new Dictionary<int, InventoryWeapon[]>();
    [SerializeField]
    Inventory itemInventory;
    [SerializeField]
    AbstractScriptableObjectList itemLookup;
    [SerializeField]
    MissionSelectionManager missionManager;
    [SerializeField]
    RunPersistencyManager persistencyManager;
    [SerializeField]
    Inventory powerInventory;
    [SerializeField]
    AbstractScriptableObjectList powerLookup;
    [SerializeField]
    Inventory weaponInventory;
    [SerializeField]
    WeaponInventoryPersistency weaponPersistency;
    public void Save(ES3File es3)
    {
        es3.Save(forcedMissionsKey, forcedMissions);
        es3.Save(daysToPartsKey, daysToParts);
        es3.Save(charactersKey, daysToCharacters);
        saveItems(es3);
        savePowers(es3);
        saveWeapons(es3);
    }

    public void Load(ES3File es3, float loadedVersion, float currentVersion)
    {
        forcedMissions.Clear();
        daysToParts.Clear();
        itemsAdded.Clear();
        powersAdded.Clear();
        weaponsAdded.Clear();
        daysToCharacters.Clear();
        // The parts key is treated as the marker of a stored history. Without it, the method
        // returns with all six dictionaries left empty and the other keys are not read.
        if(!es3.KeyExists(daysToPartsKey))
        {
            return;
        }
        loadForcedMissions(es3);
        loadParts(es3);
        loadItems(es3);
        loadPowers(es3);
        loadWeapons(es3);
        loadCharacters(es3);
    }

    public void Clear(ES3File es3)
    {
        forcedMissions.Clear();
        daysToParts.Clear();
        itemsAdded.Clear();
        powersAdded.Clear();
        weaponsAdded.Clear();
        daysToCharacters.Clear();
        es3.DeleteKey(forcedMissionsKey);
        es3.DeleteKey(daysToPartsKey);
        es3.DeleteKey(itemsAddedKey);
        es3.DeleteKey(powersAddedKey);
        es3.DeleteKey(weaponsAddedKey);
        es3.DeleteKey(charactersKey);
    }

    public DayTrackingInformationPackage[] RequestInformationForDay(int day)
    {
        // Gives one package per forced mission whose generator is still registered. A day without
        // such a mission returns an empty array, even if parts or items were stored for it.
        var packages = new List<DayTrackingInformationPackage>(2);
        var pkg = new DayTrackingInformationPackage();
        // TryGetValue writes the default value when a day is missing, so an unknown day leaves
        // parts at 0 and the arrays null.
        daysToParts.TryGetValue(day, out pkg.parts);
        itemsAdded.TryGetValue(day, out pkg.foundItems);
        powersAdded.TryGetValue(day, out pkg.foundPowers);
        weaponsAdded.TryGetValue(day, out pkg.foundWeapons);
        daysToCharacters.TryGetValue(day, out pkg.characters);
        var generators = missionManager.GetAllGenerators;
        ForcedDayInfo[] forcedInfo;
        if (forcedMissions.TryGetValue(day, out forcedInfo))
        {
            foreach (var forcedMission in forcedInfo)
            {
                var forcedMissionId = forcedMission.Key;
                // Mission ids that match no current generator are skipped silently.
                var generator = generators.FirstOrDefault(t => t.MissionId == forcedMissionId);
                if (generator != null)
                {
                    // The package is a struct, so this copy carries the day's parts, items,
                    // powers, weapons and characters, and each loop pass gets its own copy.
                    var pkgLoop = pkg;
                    var mapGenerator = generator as MapMissionGenerator;
                    var finalGenerator = generator as FinalWaveMissionGenerator;
                    if(mapGenerator != null)
                    {
                        // Map missions are rebuilt from their stored map settings rather than from
                        // random generation.
                        pkgLoop.mission = mapGenerator.GenerateMission(forcedMission.Value, 0, null);
                    }
                    else if (finalGenerator != null)
                    {
                        pkgLoop.mission = finalGenerator.GenerateMission(new RandomNumberGeneration.Random(), 0, 1f, null);
                    }
                    else
                    {
                        // Any other generator type gets a fresh package with only the mission set
                        // and none of the day's other data. The mission is generated for this day
                        // with a new random source.
                        pkgLoop = new DayTrackingInformationPackage();
                        pkgLoop.mission = generator.GenerateMission(new RandomNumberGeneration.Random(), day, 1f, null);
                    }
                    packages.Add(pkgLoop);
                }
            }
        }
        return packages.ToArray();
    }

    public List<DayTrackingInformationPackage[]> RequestAllDays(int maximumDay)
    {
        var allDayPackages = new List<DayTrackingInformationPackage[]>();
        // Covers days 0 up to maximumDay minus one. For example, maximumDay 3 yields the lists for
        // days 0, 1 and 2.
        for (var day = 0; day < maximumDay; day++)
        {
            allDayPackages.Add(RequestInformationForDay(day));
        }
        return allDayPackages;
    }

    public void AddForcedMissionForDay(int day, IMission mission)
    {
        var missionId = mission.MissionId;
        // Missions that are not map missions are stored with default map settings.
        var mapSettings = default(MissionMapSettings);
        var map = mission as IMapMission;
        if (map != null)
        {
            mapSettings = map.MapSettings;
        }
        AddForcedMissionForDay(day, missionId, mapSettings);
    }

    void AddForcedMissionForDay(int day, string missionId, MissionMapSettings mapSettings)
    {
        ForcedDayInfo[] fMissions;
        // Adding several missions to the same day appends to its array instead of replacing it.
        // The array is rebuilt on each call.
        if (!forcedMissions.TryGetValue(day, out fMissions))
        {
            fMissions = new ForcedDayInfo[0];
            forcedMissions.Add(day, fMissions);
        }
        var missions = new List<ForcedDayInfo>(fMissions) { new ForcedDayInfo(missionId, mapSettings) };
        fMissions = missions.ToArray();
        forcedMissions[day] = fMissions;
    }

    public void AddPartsForDay(int day, float parts)
    {
        // The value for a day is replaced, so the last write for a day wins. The same holds for
        // the item, power, weapon and character methods below.
        if (daysToParts.ContainsKey(day))
        {
            daysToParts.Remove(day);
        }
        daysToParts.Add(day, parts);
    }

    public void AddItemsForDay(int day, BaseItemDefinition[] items)
    {
        if (itemsAdded.ContainsKey(day))
        {
            itemsAdded.Remove(day);
        }
        itemsAdded.Add(day, items);
    }

    public void AddPowerForDay(int day, SpecialPowerDefinition[] powers)
    {
        if (powersAdded.ContainsKey(day))
        {
            powersAdded.Remove(day);
        }
        powersAdded.Add(day, powers);
    }

    public void AddWeaponForDay(int day, InventoryWeapon[] weapons)
    {
        if (weaponsAdded.ContainsKey(day))
        {
            weaponsAdded.Remove(day);
        }
        weaponsAdded.Add(day, weapons);
    }

    public void AddCharactersForDay(int day, Character[] characters)
    {
        if (daysToCharacters.ContainsKey(day))
        {
            daysToCharacters.Remove(day);
        }
        // Each character is copied through a JsonUtility round trip, so the snapshot holds new
        // objects rather than the live characters. Skins are then resolved again on the copies.
        var cloned = new Character[characters.Length];
        var i = 0;
        foreach (var character in characters)
        {
            var cl = JsonUtility.FromJson<Character>(JsonUtility.ToJson(character));
            cloned[i] = cl;
            i++;
        }
        persistencyManager.ResolveCharacterSkins(cloned);
        daysToCharacters.Add(day, cloned);
    }

    void saveItems(ES3File es3)
    {
        // Items are stored by GUID and powers by Id, and loadItems and loadPowers match them back
        // against the lookup lists.
        var workDict = itemsAdded.ToDictionary(kv => kv.Key, kv => kv.Value.Select(i => i.GUID).ToArray());
        es3.Save(itemsAddedKey, new Dictionary<int, string[]>(workDict));
    }

    void savePowers(ES3File es3)
    {
        var workDict = powersAdded.ToDictionary(kv => kv.Key, kv => kv.Value.Select(i => i.Id).ToArray());
        es3.Save(powersAddedKey, new Dictionary<int, string[]>(workDict));
    }

    void saveWeapons(ES3File es3)
    {
        var serializationDict = weaponsAdded.ToDictionary(kv => kv.Key, kv => kv.Value.Select(WeaponInventoryPersistency.ConvertInventoryWeaponToSerialization).ToArray());
        es3.Save(weaponsAddedKey, new Dictionary<int, InventoryWeaponSerialization[]>(serializationDict));
    }

    void loadForcedMissions(ES3File es3)
    {
        var record = es3.Load<Dictionary<int, ForcedDayInfo[]>>(forcedMissionsKey);
        foreach (var entry in record)
        {
            foreach (var forced in entry.Value)
            {
                // Goes through the append method, so the cleared dictionary is rebuilt in the same
                // order the missions were stored.
                AddForcedMissionForDay(entry.Key, forced.Key, forced.Value);
            }
        }
    }

    void loadCharacters(ES3File es3)
    {
        var record = es3.Load<Dictionary<int, Character[]>>(charactersKey);
        foreach (var entry in record)
        {
            // Loaded characters are cloned again and their skins resolved by AddCharactersForDay.
            AddCharactersForDay(entry.Key, entry.Value);
        }
    }

    void loadWeapons(ES3File es3)
    {
        var record = es3.Load<Dictionary<int, InventoryWeaponSerialization[]>>(weaponsAddedKey);
        foreach (var entry in record)
        {
            var inventoryWeapons = entry.Value.Select(sw => weaponPersistency.convertSerializedWeaponToInventoryWeapon(sw)).ToArray();
            AddWeaponForDay(entry.Key, inventoryWeapons);
        }
    }

    void loadPowers(ES3File es3)
    {
        var record = es3.Load<Dictionary<int, string[]>>(powersAddedKey);
        var specialPowers = powerLookup.Objects<SpecialPowerDefinition>();
        foreach (var entry in record)
        {
            var ids = entry.Value;
            var powers = new SpecialPowerDefinition[ids.Length];
            // Each id is found by a linear search. An id missing from the lookup leaves a null
            // entry, so the array length still equals the stored count.
            for (var i = 0; i < powers.Length; i++) powers[i] = specialPowers.FirstOrDefault(item => item.Id == ids[i]);
            AddPowerForDay(entry.Key, powers);
        }
    }

    void loadItems(ES3File es3)
    {
        var record = es3.Load<Dictionary<int, string[]>>(itemsAddedKey);
        var items = itemLookup.Objects<BaseItemDefinition>();
        foreach (var entry in record)
        {
            var lookupIds = entry.Value;
            var itemDefinitionArray = new BaseItemDefinition[lookupIds.Length];
            // Like powers, a GUID that no longer exists in the lookup becomes a null entry.
            for (var i = 0; i < itemDefinitionArray.Length; i++) itemDefinitionArray[i] = items.FirstOrDefault(item => item.GUID == lookupIds[i]);
            AddItemsForDay(entry.Key, itemDefinitionArray);
        }
    }

    void loadParts(ES3File es3)
    {
        var record = es3.Load<Dictionary<int, float>>(daysToPartsKey);
        foreach (var entry in record)
        {
            AddPartsForDay(entry.Key, entry.Value);
        }
    }

    /// <summary>
    /// Serializable so the ES3 file can store the forced mission dictionary. Key holds the mission
    /// id and Value its map settings.
    /// </summary>
    [Serializable]
    public struct ForcedDayInfo
    {
        public string Key;
        public MissionMapSettings Value;

        public ForcedDayInfo(string id, MissionMapSettings settings)
        {
            Key = id;
            Value = settings;
        }
    }

    public struct DayTrackingInformationPackage
    {
        public IMission mission;
        public float parts;
        public BaseItemDefinition[] foundItems;
        public SpecialPowerDefinition[] foundPowers;
        public InventoryWeapon[] foundWeapons;
        public Character[] characters;
    }
}
