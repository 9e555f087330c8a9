// Stand-in for Unity's data services: PlayerPrefs (kept in a file that the host names), JsonUtility and
// Resources (the game's data under src/Assets/Resources, copied beside the build), and the serializer's defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store = new Store();
        private static string file;

        // The host names the file; null keeps the prefs in memory.
        public static void Open(string path)
        {
            file = path;
            store = path != null && File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
        }

        public static bool HasKey(string key) { return store.ints.ContainsKey(key) || store.strings.ContainsKey(key); }

        public static int GetInt(string key)
        {
            int value;
            return store.ints.TryGetValue(key, out value) ? value : 0;
        }

        public static string GetString(string key)
        {
            string value;
            return store.strings.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetInt(string key, int value)
        {
            store.strings.Remove(key);
            store.ints[key] = value;
            // Writes the file on every change, whereas Unity keeps PlayerPrefs changes in memory
            // until PlayerPrefs.Save is called or the application quits.
            Save();
        }

        public static void SetString(string key, string value)
        {
            store.ints.Remove(key);
            store.strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            store.ints.Remove(key);
            store.strings.Remove(key);
            Save();
        }

        private static void Save()
        {
            if (file != null)
            {
                File.WriteAllText(file, JsonConvert.SerializeObject(store, Formatting.Indented));
            }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, Serializer.Settings); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, Serializer.Settings); }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            // Only text assets load through the untyped call here, whereas Unity's untyped Load
            // returns whatever asset lies at the path.
            return Load<TextAsset>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = new[] { ".json", ".txt" }.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
            {
                // A prefab is matched by the last part of the path among registered assets, so
                // folders are ignored, unlike Unity, which resolves the whole path under
                // Resources.
                return Engine.FindAsset(Path.GetFileName(path)) as T;
            }
            if (file == null)
            {
                return null;
            }
            string text = File.ReadAllText(file);
            if (typeof(T) == typeof(TextAsset))
            {
                return new TextAsset { name = Path.GetFileName(path), text = text } as T;
            }
            T asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = Path.GetFileName(path);
            JsonConvert.PopulateObject(text, asset, Serializer.Settings);
            return asset;
        }

        // A Sprite that no asset provides is a blank one of that name (missing art).
        public static Sprite GetSprite(string name)
        {
            Sprite sprite;
            if (!sprites.TryGetValue(name, out sprite))
            {
                sprite = new Sprite { name = name };
                sprites[name] = sprite;
            }
            return sprite;
        }
    }

    internal static class Serializer
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new AssetReferenceConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Serializer).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public readonly fields pass this test, unlike Unity, whose serializer leaves
                    // readonly fields out.
                    if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }

        // As Unity's serializer does on a new component: empty strings, arrays, lists and [Serializable] classes.
        internal static void FillDefaults(object target, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || depth > 3)
                {
                    continue;
                }
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string))
                {
                    value = string.Empty;
                }
                else if (t.IsArray)
                {
                    value = Array.CreateInstance(t.GetElementType(), 0);
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    value = Activator.CreateInstance(t);
                }
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(t);
                    FillDefaults(value, depth + 1);
                }
                if (value != null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        // A field that holds a UnityEngine.Object names its asset: a registered prefab, a component on one, or a Sprite.
        private class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType) && !typeof(ScriptableObject).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                string name = reader.Value as string;
                if (string.IsNullOrEmpty(name))
                {
                    return null;
                }
                if (objectType == typeof(Sprite))
                {
                    return Resources.GetSprite(name);
                }
                GameObject prefab = Engine.FindAsset(name);
                if (prefab == null)
                {
                    Debug.LogError("No asset named " + name);
                    return null;
                }
                return objectType == typeof(GameObject) ? prefab : (object)prefab.components.FirstOrDefault(objectType.IsInstanceOfType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Writes the referenced object's name, whereas Unity's JsonUtility writes an
                // instance ID for a field that holds a UnityEngine.Object.
                writer.WriteValue(((Object)value).name);
            }
        }
    }
}
