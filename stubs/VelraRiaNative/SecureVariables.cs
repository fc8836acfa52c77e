// Stand-in for the platform SDK's native secure-variable store: each value is kept behind a
// handle that the store hands out.
using System;
using System.Collections.Generic;

namespace VelraRiaNative
{
    public static class SecureVariables
    {
        static readonly Dictionary<IntPtr, long> _values = new Dictionary<IntPtr, long>();
        static long _nextHandle = 1;

        public static IntPtr Create()
        {
            lock (_values)
            {
                IntPtr handle = new IntPtr(_nextHandle++);
                _values[handle] = 0;
                return handle;
            }
        }

        public static void Release(IntPtr handle)
        {
            lock (_values) _values.Remove(handle);
        }

        public static long Get(IntPtr handle)
        {
            lock (_values) return _values[handle];
        }

        public static void Set(IntPtr handle, long value)
        {
            lock (_values) _values[handle] = value;
        }
    }
}
