// Stand-in for Easy Save 3's ES3File: typed values kept by key in memory, as Easy Save's JSON
// ({"key":{"__type":"Type,Assembly","value":...}}), read from bytes or a file and written back to the file by Sync.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ES3Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ES3File
{
    const string TypeField = "__type", ValueField = "value";

    public ES3Settings settings;
    readonly JObject entries = new JObject();

    public ES3File() : this(new ES3Settings()) { }

    public ES3File(string filePath) : this(new ES3Settings(filePath)) { }

    public ES3File(string filePath, ES3Settings settings) : this(WithPath(settings, filePath)) { }

    /// <summary>For a file location, reads the file if it exists.</summary>
    public ES3File(ES3Settings settings)
    {
        this.settings = settings ?? new ES3Settings();
        if (this.settings.location == ES3.Location.File && File.Exists(this.settings.FullPath))
            Parse(File.ReadAllBytes(this.settings.FullPath));
    }

    /// <summary>Reads the data from bytes in the settings' encoding; data that is not Easy Save JSON throws a FormatException.</summary>
    public ES3File(byte[] bytes, ES3Settings settings = null)
    {
        this.settings = settings ?? new ES3Settings();
        Parse(bytes);
    }

    public void Save<T>(string key, T value)
    {
        var entry = new JObject
        {
            [TypeField] = ES3Json.TypeName(value == null ? typeof(T) : value.GetType()),
            [ValueField] = value == null ? JValue.CreateNull() : ToToken(value, typeof(T))
        };
        entries[key] = entry;
    }

    /// <summary>The value under the key; throws KeyNotFoundException when there is none.</summary>
    public T Load<T>(string key)
    {
        if (!(entries[key] is JObject entry))
            throw new KeyNotFoundException($"Key \"{key}\" was not found in this ES3File. Use Load<T>(key, defaultValue) if you want to return a default value if the key does not exist.");
        return (T)FromEntry(entry, typeof(T));
    }

    public T Load<T>(string key, T defaultValue) => KeyExists(key) ? Load<T>(key) : defaultValue;

    public bool KeyExists(string key) => entries.ContainsKey(key);

    public void DeleteKey(string key) => entries.Remove(key);

    public void Clear() => entries.RemoveAll();

    public string[] GetKeys() => entries.Properties().Select(p => p.Name).ToArray();

    /// <summary>Writes the data to the file for a file location; the memory locations keep it as it is.</summary>
    public void Sync()
    {
        if (settings.location != ES3.Location.File) return;
        string path = settings.FullPath;
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllBytes(path, LoadRawBytes());
    }

    public string LoadRawString() => entries.Count == 0 ? "" : entries.ToString(Formatting.Indented);

    public byte[] LoadRawBytes() => settings.encoding.GetBytes(LoadRawString());

    static JToken ToToken(object value, Type declaredType)
    {
        using (var writer = new JTokenWriter())
        {
            ES3Json.Serializer.Serialize(writer, value, declaredType);
            return writer.Token;
        }
    }

    static object FromEntry(JObject entry, Type requested)
    {
        var token = entry[ValueField];
        var type = requested;
        if (requested == typeof(object))
            type = ES3Json.ResolveType((string)entry[TypeField]) ?? typeof(object);
        if (token == null || token.Type == JTokenType.Null)
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        return token.ToObject(type, ES3Json.Serializer);
    }

    void Parse(byte[] bytes)
    {
        string text = settings.encoding.GetString(bytes ?? Array.Empty<byte>()).TrimStart('\uFEFF');
        if (string.IsNullOrWhiteSpace(text)) return;
        JToken root;
        try { root = JToken.Parse(text); }
        catch (JsonException e) { throw new FormatException("The data is not Easy Save 3 data (it may be encrypted with another password or corrupt).", e); }
        if (!(root is JObject obj))
            throw new FormatException("The data is not Easy Save 3 data: its top level is not an object of keys.");
        foreach (var property in obj.Properties())
        {
            if (!(property.Value is JObject entry) || !entry.ContainsKey(ValueField))
                throw new FormatException($"The data is not Easy Save 3 data: key \"{property.Name}\" holds no value.");
            entries[property.Name] = entry;
        }
    }

    static ES3Settings WithPath(ES3Settings settings, string path)
    {
        var result = new ES3Settings(path);
        if (settings != null) { result.location = settings.location; result.encoding = settings.encoding; }
        return result;
    }
}
