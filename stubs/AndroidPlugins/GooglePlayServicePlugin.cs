// Stand-in for the app's Java plugin of the phone platform's game service (boards, achievements,
// video recording; not rebuilt): off a device no player signs in to it, so it answers status 0
// and not signed in, and each call is only written to the log.
using UnityEngine;

namespace AndroidPlugins
{
    public sealed class GooglePlayServicePlugin
    {
        static readonly GooglePlayServicePlugin _instance = new GooglePlayServicePlugin();

        public static GooglePlayServicePlugin getInstance()
        {
            return _instance;
        }

        public int getGooglePlayServiceStatus()
        {
            return 0;
        }

        public bool getGooglePlayServiceSigned()
        {
            return false;
        }

        public void InitGooglePlayServiceActivity(object activity, object listener)
        {
            Debug.Log("game service: activity set");
        }

        public void setGooglePlayServiceConnect()
        {
            Debug.Log("game service: connect asked, no player signed in on this machine");
        }

        public void setGooglePlayServiceDisconnect()
        {
            Debug.Log("game service: disconnect");
        }

        public void setGooglePlayServiceSignOut()
        {
            Debug.Log("game service: sign out");
        }

        public void setGooglePlayServiceSubmit(int type, string id, long value)
        {
            Debug.Log("game service: submit " + type + " " + id + " " + value + " (not signed in)");
        }

        public void showGooglePlayServiceBoard(int type, string id)
        {
            Debug.Log("game service: board " + type + " " + id + " not shown, not signed in");
        }

        public void ClickVideoOverlay()
        {
            Debug.Log("game service: video recording not started, not signed in");
        }

        public void CloseVideoOverlay()
        {
            Debug.Log("game service: video overlay closed");
        }
    }
}
