// Stand-in for the platform SDK's native social side (not rebuilt): the platform friends of the
// signed-in account are the other accounts that signed in on this device; an invite to one of them
// is recorded (nothing is sent). State is kept in the engine's PlayerPrefs file.
using System.Collections.Generic;
using UnityEngine;

namespace VelraRiaNative
{
    public static class Sns
    {
        const string Prefix = "VelraRia.";

        // The account ids that signed in on this device, but the one signed in now.
        public static List<string> Friends()
        {
            List<string> friends = new List<string>();
            foreach (string id in PlayerPrefs.GetString(Prefix + "accounts", "").Split('\n'))
            {
                if (id.Length > 0 && (Auth.Current == null || id != Auth.Current.VID)) friends.Add(id);
            }
            return friends;
        }

        // False for an id that is no platform friend.
        public static bool Invite(string friendID)
        {
            if (!Friends().Contains(friendID)) return false;
            PlayerPrefs.SetInt(Prefix + "invited." + friendID, 1);
            return true;
        }

        public static bool IsInvited(string friendID)
        {
            return PlayerPrefs.GetInt(Prefix + "invited." + friendID, 0) == 1;
        }

        internal static void AddAccount(string accountID)
        {
            string accounts = PlayerPrefs.GetString(Prefix + "accounts", "");
            if (!new List<string>(accounts.Split('\n')).Contains(accountID)) PlayerPrefs.SetString(Prefix + "accounts", accounts + accountID + "\n");
        }
    }
}
