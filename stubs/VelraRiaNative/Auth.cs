// Stand-in for the platform SDK's native sign-in (not rebuilt): a guest sign-in gets a new id, an
// account sign-in takes the account id and the password typed on the title screen (the first
// sign-in of an id registers its password), sign-out forgets the session, and Initialize resumes
// the session that is still signed in. State is kept in the engine's PlayerPrefs file.
using System;
using UnityEngine;

namespace VelraRiaNative
{
    public sealed class Session
    {
        public bool IsGuest;
        public string VID;
        public string UID;
        public string SessionToken;
        public string DID;
        public string DeviceModel = "stand-in device";
        public byte OSType = 1;
    }

    public static class Auth
    {
        const string Prefix = "VelraRia.";

        public static Session Current { get; private set; }

        // The session still signed in from an earlier start, or null.
        public static Session Initialize()
        {
            string vid = PlayerPrefs.GetString(Prefix + "session.vid", "");
            Current = vid.Length == 0 ? null : MakeSession(vid, PlayerPrefs.GetInt(Prefix + "session.guest", 0) == 1);
            return Current;
        }

        public static Session SignInGuest(string deviceUID)
        {
            return Remember(MakeSession(deviceUID, true));
        }

        // Null when the id is empty or the password differs from the one the id registered with.
        public static Session SignIn(string accountID, string password)
        {
            if (string.IsNullOrEmpty(accountID)) return null;
            string key = Prefix + "account." + accountID;
            if (!PlayerPrefs.HasKey(key)) PlayerPrefs.SetString(key, password ?? "");
            if (PlayerPrefs.GetString(key, "") != (password ?? "")) return null;
            Sns.AddAccount(accountID);
            return Remember(MakeSession(accountID, false));
        }

        // The SDK's login window is the title screen's login panel here: showing it activates the
        // panel; false when there is none.
        public static bool ShowLoginWindow()
        {
            Transform panel = SceneObject("_goLoginPanel");
            if (panel == null) return false;
            panel.gameObject.SetActive(true);
            return true;
        }

        // The password typed into that panel (its input, in the object of that name or inside it).
        public static string TypedPassword()
        {
            Transform input = SceneObject("_inputAccountPassword");
            UIInput field = input != null ? input.GetComponentInChildren<UIInput>() : null;
            return field != null ? field.value : "";
        }

        static Transform SceneObject(string name)
        {
            foreach (GameObject root in EngineLoop.Roots)
            {
                Transform found = root.name == name ? root.transform : root.transform.FindDescendant(name);
                if (found != null) return found;
            }
            return null;
        }

        public static void SignOut()
        {
            Current = null;
            PlayerPrefs.DeleteKey(Prefix + "session.vid");
            PlayerPrefs.DeleteKey(Prefix + "session.guest");
        }

        static Session Remember(Session session)
        {
            PlayerPrefs.SetString(Prefix + "session.vid", session.VID);
            PlayerPrefs.SetInt(Prefix + "session.guest", session.IsGuest ? 1 : 0);
            Current = session;
            return session;
        }

        static Session MakeSession(string vid, bool isGuest)
        {
            string did = PlayerPrefs.GetString(Prefix + "did", "");
            if (did.Length == 0)
            {
                did = "device-" + Guid.NewGuid().ToString("N").Substring(0, 12);
                PlayerPrefs.SetString(Prefix + "did", did);
            }
            return new Session
            {
                IsGuest = isGuest,
                VID = vid,
                UID = "u_" + vid,
                SessionToken = Guid.NewGuid().ToString("N"),
                DID = did,
            };
        }
    }
}
