/*
 * Holds an objective's counters as strings in a dictionary. Numbers are written with ToString and
 * read back with TryParse, and every write, delete or clear raises DataChanged so observers can
 * react to the store. InjectSerialized writes raw text with no conversion.
 */
using System;

public class GameObjectiveMemory
{
    public GameObjectiveMemory(string id)
    {
        Id = id;
    }

    public System.Collections.Generic.Dictionary<string, string> Store { get; } = new System.Collections.Generic.Dictionary<string, string>();

    public string Id { get; }

    public void Clear()
    {
        Store.Clear();
        DataChanged?.Invoke(this);
    }

    public void Delete(string key)
    {
        Store.Remove(saveKey(key));
        DataChanged?.Invoke(this);
    }

    public void Memorize(string key, long value)
    {
        var serializedValue = value.ToString();
        memorize(key, serializedValue);
    }

    public void Memorize(string key, float value)
    {
        var serializedValue = value.ToString();
        memorize(key, serializedValue);
    }

    private void memorize(string key, string serializedValue)
    {
        string k = saveKey(key);
        // Adds a new key or overwrites an existing one, so repeated writes keep one entry per key.
        if (!Store.ContainsKey(k))
        {
            Store.Add(k, serializedValue);
        }
        else
        {
            Store[k] = serializedValue;
        }

        DataChanged?.Invoke(this);
    }

    public void Increase(string key, long value)
    {
        // Read-modify-write: a missing key counts as 0, so Increase("kills", 2) on an empty store
        // stores "2".
        Memorize(key, RememberLong(key) + value);
        UnityEngine.Debug.Log(key + " was increased");
    }

    public void Increase(string key, float value)
    {
        Memorize(key, RememberFloat(key) + value);
        UnityEngine.Debug.Log(key + " was increased");
    }

    public long RememberLong(string key, long defaultValue = 0)
    {
        var saveKey = this.saveKey(key);
        if (!Store.ContainsKey(saveKey))
        {
            return defaultValue;
        }
        else
        {
            // The TryParse result is ignored; stored text that does not parse yields 0, not
            // defaultValue.
            long.TryParse(Store[saveKey], out long result);
            return result;
        }
    }

    public float RememberFloat(string key, float defaultValue = 0)
    {
        var saveKey = this.saveKey(key);
        if (!Store.ContainsKey(saveKey))
        {
            return defaultValue;
        }
        else
        {
            float.TryParse(Store[saveKey], out float result);
            return result;
        }
    }

    /// <summary>
    /// Keys are used unchanged.
    /// </summary>
    private string saveKey(string key)
    {
        return key;
    }

    public void InjectSerialized(string key, string data) => memorize(key, data);

    public event Action<GameObjectiveMemory> DataChanged;
}
