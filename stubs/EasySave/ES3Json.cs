// Stand-in for Easy Save's serializer (ES3Reflection and the built-in ES3Type_* value types): the JSON rules that
// both Easy Save 3 and Easy Save 2 use here, on top of Newtonsoft.Json.
// What is saved of a class or struct: like the engine's own serializer, its public fields and its non-public fields
// marked [SerializeField], base classes included, but not [NonSerialized], readonly, static or delegate (event) fields.
// Engine value types (Vector2/3/4, their Int forms, Quaternion, Color, Color32, Rect, RectInt, Bounds) are saved by
// their components. A value whose runtime type differs from the declared one carries its type name ("$type").
// References to engine objects (UnityEngine.Object) are not kept: they are saved as null, with a warning.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace ES3Internal
{
    internal static class ES3Json
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldContractResolver(),
            TypeNameHandling = TypeNameHandling.Auto,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Error,
            FloatParseHandling = FloatParseHandling.Double,
            Converters = { new UnityValueConverter(), new UnityObjectReferenceConverter() }
        };

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        /// <summary>The type name kept beside each value: "Namespace.Type,Assembly".</summary>
        internal static string TypeName(Type type) => type.FullName + "," + type.Assembly.GetName().Name;

        internal static Type ResolveType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var type = Type.GetType(name);
            if (type != null) return type;
            int comma = name.IndexOf(',');
            string fullName = comma < 0 ? name : name.Substring(0, comma);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName);
                if (type != null) return type;
            }
            return null;
        }
    }

    internal sealed class UnityFieldContractResolver : DefaultContractResolver
    {
        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var contract = base.CreateObjectContract(objectType);
            if (!objectType.IsValueType && !objectType.IsAbstract && !objectType.IsInterface
                && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                // No parameterless constructor: created empty and filled from the saved fields.
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
            }
            return contract;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            if (objectType.Namespace != null && objectType.Namespace.StartsWith("System", StringComparison.Ordinal))
                return base.GetSerializableMembers(objectType);
            var members = new List<MemberInfo>();
            var names = new HashSet<string>();
            for (var type = objectType; type != null && type != typeof(object) && type != typeof(ValueType); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (names.Add(field.Name)) members.Add(field);
                }
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (member is FieldInfo field && !(field.DeclaringType.Namespace ?? "").StartsWith("System", StringComparison.Ordinal))
            {
                property.Readable = true;
                property.Writable = true;
            }
            return property;
        }
    }

    /// <summary>Engine value types, saved by their components (fields or properties of these names).</summary>
    internal sealed class UnityValueConverter : JsonConverter
    {
        static readonly Dictionary<string, string[]> Components = new Dictionary<string, string[]>
        {
            ["UnityEngine.Vector2"] = new[] { "x", "y" },
            ["UnityEngine.Vector3"] = new[] { "x", "y", "z" },
            ["UnityEngine.Vector4"] = new[] { "x", "y", "z", "w" },
            ["UnityEngine.Vector2Int"] = new[] { "x", "y" },
            ["UnityEngine.Vector3Int"] = new[] { "x", "y", "z" },
            ["UnityEngine.Quaternion"] = new[] { "x", "y", "z", "w" },
            ["UnityEngine.Color"] = new[] { "r", "g", "b", "a" },
            ["UnityEngine.Color32"] = new[] { "r", "g", "b", "a" },
            ["UnityEngine.Rect"] = new[] { "x", "y", "width", "height" },
            ["UnityEngine.RectInt"] = new[] { "x", "y", "width", "height" },
            ["UnityEngine.Bounds"] = new[] { "center", "size" },
        };

        public override bool CanConvert(Type objectType) => objectType.IsValueType && objectType.FullName != null && Components.ContainsKey(objectType.FullName);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var type = value.GetType();
            writer.WriteStartObject();
            foreach (var name in Components[type.FullName])
            {
                writer.WritePropertyName(name);
                var (memberType, get, _) = Member(type, name);
                serializer.Serialize(writer, get(value), memberType);
            }
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var type = Nullable.GetUnderlyingType(objectType) ?? objectType;
            if (reader.TokenType == JsonToken.Null) return objectType == type ? Activator.CreateInstance(type) : null;
            object boxed = Activator.CreateInstance(type);
            var obj = Newtonsoft.Json.Linq.JObject.Load(reader);
            foreach (var name in Components[type.FullName])
            {
                if (!obj.TryGetValue(name, out var token)) continue;
                var (memberType, _, set) = Member(type, name);
                set(boxed, token.ToObject(memberType, serializer));
            }
            return boxed;
        }

        static (Type, Func<object, object>, Action<object, object>) Member(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            var field = type.GetField(name, flags);
            if (field != null) return (field.FieldType, field.GetValue, field.SetValue);
            var property = type.GetProperty(name, flags) ?? throw new JsonSerializationException($"{type.FullName} has no member {name}");
            return (property.PropertyType, property.GetValue, property.SetValue);
        }
    }

    /// <summary>References to engine objects are not kept across saves: written as null, with a warning.</summary>
    internal sealed class UnityObjectReferenceConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(UnityEngine.Object).IsAssignableFrom(objectType);

        /// <summary>
        /// In this stub every engine object is written as null, and ReadJson skips the token and
        /// returns null. Easy Save 3 behaves differently: by default it saves a reference id for a
        /// UnityEngine.Object (and, where it can, the object's value), so the reference can be
        /// restored on load.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Debug.LogWarning($"Easy Save: the reference to {value} is saved as null (engine objects are not saved).");
            writer.WriteNull();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            reader.Skip();
            return null;
        }
    }
}
