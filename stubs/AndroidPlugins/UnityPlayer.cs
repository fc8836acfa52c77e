// Stand-in for the engine's Java player class on a device: it hands out the app's activity.
namespace AndroidPlugins
{
    public static class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();
    }
}
