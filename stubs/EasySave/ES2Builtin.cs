// Stand-in for the workings of Easy Save 2's built-in ES2_* types: a value is written as one JSON string
// (through the rules of ES3Internal.ES3Json); an engine object as a JSON object of its listed settings.
using System;
using System.Reflection;
using ES3Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

internal static class ES2Builtin
{
    /// <summary>The engine type of this name (ES2's built-ins name engine types that other stand-ins define).</summary>
    internal static Type EngineType(string fullName) => typeof(UnityEngine.Object).Assembly.GetType(fullName) ?? ES3Json.ResolveType(fullName);

    internal static void WriteValue(object data, Type type, ES2Writer writer) =>
        writer.writer.Write(JsonConvert.SerializeObject(data, type ?? typeof(object), ES3Json.Settings));

    internal static object ReadValue(ES2Reader reader, Type type) =>
        JsonConvert.DeserializeObject(reader.reader.ReadString(), type ?? typeof(object), ES3Json.Settings);

    internal static void WriteMembers(object data, string[] names, ES2Writer writer)
    {
        if (data == null) { writer.writer.Write("null"); return; }
        var obj = new JObject();
        foreach (var name in names)
        {
            var member = Member(data.GetType(), name);
            if (member.type == null) continue;
            var value = member.get(data);
            obj[name] = value == null ? JValue.CreateNull() : JToken.FromObject(value, ES3Json.Serializer);
        }
        writer.writer.Write(obj.ToString(Formatting.None));
    }

    /// <summary>Reads the settings into the object and returns it (a boxed struct comes back changed); null if null was written.</summary>
    internal static object ReadMembers(ES2Reader reader, object target)
    {
        var token = JToken.Parse(reader.reader.ReadString());
        if (token.Type == JTokenType.Null) return null;
        if (!(token is JObject obj) || target == null) return target;
        foreach (var property in obj.Properties())
        {
            var member = Member(target.GetType(), property.Name);
            if (member.type != null) member.set(target, property.Value.ToObject(member.type, ES3Json.Serializer));
        }
        return target;
    }

    internal static object Create(Type type)
    {
        if (typeof(Component).IsAssignableFrom(type)) return new GameObject(type.Name).AddComponent(type);
        if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
        return Activator.CreateInstance(type, true);
    }

    static (Type type, Func<object, object> get, Action<object, object> set) Member(Type type, string name)
    {
        var property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
        if (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
            return (property.PropertyType, property.GetValue, property.SetValue);
        var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
        if (field != null && !field.IsInitOnly) return (field.FieldType, field.GetValue, field.SetValue);
        return (null, null, null);
    }
}
