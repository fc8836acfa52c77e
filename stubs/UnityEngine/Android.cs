// Stand-in for the engine's Android bridge: off a device there is no Java side, so constructors
// never throw and calls answer default values (null for objects). A Java class that has a stand-in
// in stubs/AndroidPlugins (the class of that simple name in namespace AndroidPlugins) answers
// through it instead: its public static members stand for the class's, and an object it hands out
// stands for the Java object, whose public methods the calls reach by name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // The stand-in object, or the stand-in class for static calls; null without one.
        readonly object _target;

        public AndroidJavaObject(string className, params object[] args)
        {
        }

        internal AndroidJavaObject(object target)
        {
            _target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            Type type = _target as Type;
            MemberInfo[] members = type != null ? type.GetMember(fieldName, BindingFlags.Public | BindingFlags.Static) : new MemberInfo[0];
            object value = members.Length == 0 ? null : members[0] is FieldInfo ? ((FieldInfo)members[0]).GetValue(null) : ((PropertyInfo)members[0]).GetValue(null);
            return Answer<T>(value);
        }

        T Invoke<T>(string methodName, object[] args)
        {
            Type type = _target as Type ?? (_target != null ? _target.GetType() : null);
            MethodInfo method = type != null ? type.GetMethod(methodName) : null;
            if (method == null) return default(T);
            return Answer<T>(method.Invoke(method.IsStatic ? null : _target, args ?? new object[] { null }));
        }

        static T Answer<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return value == null ? default(T) : (T)(object)new AndroidJavaObject(value);
            return value == null ? default(T) : (T)value;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(typeof(AndroidJavaObject).Assembly.GetType("AndroidPlugins." + className.Substring(className.LastIndexOf('.') + 1)))
        {
        }
    }
}
