// Stand-in for the Unity engine (UnityEngine): the object model. Objects, game objects with a
// Transform tree and components, and the scripts' messages, with the engine's rules.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        internal bool persistent;
        private string _name;

        /// <summary>A component's name is its game object's, as in the engine.</summary>
        public string name {
            get {
                Component c = this as Component;
                return c != null && c.gameObject != null ? c.gameObject.name : _name ?? "";
            }
            set {
                Component c = this as Component;
                if (c != null && c.gameObject != null) {
                    c.gameObject.name = value;
                } else {
                    _name = value;
                }
            }
        }

        /// <summary>Destroys the object at the end of the frame, as the engine does.</summary>
        public static void Destroy(Object obj) {
            if (obj != null) {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) {
                go.transform.root.gameObject.persistent = true;
            }
        }

        public static Object FindObjectOfType(Type type) {
            foreach (GameObject go in Engine.SceneObjects()) {
                if (!go.activeInHierarchy) {
                    continue;
                }
                foreach (Component c in go.components) {
                    if (type.IsInstanceOfType(c) && !c.destroyed) {
                        return c;
                    }
                }
            }
            return null;
        }

        public static Object Instantiate(Object original) {
            return Engine.Instantiate(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            Object clone = Engine.Instantiate(original);
            GameObject go = clone as GameObject ?? (clone is Component ? ((Component)clone).gameObject : null);
            if (go != null) {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return clone;
        }

        public static implicit operator bool(Object exists) {
            return !ReferenceEquals(exists, null) && !exists.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return other is Object ? this == (Object)other : other == null && destroyed;
        }

        public override int GetHashCode() {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString() {
            return name + " (" + GetType().Name + ")";
        }
    }

    public class ScriptableObject : Object {
    }

    /// <summary>Any file under Assets/Resources that is not a prefab or an asset.</summary>
    public class TextAsset : Object {
        internal byte[] data;

        public byte[] bytes { get { return data; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register) {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            isAsset = Engine.buildingAsset;
            if (register) {
                Engine.Register(this);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public int layer { get; set; }
        /// <summary>
        /// A new game object's tag is null in this stub, unlike Unity, where it starts as
        /// "Untagged".
        /// </summary>
        public string tag { get; set; }
        public bool activeSelf { get { return _activeSelf; } }
        internal bool activeSelfRaw { set { _activeSelf = value; } }

        public bool activeInHierarchy {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    if (!t.gameObject._activeSelf) {
                        return false;
                    }
                }
                return !destroyed;
            }
        }

        public void SetActive(bool value) {
            if (value == _activeSelf) {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (activeInHierarchy != wasActive) {
                Engine.ActiveChanged(this, !wasActive);
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type) {
            Component c = (Component)AssetLoader.New(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !isAsset && !Engine.building) {
                Engine.Activate(c);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components) {
                if (c is T && !c.destroyed) {
                    return (T)c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
            List<T> result = new List<T>();
            transform.Collect(result, includeInactive);
            return result.ToArray();
        }

        /// <summary>A name with slashes is a path from a root object, as in the engine.</summary>
        public static GameObject Find(string name) {
            foreach (GameObject go in Engine.SceneObjects()) {
                if (go.activeInHierarchy && (name.Contains("/") ? go.transform.root == go.transform && go.transform.FindPath(name) != null : go.name == name)) {
                    return name.Contains("/") ? go.transform.FindPath(name).gameObject : go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            foreach (GameObject go in Engine.SceneObjects()) {
                if (go.activeInHierarchy && go.tag == tag) {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object {
        internal bool awoken;
        private GameObject _gameObject;

        public GameObject gameObject {
            get { return _gameObject; }
            internal set { _gameObject = value; }
        }

        public Transform transform { get { return _gameObject.transform; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() where T : Component {
            return _gameObject.GetComponent<T>();
        }

        public Component[] GetComponents(Type type) {
            return _gameObject.components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component {
        private bool _disabled;

        public bool enabled {
            get { return !_disabled; }
            set {
                if (value != _disabled) {
                    return;
                }
                _disabled = !value;
                if (gameObject != null && gameObject.activeInHierarchy && !gameObject.isAsset && awoken) {
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class Transform : Component, IEnumerable {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) {
            return children[index];
        }

        public IEnumerator GetEnumerator() {
            return new List<Transform>(children).GetEnumerator();
        }

        public Transform root {
            get {
                Transform t = this;
                while (t._parent != null) {
                    t = t._parent;
                }
                return t;
            }
        }

        /// <summary>Setting the parent keeps the world position, as the engine does.</summary>
        public Transform parent {
            get { return _parent; }
            set {
                // Only the world position is kept in this stub; world rotation and scale are not,
                // unlike Unity, which keeps all three when the parent is set.
                Vector3 world = position;
                SetParentKeepLocal(value);
                position = world;
            }
        }

        internal void SetParentKeepLocal(Transform value) {
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) {
                _parent.children.Remove(this);
            }
            _parent = value;
            if (_parent != null) {
                _parent.children.Add(this);
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive && !Engine.building) {
                Engine.ActiveChanged(gameObject, isActive);
            }
        }

        public Quaternion rotation {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        internal Vector3 lossyScale {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        internal Vector3 TransformPoint(Vector3 point) {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        internal Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 scale = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(scale.x == 0 ? 0 : local.x / scale.x, scale.y == 0 ? 0 : local.y / scale.y, scale.z == 0 ? 0 : local.z / scale.z);
        }

        /// <summary>The child at a slash-separated path of names, or null.</summary>
        internal Transform FindPath(string path) {
            string[] names = path.Split('/');
            if (names[0] != name) {
                return null;
            }
            Transform t = this;
            for (int i = 1; i < names.Length && t != null; i++) {
                t = t.children.Find(c => c.name == names[i] && !c.destroyed);
            }
            return t;
        }

        internal void Collect<T>(List<T> result, bool includeInactive) where T : Component {
            if (!includeInactive && !gameObject.activeInHierarchy) {
                return;
            }
            foreach (Component c in gameObject.components) {
                if (c is T && !c.destroyed) {
                    result.Add((T)c);
                }
            }
            foreach (Transform child in children) {
                child.Collect(result, includeInactive);
            }
        }
    }
}
