// Stand-in for the Unity engine (UnityEngine): reads the game's data under Assets/ (scenes, prefabs,
// ScriptableObject assets, text assets) as plain JSON, and copies object trees for Instantiate.
// Art (clips, meshes, materials, textures, shaders) is a blank placeholder that carries its name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
    public static class AssetLoader {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, Type> types;
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        static string assetsPath;

        /// <summary>The Assets folder; by default the first one found above the program or the working directory.</summary>
        public static string AssetsPath {
            get {
                if (assetsPath == null) {
                    foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
                        for (DirectoryInfo d = new DirectoryInfo(start); d != null && assetsPath == null; d = d.Parent) {
                            if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) {
                                assetsPath = Path.Combine(d.FullName, "Assets");
                            }
                        }
                    }
                }
                return assetsPath;
            }
            set { assetsPath = value; }
        }

        /// <summary>Forgets the loaded assets; objects that still hold one see it destroyed, as after the engine stopped.</summary>
        internal static void ClearCache() {
            foreach (Object asset in cache.Values) {
                asset.destroyed = true;
            }
            cache.Clear();
        }

        class Pending {
            public Object target;
            public JsonElement json;
        }

        // ---- scenes and prefabs ----

        internal static List<GameObject> LoadScene(string scene) {
            string file = Path.Combine(AssetsPath, "Scenes", scene + ".json");
            if (!File.Exists(file)) {
                Debug.LogError("Level '" + scene + "' could not be loaded: no " + file);
                return new List<GameObject>();
            }
            return BuildFile(file);
        }

        static List<GameObject> BuildFile(string file) {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options)) {
                List<GameObject> roots = new List<GameObject>();
                List<Pending> pending = new List<Pending>();
                bool wasBuilding = Engine.building;
                Engine.building = true;
                try {
                    if (doc.RootElement.ValueKind == JsonValueKind.Array) {
                        foreach (JsonElement e in doc.RootElement.EnumerateArray()) {
                            roots.Add(Build(e, null, pending));
                        }
                    } else {
                        roots.Add(Build(doc.RootElement, null, pending));
                    }
                    foreach (Pending p in pending) {
                        ReadFields(p.target, p.json, roots);
                    }
                } finally {
                    Engine.building = wasBuilding;
                }
                return roots;
            }
        }

        static GameObject Build(JsonElement e, Transform parent, List<Pending> pending, GameObject go = null) {
            JsonElement value;
            if (go != null) {
                // Merged into an object that is already there.
            } else if (e.TryGetProperty("prefab", out value)) {
                GameObject prefab = Load(value.GetString(), typeof(GameObject)) as GameObject;
                if (prefab == null) {
                    throw new InvalidDataException("No prefab " + value.GetString());
                }
                go = (GameObject)Clone(prefab);
            } else {
                go = new GameObject("GameObject");
            }
            if (e.TryGetProperty("name", out value)) go.name = value.GetString();
            if (e.TryGetProperty("active", out value)) go.activeSelfRaw = value.GetBoolean();
            if (e.TryGetProperty("tag", out value)) go.tag = value.GetString();
            if (e.TryGetProperty("position", out value)) go.transform.localPosition = (Vector3)ReadValue(value, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out value)) go.transform.localRotation = Quaternion.Euler((Vector3)ReadValue(value, typeof(Vector3), null));
            if (e.TryGetProperty("scale", out value)) go.transform.localScale = (Vector3)ReadValue(value, typeof(Vector3), null);
            if (parent != null) go.transform.SetParentKeepLocal(parent);
            if (e.TryGetProperty("components", out value)) {
                foreach (JsonElement c in value.EnumerateArray()) {
                    Type type = FindType(c.GetProperty("type").GetString());
                    Component component = go.components.FirstOrDefault(x => x.GetType() == type) ?? go.AddComponent(type);
                    pending.Add(new Pending { target = component, json = c });
                }
            }
            if (e.TryGetProperty("children", out value)) {
                foreach (JsonElement child in value.EnumerateArray()) {
                    Transform existing = null;
                    JsonElement childName;
                    if (!child.TryGetProperty("prefab", out childName) && child.TryGetProperty("name", out childName)) {
                        existing = go.transform.children.Find(t => t.name == childName.GetString());
                    }
                    // A child that a prefab copy already has: its entries add to or override it.
                    Build(child, existing == null ? go.transform : null, pending, existing == null ? null : existing.gameObject);
                }
            }
            return go;
        }

        // ---- Resources ----

        internal static Object Load(string path, Type type) {
            string folder = Path.Combine(AssetsPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string baseName = Path.GetFileName(path);
            if (!Directory.Exists(folder)) {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)) {
                if (string.Equals(Path.GetFileName(file).Split('.')[0], baseName, StringComparison.OrdinalIgnoreCase)) {
                    Object asset = LoadFile(file);
                    if (asset != null && (type == null || type.IsInstanceOfType(asset))) {
                        return asset;
                    }
                }
            }
            return null;
        }

        internal static Object[] LoadAll(string path, Type type) {
            string folder = Path.Combine(AssetsPath, "Resources", path);
            if (!Directory.Exists(folder)) {
                return new Object[0];
            }
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(LoadFile).Where(o => o != null && (type == null || type.IsInstanceOfType(o))).ToArray();
        }

        static Object LoadFile(string file) {
            Object asset;
            if (cache.TryGetValue(file, out asset)) {
                return asset;
            }
            string fileName = Path.GetFileName(file);
            string name = fileName.Split('.')[0];
            if (fileName.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase)) {
                bool wasAsset = Engine.buildingAsset;
                Engine.buildingAsset = true;
                try {
                    GameObject prefab = BuildFile(file)[0];
                    prefab.name = name;
                    asset = prefab;
                } finally {
                    Engine.buildingAsset = wasAsset;
                }
            } else if (fileName.EndsWith(".asset.json", StringComparison.OrdinalIgnoreCase)) {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options)) {
                    asset = (Object)New(FindType(doc.RootElement.GetProperty("type").GetString()));
                    asset.name = name;
                    cache[file] = asset;
                    ReadFields(asset, doc.RootElement, null);
                }
            } else {
                asset = new TextAsset { name = name, data = File.ReadAllBytes(file) };
            }
            cache[file] = asset;
            return asset;
        }

        // ---- fields ----

        static Type FindType(string name) {
            if (types == null) {
                types = new Dictionary<string, Type>();
                try {
                    Assembly.Load("Assembly-CSharp");
                } catch (IOException) {
                    // A host without the game's scripts.
                }
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                    Type[] all;
                    try { all = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in all) {
                        if (typeof(Object).IsAssignableFrom(t)) {
                            types[t.FullName] = t;
                            if (!types.ContainsKey(t.Name) || t.Namespace == null) types[t.Name] = t;
                        }
                    }
                }
            }
            Type type;
            if (!types.TryGetValue(name, out type)) {
                types = null;
                // An unknown script or asset type throws here and stops the load; Unity instead
                // keeps the object and reports a missing script.
                throw new InvalidDataException("No script or asset type " + name);
            }
            return type;
        }

        /// <summary>The fields the engine serializes: public ones and [SerializeField] private ones.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type) {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType)) {
                        yield return f;
                    }
                }
            }
        }

        static bool IsSerializable(Type t) {
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);
        }

        static void ReadFields(object target, JsonElement json, List<GameObject> roots) {
            Dictionary<string, FieldInfo> fields = new Dictionary<string, FieldInfo>();
            foreach (FieldInfo f in SerializedFields(target.GetType())) {
                if (!fields.ContainsKey(f.Name)) fields[f.Name] = f;
            }
            foreach (JsonProperty p in json.EnumerateObject()) {
                if (p.Name == "type") continue;
                FieldInfo field;
                if (fields.TryGetValue(p.Name, out field)) {
                    field.SetValue(target, ReadValue(p.Value, field.FieldType, roots));
                } else if (p.Name == "enabled" && target is Behaviour) {
                    ((Behaviour)target).enabled = p.Value.GetBoolean();
                } else {
                    // Unity drops serialized data with no matching field without a message; here
                    // each such field logs a warning.
                    Debug.LogWarning("Assets: " + target.GetType().Name + " has no serialized field " + p.Name);
                }
            }
        }

        static object ReadValue(JsonElement e, Type type, List<GameObject> roots) {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) || type == typeof(Vector4)) {
                float[] v = e.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
                if (type == typeof(Vector4)) return new Vector4(v[0], v[1], v[2], v[3]);
                return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1);
            }
            if (type == typeof(AnimationCurve)) {
                return new AnimationCurve(e.EnumerateArray().Select(k => new Keyframe(k[0].GetSingle(), k[1].GetSingle())).ToArray());
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<JsonElement> items = e.EnumerateArray().ToList();
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++) {
                    if (type.IsArray) list[i] = ReadValue(items[i], element, roots); else list.Add(ReadValue(items[i], element, roots));
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return Resolve(e.GetString(), type, roots);
            object result = New(type);
            ReadFields(result, e, roots);
            return result;
        }

        /// <summary>A reference: an object path in the same file, else a Resources path, else (for art) a placeholder.</summary>
        static Object Resolve(string path, Type type, List<GameObject> roots) {
            bool inScene = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (inScene && roots != null) {
                foreach (GameObject root in roots) {
                    Transform found = root.transform.FindPath(path);
                    if (found != null) {
                        return type == typeof(GameObject) ? found.gameObject : found.gameObject.components.FirstOrDefault(type.IsInstanceOfType);
                    }
                }
            }
            Object asset = Load(path, inScene ? typeof(GameObject) : type);
            if (asset is GameObject && type != typeof(GameObject)) {
                return ((GameObject)asset).components.FirstOrDefault(type.IsInstanceOfType);
            }
            // A missing art reference gives a blank object named after its path here, whereas
            // Unity gives null for a reference to an asset that is not there.
            if (asset == null && !inScene && type != typeof(TextAsset) && !typeof(ScriptableObject).IsAssignableFrom(type)) {
                asset = (Object)New(type);
                asset.name = Path.GetFileName(path);
            }
            if (asset == null) {
                Debug.LogWarning("Assets: nothing at " + path + " for a " + type.Name);
            }
            return asset;
        }

        /// <summary>A new object of the type; one with no parameterless constructor is made without one, as the engine does.</summary>
        internal static object New(Type type) {
            try {
                return Activator.CreateInstance(type, true);
            } catch (MissingMethodException) {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original) {
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<Component> copied = new List<Component>();
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null) {
                Object copy = (Object)New(original.GetType());
                // Unlike Unity's Instantiate, which names the copy with "(Clone)" appended, the
                // copy keeps the original's name.
                copy.name = original.name;
                CopyFields(original, copy, map);
                if (original is TextAsset) ((TextAsset)copy).data = ((TextAsset)original).data;
                return copy;
            }
            bool wasBuilding = Engine.building;
            Engine.building = true;
            try {
                GameObject clone = CloneTree(go ?? component.gameObject, map, copied);
                foreach (Component c in copied) {
                    CopyFields((Component)map.First(pair => pair.Value == c).Key, c, map);
                }
                return component == null ? clone : (Object)map[component];
            } finally {
                Engine.building = wasBuilding;
            }
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> copied) {
            // Each copy keeps its source's name; Unity's Instantiate adds "(Clone)" to the root
            // copy's name.
            GameObject go = new GameObject(source.name);
            go.activeSelfRaw = source.activeSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components) {
                if (!(c is Transform)) {
                    Component copy = go.AddComponent(c.GetType());
                    map[c] = copy;
                    copied.Add(copy);
                }
            }
            foreach (Transform child in source.transform.children) {
                CloneTree(child.gameObject, map, copied).transform.SetParentKeepLocal(go.transform);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map) {
            foreach (FieldInfo f in SerializedFields(source.GetType())) {
                f.SetValue(target, CopyValue(f.GetValue(source), map));
            }
            if (source is Behaviour) {
                ((Behaviour)target).enabled = ((Behaviour)source).enabled;
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map) {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Array) {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
                return copy;
            }
            if (value is IList) {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            object result = New(value.GetType());
            CopyFields(value, result, map);
            return result;
        }
    }
}
