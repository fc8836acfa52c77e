// Stand-in for the engine's Application: scene loading through the engine loop, the data folder
// that the host sets, the device language, and URL opening and quitting as log lines.
namespace UnityEngine
{
    public static class Application
    {
        internal static string _loadedLevelName = "";

        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool quitRequested;

        public static string loadedLevelName
        {
            get { return _loadedLevelName; }
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.RequestScene(name);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }
    }
}
