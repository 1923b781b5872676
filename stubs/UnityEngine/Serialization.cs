// Stand-in for the Unity engine: serialized fields, for Instantiate's copies and for Resources,
// whose assets are JSON files under Application.dataPath/Resources: ScriptableObjects (fields by
// name), or the text of a TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialized
    {
        /// <summary>A new instance, through its parameterless constructor if it has one, as Unity's serializer does.</summary>
        internal static object Create(Type type) =>
            type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Fields are not skipped by their type in this stub: a public field of a type Unity
            // cannot serialize, such as a Dictionary, still goes through Instantiate's copy and
            // the Resources fill, where Unity would leave it out.
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                        yield return f;
        }
    }

    /// <summary>Copies a game object tree; references to objects inside the tree point at their copies.</summary>
    internal static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            if (original is ScriptableObject)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
                foreach (FieldInfo f in Serialized.Fields(original.GetType()))
                    f.SetValue(copy, Copy(f.GetValue(original), new Dictionary<object, object>()));
                return (T)(Object)copy;
            }
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    foreach (FieldInfo f in Serialized.Fields(c.GetType()))
                        f.SetValue(pair.Value, Copy(f.GetValue(c), map));
            clone.transform.SetParent(parent, false);
            Activate(clone);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.Components)
            {
                if (c is Transform) continue;
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(component);
                if (c is Behaviour b) ((Behaviour)component).SetEnabledSilently(b.enabled);
                map[c] = component;
            }
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.Components.ToArray())
                if (!(c is Transform)) Scene.Awaken(c);
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        /// <summary>Copies a serialized value: objects map to their copies, lists and plain classes are copied deeply.</summary>
        private static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(Copy(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(Copy(item, map));
                    return listCopy;
            }
            Type type = value.GetType();
            // A value of a class without [Serializable] is shared with the copy here, while Unity
            // does not serialize such a field at all, so its clone keeps the value its own
            // construction gives.
            if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute)) || type.IsSubclassOf(typeof(Delegate))) return value;
            object copy = Serialized.Create(type);
            foreach (FieldInfo f in Serialized.Fields(type)) f.SetValue(copy, Copy(f.GetValue(value), map));
            return copy;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Unload() => loaded.Clear();

        /// <summary>Loads the asset at Resources/{path}.json once; null when there is no such asset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
                if (!File.Exists(file)) return null;
                if (typeof(T) == typeof(TextAsset))
                {
                    loaded[path] = asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                    return asset as T;
                }
                // Only TextAsset and ScriptableObject types load in this stub; any other asset
                // type gives null, where Unity would load a texture, prefab or other asset.
                if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return null;
                using JsonDocument json = JsonDocument.Parse(File.ReadAllText(file));
                var instance = (ScriptableObject)Activator.CreateInstance(typeof(T), true);
                Fill(instance, json.RootElement);
                ScriptableObject.Enable(instance);
                loaded[path] = asset = instance;
            }
            return asset as T;
        }

        private static void Fill(object target, JsonElement json)
        {
            foreach (FieldInfo f in Serialized.Fields(target.GetType()))
                if (json.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(target, Read(value, f.FieldType));
        }

        private static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type.IsArray)
            {
                JsonElement[] items = json.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Read(items[i], type.GetElementType()), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            if (type.IsEnum)
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt32());
            if (json.ValueKind == JsonValueKind.Object && !type.IsPrimitive)
            {
                object value = Serialized.Create(type);
                Fill(value, json);
                return value;
            }
            return json.Deserialize(type);
        }
    }
}
