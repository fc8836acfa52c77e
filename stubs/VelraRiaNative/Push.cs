// Stand-in for the platform SDK's native push service: registered local notifications and the
// push options are kept and written to the log (nothing is ever shown).
using System.Collections.Generic;
using UnityEngine;

namespace VelraRiaNative
{
    public static class Push
    {
        public static readonly Dictionary<int, string> Registered = new Dictionary<int, string>();
        public static readonly Dictionary<string, bool> Options = new Dictionary<string, bool>();

        public static void Register(int index, string title, int afterSeconds)
        {
            Registered[index] = title + " (+" + afterSeconds + "s)";
            Debug.Log("push " + index + " registered: " + Registered[index]);
        }

        public static void Unregister(int index)
        {
            if (Registered.Remove(index)) Debug.Log("push " + index + " unregistered");
        }

        public static void SetOption(string name, bool on)
        {
            Options[name] = on;
            Debug.Log("push option " + name + ": " + (on ? "on" : "off"));
        }
    }
}
