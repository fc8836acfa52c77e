/*
 * Base for values kept outside managed memory. Each instance gets a native handle when it is built
 * and releases it when the garbage collector finalizes it. Subclasses read and write the value by
 * passing that handle to the static helpers below.
 */
using System;

namespace VelraRia.Protection
{
    /// <summary>
    /// Base of the secure values: each value is kept by the native side behind a handle.
    /// </summary>
    public class Variable
    {
        /// <summary>
        /// Set once in the constructor. The helpers are static, so subclasses must pass this handle
        /// in.
        /// </summary>
        protected IntPtr handle;

        public Variable()
        {
            handle = VelraRiaNative.SecureVariables.Create();
        }

        /// <summary>
        /// Runs only when the collector finalizes the object, so the native value is not released
        /// the moment the last reference goes.
        /// </summary>
        ~Variable()
        {
            VelraRiaNative.SecureVariables.Release(handle);
        }

        /// <summary>
        /// The setters pass each width through to the same native calls. The getters other than the
        /// 64-bit one cast the native value back down to their own type.
        /// </summary>
        protected static void VelraRiaSecureVariableGet8(IntPtr handle, out char value) { value = (char)VelraRiaNative.SecureVariables.Get(handle); }
        protected static void VelraRiaSecureVariableSet8(IntPtr handle, char value) { VelraRiaNative.SecureVariables.Set(handle, value); }
        protected static void VelraRiaSecureVariableGet16(IntPtr handle, out short value) { value = (short)VelraRiaNative.SecureVariables.Get(handle); }
        protected static void VelraRiaSecureVariableSet16(IntPtr handle, short value) { VelraRiaNative.SecureVariables.Set(handle, value); }
        protected static void VelraRiaSecureVariableGet32(IntPtr handle, out int value) { value = (int)VelraRiaNative.SecureVariables.Get(handle); }
        protected static void VelraRiaSecureVariableSet32(IntPtr handle, int value) { VelraRiaNative.SecureVariables.Set(handle, value); }
        protected static void VelraRiaSecureVariableGet64(IntPtr handle, out long value) { value = VelraRiaNative.SecureVariables.Get(handle); }
        protected static void VelraRiaSecureVariableSet64(IntPtr handle, long value) { VelraRiaNative.SecureVariables.Set(handle, value); }
    }
}
