// Stand-in for the engine's GameObject: a named node with components, a tag, an active flag and a
// place in the scene tree. Objects inside a blank placeholder (missing art) make the children and
// components that the code looks up on first lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;
        internal bool _isAsset;
        internal bool _placeholder;
        Transform _transform;
        string _tag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            _isAsset = isAsset;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (!isAsset) EngineLoop.AddRoot(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is accepted; Unity throws when the tag is not defined in the project's
            // tag list.
            set { _tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _transform.parent;
                return _activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        // In the running scene (not a prefab asset, not destroyed).
        internal bool IsLive
        {
            get { return !_destroyed && !_transform.root.gameObject._isAsset; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (IsLive && was != activeInHierarchy) EngineLoop.PropagateActivation(this, !was);
        }

        internal void Activate()
        {
            if (IsLive && activeInHierarchy) EngineLoop.PropagateActivation(this, true);
        }

        public T AddComponent<T>()
        {
            return (T)(object)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            if (_placeholder) EngineLoop.FillSerializedFields(c);
            if (IsLive && activeInHierarchy && c is MonoBehaviour) EngineLoop.Wake((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            // A placeholder creates a missing component on lookup; Unity's GetComponent returns
            // null when none is found.
            if (_placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in _components)
            {
                if (c is T) found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
            // a blank placeholder holds what is asked of it, as with GetComponent
            if (all.Length == 0 && _placeholder) return GetComponent<T>();
            return all.Length > 0 ? (T)(object)all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)(object)all[i];
            return result;
        }

        internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go._activeSelf) return;
            foreach (Component c in go._components)
            {
                if (type.IsInstanceOfType(c)) found.Add(c);
            }
            foreach (Transform child in go._transform._children.ToArray()) Collect(child.gameObject, type, includeInactive, found);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // As in the engine, an inactive object gets no messages.
            bool received = false;
            foreach (Component c in activeInHierarchy ? _components.ToArray() : new Component[0])
            {
                if (c is MonoBehaviour && !c._destroyed) received |= EngineLoop.SendTo(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in EngineLoop.Roots)
            {
                if (!root._activeSelf) continue;
                if (root.name == name) return root;
                if (name.Contains("/"))
                {
                    string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                    if (root.name == parts[0])
                    {
                        Transform t = root._transform.FindExisting(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                else
                {
                    Transform t = root._transform.FindDescendant(name);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject root in EngineLoop.Roots)
            {
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                {
                    if (t.gameObject._tag == tag) return t.gameObject;
                }
            }
            return null;
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name, true);
            copy._isAsset = false;
            copy._components.Clear();
            copy._activeSelf = _activeSelf;
            copy._placeholder = _placeholder;
            copy._tag = _tag;
            copy.layer = layer;
            map[this] = copy;
            foreach (Component c in _components)
            {
                Component cc = c is MonoBehaviour ? EngineLoop.CopyScript((MonoBehaviour)c) : (Component)c.CloneShallow();
                cc._gameObject = copy;
                if (cc is MonoBehaviour) ((MonoBehaviour)cc).ResetRuntimeState();
                copy._components.Add(cc);
                map[c] = cc;
            }
            copy._transform = (Transform)map[_transform];
            copy._transform._children = new List<Transform>();
            copy._transform._parent = parent;
            if (parent == null) EngineLoop.AddRoot(copy);
            else parent._children.Add(copy._transform);
            foreach (Transform child in _transform._children) child.gameObject.CloneTree(copy._transform, map);
            return copy;
        }
    }
}
