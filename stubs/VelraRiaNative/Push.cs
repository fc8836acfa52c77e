// Stand-in for the platform SDK's native push service: registered local notifications and the
// push options are kept (nothing is ever shown).
using System.Collections.Generic;

namespace VelraRiaNative
{
    public static class Push
    {
        public static readonly Dictionary<int, string> Registered = new Dictionary<int, string>();
        public static readonly Dictionary<string, bool> Options = new Dictionary<string, bool>();

        public static void Register(int index, string title, int afterSeconds)
        {
            Registered[index] = title + " (+" + afterSeconds + "s)";
        }

        public static void Unregister(int index)
        {
            Registered.Remove(index);
        }
    }
}
