// Stand-in for the engine's UnityEngine.Object: identity, names, destruction and copying of the
// objects that the engine stand-in keeps. A destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextInstanceID = 1;
        int _instanceID = _nextInstanceID++;
        string _name = "";
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _instanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return _instanceID;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject root in EngineLoop.Roots)
            {
                foreach (Component c in root.GetComponentsInChildren(typeof(Component), false))
                {
                    if (type.IsInstanceOfType(c)) return c;
                }
                if (type.IsInstanceOfType(root)) return root;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component) RemapFields((Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.Activate();
            return original is GameObject ? copy : map[original];
        }

        // Copies of fields (and of their arrays' items) that pointed into the copied tree point into
        // the copy, as the engine does.
        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value = f.GetValue(c) as Object;
                    Object mapped;
                    if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) f.SetValue(c, mapped);
                    Array array = f.GetValue(c) as Array;
                    if (array == null || !typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())) continue;
                    array = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        Object item = array.GetValue(i) as Object;
                        if (!ReferenceEquals(item, null) && map.TryGetValue(item, out mapped)) array.SetValue(mapped, i);
                    }
                    f.SetValue(c, array);
                }
            }
        }

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy._instanceID = _nextInstanceID++;
            return copy;
        }
    }
}
