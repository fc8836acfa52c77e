// Stand-in for the engine's Resources and AssetBundle. Resources.Load gives a text asset from
// EngineLoop.ResourcesPath (data/Resources) when a file is there; otherwise a prefab is a blank
// placeholder object named after the path's last part, carrying the project MonoBehaviour of that
// name if there is one. A placeholder makes the children and components that the code asks for.
// A ".asset" file is a saved ScriptableObject, as JSON: "m_Script" names its class, the other keys
// its serialized fields.
// No asset bundle is ever present, so callers fall back to Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            // no asset has an empty name (as "Folder/" with no name after it): the engine gives nothing
            if (string.IsNullOrEmpty(path) || path.EndsWith("/", StringComparison.Ordinal)) return null;
            string key = path + "|" + type.FullName;
            Object asset;
            if (_loaded.TryGetValue(key, out asset) && asset) return asset;
            asset = Find(path, type);
            if (asset != null) _loaded[key] = asset;
            return asset;
        }

        static Object Find(string path, Type type)
        {
            string file = TextFile(path);
            if (file != null && file.EndsWith(".asset", StringComparison.Ordinal)) return Asset(file, path);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            if (type == typeof(TextAsset)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject)) return ScriptableObject.CreateInstance(type);
            if (type == typeof(AudioClip) || type == typeof(Texture2D))
            {
                Object blank = type == typeof(AudioClip) ? (Object)new AudioClip() : new Texture2D(2, 2);
                blank.name = path.Substring(path.LastIndexOf('/') + 1);
                return blank;
            }
            GameObject prefab = Prefab(path);
            if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            return prefab;
        }

        static ScriptableObject Asset(string file, string path)
        {
            string json = File.ReadAllText(file);
            ScriptableObject asset = ScriptableObject.CreateInstance(EngineLoop.ProjectType((string)JObject.Parse(json)["m_Script"]));
            asset.name = Path.GetFileName(path);
            JsonConvert.PopulateObject(json, asset, new JsonSerializerSettings { ContractResolver = new SerializedFields() });
            foreach (FieldInfo field in asset.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ISerializationCallbackReceiver receiver = field.GetValue(asset) as ISerializationCallbackReceiver;
                if (receiver != null) receiver.OnAfterDeserialize();
            }
            return asset;
        }

        // The fields the engine saves: public ones and those marked SerializeField.
        sealed class SerializedFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), false)).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Writable = true;
                return property;
            }
        }

        static string TextFile(string path)
        {
            string full = Path.Combine(EngineLoop.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*")) return f;
            return null;
        }

        static GameObject Prefab(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            GameObject go = new GameObject(name, true);
            go._placeholder = true;
            Type script = EngineLoop.ProjectType(name);
            if (script != null && typeof(MonoBehaviour).IsAssignableFrom(script)) go.AddComponent(script);
            return go;
        }
    }

    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle { name = path } : null;
        }

        public Object LoadAsset(string name)
        {
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }

        public Object[] LoadAllAssets()
        {
            return new Object[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
